/*
 * Checks the dashboard panels after a guest login. It covers the transmission and report counters
 * and the server acknowledgements sent on opening, the task log's rows and icons after unlocks,
 * and the media grid and its preview. It also opens and closes every panel on both boards. Open
 * does the shared round trip: it clicks a panel and waits for its pop-up state and animated title,
 * checks that a second click and the other panels are inert, then closes it and checks that the
 * title is cleared and the carousel is usable again.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The dashboard panels: jobs 9 to 13.</summary>
public class PanelTests : GameTest
{
    [Fact]
    public void TransmissionsCountUnreadHighlightAndAcknowledgeOnOpening()
    {
        Guest();
        WaitFor(() => TextOf("AvalonTransmission/SmallContent/Total") == "2", 60);
        // Both transmissions are unread before the panel is first opened.
        Assert.Equal("2", TextOf("AvalonTransmission/SmallContent/Unread"));
        WaitFor(() => Active("AvalonTransmission/Notification"));

        Click("AvalonTransmission");
        // Opening zeroes Unread at once, and an acknowledgement for each of ids 1 and 3 must then
        // reach the server.
        Assert.Equal("0", TextOf("AvalonTransmission/SmallContent/Unread"));
        WaitForServer("acknowledge avalon_transmission 1");
        WaitForServer("acknowledge avalon_transmission 3");
        Wait(1.5f);
        Assert.Equal(2, Find<AvalonTransmissionHandler>("AvalonTransmission").messageContainer.childCount);
    }

    [Fact]
    public void InvestigationReportsCountUnreadAndAcknowledgeWhileTheirPanelIsOpen()
    {
        Guest();
        // The panel is opened before the report arrives, so Unread never leaves 0: the report is
        // acknowledged while the panel is open.
        Click("InvestigationTools");
        WaitFor(() => TextOf("InvestigationTools/SmallContent/Total") == "1", 60);

        Assert.Equal("0", TextOf("InvestigationTools/SmallContent/Unread"));
        WaitForServer("acknowledge investigation_tool 1");
        var message = FindObject<InvestigationToolHandler>().messageContainer.GetChild(0).GetComponent<TransmissionMessage>();
        Assert.Equal("Override log", message.Title.text);
    }

    [Fact]
    public void TaskUnlockCompletesItsTaskAndShowsTheNext()
    {
        Guest();
        var tasks = FindObject<TaskLogHandler>();
        WaitFor(() => tasks.container.childCount == 2, 60);

        // Rows are taken in container order, so row 0 is task 1 and row 1 must carry id 2.
        var rows = tasks.container.Cast<Transform>().Select(t => t.GetComponent<TaskLog>()).ToArray();
        Assert.True(rows[0].isDone);
        Assert.Equal("bullet_done", rows[0].bullete.sprite.name);
        Assert.False(rows[1].isDone);
        Assert.Equal(2, rows[1].id);
        Assert.Equal("task_done", tasks.smalltaskContainer.GetChild(0).GetComponent<TaskIcon>().taskIcon.sprite.name);
        Assert.Equal("task_pending", tasks.smalltaskContainer.GetChild(1).GetComponent<TaskIcon>().taskIcon.sprite.name);

        // Task 4 arrives while task 3 has no row yet: its own icon is done, and its row is not added twice.
        tasks.Notify(new Network.Request.Unlock { table = "task_log", id = 4 });
        Assert.Equal(new[] { 1, 2, 4 }, tasks.container.Cast<Transform>().Select(t => t.GetComponent<TaskLog>().id));
        // Smalltask icon 2 belongs to task 3, which stays pending, and icon 3 belongs to task 4,
        // which the unlock marks done.
        Assert.False(tasks.smalltaskContainer.GetChild(2).GetComponent<TaskIcon>().isDone);
        Assert.True(tasks.smalltaskContainer.GetChild(3).GetComponent<TaskIcon>().isDone);
        // An unread task is found by its id, not by its list position.
        tasks.UpdateUnreadList(2);
        // Id 2 sits at position 1, so a lookup by position would mark the wrong row.
        Assert.True(tasks.container.GetChild(1).GetComponent<TaskLog>().isDone);
    }

    [Fact]
    public void MediaUnlockLoadsItsTileAndATapOpensThePreview()
    {
        Guest();
        var grid = FindObject<ImagePanelHandler>().bigGridContainer;
        // The first tile must be unlocked before the panel opens, and its sprite loads only
        // afterwards.
        WaitFor(() => grid.GetChild(0).GetComponent<Imagelist>().isUnlock, 60);
        Click("ImagePanel");
        WaitFor(() => grid.GetChild(0).GetComponent<Imagelist>().image.sprite != null);
        Wait(1.5f);

        // The second tile stays locked and gets no sprite.
        Assert.Null(grid.GetChild(1).GetComponent<Imagelist>().image.sprite);
        Assert.Equal("image_unlocked", FindObject<ImagePanelHandler>().smallGridContainer.GetChild(0).GetComponent<TaskIcon>().taskIcon.sprite.name);
        // The tile is clicked by its GameObject name, the media file name.
        Click("cryo_bay.png");
        Assert.Equal("cryo_bay.png", Find<Image>("ImagePreview").sprite.texture.name);
        Assert.Equal(PopUpStates.IMAGEPREVIEW, State.CurrentPopUpStates);
        Click("ImagePreview");
        Assert.False(Active("ImagePreview"));
        Assert.Equal(PopUpStates.IMAGESUI, State.CurrentPopUpStates);
    }

    [Fact]
    public void EachPanelOpensAndClosesAndHomeSteadSwitchesBoards()
    {
        Guest();
        Open("TaskLog", PopUpStates.TASKLOG, "CASE TASKS");
        Open("ImagePanel", PopUpStates.IMAGESUI, null);
        Open("InvestigationTools", PopUpStates.INVESTIGATIONREPORT, "CASE FILES");
        Open("AvalonTransmission", PopUpStates.AVALONTRANSMISSION, null);
        // TaskLog is opened again to check that it reopens after the other panels.
        Open("TaskLog", PopUpStates.TASKLOG, "CASE TASKS");

        // HomeStead switches to the SETTINGS board with its own panels, and a second click returns
        // to the dashboard.
        Click("HomeStead");
        Wait(2);
        Assert.Equal(UIStates.SETTINGS, State.CurrentUIState);
        Open("InvestigationSnapshot", PopUpStates.INVESTIGATIONSNAPSHOT, "EVIDENCE IMAGES");
        Open("VideoPanel", PopUpStates.VIDEOUI, "VIDEO");
        Open("SettingPanel", PopUpStates.SETTINGS, "SETTINGS");
        Open("ResetPanel", PopUpStates.RESET, null);
        Click("HomeStead");
        Wait(2);
        Assert.Equal(UIStates.DASHBOARD, State.CurrentUIState);
    }

    /// <summary>
    /// A null title makes the expected title the panel's AnimateText.fullText. The fixed waits of
    /// 3.5 and 2 game seconds let the open and close play out before the asserts.
    /// </summary>
    static void Open(string panel, PopUpStates popUp, string title)
    {
        Click(panel);
        Wait(3.5f);
        Assert.Equal(popUp, State.CurrentPopUpStates);
        Assert.True(Active(panel + "/BigContent"));
        string fullTitle = title ?? GameObject.Find(panel + "/BigTitle").GetComponent<AnimateText>().fullText;
        WaitFor(() => TextOf(panel + "/BigTitle") == fullTitle, 10);
        // A second click on an open panel must report "not clicked".
        Assert.Contains("not clicked", Player.Command("click " + panel));
        var others = GameObject.Find(panel).transform.parent.Cast<Transform>().Where(other => other.GetComponent<Panel>() != null && other.name != panel);
        // Only the first line of each "show" reply is checked. Each other sibling with a Panel
        // must report Show=False.
        Assert.All(others, other => Assert.Contains("Show=False", Player.Command("show " + other.name).Split('\n')[0]));

        Click(panel + "/CloseButton");
        Wait(2);
        Assert.Equal(PopUpStates.NONE, State.CurrentPopUpStates);
        Assert.False(Active(panel + "/BigContent"));
        // Closing must empty the title, and every carousel item's CanvasGroup must be interactable
        // again.
        Assert.Equal("", TextOf(panel + "/BigTitle"));
        Assert.All(FindObject<MainMenu>().carousel_GO.transform.Cast<Transform>(), item => Assert.True(item.GetComponentInChildren<CanvasGroup>().interactable));
    }
}
