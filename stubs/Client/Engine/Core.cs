// Stand-in for the engine's static services: Time, Application, Screen (a 1080 x 1920 phone), Input
// and KeyCode, Debug (standard output, any thread), PlayerPrefs (a file under persistentDataPath),
// Resources (PNGs in a "Resources" folder beside the program or above it), Random, Mathf and
// SceneManager. Application.persistentDataPath is GAME_DATA_PATH, else ./.prefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

    public static class Application
    {
        /// <summary>
        /// Always Android here, whatever the machine; Unity reports the platform the player
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// A fixed string here; Unity returns the version set in the project's player settings.
        /// </summary>
        public static string version => "1.0";

        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                path = Path.GetFullPath(string.IsNullOrEmpty(path) ? ".prefs" : path);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Only prints the address to standard output; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Console.Out.WriteLine("[url] " + url);
        public static void Quit() => Engine.RequestQuit();
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319,
    }

    // Keys come only from the player's `key` command: down in one frame, up in the next.
    public static class Input
    {
        static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; } = true;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        /// <summary>
        /// Always false, since this stub has no mouse or touch input; Unity reports whether the
        /// button is held.
        /// </summary>
        public static bool GetMouseButton(int button) => false;

        internal static void Press(KeyCode key) => pressed.Add(key);

        internal static void NextFrame()
        {
            up = down;
            down = pressed;
            pressed = new HashSet<KeyCode>();
        }

        internal static void Clear()
        {
            down.Clear(); up.Clear(); pressed.Clear();
            multiTouchEnabled = true;
        }
    }

    public static class Debug
    {
        static readonly object gate = new object();

        static void Write(string text)
        {
            lock (gate) Console.Out.WriteLine(text);
        }

        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Write("WARNING: " + (message?.ToString() ?? "Null"));
        public static void LogError(object message) => Write("ERROR: " + (message?.ToString() ?? "Null"));
        // Without the frames of the stand-in's own reflective message call.
        public static void LogException(Exception exception)
        {
            var lines = (exception?.ToString() ?? "Null").Split('\n');
            Write("EXCEPTION: " + string.Join("\n", Array.FindAll(lines, l => !l.Contains("System.Reflection.") && !l.Contains("(wrapper managed-to-native)"))));
        }
    }

    // Kept in persistentDataPath/prefs.txt, one "key<TAB>type:value" a line (backslash-escaped),
    // written through on every change.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                var file = FilePath;
                if (values != null && file == loadedFrom) return values;
                values = new Dictionary<string, string>();
                loadedFrom = file;
                if (File.Exists(file))
                    foreach (var line in File.ReadAllLines(file, Encoding.UTF8))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                    }
                return values;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        static void Set(string key, string typedValue)
        {
            Values[key] = typedValue;
            Save();
        }

        static string Get(string key, string type)
        {
            return Values.TryGetValue(key, out var v) && v.StartsWith(type) ? v.Substring(type.Length) : null;
        }

        public static void SetInt(string key, int value) => Set(key, "i:" + value);
        public static void SetString(string key, string value) => Set(key, "s:" + value);
        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(Get(key, "i:"), out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, "s:") ?? defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var pair in Values) sb.Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value)).Append('\n');
            File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
        }

        internal static void Forget() => values = null;
    }

    public static class Resources
    {
        /// <summary>
        /// Only PNG files are found. Any type other than Texture2D gets a Sprite through the cast,
        /// so asking for a GameObject or a TextAsset yields null where Unity would load that asset.
        /// Any exception also becomes null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            try
            {
                if (string.IsNullOrEmpty(path)) return null;
                string folder = null;
                for (var d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null && folder == null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "Resources"))) folder = Path.Combine(d.FullName, "Resources");
                var file = folder == null ? null : Path.Combine(folder, path + ".png");
                if (file == null || !File.Exists(file)) return null;
                var texture = new Texture2D(2, 2);
                if (!texture.LoadImage(File.ReadAllBytes(file))) return null;
                texture.name = Path.GetFileName(path);
                if (typeof(T) == typeof(Texture2D)) return texture as T;
                var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                sprite.name = texture.name;
                return sprite as T;
            }
            catch (Exception) { return null; }
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
        /// <summary>
        /// The result never reaches max here, because NextDouble stays below 1; Unity's float Range
        /// can return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static int Max(int a, int b) => Math.Max(a, b);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Done at the end of the current frame: every object not kept by DontDestroyOnLoad is
        // destroyed, then the scene's registered builder runs again.
        public static void LoadScene(int sceneBuildIndex) => Engine.PendingScene = sceneBuildIndex;
    }
}
