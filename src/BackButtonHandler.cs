/*
 * Routes the device back key (Escape) to whichever close action fits the current screen and
 * pop-up. Other scripts report where the user is by assigning CurrentUIState and
 * CurrentPopUpStates. Update reads the key, and HandleBackButton uses those two values to pick a
 * close button, panel or chat handler to invoke. The first instance is kept in the static
 * _instance so chat code can read and set these states. readyForInput gates the key: handling
 * Escape clears it, and only Awake or one of the two state setters sets it again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class BackButtonHandler : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later instance removes this component from its
    /// object.
    /// </summary>
    public static BackButtonHandler _instance;

    [SerializeField]
    private UIStates currentUIState;

    [SerializeField]
    public UIStates previousUIState;

    [SerializeField]
    private PopUpStates currentPopUpStates;

    public Button chatUIBackButton;
    public Button creditUIBackButton;

    PanelHandler panelHandler;

    public ImagePreview imagePrview;
    public ChatHandler chatHandler;
    /// <summary>
    /// Cleared on each handled Escape press. The two state setters turn it back on, so back presses
    /// are ignored until the screen or pop-up state is assigned again.
    /// </summary>
    public bool readyForInput = true;

    public UIStates CurrentUIState
    {
        get { return currentUIState; }
        set
        {
            // Copies the old screen before overwriting it, so assigning the same value still makes
            // previousUIState equal to that value.
            previousUIState = currentUIState;
            currentUIState = value;
            readyForInput = true;
        }
    }

    public PopUpStates CurrentPopUpStates
    {

        get { return currentPopUpStates; }
        set
        {
            currentPopUpStates = value;
            readyForInput = true;
        }
    }

    private void Awake()
    {

        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            DestroyImmediate(this);
        }
        readyForInput = true;
        panelHandler = GetComponent<PanelHandler>();
    }

    // Update is called once per frame
    void Update()
    {
        // True only on the frame the key goes down, so holding Escape is handled once.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (readyForInput)
            {
                readyForInput = false;
                HandleBackButton();
            }
        }
    }

    IEnumerator ActivateDeviceButtonInput()
    {
        yield return new WaitForSeconds(1f);
        readyForInput = true;
    }

    void HandleBackButton()
    {
        // The outer switch picks by screen and the inner one by open pop-up. Any combination not
        // listed does nothing and leaves readyForInput cleared.
        switch (CurrentUIState)
        {
            case UIStates.DASHBOARD:
                switch (CurrentPopUpStates)
                {
                    case PopUpStates.NONE:
                        // Show exit button here.
                        CurrentPopUpStates = PopUpStates.Exit;
                        UIManager.Instance.ShowExitPopUp();
                        Debug.Log("Show Exit panel");
                        break;
                    case PopUpStates.Exit:
                        // Disable exit button here.
                        UIManager.Instance.OnExitNoClicked();
                        Debug.Log("Show Dashboard stable");
                        break;
                    case PopUpStates.TASKLOG:

                        // opend the task log. go back to dashboard. 
                        Debug.Log("Show Dashboard stable");
                        // Closing goes through the panel's own close button, so its listeners run
                        // just as they do on a tap.
                        panelHandler.panel_01.GetComponent<Panel>().closeButton.onClick.Invoke();
                        
                        break;
                    case PopUpStates.IMAGESUI:
                        Debug.Log("Show Settings");
                        panelHandler.panel_02.GetComponent<Panel>().closeButton.onClick.Invoke();
                        break;

                    case PopUpStates.INVESTIGATIONREPORT:
                        Debug.Log("Show Dashboard stable");
                        panelHandler.panel_03.GetComponent<Panel>().closeButton.onClick.Invoke();
                        break;
                    case PopUpStates.AVALONTRANSMISSION:
                        Debug.Log("Show Dashboard stable");
                        panelHandler.panel_04.GetComponent<Panel>().closeButton.onClick.Invoke();
                        break;
                    case PopUpStates.IMAGEPREVIEW:
                        Debug.Log("Show Image Preview");
                        imagePrview.OnImageClicked();
                        break;
                }
                break;
            case UIStates.SETTINGS:
                switch (CurrentPopUpStates)
                {
                    case PopUpStates.NONE:
                        // Go to home 
                        Debug.Log("Show Dashboard");
                        // With no pop-up open on the settings screen, back acts as the home
                        // button.
                        panelHandler.HomeSteadButton.onClick.Invoke();
                        break;
                    case PopUpStates.INVESTIGATIONSNAPSHOT:
                        Debug.Log("Show Dashboard stable");
                        panelHandler.InvestigationSnapShot.GetComponent<Panel>().closeButton.onClick.Invoke();
                        break;
                    case PopUpStates.VIDEOUI:
                        Debug.Log("Show Settings");
                        panelHandler.VideoPanel.GetComponent<Panel>().closeButton.onClick.Invoke();
                        break;

                    case PopUpStates.SETTINGS:
                        Debug.Log("Show Settings");
                        panelHandler.SettingPanel.GetComponent<Panel>().closeButton.onClick.Invoke();
                        break;
                    case PopUpStates.RESET:
                        Debug.Log("Show Settings");
                        panelHandler.ResetPanel.GetComponent<Panel>().closeButton.onClick.Invoke();
                        break;
                }
                break;
            case UIStates.CREDITS:
                Debug.Log("Show Settings");
                creditUIBackButton.onClick.Invoke();
                break;
            case UIStates.CHATUI:
                Debug.Log("Back Pressed on Chat UI");
                chatUIBackButton.onClick.Invoke();
                break;
            case UIStates.CHATIMAGEPREVIEW:
                Debug.Log("Back Pressed on Image Chat UI");
                chatHandler.BackToChat();
                break;
        }
    }
}
