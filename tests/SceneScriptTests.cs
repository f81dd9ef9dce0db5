using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The small scripts of the scene, and the request queue the image tiles rest on: jobs 25 and 12.</summary>
public class SceneScriptTests : GameTest
{
    [Fact]
    public void SmallScriptsShowVersionScrollStarsFaceTheCameraAndTypeTheConnectingText()
    {
        Launch();
        Wait(1);
        Assert.Equal("v" + Application.version, TextOf("VersionText"));
        Assert.True(Find<Renderer>("StarFieldBackground").material.mainTextureOffset.x > 0);
        Assert.Equal(Quaternion.LookRotation(Camera.main.transform.forward), GameObject.Find("StarField").transform.rotation);

        WaitForLoginChoice();
        var typer = FindObject<MainMenu>().loadingText_GO.GetComponent<TypeWriterTextEffect>();
        var typed = typer.GetComponent<UnityEngine.UI.Text>();
        // The typing's 70 waits last at least a frame each, and a frame up to 0.1 s of real time. At half
        // speed a frame is at most 0.05 s of game time, so the typing (3.9 s from the loading's start, as
        // written) ends within 7.5 s, before the loading (9 s at least) ends, however slow the frames.
        Player.TimeScale = 0.5f;
        try
        {
            Click("SkipButton");
            // Each step shows the typed part and one random character after it.
            WaitFor(() => typed.text.Length >= 4 && typer.fullText.StartsWith(typed.text.Substring(0, typed.text.Length - 1)));
            WaitFor(() => typed.text == typer.fullText, 20);
        }
        finally { Player.TimeScale = 10; }
        var sound = SoundManager.Instance;
        SceneManager.LoadScene(0);
        Wait(0.1f);
        Assert.Same(sound, SoundManager.Instance);
    }

    [Fact]
    public void RequestQueueGrantsTwoAtOnceFromTheCurrentQueueOnceExecuting()
    {
        var requests = new GameObject("Requests").AddComponent<RequestManager>();
        requests.Init();
        int granted = 0, other = 0;
        requests.SetCurrentQueue(2);
        requests.AddRequest(() => other++);
        requests.SetCurrentQueue(1);
        for (int i = 0; i < 3; i++) requests.AddRequest(() => granted++);

        Wait(1);
        Assert.Equal(0, granted);
        requests.isExecute = true;
        Wait(2);
        Assert.Equal((2, 0), (granted, other));
        requests.OnExecutionDone();
        Wait(1);
        Assert.Equal(3, granted);
    }
}
