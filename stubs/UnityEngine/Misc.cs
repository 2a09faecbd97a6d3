// Part of the plain stand-in for the Unity engine: Time, Input, Screen, PlayerPrefs, Resources, Application, Debug, WWW.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        internal static double m_time, m_levelLoadTime;
        internal static float m_deltaTime;
        static float m_timeScale = 1f;
        public static float time { get { return (float)m_time; } }
        public static float deltaTime { get { return m_deltaTime; } }
        public static float timeSinceLevelLoad { get { return (float)(m_time - m_levelLoadTime); } }
        public static float timeScale { get { return m_timeScale; } set { m_timeScale = Math.Max(0f, value); } }
        internal static void Reset() { m_time = m_levelLoadTime = 0; m_deltaTime = 0; m_timeScale = 1f; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        internal TouchPhase m_phase;
        internal Vector2 m_position;
        public TouchPhase phase { get { return m_phase; } }
        public Vector2 position { get { return m_position; } }
    }

    public static class Input
    {
        sealed class State { public bool down; public int downFrame = -1, upFrame = -1; }
        static readonly Dictionary<string, State> buttons = new Dictionary<string, State>();
        static readonly Dictionary<string, State> keys = new Dictionary<string, State>();
        static Touch[] m_touches = new Touch[0];

        internal static void Set(bool isKey, string name, bool down)
        {
            var d = isKey ? keys : buttons;
            if (!d.TryGetValue(name, out var s)) d[name] = s = new State();
            if (s.down == down) return;
            s.down = down;
            if (down) s.downFrame = Engine.frame + 1; else s.upFrame = Engine.frame + 1;
        }
        internal static void SetTouches(Touch[] touches) { m_touches = touches ?? new Touch[0]; }
        internal static void Reset() { buttons.Clear(); keys.Clear(); m_touches = new Touch[0]; }
        static State Get(Dictionary<string, State> d, string name) { return name != null && d.TryGetValue(name, out var s) ? s : null; }

        /// <summary>
        /// A button or key never passed to Set reads as not pressed here, unlike Unity, which
        /// throws an ArgumentException for an input button that is not set up.
        /// </summary>
        public static bool GetButton(string buttonName) { var s = Get(buttons, buttonName); return s != null && s.down; }
        public static bool GetButtonDown(string buttonName) { var s = Get(buttons, buttonName); return s != null && s.downFrame == Engine.frame; }
        public static bool GetButtonUp(string buttonName) { var s = Get(buttons, buttonName); return s != null && s.upFrame == Engine.frame; }
        public static bool GetKeyDown(string name) { var s = Get(keys, name); return s != null && s.downFrame == Engine.frame; }
        public static int touchCount { get { return m_touches.Length; } }
        public static Touch[] touches { get { return (Touch[])m_touches.Clone(); } }
        public static Touch GetTouch(int index) { return m_touches[index]; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1024;
        public static int height { get; private set; } = 768;
        /// <summary>
        /// Width and height change at once here and the fullscreen flag is ignored; Unity applies a
        /// new resolution only after the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            get
            {
                return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
                    : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
            }
        }
        public static bool isEditor { get { return false; } }
        public static string loadedLevelName { get; internal set; } = "";
        public static void LoadLevel(string name) { Engine.RequestLoad(name); }
        /// <summary>
        /// This stub only logs the URL; Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine("[log] " + message); }
        public static void LogError(object message)
        {
            string m = message == null ? "Null" : message.ToString();
            Console.Error.WriteLine("[error] " + m);
            lock (Host.Errors) Host.Errors.Add(m);
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (path != null && registered.TryGetValue(path, out var o)) return o;
            if (path != null && placeholders.TryGetValue(path, out o)) return o;
            // Instead of loading a file, a path that is not registered gets a new empty asset
            // whose type is picked by a folder segment of the path, and any other path logs an
            // error; Unity returns null without logging for a path with no resource.
            o = Placeholder(path);
            if (o == null) { Debug.LogError("Resources.Load: nothing at '" + path + "'"); return null; }
            o.name = path.Substring(path.LastIndexOf('/') + 1);
            placeholders[path] = o;
            return o;
        }
        public static Object Load(string path, Type systemTypeInstance)
        {
            var o = Load(path);
            return o != null && systemTypeInstance != null && !systemTypeInstance.IsInstanceOfType(o) ? null : o;
        }
        static Object Placeholder(string path)
        {
            if (path == null) return null;
            var seg = new HashSet<string>(path.Split('/'), StringComparer.OrdinalIgnoreCase);
            if (seg.Contains("Sounds")) return new AudioClip();
            if (seg.Contains("Materials") || seg.Contains("VectorMaterials")) return new Material((Shader)null);
            if (seg.Contains("Fonts")) return new Font();
            if (seg.Contains("Skins")) return new GUISkin();
            if (seg.Contains("Textures")) return new Texture2D();
            return null;
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        /// <summary>
        /// Every setter and delete writes the whole file at once; Unity keeps changes in memory and
        /// writes them on Save or when the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { values[key] = value; Save(); }
        public static void SetString(string key, string value) { values[key] = value ?? ""; Save(); }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (values.Remove(key)) Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }

        // File format: one entry a line, "i|f|s <TAB> key <TAB> value", with \\ \t \n escaped.
        public static void Save()
        {
            var path = Host.PrefsPath;
            if (string.IsNullOrEmpty(path)) return;
            var sb = new StringBuilder();
            foreach (var kv in values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string val = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(val)).Append('\n');
            }
            var dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(path, sb.ToString());
        }
        internal static void Load(string path)
        {
            values.Clear();
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var p = line.Split('\t');
                if (p.Length != 3) continue;
                string key = Unescape(p[1]), val = Unescape(p[2]);
                if (p[0] == "i" && int.TryParse(val, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) values[key] = i;
                else if (p[0] == "f" && float.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out var f)) values[key] = f;
                else if (p[0] == "s") values[key] = val;
            }
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }
    }

    public sealed class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        readonly Task<string> task;
        string m_error;

        public WWW(string url)
        {
            task = Task.Run(async () =>
            {
                try
                {
                    using (var resp = await client.GetAsync(url))
                    {
                        var body = await resp.Content.ReadAsStringAsync();
                        if (!resp.IsSuccessStatusCode) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                        return body;
                    }
                }
                catch (Exception e) { m_error = e.Message; return ""; }
            });
        }
        public bool isDone { get { return task.IsCompleted; } }
        public string text { get { return task.IsCompleted ? task.Result : ""; } }
        public string error { get { return task.IsCompleted ? m_error : null; } }
    }
}
