/*
 * Checks the game from its first launch through login, loading and the live connection. The tests
 * use the shared helpers to launch, click and wait, and read the test server's log and the printed
 * lines. They cover the splash titles, guest and Facebook login, a returning player's restored
 * progress, loss and return of the server, the timer, server labels, push registration and
 * analytics. The timer test reaches private members of MyTimer by reflection to force a case the
 * screen can't reach.
 */
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Launch, login, loading and the connection: jobs 1 to 5 and 19 to 22.</summary>
public class StartTests : GameTest
{
    [Fact]
    public void FirstLaunchShowsTheTitlesThenSlidesInTheLoginChoice()
    {
        Launch();
        Wait(3);
        // The last argument compares alphas to two decimal places, since the fade leaves them near
        // but not exactly at 1 or 0.
        Assert.Equal(1f, Find<Text>("HeroTitle").color.a, 2);
        Wait(6);
        Assert.Equal(0f, Find<Text>("HeroTitle").color.a, 2);
        Assert.Equal(1f, Find<Text>("GameTitle").color.a, 2);
        WaitForLoginChoice();
        Assert.Equal(UIStates.SPLASH, State.CurrentUIState);
    }

    [Fact]
    public void GuestLoadsTablesStoriesAndLabelsThenConnectsTheChat()
    {
        Guest();

        Assert.False(Active("LoginGroup"));
        Assert.Contains("[audio] play connecting", Printed);
        // The counts are what the loaded tables yield for a new guest: four tasks, four images and
        // two stories. The stories' two carousel entries appear later.
        Assert.Equal(4, FindObject<TaskLogHandler>().smalltaskContainer.childCount);
        Assert.Equal(4, FindObject<ImagePanelHandler>().bigGridContainer.childCount);
        Assert.Equal(2, FindObject<StoryDataHandler>().storyList.Count);
        WaitFor(() => GameObject.Find("Carousel").transform.childCount == 2);
        Assert.Contains("ws connect user " + UserId + ":", Server.Log);
    }

    [Fact]
    public void FacebookLoginAuthenticatesWithTheFacebookIds()
    {
        Launch();
        WaitForLoginChoice();
        Click("FacebookButton");
        WaitForDashboard();

        string facebookId = PlayerPrefs.GetString("FBUserID");
        Assert.Contains("Type=Facebook FacebookId=" + facebookId + " -> user " + UserId + " (new)", Server.Log);
        Assert.Contains("[analytics] facebook_login (start screen)", Printed);
    }

    [Fact]
    public void ReturningPlayerGetsProgressBackWithoutTheLoginChoice()
    {
        Guest();
        WaitForDecision();
        Click("AvalonTransmission");
        // Waits until the server has logged the acknowledgement, so the read state is saved before
        // the relaunch.
        WaitForServer("acknowledge avalon_transmission 3");

        Relaunch();
        // After twelve seconds the Facebook button is still below the screen, which shows the
        // login choice never slid in for a player already known.
        Wait(12);
        Assert.True(FindObject<MainMenu>().fbButton_GO.localPosition.y < 0);
        WaitForDashboard();

        Assert.Equal("2", TextOf("AvalonTransmission/SmallContent/Total"));
        Assert.Equal("0", TextOf("AvalonTransmission/SmallContent/Unread"));
        Assert.Equal("1", TextOf("InvestigationTools/SmallContent/Unread"));
        Assert.True(FindObject<TaskLogHandler>().smalltaskContainer.GetChild(0).GetComponent<TaskIcon>().isDone);
        Assert.Equal(2, FindObject<TaskLogHandler>().container.childCount);
        WaitFor(() => FindObject<ImagePanelHandler>().bigGridContainer.GetChild(0).GetComponent<Imagelist>().isUnlock);
        Assert.Contains(FindObject<StoryDataHandler>().storyDict[1], n => n.decision.Count > 0);
    }

