/*
 * Drives the running game through the shared test helpers to check the settings panels and the
 * back key. Each test starts as a guest and opens a panel from the homestead. It then compares
 * player preferences, shown text, the printed log and the test server's log. Relaunch checks what
 * persists to the next start.
 */
using UnityEngine;
using Xunit;

/// <summary>The settings side and the device's back button: jobs 14 to 18.</summary>
public class SettingsTests : GameTest
{
    /// <summary>
    /// Clicks the homestead and then the named panel, waiting after each so the transition has
    /// finished before the next click.
    /// </summary>
    static void OpenSettingPanel(string panel)
    {
        Click("HomeStead");
        Wait(2);
        Click(panel);
        Wait(2.5f);
    }

    [Fact]
    public void MusicAndEffectsSwitchOffAndStayOffAtTheNextStart()
    {
        Guest();
        OpenSettingPanel("SettingPanel");
        Click("MusicOff");
        Click("SFXOff");

        // A zero in both preference keys is how the off state is stored.
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("IsBg"), PlayerPrefs.GetInt("IsSFX")));
        Assert.Equal(("Off", "Off"), (TextOf("MusicStatus"), TextOf("SFXStatus")));
        Assert.Contains("[analytics] Music OFF {ACTION=OFF}", Printed);
        Assert.Contains("[analytics] SFX OFF {ACTION=OFF}", Printed);
        // The stop of the background music is printed only some time after the click, hence the
        // wait.
        Wait(2);
        Assert.Contains("[audio] stop background_music", Printed);

        Relaunch();
        Wait(1);
        var settings = FindObject<SettingHandler>();
        Assert.True(settings.musicOff.isOn && settings.sfxOff.isOn);
        Assert.False(settings.musicOn.isOn || settings.sfxOn.isOn);
        Assert.Equal("Off", TextOf("MusicStatus"));
    }

    [Fact]
    public void GuestLinksFacebookFromTheSettings()
    {
        Guest();
        OpenSettingPanel("SettingPanel");
        Assert.Equal("LoggedOff", TextOf("FacebookStatus"));
        Click("FacebookLinkButton");

        // Polls the server log until the link request arrives carrying the Facebook id the game
        // stored.
        WaitFor(() => Server.Log.Contains("link_facebook user " + UserId + " FacebookId=" + PlayerPrefs.GetString("FBUserID")));
        Assert.Equal("LoggedIn", TextOf("FacebookStatus"));
        Assert.False(Active("FacebookLink"));
        Assert.Contains("[analytics] facebook_login_settings", Printed);
    }

    [Fact]
    public void CreditsOpenWithTheServersTextAndGoBack()
    {
        Guest();
        OpenSettingPanel("SettingPanel");
        Click("CreditsButton");
        // The starting height is read right after the click, so a larger value later shows the
        // credits scrolling upward.
        float start = GameObject.Find("CreditsText").transform.localPosition.y;
        Wait(2);

        Assert.Equal(UIStates.CREDITS, State.CurrentUIState);
        Assert.Equal(1f, Find<CanvasGroup>("Credits").alpha);
        Assert.True(GameObject.Find("CreditsText").transform.localPosition.y > start);
        Assert.DoesNotContain("Alan Brooks", TextOf("CreditsText"));
        Click("CreditsBackButton");
        Assert.Equal(UIStates.SETTINGS, State.CurrentUIState);
        Assert.Equal(0f, Find<CanvasGroup>("Credits").alpha);
    }

    [Fact]
    public void ResetWipesProgressAndReloadsAsANewPlayer()
    {
        Guest();
        // Kept before the reset, since the reset removes the stored server user id.
        string oldUser = UserId;
        // The carousel must be filled first, or the empty count after the reset would prove
        // nothing.
        WaitFor(() => GameObject.Find("Carousel").transform.childCount > 0);
        OpenSettingPanel("ResetPanel");
        Click("ResetButton");

        Assert.False(PlayerPrefs.HasKey("ServerUserID"));
        WaitFor(() => Server.Log.Contains("reset user " + oldUser + ": progress wiped"));
        WaitForLoginChoice();
        Assert.Equal(0, GameObject.Find("Carousel").transform.childCount);
        Assert.Contains("[analytics] game_reset", Printed);
    }

    [Fact]
    public void BackButtonStepsBackInEachStateAndExitAsks()
    {
        Guest();
        // On the dashboard with nothing open, the back key asks whether to exit.
        Key("Escape");
        Assert.True(Active("ExitPopUp"));
        Click("NoButton");
        Assert.False(Active("ExitPopUp"));

        Click("TaskLog");
        Wait(2.5f);
        Key("Escape");
        Wait(2);
        Assert.Equal(PopUpStates.NONE, State.CurrentPopUpStates);
        Assert.False(Active("TaskLog/BigContent"));

        WaitFor(() => Active("Kestrel Relay"));
        Click("Kestrel Relay/Content/Button");
        Key("Escape");
        Assert.Equal(UIStates.DASHBOARD, State.CurrentUIState);

        Click("HomeStead");
        Wait(2);
        Key("Escape");
        Wait(2);
        Assert.Equal(UIStates.DASHBOARD, State.CurrentUIState);

        // This time the exit request is confirmed, and the player records that it quit.
        Key("Escape");
        Click("YesButton");
        Assert.True(Player.HasQuit);
    }
}
