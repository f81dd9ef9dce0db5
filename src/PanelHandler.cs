/*
 * Manages two groups of four Panels, the dashboard group panel_01 to panel_04 and a settings
 * group, and a HomeStead button that switches between them. OpenPanel opens one panel and hides
 * the other panels in its group; ClosePanel closes it, shows the other panels again and notifies
 * the panel's handler component. Both methods pick the group by comparing the panel's GameObject
 * name with PanelName strings. panelType records which group is visible. SwitchDashBoard hides one
 * group, waits, shows the other, and then updates BackButtonHandler's UI state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PanelHandler : MonoBehaviour
{
    /// <summary>
    /// Values are matched against GameObject names through ToString, so each panel object must
    /// carry exactly one of these names. TaskLog, ImagePanel, InvestigationTools and
    /// AvalonTransmission map to panel_01, panel_02, panel_03 and panel_04; the numeric values play
    /// no part.
    /// </summary>
    public enum PanelName
    {
        TaskLog = 0,
        InvestigationSnapshot,
        InvestigationTools,
        AvalonTransmission,
        ImagePanel,
        VideoPanel,
        SettingPanel,
        ResetPanel
    }
    private enum PanelType
    {
        Dashboard = 0,
        Setting = 1
    }
    public Panel panel_01;
    public Panel panel_02;
    public Panel panel_03;
    public Panel panel_04;
    public Panel InvestigationSnapShot;
    public Panel VideoPanel;
    public Panel SettingPanel;
    public Panel ResetPanel;
    public Button HomeSteadButton;
    public Image HomeStead;
    public Color highLightColor;
    public MainMenu mainMenu;

    private Color DefaultColor;
    /// <summary>
    /// Starts at Dashboard, the enum's zero value, which matches Start hiding the settings group.
    /// </summary>
    private PanelType panelType;
    /// <summary>
    /// Delay before HomeStead becomes clickable again after a close; it matches the one-second
    /// close delays in Panel.Close.
    /// </summary>
    private float closeAnimDuration = 1.0f;
    /// <summary>
    /// Waits between the hide and show stages of SwitchDashBoard, so one full switch takes about
    /// 1.44 s.
    /// </summary>
    private float hideAnimDuration = 0.72f;
    private float showAnimDuration = 0.72f;

    void Start()
    {
        // The original colour is cached before any highlight, so switching back to the dashboard
        // can restore it.
        DefaultColor = HomeStead.color;
        StartCoroutine(HideSettingBoard());
    }

    private IEnumerator HideSettingBoard()
    {
        // Passing true skips the logo fade, so only the Animator's Show bool changes at startup.
        InvestigationSnapShot.Hide(true);
        VideoPanel.Hide(true);
        SettingPanel.Hide(true);
        ResetPanel.Hide(true);

        yield return new WaitForSeconds(0.1f);

        DisableButton(InvestigationSnapShot.gameObject);
        DisableButton(VideoPanel.gameObject);
        DisableButton(SettingPanel.gameObject);
        DisableButton(ResetPanel.gameObject);
    }

    private void EnableButton(GameObject panelObj)
    {
    }

    private void DisableButton(GameObject panelObj)
    {
    }

    /// <summary>
    /// Clearing both interactable and raycastTarget keeps HomeStead from taking clicks while a
    /// panel is open. EnableHomeStead restores both after ClosePanel. A name not listed in the
    /// chain still opens the panel, but no siblings are hidden.
    /// </summary>
    public void OpenPanel(Panel panel)
    {
        panel.Open();
        HomeSteadButton.interactable = false;
        HomeSteadButton.GetComponent<Image>().raycastTarget = false;

        if (panel.name == PanelName.TaskLog.ToString())
        {
            panel_02.Hide(false);
            panel_03.Hide(false);
            panel_04.Hide(false);
        }
        else if (panel.name == PanelName.ImagePanel.ToString())
        {
            panel_01.Hide(false);
            panel_03.Hide(false);
            panel_04.Hide(false);
        }
        else if (panel.name == PanelName.InvestigationTools.ToString())
        {
            panel_01.Hide(false);
            panel_02.Hide(false);
            panel_04.Hide(false);
        }
        else if (panel.name == PanelName.AvalonTransmission.ToString())
        {
            panel_01.Hide(false);
            panel_02.Hide(false);
            panel_03.Hide(false);
        }
        else if (panel.name == PanelName.SettingPanel.ToString())
        {
            InvestigationSnapShot.Hide(false);
            VideoPanel.Hide(false);
            ResetPanel.Hide(false);
        }
        else if (panel.name == PanelName.InvestigationSnapshot.ToString())
        {
            SettingPanel.Hide(false);
            VideoPanel.Hide(false);
            ResetPanel.Hide(false);
        }
        else if (panel.name == PanelName.ResetPanel.ToString())
        {
            SettingPanel.Hide(false);
            VideoPanel.Hide(false);
            InvestigationSnapShot.Hide(false);
        }
        else if (panel.name == PanelName.VideoPanel.ToString())
        {
            SettingPanel.Hide(false);
            InvestigationSnapShot.Hide(false);
            ResetPanel.Hide(false);
        }
    }

    /// <summary>
    /// StopAllCoroutines stops only coroutines started by this handler, such as a running
    /// SwitchDashBoard; coroutines run by the Panels themselves keep going.
    /// </summary>
    public void ClosePanel(Panel panel)
    {
        mainMenu.EnableDisableCarousel(1f, false, true);
        StopAllCoroutines();

        // Invoke calls EnableHomeStead by its string name after closeAnimDuration, undoing the
        // lock that OpenPanel set.
        Invoke("EnableHomeStead", closeAnimDuration);

        panel.Close();

        if (panel.name == PanelName.TaskLog.ToString())
        {
            panel_02.Show(false);
            panel_03.Show(false);
            panel_04.Show(false);

            // panel_01 must have a TaskLogHandler component; each dashboard branch calls OnClosed
            // on the handler type its panel carries.
            panel_01.GetComponent<TaskLogHandler>().OnClosed();
            // EnableMessenger runs at 1.1 s, just after the one-second close. Only matched names
            // schedule it, so an unmatched name leaves the carousel in the state set by the first
            // call.
            Invoke("EnableMessenger", 1.1f);
        }
        else if (panel.name == PanelName.ImagePanel.ToString())
        {
            panel_01.Show(false);
            panel_03.Show(false);
            panel_04.Show(false);

            panel_02.GetComponent<ImagePanelHandler>().OnClosed();
            Invoke("EnableMessenger", 1.1f);
        }
        else if (panel.name == PanelName.InvestigationTools.ToString())
        {
            panel_01.Show(false);
            panel_02.Show(false);
            panel_04.Show(false);

            panel_03.GetComponent<InvestigationToolHandler>().OnClosed();
            Invoke("EnableMessenger", 1.1f);
        }
        else if (panel.name == PanelName.AvalonTransmission.ToString())
        {
            panel_01.Show(false);
            panel_02.Show(false);
            panel_03.Show(false);

            panel_04.GetComponent<AvalonTransmissionHandler>().OnClosed();
            Invoke("EnableMessenger", 1.1f);
        }
        else if (panel.name == PanelName.SettingPanel.ToString())
        {
            InvestigationSnapShot.Show(false);
            VideoPanel.Show(false);
            ResetPanel.Show(false);
            Invoke("EnableMessenger", 1.1f);
        }
        else if (panel.name == PanelName.InvestigationSnapshot.ToString())
        {
            SettingPanel.Show(false);
            VideoPanel.Show(false);
            ResetPanel.Show(false);
            Invoke("EnableMessenger", 1.1f);
        }
        else if (panel.name == PanelName.ResetPanel.ToString())
        {
            SettingPanel.Show(false);
            VideoPanel.Show(false);
            InvestigationSnapShot.Show(false);
            Invoke("EnableMessenger", 1.1f);
        }
        else if (panel.name == PanelName.VideoPanel.ToString())
        {
            SettingPanel.Show(false);
            InvestigationSnapShot.Show(false);
            ResetPanel.Show(false);
            Invoke("EnableMessenger", 1.1f);
        }
    }

    private void EnableMessenger()
    {
        mainMenu.EnableDisableCarousel(1f, true, true);
    }

    private void DisableMessenger()
    {
        mainMenu.EnableDisableCarousel(1f, false, false);
    }

    public void OnHomeSteadClicked()
    {
        StartCoroutine(SwitchDashBoard());
    }

    /// <summary>
    /// Each branch flips panelType at its start, and the else-if makes exactly one branch run per
    /// call. HomeSteadButton stays non-interactable until the last wait ends, which blocks a second
    /// switch through the button mid-transition.
    /// </summary>
    private IEnumerator SwitchDashBoard()
    {
        if (panelType == PanelType.Dashboard)
        {
            panelType = PanelType.Setting;

            DisableMessenger();
            HomeStead.color = highLightColor;
            HomeSteadButton.interactable = false;

            // The back button is held off for the whole switch; this method does not set
            // readyForInput back.
            BackButtonHandler._instance.readyForInput = false;

            // Hide(true) skips the logo fade, so only the Animator's Show bool changes and the
            // logo keeps its alpha.
            panel_01.Hide(true);
            panel_02.Hide(true);
            panel_03.Hide(true);
            panel_04.Hide(true);

            yield return new WaitForSeconds(hideAnimDuration);

            EnableButton(InvestigationSnapShot.gameObject);
            EnableButton(VideoPanel.gameObject);
            EnableButton(SettingPanel.gameObject);
            EnableButton(ResetPanel.gameObject);

            DisableButton(panel_01.gameObject);
            DisableButton(panel_02.gameObject);
            DisableButton(panel_03.gameObject);
            DisableButton(panel_04.gameObject);

            InvestigationSnapShot.Show(true);
            VideoPanel.Show(true);
            SettingPanel.Show(true);
            ResetPanel.Show(true);

            // A second wait lets the show animations finish before input and the carousel return.
            yield return new WaitForSeconds(showAnimDuration);

            HomeSteadButton.interactable = true;
            EnableMessenger();

            // Updated only after the animations end, so back-button logic sees SETTINGS once the
            // settings group is fully visible.
            BackButtonHandler._instance.CurrentUIState = UIStates.SETTINGS;
            BackButtonHandler._instance.CurrentPopUpStates = PopUpStates.NONE;


        }
        else if (panelType == PanelType.Setting)
        {
            panelType = PanelType.Dashboard;

            BackButtonHandler._instance.readyForInput = false;

            DisableMessenger();

            HomeStead.color = DefaultColor;
            HomeSteadButton.interactable = false;

            InvestigationSnapShot.Hide(true);
            VideoPanel.Hide(true);
            SettingPanel.Hide(true);
            ResetPanel.Hide(true);

            yield return new WaitForSeconds(hideAnimDuration);

            EnableButton(panel_01.gameObject);
            EnableButton(panel_02.gameObject);
            EnableButton(panel_03.gameObject);
            EnableButton(panel_04.gameObject);

            DisableButton(InvestigationSnapShot.gameObject);
            DisableButton(VideoPanel.gameObject);
            DisableButton(SettingPanel.gameObject);
            DisableButton(ResetPanel.gameObject);

            panel_01.Show(true);
            panel_02.Show(true);
            panel_03.Show(true);
            panel_04.Show(true);

            yield return new WaitForSeconds(showAnimDuration);

            HomeSteadButton.interactable = true;
            EnableMessenger();

            // Mirrors the settings branch: the dashboard state is published only after the
            // dashboard group is shown.
            BackButtonHandler._instance.CurrentUIState = UIStates.DASHBOARD;
            BackButtonHandler._instance.CurrentPopUpStates = PopUpStates.NONE;

        }

        yield return null;
    }

    /// <summary>
    /// Public so Invoke can call it by name; it restores both fields that OpenPanel cleared.
    /// </summary>
    public void EnableHomeStead()
    {
        HomeSteadButton.interactable = true;
        HomeSteadButton.GetComponent<Image>().raycastTarget = true;
    }
}