    [Fact]
    public void NoConnectionShowsTheFailPopUpAndReloadStartsAgain()
    {
        try
        {
            // The server is stopped before launch so the first connection fails. The finally block
            // restarts it so later tests find it running.
            Server.Stop();
            Launch();
            SkipLogin();
            WaitFor(() => Active("NetworkFailPopUp"));
            Server.Start();
            Click("ReloadButton");
            Wait(1);
            Assert.False(Active("NetworkFailPopUp"));
            Assert.Contains("[analytics] user_disconnected_ok", Printed);

            SkipLogin();
            WaitForDashboard();
            WaitFor(() => Server.Log.Contains("ws connect user " + UserId));
            // Stopping the server again after the chat connected shows that the fail pop-up also
            // appears when an open connection drops.
            Server.Stop();
            WaitFor(() => Active("NetworkFailPopUp"));
        }
        finally
        {
            Server.Start();
        }
    }

    [Fact]
    public void TimerShowsTheStartDateAndTicks()
    {
        Guest();
        string elapsed = TextOf("Timer/ElapsedTime");
        Wait(3);

        Assert.NotEqual(elapsed, TextOf("Timer/ElapsedTime"));
        Assert.Matches(@"^\d\d:\d\d:\d\d$", TextOf("Timer/ElapsedTime"));
        Assert.Equal(TextOf("Timer/StartTime"), TextOf("InvestigationSnapshot/SmallContent/StartTime"));
        // The third space-separated word of the start time begins with the current year.
        Assert.Equal(DateTime.Now.Year.ToString(), TextOf("Timer/StartTime").Split(' ')[2].Substring(0, 4));
        Assert.EndsWith(" Light years", TextOf("Timer/AvalonDistance"));
        Assert.EndsWith(" Light years", TextOf("Timer/RequiredTransmission"));

        // A time reply that is not a date, before any time was fetched: the device time is used.
        var timer = FindObject<MyTimer>();
        // Resetting the private date to its default stands for the state before any time was
        // fetched.
        typeof(MyTimer).GetField("currentDateTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(timer, default(DateTime));
        // The address serves an image, so the reply handed to WaitForRequest cannot be parsed as a
        // date.
        var reply = new WWW("http://game-server.example:8081/passenger/v1/api/media/cryo_bay.png");
        timer.StartCoroutine((IEnumerator)typeof(MyTimer).GetMethod("WaitForRequest", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(timer, new object[] { reply }));
        WaitFor(() => reply.isDone);
        Wait(2);
        // Counted from the device's time, the elapsed time has only just begun, so its hours read
        // 00.
        Assert.Matches(@"^00:\d\d:\d\d$", TextOf("Timer/ElapsedTime"));
    }

    [Fact]
    public void LabelsFromTheServerReplaceTheDefaultsAndAnEmptyOneStaysEmpty()
    {
        Launch();
        Wait(1);
        Assert.Equal("TASK LOG", TextOf("TaskLog/SmallContent/Title"));
        SkipLogin();
        WaitForDashboard();
        Assert.Equal("CASE TASKS", TextOf("TaskLog/SmallContent/Title"));

        var labels = new AppLabels { data = new System.Collections.Generic.List<AppLabels.Data> { new AppLabels.Data { key = "firstTitletext", text = "" } } };
        // An empty text from the server replaces the current title instead of being skipped. The
        // images title, absent from this set, keeps its text.
        FindObject<TextManager>().SetLabels(labels);
        Wait(0.1f);
        Assert.Equal("", TextOf("TaskLog/SmallContent/Title"));
        Assert.Equal("IMAGES", TextOf("ImagePanel/SmallContent/Title"));
    }

    [Fact]
    public void PushIdsReachTheServerAfterAuthentication()
    {
        Guest();
        // The device registration is logged with the user id, which shows it was sent after
        // authentication.
        WaitFor(() => Server.Log.Contains("set_device user " + UserId + " RegistrationId="));
        Assert.Contains("Push Success", Printed);
    }

    [Fact]
    public void AnalyticsEventsArePrinted()
    {
        Guest();
        Assert.Contains("[analytics] app_launch", Printed);
        Assert.Contains("[analytics] facebook_skip", Printed);
    }
}
