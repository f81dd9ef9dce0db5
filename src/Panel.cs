/*
 * Turns a dashboard tile into a panel that animates open into a full view and closes back again.
 * It drives an Animator bool, fades child elements in and out with LeanTween, and turns objects on
 * or off after delays through Invoke and coroutines. Open hides the small content, blocks the back
 * button and shows the big content after openAnimDuration. Close reverses these steps and stops
 * the title coroutine that Open stored. Both methods also set BackButtonHandler's popup state, so
 * the back button knows which panel is open.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Panel : MonoBehaviour
{
    public Button closeButton;
    public RectTransform smallContent;
    public RectTransform bigContent;
    public float closeButtonOnTime;
    public float panelButtonOnTime;
    public RectTransform logo;

    private Animator panelAnimator;
    /// <summary>
    /// Delay before the big content and the title text appear. It should match the length of the
    /// open animation.
    /// </summary>
    private float openAnimDuration = 1.0f;
    private MainMenu mainMenu;

    public GameObject TitleText;

    public PopUpStates popUpType;

    IEnumerator coroutine;

    void Awake()
    {
        mainMenu = FindObjectOfType<MainMenu>();
        panelAnimator = GetComponent<Animator>();
    }

    public void Open()
    {
        mainMenu.EnableDisableTouch(false, 0.0f);
        mainMenu.EnableDisableTouch(true, 2.0f);

        // Kept in a field so Close can stop it if the panel closes before the title has appeared.
        coroutine = ShowTitleText(openAnimDuration);
        StartCoroutine(coroutine);

        panelAnimator.SetBool(MainMenu.PanelAnimation.Open.ToString(), true);

        HideSmallContent();

        BackButtonHandler._instance.readyForInput = false;
        // Invoke calls the method by its string name, so renaming ShowBigContent breaks this call
        // without a compile error.
        Invoke("ShowBigContent", openAnimDuration);

        // The tile's own button is turned off so the open panel cannot be reopened; Close turns it
        // back on after the close animation.
        StartCoroutine(SetButtonInteractable(GetComponent<Button>(), 0.0f, false));
        // The close button appears only after closeButtonOnTime seconds, so it cannot be pressed
        // mid-animation.
        EnableDisableGameObject(closeButton.gameObject, closeButtonOnTime, true);
    }
    IEnumerator ShowTitleText(float wait)
    {
        yield return new WaitForSeconds(wait);
        TitleText.GetComponent<AnimateText>().ShowTextOnEnable();
    }

    public void Close()
    {
        panelAnimator.SetBool(MainMenu.PanelAnimation.Open.ToString(), false);

        // If the title has already appeared, stopping the coroutine does nothing, so DisableText
        // is needed to clear the shown text.
        StopCoroutine(coroutine);
        TitleText.GetComponent<AnimateText>().DisableText();
        HideBigContent();

        // The one-second delay lets the close animation finish before the small tiles fade back
        // in; ShowSmallContent also resets the popup state to NONE.
        Invoke("ShowSmallContent", 1.0f);

        EnableDisableGameObject(closeButton.gameObject, 0, false);
        StartCoroutine(SetButtonInteractable(GetComponent<Button>(), 1.0f, true));
    }

    public void Show(bool ignoreLogo = false)
    {
        // The logo fades in over 0.1 s after a 0.3 s delay; passing true leaves the logo's alpha
        // untouched.
        if (!ignoreLogo)
            LeanTween.alpha(logo, 1.0f, 0.1f).setDelay(0.3f);

        panelAnimator.SetBool(MainMenu.PanelAnimation.Show.ToString(), true);
    }

    public void Hide(bool ignoreLogo = false)
    {
        if (!ignoreLogo)
            LeanTween.alpha(logo, 0.0f, 0.8f);

        panelAnimator.SetBool(MainMenu.PanelAnimation.Show.ToString(), false);
    }

    private IEnumerator SetButtonInteractable(Button button, float waitTime, bool interactable)
    {
        yield return new WaitForSeconds(waitTime);

        button.interactable = interactable;
    }

    private void ShowSmallContent()
    {
        for (int i = 0; i < smallContent.transform.childCount; i++)
        {
            // Fades are staggered by 0.015 s per child; with 5 children the last fade starts at
            // 0.06 s.
            LeanTween.alpha(smallContent.transform.GetChild(i).GetComponent<RectTransform>(), 1.0f, 0.05f).setDelay(i * 0.015f);
        }

        BackButtonHandler._instance.CurrentPopUpStates = PopUpStates.NONE;
    }

    private void HideSmallContent()
    {
        for (int i = 0; i < smallContent.transform.childCount; i++)
        {
            LeanTween.alpha(smallContent.transform.GetChild(i).GetComponent<RectTransform>(), 0.0f, 0.05f).setDelay(i * 0.01f);
        }
    }

    private void ShowBigContent()
    {
        bigContent.gameObject.SetActive(true);

        // Only the children of bigContent's first child are faded, so bigContent needs at least
        // one child.
        RectTransform bigButtonRoot = bigContent.transform.GetChild(0).GetComponent<RectTransform>();

        for (int i = 0; i < bigButtonRoot.childCount; i++)
        {
            LeanTween.alpha(bigButtonRoot.transform.GetChild(i).GetComponent<RectTransform>(), 1.0f, 0.075f).setDelay(i * 0.01f);
        }

        BackButtonHandler._instance.CurrentPopUpStates = popUpType;
    }

    private void HideBigContent()
    {
        RectTransform bigButtonRoot = bigContent.transform.GetChild(0).GetComponent<RectTransform>();

        for (int i = 0; i < bigButtonRoot.childCount; i++)
        {
            LeanTween.alpha(bigButtonRoot.transform.GetChild(i).GetComponent<RectTransform>(), 0.0f, 0.05f);
        }

        // The children fade out over 0.05 s, and the whole object is deactivated at 1 s, after the
        // fade.
        EnableDisableGameObject(bigContent.gameObject, 1.0f, false);
    }

    private void EnableDisableGameObject(GameObject go, float waitTime, bool enable)
    {
        StartCoroutine(EnableDisableGameObject_CO(go, waitTime, enable));
    }

    /// <summary>
    /// The coroutine runs on this Panel, so deactivating the Panel's GameObject before waitTime
    /// stops it and the SetActive never happens.
    /// </summary>
    private IEnumerator EnableDisableGameObject_CO(GameObject go, float waitTime, bool enable)
    {
        yield return new WaitForSeconds(waitTime);

        go.SetActive(enable);
    }
}
