/*
 * Drives the settings screen. It mirrors SoundManager's music and effects state in paired on/off
 * toggles and status labels, and switches sound on or off when a toggle changes. It also shows the
 * Facebook login panel depending on a saved user id, and swaps the main UI for a scrolling credits
 * view and back. Analytics events for the sound toggles are logged only once NetworkManager
 * reports the game started, and opening or closing credits updates BackButtonHandler's UI state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SettingHandler : MonoBehaviour
{

    public Toggle musicOn, musicOff, sfxOn, sfxOff;
    public Text musiStat, SFXStat;
    public GameObject FBLoginPanel, CreditsPanel;
    public CanvasGroup MainUI_BG, Credits_BG;

    public Text FBLoginStatSmallText;


    string ON = "ON";
    string Off = "Off";

    string LoggedIn = "LoggedIn";
    string LoggedOff = "LoggedOff";

    public ParticleSystem starField_PS;
    public MainMenu mainMenu;
    public GameObject transCreditText;

    // Use this for initialization
    void Start()
    {
        // Parks the credits text one rect height below its place with a zero-duration tween, which
        // is where the scroll in OnCreditsButtonClicked starts.
        LeanTween.moveLocalY(transCreditText, -transCreditText.GetComponent<RectTransform>().rect.height, 0);

        // Only one toggle of each pair is set on, musicOn or musicOff, chosen by the current
        // SoundManager state.
        if (SoundManager.Instance.isBG())
        {
            musicOn.isOn = true;
            musiStat.text = ON;
        }
        else
        {
            musicOff.isOn = true;
            musiStat.text = Off;
        }
        if (SoundManager.Instance.isSFX())
        {
            sfxOn.isOn = true;
            SFXStat.text = ON;
        }
        else
        {
            sfxOff.isOn = true;
            SFXStat.text = Off;
        }

    }

    public void SetFacebookVisibility()
    {
        // A saved FBUserID key counts as logged in whatever its value; without it, the login panel
        // is shown.
        if (!PlayerPrefs.HasKey("FBUserID"))
        {
            FBLoginStatSmallText.text = LoggedOff;
            FBLoginPanel.SetActive(true);
        }
        else
        {
            FBLoginStatSmallText.text = LoggedIn;
            FBLoginPanel.SetActive(false);
        }

    }

    public void OnMusicToggle()
    {
        // The new state is read from musicOn alone: on enables music, and anything else disables
        // it.
        if (musicOn.isOn)
        {
            musiStat.text = ON;
            SoundManager.Instance.EnableMusic();

            // Analytics is skipped until the game has started, so toggling before then leaves no
            // event.
            if(NetworkManager.Instance.isGameStarted)
            {
                Dictionary<string, string> Music_ON_Event = new Dictionary<string, string>()
                {
                    {"ACTION","ON"}
                };
                FlurryAdapter.Instance.LogEventWithParams("Music ON", Music_ON_Event);
            }
        }
        else
        {
            musiStat.text = Off;
            SoundManager.Instance.DisableMusic();
            if(NetworkManager.Instance.isGameStarted)
            {
                Dictionary<string, string> Music_OFF_Event = new Dictionary<string, string>()
                {
                    {"ACTION","OFF"}
                };
                FlurryAdapter.Instance.LogEventWithParams("Music OFF", Music_OFF_Event);
            }
        }
    }

    public void OnSFXToggle()
    {
        // Same pattern as OnMusicToggle for sound effects, reading only sfxOn.
        if (sfxOn.isOn)
        {
            SFXStat.text = ON;
            SoundManager.Instance.EnableSFX();

            if(NetworkManager.Instance.isGameStarted)
            {
                Dictionary<string, string> SFX_ON_Event = new Dictionary<string, string>()
                {
                    {"ACTION","ON"}
                };
                FlurryAdapter.Instance.LogEventWithParams("SFX ON", SFX_ON_Event);
            }
        }
        else
        {
            SFXStat.text = Off;
            SoundManager.Instance.DisableSFX();

            if(NetworkManager.Instance.isGameStarted)
            {
                Dictionary<string, string> SFX_OFF_Event = new Dictionary<string, string>()
                {
                    {"ACTION","OFF"}
                };
                FlurryAdapter.Instance.LogEventWithParams("SFX OFF", SFX_OFF_Event);
            }
        }
    }

    public void OnFBToggle()
    {
        // The login result arrives through the callback. On success the account is linked and the
        // label and panel refresh; a failure leaves everything unchanged.
        UIManager.Instance.OnSettingFBLoginClicked((bool success) =>
        {
            if (success)
            {
                NetworkManager.Instance.LinkToFacebook();
                SetFacebookVisibility();
            }
            else
            {

            }
        });
    }

    public void OnCreditsButtonClicked()
    {
        // Alpha, interactable and blocksRaycasts are switched together, so the hidden group
        // neither shows nor takes input; BackToChat reverses each value.
        Credits_BG.alpha = 1.0f;
        Credits_BG.interactable = true;
        Credits_BG.blocksRaycasts = true;

        MainUI_BG.alpha = 0.0f;
        MainUI_BG.interactable = false;
        MainUI_BG.blocksRaycasts = false;

        ParticleSystem.EmissionModule em = starField_PS.emission;
        em.enabled = true;

        CreditsPanel.SetActive(true);
        mainMenu.EnableDisableCarousel(0.0f, false, false);
        mainMenu.header_GO.SetActive(false);

        // Scrolls the text up by two rect heights, from one height below to one above, over 20 s;
        // setRepeat(-1) restarts it endlessly until BackToChat cancels it.
        LeanTween.moveLocalY(transCreditText, transCreditText.GetComponent<RectTransform>().rect.height, 20.0f).setRepeat(-1);

        FlurryAdapter.Instance.LogEvent("credits_viewed");
        BackButtonHandler._instance.CurrentUIState = UIStates.CREDITS;
    }

    public void BackToChat()
    {
        // The repeating tween must be cancelled before the reset move, or it would keep moving the
        // text.
        LeanTween.cancel(transCreditText);
        LeanTween.moveLocalY(transCreditText, -transCreditText.GetComponent<RectTransform>().rect.height, 0);
        ParticleSystem.EmissionModule em = starField_PS.emission;
        em.enabled = false;

        Credits_BG.alpha = 0.0f;
        Credits_BG.interactable = false;
        Credits_BG.blocksRaycasts = false;

        MainUI_BG.alpha = 1.0f;
        MainUI_BG.interactable = true;
        MainUI_BG.blocksRaycasts = true;

        mainMenu.EnableDisableCarousel(1.0f, true, true);
        mainMenu.header_GO.SetActive(true);

        BackButtonHandler._instance.CurrentUIState = UIStates.SETTINGS;
    }
}
