/*
 * Drives the story chats end to end through the GameTest helpers. Each test first plays as a guest
 * and waits for the dashboard, then opens the "Kestrel Relay" card, which holds story 1. It then
 * checks the chat bubbles, buttons, UI state, printed output and the player's lines in the server
 * log. Bubbles reads the on-screen chat, while Stories reads the story nodes the game holds.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The story chats: jobs 6, 7, 8 and 23.</summary>
public class ChatTests : GameTest
{
    static StoryDataHandler Stories => FindObject<StoryDataHandler>();

    /// <summary>
    /// Picks the children of ChatContainer named kind + "(Clone)" and reads the Text found at child
    /// 0 of child 0, in sibling order. For example, Bubbles("OutgoingText") gives one string for
    /// each OutgoingText(Clone) bubble.
    /// </summary>
    static string[] Bubbles(string kind) =>
        GameObject.Find("ChatContainer").transform.Cast<Transform>().Where(t => t.name == kind + "(Clone)")
            .Select(t => t.GetChild(0).GetChild(0).GetComponent<Text>().text).ToArray();

    [Fact]
    public void LiveChatShowsNodesAndSendsTheChosenDecision()
    {
        Guest();
        WaitFor(() => Active("Kestrel Relay"));
        Click("Kestrel Relay/Content/Button");
        // The 60 raises WaitFor's real-time limit from its default of 40 seconds.
        WaitFor(() => Active("Button1"), 60);

        Assert.Equal("Trace the code", TextOf("Button1/Text"));
        Assert.Contains(Bubbles("IncomingText"), t => t.StartsWith("Relay buffer"));
        // The bubble starting with "Relay buffer" must be on screen even though no stored node of
        // story 1 contains that text.
        Assert.DoesNotContain(Stories.storyDict[1], n => n.text.Contains("Relay buffer"));
        Assert.Contains(TextOf("ChatStatus"), new[] { "online", "typing", "away" });
        Assert.Contains("animator{NewMessage=trigger}", Player.Command("show NewMessage"));

        Click("Button1");
        // WaitForServer appends " (user <UserId>)", so only this guest's log line counts.
        WaitForServer("decision story 1 node 7 index 0");
        Assert.Single(Bubbles("OutgoingText"));
        Assert.False(Active("Button1"));
    }

    [Fact]
    public void OpeningAStoryReplaysItsHistoryAndBackReturnsToTheDashboard()
    {
        Guest();
        WaitForDecision();
        Click("Kestrel Relay/Content/Button");

        // Empty nodes and nodes whose text starts with "img=" are expected to make no IncomingText
        // bubble. The count must equal the remaining nodes of story 1.
        Assert.Equal(Stories.storyDict[1].Count(n => n.text.Length > 0 && !n.text.StartsWith("img=")), Bubbles("IncomingText").Length);
        Assert.True(Active("Button2"));
        WaitForServer("story_open 1");
        WaitFor(() => TextOf("ChatStatus") == "online");
        Click("Button2");
        // Back must leave the chat entirely: the dashboard state, currentChat reset to 0 and an
        // emptied ChatContainer.
        Click("ChatBackButton");
        Wait(0.1f);
        Assert.Equal(UIStates.DASHBOARD, State.CurrentUIState);
        Assert.Equal(0, StoryDataHandler.currentChat);
        Assert.Equal(0, GameObject.Find("ChatContainer").transform.childCount);

        Wait(1);
        Click("Kestrel Relay/Content/Button");
        // After reopening, the answer sent with Button2 must come back as the first outgoing
        // bubble.
        Assert.Equal("Pull the duty roster for the night of the alert.", Bubbles("OutgoingText").First());
    }

    [Fact]
    public void ImageMessagesDownloadOnceAndOpenInTheViewer()
    {
        Guest();
        WaitFor(() => Stories.storyDict[1].Any(n => n.text == "img=cryo_bay.png"), 60);
        Click("Kestrel Relay/Content/Button");
        WaitFor(() => Find<Image>("IncomingImage(Clone)/Frame/Image").sprite != null);

        Assert.Equal("cryo_bay.png", Find<Image>("IncomingImage(Clone)/Frame/Image").sprite.texture.name);
        string url = Constants.ServerApiPrefix + Constants.MediaPrefix + "cryo_bay.png";
        // The cache file name is the full media URL's GetHashCode followed by ".png", under
        // persistentDataPath.
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, url.GetHashCode() + ".png")));
        Click("IncomingImage(Clone)");
        Assert.Equal(1f, Find<CanvasGroup>("ImageViewer").alpha);
        Assert.Equal(UIStates.CHATIMAGEPREVIEW, State.CurrentUIState);
        Click("ViewerBackButton");
        Assert.Equal(0f, Find<CanvasGroup>("ImageViewer").alpha);
        Assert.Equal(UIStates.CHATUI, State.CurrentUIState);

        // The "rate=" and "email=" prefixes are expected to print "[url] " lines with the rate
        // link and the support address.
        FindObject<ChatHandler>().ShowInputMessage("rate=tell us");
        FindObject<ChatHandler>().ShowInputMessage("email=write to us");
        Assert.Contains("[url] " + TextManager.iOSRateURL, Printed);
        Assert.Contains("[url] " + TextManager.supportMail, Printed);
    }

    [Fact]
    public void ArrowsTurnTheCarouselAndANewMessageTurnsItToItsStory()
    {
        Guest();
        WaitFor(() => GameObject.Find("Carousel").transform.childCount == 2);
        var picker = FindObject<CarouselPicker>();
        Wait(0.1f);
        int start = picker.rotationIndex;

        Click("CarouselRight");
        // With two carousel items, each right arrow adds one modulo 2, so from 0 it goes to 1 and
        // then back to 0.
        Assert.Equal((start + 1) % 2, picker.rotationIndex);
        Click("CarouselRight");
        Assert.Equal(start, picker.rotationIndex);
        Click("CarouselLeft");
        Wait(0.1f);
        // The 2 is a precision of two decimal places: after the turn settles, the selected item
        // sits at x 0.
        Assert.Equal(0f, picker.objectList[picker.rotationIndex].transform.localPosition.x, 2);

        picker.rotationIndex = 0;
        // Forcing index 0 and then waiting for the sibling index of "Avalon Archive" expects an
        // incoming message to turn the carousel to its story.
        WaitFor(() => picker.rotationIndex == GameObject.Find("Avalon Archive").transform.GetSiblingIndex());
    }
}
