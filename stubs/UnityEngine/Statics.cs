// Stand-in for the Unity engine: the static services (Time, Application, Debug, PlayerPrefs, Screen,
// Input, WWW, RenderSettings, Gizmos). Time is simulated and advanced by the host one frame at a time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        static float _deltaTime, _unscaledDeltaTime, _timeScale = 1f;
        internal static bool inFixedStep;

        public static float timeScale
        {
            get => _timeScale;
            set { if (value < 0) throw new ArgumentException("Time.timeScale can't be negative."); _timeScale = value; }
        }
        public static float deltaTime => inFixedStep ? fixedDeltaTime : _deltaTime;
        public static float unscaledDeltaTime => _unscaledDeltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// This advances by the simulated frame time in this stub, not by the wall clock as it does
        /// in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            _unscaledDeltaTime = dt;
            _deltaTime = dt * _timeScale;
            time += _deltaTime;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            _deltaTime = _unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = 0;
            _timeScale = 1; frameCount = 0; inFixedStep = false;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        internal static event Action<LogType, string> Written;
        static readonly object gate = new object();

        internal static void Write(LogType type, string message)
        {
            Action<LogType, string> handler;
            lock (gate) handler = Written;
            handler?.Invoke(type, message);
        }

        public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null");
        /// <summary>
        /// The context object is ignored here, whereas Unity uses it to link the console message to
        /// that object.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString() ?? "Null");
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null");
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception)
        {
            // Only the first six lines of the exception text are written here, unlike Unity, which
            // logs the full stack trace.
            var lines = exception.ToString().Split('\n');
            Write(LogType.Exception, string.Join("\n", lines, 0, Math.Min(lines.Length, 6)).TrimEnd());
        }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    /// <summary>The machine this runs on stands in for the device.</summary>
    public static class SystemInfo
    {
        public static string deviceModel => "Stand-in (" + System.Environment.MachineName + ")";
        public static string deviceUniqueIdentifier => System.Environment.MachineName + "/" + System.Environment.UserName;
        public static string operatingSystem => System.Runtime.InteropServices.RuntimeInformation.OSDescription;
    }

    public static class Application
    {
        internal static bool quitRequested;
        /// <summary>
        /// This is always true here, whereas Unity gives false in edit mode.
        /// </summary>
        public static bool isPlaying => true;

        /// <summary>From the UNITY_SYSTEM_LANGUAGE setting (a SystemLanguage name), else the machine's UI culture.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var name = Environment.GetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE");
                if (string.IsNullOrEmpty(name))
                {
                    var c = CultureInfo.CurrentUICulture;
                    name = c.TwoLetterISOLanguageName == "iv" ? "English" : (c.IsNeutralCulture ? c : c.Parent).EnglishName;
                }
                return Enum.TryParse(name, true, out SystemLanguage l) ? l : SystemLanguage.Unknown;
            }
        }

        /// <summary>
        /// This stub only logs the URL, whereas Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Write(LogType.Log, "Application.OpenURL: " + url);
        /// <summary>
        /// This sets a flag and logs instead of closing the player as Unity does.
        /// </summary>
        public static void Quit()
        {
            quitRequested = true;
            Debug.Write(LogType.Log, "Application.Quit");
        }
    }

    /// <summary>Kept in a JSON file: UNITY_PLAYERPREFS, else PlayerPrefs.json in the user's local app data
    /// (folder UnityStandIn), else in the working directory.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        internal static string path;

        internal static string FilePath
        {
            get
            {
                if (path != null) return path;
                var env = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
                if (!string.IsNullOrEmpty(env)) return path = env;
                var dir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                return path = string.IsNullOrEmpty(dir)
                    ? Path.GetFullPath("PlayerPrefs.json")
                    : Path.Combine(dir, "UnityStandIn", "PlayerPrefs.json");
            }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                try
                {
                    if (File.Exists(FilePath))
                        values = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) ?? values;
                }
                catch (Exception e) { Debug.LogWarning($"PlayerPrefs: cannot read {FilePath}: {e.Message}"); }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue) =>
            Values.TryGetValue(key, out var v) && v is IConvertible ? Convert.ToInt32(v, CultureInfo.InvariantCulture) : defaultValue;
        public static int GetInt(string key) => GetInt(key, 0);
        public static void SetInt(string key, int value) => Values[key] = value;

        public static void Save()
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
            }
            catch (Exception e) { Debug.LogWarning($"PlayerPrefs: cannot write {FilePath}: {e.Message}"); }
        }

        internal static void Reload() => values = null;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 720 by 1280 pixels and 320 dpi unless set internally, unlike
        /// Unity, which reports the real display.
        /// </summary>
        public static int width { get; internal set; } = 720;
        public static int height { get; internal set; } = 1280;
        public static float dpi { get; internal set; } = 320f;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        KeypadMinus = 269, KeypadPlus = 270,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Mouse0 = 323
    }

    /// <summary>Mouse/finger and key state, set by the host between frames and read by the game.</summary>
    public static class Input
    {
        static readonly Queue<Action> pending = new Queue<Action>();
        static bool button, buttonDown, buttonUp;
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        static Vector3 _mousePosition;

        public static Vector3 mousePosition => _mousePosition;
        /// <summary>
        /// Only button 0 can ever read as pressed here, whereas Unity also reports the right and
        /// middle mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int b) => b == 0 && button;
        public static bool GetMouseButtonDown(int b) => b == 0 && buttonDown;
        public static bool GetMouseButtonUp(int b) => b == 0 && buttonUp;
        public static bool GetKey(string name) => held.Contains(name.ToLowerInvariant());
        public static bool GetKeyDown(string name) => down.Contains(name.ToLowerInvariant());
        public static bool GetKeyUp(string name) => up.Contains(name.ToLowerInvariant());
        public static bool GetKey(KeyCode key) => GetKey(KeyName(key));
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(KeyName(key));
        public static bool GetKeyUp(KeyCode key) => GetKeyUp(KeyName(key));
        /// <summary>
        /// Any name other than Jump and Fire1 gives false here, whereas Unity throws for a button
        /// that is not set up in its input settings.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => buttonName == "Jump" ? GetKeyDown("space") : buttonName == "Fire1" && buttonDown;

        /// <summary>"Horizontal" from the left/right arrows or a/d, "Vertical" from up/down or w/s.</summary>
        public static float GetAxis(string axisName)
        {
            // The value jumps straight between -1, 0 and 1 with no smoothing, and an unknown axis
            // gives 0, whereas Unity smooths GetAxis and throws for an axis that is not set up.
            switch (axisName)
            {
                case "Horizontal": return (held.Contains("right") || held.Contains("d") ? 1 : 0) - (held.Contains("left") || held.Contains("a") ? 1 : 0);
                case "Vertical": return (held.Contains("up") || held.Contains("w") ? 1 : 0) - (held.Contains("down") || held.Contains("s") ? 1 : 0);
                default: return 0;
            }
        }

        internal static string KeyName(KeyCode key)
        {
            switch (key)
            {
                case KeyCode.UpArrow: return "up";
                case KeyCode.DownArrow: return "down";
                case KeyCode.LeftArrow: return "left";
                case KeyCode.RightArrow: return "right";
                case KeyCode.KeypadPlus: return "[+]";
                case KeyCode.KeypadMinus: return "[-]";
                case KeyCode.Return: return "return";
                default:
                    var n = key.ToString().ToLowerInvariant();
                    return n.StartsWith("alpha") ? n.Substring(5) : n;
            }
        }

        // --- host side: events are queued and applied at the start of the next frames, one button change per frame
        internal static void QueueMove(float x, float y) => pending.Enqueue(() => _mousePosition = new Vector3(x, y, 0));
        internal static void QueuePress(float x, float y) { QueueMove(x, y); pending.Enqueue(() => { button = buttonDown = true; }); }
        internal static void QueueRelease() => pending.Enqueue(() => { button = false; buttonUp = true; });
        internal static void QueueKey(string name)
        {
            name = Enum.TryParse(name, true, out KeyCode k) && !int.TryParse(name, out _) ? KeyName(k) : name.ToLowerInvariant();
            pending.Enqueue(() => { held.Add(name); down.Add(name); });
            pending.Enqueue(() => { held.Remove(name); up.Add(name); });
        }

        internal static void BeginFrame()
        {
            buttonDown = buttonUp = false;
            down.Clear(); up.Clear();
            bool changed = false;
            while (pending.Count > 0 && !changed)
            {
                bool before = button; int keys = held.Count;
                pending.Dequeue()();
                changed = button != before || buttonUp || held.Count != keys || up.Count > 0;
            }
        }

        internal static void Reset()
        {
            pending.Clear(); held.Clear(); down.Clear(); up.Clear();
            button = buttonDown = buttonUp = false; _mousePosition = Vector3.zero;
        }
    }

    /// <summary>A coroutine waits while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : System.Collections.IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    /// <summary>A download over HTTP, started at construction; a coroutine can yield it until it is done.</summary>
    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly System.Net.Http.HttpClient http = new System.Net.Http.HttpClient();
        readonly System.Threading.Tasks.Task<byte[]> download;

        public WWW(string url) { download = System.Threading.Tasks.Task.Run(() => http.GetByteArrayAsync(url)); }
        public bool isDone => download.IsCompleted;
        public override bool keepWaiting => !isDone;
        public string error => !isDone || download.Status == System.Threading.Tasks.TaskStatus.RanToCompletion ? null
            : download.Exception?.GetBaseException().Message ?? "canceled";
        public byte[] bytes => isDone && download.Status == System.Threading.Tasks.TaskStatus.RanToCompletion ? download.Result : new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
        /// <summary>
        /// This does nothing here, whereas Unity's Dispose aborts a download that is still in
        /// progress.
        /// </summary>
        public void Dispose() { }

        /// <summary>Escapes for a URL; spaces become '+'.</summary>
        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
    }

    public static class RenderSettings
    {
        public static Color fogColor { get; set; } = Color.gray;
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        /// <summary>
        /// Both draw calls do nothing in this stub, unlike Unity, which draws them in the Scene
        /// view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
