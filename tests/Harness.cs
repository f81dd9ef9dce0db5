using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game's engine stand-in is one global state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs scene 0 of the start, as the player does, against the server stand-in that ./test.sh starts.
/// Each test begins as a first launch (no saved preferences) and quits the game at its end.
/// </summary>
public abstract class GameTest : IDisposable
{
    static readonly Capture output = new Capture(Console.Out);

    static GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Process.GetCurrentProcess().Id));
        Console.SetOut(output);
        Player.RegisterScene(0, Scene0.Build);
        Player.TimeScale = 10;
    }

    protected GameTest()
    {
        Player.Reset();
        PlayerPrefs.DeleteAll();
        output.Clear();
        // What a new process starts with: no open chat and no Facebook session.
        StoryDataHandler.currentChat = 0;
        typeof(Facebook.Unity.AccessToken).GetProperty("CurrentAccessToken").SetValue(null, null);
    }

    public void Dispose()
    {
        Player.Command("quit");
        Player.Reset();
    }

    /// <summary>Everything printed since the test began.</summary>
    protected static string Printed => output.Text;

    protected static void Launch() => Player.LoadScene(0);

    /// <summary>A second start of the game: the first one quits, its saved preferences stay.</summary>
    protected static void Relaunch()
    {
        Player.Command("quit");
        Player.Reset();
        Launch();
    }

    protected static void Guest()
    {
        Launch();
        SkipLogin();
        WaitForDashboard();
    }

    /// <summary>Waits for the login choice to slide in, then plays as a guest.</summary>
    protected static void SkipLogin()
    {
        WaitForLoginChoice();
        Click("SkipButton");
    }

    protected static void WaitForLoginChoice() => WaitFor(() => GameObject.Find("LoginGroup").transform.localPosition.y > 59);

    protected static string UserId => PlayerPrefs.GetString("ServerUserID");

    /// <summary>Waits until the server stand-in has printed that line for this player.</summary>
    protected static void WaitForServer(string line) => WaitFor(() => Server.Log.Contains(line + " (user " + UserId + ")"));

    protected static BackButtonHandler State => BackButtonHandler._instance;

    protected static void WaitForDashboard() =>
        WaitFor(() => BackButtonHandler._instance.CurrentUIState == UIStates.DASHBOARD && Find<CanvasGroup>("MainMenu").interactable);

    protected static void Wait(float seconds) => Player.Wait(seconds);

    /// <summary>Runs frames until the condition holds; fails after that many seconds of real time.</summary>
    protected static void WaitFor(Func<bool> condition, double realSeconds = 40)
    {
        var clock = Stopwatch.StartNew();
        while (!Holds(condition))
        {
            Assert.True(clock.Elapsed.TotalSeconds < realSeconds, "timed out waiting; printed:\n" + Tail(Printed));
            Player.Frame();
        }
    }

    static bool Holds(Func<bool> condition)
    {
        try { return condition(); }
        catch (Exception) { return false; }
    }

    protected static string Click(string name)
    {
        string said = Player.Command("click " + name);
        Assert.True(said.Contains("click " + name + ": ") && !said.Contains(": not clicked") && !said.Contains(": no active object"), said);
        return said;
    }

    protected static void Key(string code) => Player.Command("key " + code);

    protected static T Find<T>(string name) where T : Component => GameObject.Find(name)?.GetComponent<T>();

    protected static string TextOf(string name) => Find<Text>(name).text;

    protected static bool Active(string name) => GameObject.Find(name) != null;

    /// <summary>Waits until story 1 has brought up its first decision, in the dashboard.</summary>
    protected static void WaitForDecision() =>
        WaitFor(() => FindObject<StoryDataHandler>().storyDict[1].Exists(n => n.decision.Count > 0), 60);

    protected static T FindObject<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    static string Tail(string text) => text.Length > 3000 ? text.Substring(text.Length - 3000) : text;

    /// <summary>Standard output, kept for the test to read as well.</summary>
    sealed class Capture : TextWriter
    {
        readonly TextWriter inner;
        readonly StringBuilder text = new StringBuilder();
        public Capture(TextWriter inner) { this.inner = inner; }
        public override Encoding Encoding => inner.Encoding;
        public override void Write(char value) { lock (text) text.Append(value); inner.Write(value); }
        public override void Write(string value) { lock (text) text.Append(value); inner.Write(value); }
        public override void WriteLine(string value) => Write(value + Environment.NewLine);
        public string Text { get { lock (text) return text.ToString(); } }
        public void Clear() { lock (text) text.Clear(); }
    }
}

/// <summary>The server stand-in, as the tests reach it: its API, its log, and stopping and starting it.</summary>
public static class Server
{
    const string Api = "http://game-server.example:8081/passenger/v1/api/";
    static readonly string root = FindRoot();
    static string Exe => Path.Combine(root, "stubs/Server/bin/Debug/net48/Server.exe");
    static string LogFile => Environment.GetEnvironmentVariable("SERVER_LOG") ?? Path.Combine(root, ".server.log");

    /// <summary>What the server printed so far.</summary>
    public static string Log
    {
        get
        {
            using (var stream = new FileStream(LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                return new StreamReader(stream).ReadToEnd();
        }
    }

    public static JObject Authenticate(params string[] fields)
    {
        var form = new NameValueCollection();
        for (int i = 0; i < fields.Length; i += 2) form.Add(fields[i], fields[i + 1]);
        return JObject.Parse(Encoding.UTF8.GetString(new WebClient().UploadValues(Api + "authenticate", form)));
    }

    public static void Stop()
    {
        Process.Start("pkill", "-f net48/Server.exe").WaitForExit();
        while (Listening()) System.Threading.Thread.Sleep(100);
    }

    public static void Start()
    {
        Process.Start("bash", "-c \"mono '" + Exe + "' </dev/null >>'" + LogFile + "' 2>&1 &\"").WaitForExit();
        for (int i = 0; i < 100 && !Listening(); i++) System.Threading.Thread.Sleep(100);
    }

    static bool Listening()
    {
        try { using (new System.Net.Sockets.TcpClient("127.0.0.1", 8081)) return true; }
        catch (System.Net.Sockets.SocketException) { return false; }
    }

    static string FindRoot()
    {
        var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "Game.csproj"))) dir = dir.Parent;
        return dir.FullName;
    }
}
