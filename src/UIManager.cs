/*
 * Acts as a single shared entry point for UI events. Button callbacks play the matching
 * SoundManager clip, while other handlers forward to the menu, Facebook login, image preview and
 * chat handlers or show and hide the exit pop-up. Most methods assume SoundManager.Instance is
 * already set, and some also assume NetworkManager.Instance is.
 */
using System;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{

    public static UIManager Instance;
    public Color NotificationColor;
    public MainMenu mainMenu;
    public FBLogin fbLogin;
    public GameObject lightBoxBtn;
    public ImagePreview imagePreview;
    public AvalonTransmissionHandler avalonTransmissionHandler;
    public InvestigationToolHandler investigationToolHandler;

    public GameObject ExitPopUp;

    void Awake()
    {
        if (Instance == null)
            Instance = this;
        else
            DestroyImmediate(this);
    }

    void Start()
    {
    }

    public void OnButtonClicked()
    {
        SoundManager.Instance.PlaySFX(SoundManager.Clip.Click);
    }

    public void OnScaleUp()
    {
        SoundManager.Instance.PlaySFX(SoundManager.Clip.ScaleUp);
    }

    public void ShowImagePreview(Sprite sprite)
    {
        imagePreview.ShowImage(sprite);
    }

    public void OnScaleDown()
    {
        SoundManager.Instance.PlaySFX(SoundManager.Clip.ScaleDown);
    }

    public void OnNotification()
    {
        SoundManager.Instance.PlaySFX(SoundManager.Clip.Notification);
    }

    public void OnSkipLoginButtonClicked()
    {
        // Disables the Facebook buttons, then starts authentication without a Facebook login and
        // logs the skip event.
        mainMenu.DisableFBButtons();
        NetworkManager.Instance.InitAuthentication();
        FlurryAdapter.Instance.LogEvent("facebook_skip");
    }

    public void OnSettingFBLoginClicked(Action<bool> OnLogin)
    {
        fbLogin.LoginFromSetting(OnLogin);
    }

    public void PlayPlusAnimation()
    {
        // Pulses the button forever. After a 1 s delay it scales to 0.9 in 0.2 s, to 1.1 in 0.4 s,
        // to 0.9 in 0.4 s and back to 1 in 0.2 s, then calls itself, so one cycle lasts 2.2 s.
        // Each extra call starts another chain on the same object.
        LeanTween.scale(lightBoxBtn, Vector3.one * 0.9f, 0.2f).setOnComplete(() =>
        {
            LeanTween.scale(lightBoxBtn, Vector3.one * 1.1f, 0.4f).setOnComplete(() =>
            {
                LeanTween.scale(lightBoxBtn, Vector3.one * 0.9f, 0.4f).setOnComplete(() =>
                {
                    LeanTween.scale(lightBoxBtn, Vector3.one, 0.2f).setOnComplete(() =>
                    {
                        PlayPlusAnimation();
                    });
                });
            });
        }).setDelay(1);
    }

    public void OnChatBackButtonClicked()
    {
        // Both handlers are told, so whichever one owns the open chat can react.
        avalonTransmissionHandler.OnBackFromChat();
        investigationToolHandler.OnBackFromChat();
    }

    public void OnHomeSteadClicked()
    {
        SoundManager.Instance.PlaySFX(SoundManager.Clip.HomeSteadClick);
    }

    public void OnToggleButtonClicked()
    {
        // The toggle sound plays only once the game has started.
        if (NetworkManager.Instance.isGameStarted)
            SoundManager.Instance.PlaySFX(SoundManager.Clip.ToggleButton);
    }

    public void ShowExitPopUp()
    {
        ExitPopUp.SetActive(true);
    }

    public void HideExitPopUp()
    {
        ExitPopUp.SetActive(false);
    }

    public void OnExitYesClicked()
    {
        Debug.Log("Exit Game");
        // Application.Quit has no effect in the Unity editor.
        Application.Quit();
    }

    public void OnExitNoClicked()
    {
        // Clears the back-button pop-up state, plays the click sound and hides the pop-up.
        BackButtonHandler._instance.CurrentPopUpStates = PopUpStates.NONE;
        OnButtonClicked();
        BackButtonHandler._instance.CurrentPopUpStates = PopUpStates.NONE;
        HideExitPopUp();
    }
}
