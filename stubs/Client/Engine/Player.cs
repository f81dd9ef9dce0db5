// The player: the engine stand-in's OWN class, not an engine type. It does what the engine's player
// loop does here: holds the registered scene builders, runs frames on the calling ("main") thread at
// about 60 a second of real time (game time advances by real time x Player.TimeScale x
// Time.timeScale), and executes commands between frames:
//   click NAME | key CODE | wait SECONDS | show [NAME] | quit
// GAME_TIMESCALE sets the default TimeScale (1).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double lastFrame = -1;
        static Tee tee;
        static TextWriter installed;

        static Player()
        {
            var env = Environment.GetEnvironmentVariable("GAME_TIMESCALE");
            TimeScale = float.TryParse(env, NumberStyles.Float, CultureInfo.InvariantCulture, out var s) && s > 0 ? s : 1f;
            EnsureTee();
        }

        // Standard output goes through a Tee so that Command can return what was printed meanwhile.
        static void EnsureTee()
        {
            if (installed != null && ReferenceEquals(Console.Out, installed)) return;
            tee = new Tee(Console.Out);
            Console.SetOut(tee);
            installed = Console.Out;
        }

        public static float TimeScale { get; set; }
        public static bool Quitting => Engine.QuitRequested;
        public static bool HasQuit => Engine.HasQuit;

        public static void RegisterScene(int index, Action build) => Engine.Scenes[index] = build;
        public static void LoadScene(int index) => Engine.LoadScene(index);

        public static void Frame()
        {
            if (Engine.HasQuit) return;
            double now = clock.Elapsed.TotalSeconds;
            if (lastFrame >= 0 && now - lastFrame < 1 / 60.0)
            {
                Thread.Sleep((int)Math.Ceiling((lastFrame + 1 / 60.0 - now) * 1000));
                now = clock.Elapsed.TotalSeconds;
            }
            // The real time between frames is capped at 0.1 s before scaling, so a long stall adds
            // at most 0.1 × the time scales to Time.time. Unity caps Time.deltaTime at
            // Time.maximumDeltaTime, which defaults to a third of a second.
            double real = lastFrame < 0 ? 1 / 60.0 : Math.Min(now - lastFrame, 0.1);
            lastFrame = now;
            Engine.InFrame = true;
            Engine.FrameCount++;
            try
            {
                Time.deltaTime = (float)(real * TimeScale * Time.timeScale);
                Time.time += Time.deltaTime;
                Input.NextFrame();
                Engine.RunStarts();
                Engine.RunUpdates("Update");
                Engine.RunInvokes();
                Engine.RunCoroutines(false);
                Engine.RunUpdates("LateUpdate");
                Engine.EndOfFrame();
            }
            finally { Engine.InFrame = false; }
        }

        public static void Wait(float seconds)
        {
            float end = Time.time + seconds;
            while (!Engine.HasQuit && Time.time < end) Frame();
        }

        public static string Command(string line)
        {
            var output = new StringBuilder();
            EnsureTee();
            var capture = tee;
            capture.Add(output);
            try { Execute((line ?? "").Trim()); }
            catch (Exception e) { Debug.LogException(e); }
            finally { capture.Remove(output); }
            return output.ToString();
        }

        public static void Run(TextReader input)
        {
            var lines = new ConcurrentQueue<string>();
            var reader = new Thread(() =>
            {
                try { for (string l; (l = input.ReadLine()) != null;) lines.Enqueue(l); }
                catch (Exception) { }
                lines.Enqueue(null);
            }) { IsBackground = true, Name = "Player input" };
            reader.Start();
            while (!Engine.HasQuit)
            {
                if (!lines.TryDequeue(out var line)) { Frame(); continue; }
                if (line == null) { Print("(end of input) quit"); Application.Quit(); continue; }
                if (line.Trim().Length == 0) continue;
                Print("> " + line.Trim());
                Command(line);
            }
        }

        public static void Reset()
        {
            Engine.Clear();
            LeanTween.Clear();
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.Clear();
            PlayerPrefs.Forget();
            lastFrame = -1;
        }

        static void Print(string text) => Console.Out.WriteLine(text);

        static void Execute(string line)
        {
            if (line.Length == 0) return;
            int space = line.IndexOfAny(new[] { ' ', '\t' });
            string cmd = space < 0 ? line : line.Substring(0, space);
            string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (cmd.ToLowerInvariant())
            {
                case "click": Click(arg); break;
                case "key": Key(arg); break;
                case "show": Show(arg); break;
                case "quit": Print("quit"); Application.Quit(); break;
                case "wait":
                    if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds)) Wait(seconds);
                    else Print("wait: expected a number of seconds, got '" + arg + "'");
                    break;
                default: Print("unknown command '" + line + "' (click NAME, key CODE, wait SECONDS, show [NAME], quit)"); break;
            }
        }

        static void Click(string name)
        {
            var go = GameObject.Find(name);
            if (go is null) { Print("click " + name + ": no active object '" + name + "'"); return; }
            var button = go.GetComponent<Button>();
            var toggle = go.GetComponent<Toggle>();
            Selectable target = button ?? (Selectable)toggle;
            if (target is null) { Print("click " + name + ": it has no Button or Toggle"); return; }
            string kind = button is null ? "Toggle" : "Button";
            string why = !target.enabled ? "its " + kind + " is disabled"
                : !target.interactable ? "its " + kind + " is not interactable"
                : Blocker(go);
            if (why != null) { Print("click " + name + ": not clicked, " + why); return; }
            if (button is not null)
            {
                Print("click " + name + ": pressed its Button");
                button.onClick.Invoke();
            }
            else if (toggle.isOn && toggle.group is not null && !toggle.group.allowSwitchOff)
                Print("click " + name + ": its Toggle is already on (its group keeps one on)");
            else
            {
                Print("click " + name + ": Toggle isOn " + toggle.isOn + " -> " + !toggle.isOn);
                toggle.isOn = !toggle.isOn;
            }
        }

        static string Blocker(GameObject go)
        {
            var image = go.GetComponent<Image>();
            if (image is not null && image.enabled && !image.raycastTarget) return "its Image is not a raycast target";
            for (var t = go.transform; t is not null; t = t.parentT)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group is null || !group.enabled) continue;
                if (!group.interactable) return "the CanvasGroup on '" + PathOf(t) + "' is not interactable";
                if (!group.blocksRaycasts) return "the CanvasGroup on '" + PathOf(t) + "' does not take touches (blocksRaycasts false)";
            }
            return null;
        }

        static string PathOf(Transform t) => t.parentT is null ? t.name : PathOf(t.parentT) + "/" + t.name;

        static void Key(string code)
        {
            if (!Enum.TryParse(code, true, out KeyCode key) || !Enum.IsDefined(typeof(KeyCode), key))
            {
                Print("key: unknown key code '" + code + "'");
                return;
            }
            Print("key " + key + ": down for one frame");
            Input.Press(key);
            Frame();    // down
            Frame();    // up
        }

        static void Show(string name)
        {
            var text = new StringBuilder();
            if (name.Length == 0)
            {
                foreach (var root in Engine.Roots())
                    if (root.selfActive && !root.hidden) Dump(root, 0, text);
            }
            else
            {
                var go = GameObject.Find(name);
                if (go is null) { Print("show " + name + ": no active object '" + name + "'"); return; }
                Dump(go, 0, text);
            }
            Print(text.ToString().TrimEnd('\n'));
        }

        static string F(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);

        static void Dump(GameObject go, int depth, StringBuilder s)
        {
            s.Append(' ', depth * 2).Append(go.name);
            foreach (var c in go.comps)
            {
                switch (c)
                {
                    case Text t:
                        s.Append("  text=\"").Append((t.text ?? "").Replace("\n", "\\n")).Append('"');
                        Look(t, s);
                        break;
                    case Image i:
                        var sprite = i.sprite;
                        s.Append("  image=").Append(sprite is null ? "none" : sprite.name.Length > 0 ? sprite.name : sprite.texture?.name ?? "?");
                        Look(i, s);
                        break;
                    case Toggle tg:
                        s.Append("  toggle=").Append(tg.isOn ? "on" : "off");
                        if (!tg.interactable) s.Append(" (not interactable)");
                        break;
                    case Button b:
                        s.Append("  button=").Append(b.interactable ? "interactable" : "not interactable");
                        break;
                    case CanvasGroup g:
                        s.Append("  alpha=").Append(F(g.alpha));
                        if (!g.interactable) s.Append(" !interactable");
                        if (!g.blocksRaycasts) s.Append(" !blocksRaycasts");
                        break;
                    case Animator a when a.values.Count > 0:
                        s.Append("  animator{").Append(string.Join(", ", a.values.Select(v => v.Key + "=" + v.Value))).Append('}');
                        break;
                    case AudioSource a when a.isPlaying:
                        s.Append("  playing=").Append(a.clip?.name);
                        break;
                    case ParticleSystem p:
                        s.Append("  emission=").Append(p.emissionOn ? "on" : "off");
                        break;
                }
            }
            s.Append('\n');
            foreach (var child in go.transform.children)
                if (child.go.selfActive) Dump(child.go, depth + 1, s);
        }

        static void Look(Graphic g, StringBuilder s)
        {
            if (g.color.a < 1) s.Append(" a=").Append(F(g.color.a));
            if (!g.enabled) s.Append(" (disabled)");
        }

        // Standard output, also copied into the output of the commands that are running.
        sealed class Tee : TextWriter
        {
            readonly TextWriter inner;
            readonly List<StringBuilder> captures = new List<StringBuilder>();

            public Tee(TextWriter inner) { this.inner = inner; }
            public override Encoding Encoding => inner.Encoding;
            public void Add(StringBuilder sb) { lock (this) captures.Add(sb); }
            public void Remove(StringBuilder sb) { lock (this) captures.Remove(sb); }

            public override void Write(char value)
            {
                lock (this) { inner.Write(value); foreach (var c in captures) c.Append(value); }
            }

            public override void Write(string value)
            {
                lock (this) { inner.Write(value); foreach (var c in captures) c.Append(value); }
            }

            public override void Write(char[] buffer, int index, int count) => Write(new string(buffer, index, count));

            public override void WriteLine(string value)
            {
                lock (this) { inner.WriteLine(value); foreach (var c in captures) c.Append(value).Append('\n'); }
            }

            public override void Flush() => inner.Flush();
        }
    }
}
