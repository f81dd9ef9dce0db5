/*
 * Plays background music and one-shot effects from a single shared instance, with the on/off
 * choices kept in PlayerPrefs under IsBg and IsSFX as 1 or 0. Callers pass a Clip value to
 * PlaySFX, which maps it to an assigned AudioClip and plays it only while effects are on. Music
 * fades in over fadeDuration up to maxVolume and fades out over fadeOutDuration. The fades share
 * volumeTweenId and isFadingOut, so starting one can cancel the other. SetSound fills in missing
 * preferences and starts the music.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    public enum Clip
    {
        Click,
        ScaleUp,
        ScaleDown,
        Notification,
        ChatIncomingInChat,
        ChatIncomingInDashboard,
        ChatOutcoming,
        TransmissionArrived,
        TaskLogArrived,
        InvestigationArrived,
        ImageArrived,
        ToggleButton,
        ConnectingToServer,
        HomeSteadClick
    };

    public static SoundManager Instance;
    public AudioSource BgAudioSource;
    public AudioSource SFXAudioSaurce;
    public AudioSource LoopSFX;

    public AudioClip click, scaleUp, scaleDown, notification, chatIncomingInChat, chatIncomingInDashboard, chatOutcoming;
    public AudioClip TransmissionArrived, TaskLogArrived, InvestigationArrived, ImageArrived, ToggleButton, ConnectingToServer, HomeSteadClick;

    private float maxVolume = 0.3f;
    private float minVolume = 0;
    private float fadeDuration = 10;
    private float fadeOutDuration = 1;

    private int volumeTweenId;
    private bool isFadingOut = false;

    void Awake()
    {
        // A second instance removes only this component, leaving its GameObject and the first
        // instance in place.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            DestroyImmediate(this);
        }
    }

    public void SetSound()
    {
        // GetInt returns 0 for a missing key, so both options read as off until this call stores
        // them as on.
        if (!PlayerPrefs.HasKey("IsBg"))
            EnableMusic();
        if (!PlayerPrefs.HasKey("IsSFX"))
            EnableSFX();
        PlayBG();
    }

    void Start()
    {
    }

    public bool isBG()
    {
        if (PlayerPrefs.GetInt("IsBg") == 1)
            return true;
        return false;
    }

    public bool isSFX()
    {
        if (PlayerPrefs.GetInt("IsSFX") == 1)
            return true;
        return false;
    }

    private void PlayBG()
    {
        if (isBG())
        {
            // Stopping a track that is mid fade-out makes isPlaying false, so the block below
            // restarts it from minVolume with a fresh fade-in. Otherwise the cancelled fade-out
            // would leave it playing at a partial volume with no fade-in.
            if (isFadingOut)
            {
                isFadingOut = false;
                LeanTween.cancel(volumeTweenId);
                BgAudioSource.Stop();
            }

            if (!BgAudioSource.isPlaying)
            {
                BgAudioSource.volume = minVolume;
                BgAudioSource.Play();
                FadeBG();
            }
        }
    }

    private void FadeBG()
    {
        // Going from 0 to 0.3 over 10 seconds, the volume climbs about 0.03 per second.
        volumeTweenId = LeanTween.value(minVolume, maxVolume, fadeDuration).setOnUpdate((float value) =>
        {
            BgAudioSource.volume = value;
        }).id;
    }

    private void FadeOutBG(System.Action OnComplete)
    {
        // The fade starts from the current volume, so a track halfway through its fade-in, at
        // 0.15, still takes the full second to reach 0.
        volumeTweenId = LeanTween.value(BgAudioSource.volume, minVolume, fadeOutDuration).setOnUpdate((float value) =>
        {
            BgAudioSource.volume = value;
        }).setOnComplete(() =>
        {
            OnComplete();
        }).id;
    }

    private void StopBG()
    {
        // Cancelling the fade-in first keeps two tweens from writing the volume at the same time.
        LeanTween.cancel(volumeTweenId);
        isFadingOut = true;
        FadeOutBG(() =>
        {
            isFadingOut = false;
            BgAudioSource.Stop();
        });
    }

    public void PlaySFX(Clip currentClip)
    {
        switch (currentClip)
        {
            case Clip.Click:
                PlaySFX(click);
                break;
            case Clip.ScaleUp:
                PlaySFX(scaleUp);
                break;
            case Clip.ScaleDown:
                PlaySFX(scaleDown);
                break;
            case Clip.Notification:
                PlaySFX(notification);
                break;
            case Clip.ChatIncomingInChat:
                PlaySFX(chatIncomingInChat);
                break;
            case Clip.ChatIncomingInDashboard:
                PlaySFX(chatIncomingInDashboard);
                break;
            case Clip.ChatOutcoming:
                PlaySFX(chatOutcoming);
                break;
            case Clip.TransmissionArrived:
                PlaySFX(TransmissionArrived);
                break;
            case Clip.TaskLogArrived:
                PlaySFX(TaskLogArrived);
                break;
            case Clip.InvestigationArrived:
                PlaySFX(InvestigationArrived);
                break;
            case Clip.ImageArrived:
                PlaySFX(ImageArrived);
                break;
            case Clip.ToggleButton:
                PlaySFX(ToggleButton);
                break;
            case Clip.ConnectingToServer:
                PlaySFX(ConnectingToServer);
                break;
            case Clip.HomeSteadClick:
                PlaySFX(HomeSteadClick);
                break;
            default:
                break;
        }
    }

    private void PlaySFX(AudioClip clip)
    {
        // An unassigned clip field is skipped, so an enum value without a clip plays nothing.
        if (!clip)
            return;
        if (isSFX())
        {
            SFXAudioSaurce.clip = clip;
            // PlayOneShot lets rapid calls overlap on the one source instead of cutting each other
            // off.
            SFXAudioSaurce.PlayOneShot(clip);
        }
    }

    public void StopLoopSound()
    {
        LoopSFX.Stop();
    }

    public void PlayLoopSound()
    {
        // The effects setting is checked only when the loop starts, and DisableSFX does not stop a
        // loop that is already playing.
        if (isSFX())
        {
            LoopSFX.clip = ConnectingToServer;
            LoopSFX.Play();
        }
    }

    public void EnableMusic()
    {
        PlayerPrefs.SetInt("IsBg", 1);
        PlayBG();
    }

    public void DisableMusic()
    {
        PlayerPrefs.SetInt("IsBg", 0);
        StopBG();
    }

    public void EnableSFX()
    {
        // Changing the effects flag affects only later PlaySFX and PlayLoopSound calls.
        PlayerPrefs.SetInt("IsSFX", 1);
    }

    public void DisableSFX()
    {
        PlayerPrefs.SetInt("IsSFX", 0);
    }
}
