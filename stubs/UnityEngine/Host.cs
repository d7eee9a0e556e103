// Stand-in for the Unity engine: the host's entry points (not a Unity API). The player stand-in and the
// tests drive the engine through this one class: load a scene, run frames, feed input, read the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine.StandIn
{
    public static class Host
    {
        static Host() { Debug.Written += Echo; }

        /// <summary>Print Debug lines to the console ("[log] ...", "[warning] ...", "[error] ...").</summary>
        public static bool EchoLog { get; set; } = true;
        /// <summary>Every Debug line, for those who want to capture them.</summary>
        public static event Action<LogType, string> LogWritten { add => Debug.Written += value; remove => Debug.Written -= value; }
        static readonly object consoleGate = new object();
        static void Echo(LogType type, string message)
        {
            if (!EchoLog) return;
            var tag = type == LogType.Log ? "log" : type == LogType.Warning ? "warning" : type == LogType.Exception ? "exception" : "error";
            lock (consoleGate) Console.WriteLine($"[{tag}] {message}");
        }

        /// <summary>Folder of Resources data (default: UNITY_RESOURCES, else AppContext.BaseDirectory/Resources).</summary>
        public static string ResourcesRoot { get => Resources.Root; set => Resources.Root = value; }
        /// <summary>PlayerPrefs file (default: UNITY_PLAYERPREFS, else local app data/UnityStandIn/PlayerPrefs.json).</summary>
        public static string PlayerPrefsPath { get => PlayerPrefs.FilePath; set { PlayerPrefs.path = value; PlayerPrefs.Reload(); } }
        public static bool QuitRequested => Application.quitRequested;

        public static void SetScreen(int width, int height, float dpi) { Screen.width = width; Screen.height = height; Screen.dpi = dpi; }

        /// <summary>Builds the scene now (Single mode) and runs its Awake/OnEnable.</summary>
        public static bool LoadScene(string name) => SceneManager.LoadNow(name, LoadSceneMode.Single);

        /// <summary>Runs one frame of <paramref name="dt"/> unscaled seconds.</summary>
        public static void Frame(float dt) => Engine.Frame(dt);

        public static void Press(float x, float y) => Input.QueuePress(x, y);
        public static void Move(float x, float y) => Input.QueueMove(x, y);
        public static void Release() => Input.QueueRelease();
        /// <summary>Presses a key for one frame: a KeyCode name or Unity's key name ("space", "[+]", "down").</summary>
        public static void Key(string name) => Input.QueueKey(name);

        /// <summary>An object of the loaded scenes by path "Root/Child", or by a path's end ("Child").</summary>
        public static GameObject Find(string path)
        {
            var go = Engine.FindByPath(path, true);
            if (go != null) return go;
            path = "/" + path.Trim('/');
            return Engine.all.FirstOrDefault(g => !g.destroyed && !g.asset && g.activeInHierarchy && ("/" + PathOf(g)).EndsWith(path));
        }

        /// <summary>Clicks the object: its pointer-click handlers (Button, Toggle, ...), or those of the nearest parent that has some.</summary>
        public static string Click(string path)
        {
            var go = Find(path);
            if (go == null) return $"no active object '{path}'";
            for (var t = go.transform; t != null; t = t.parent)
            {
                var handlers = t.gameObject.components.OfType<IPointerClickHandler>().ToList();
                if (handlers.Count == 0) continue;
                if (handlers.All(h => h is Selectable s && !s.interactable)) return $"'{PathOf(t.gameObject)}' is not interactable";
                var data = new PointerEventData(EventSystem.current) { position = Input.mousePosition };
                foreach (var h in handlers)
                    try { h.OnPointerClick(data); } catch (Exception e) { Debug.LogException(e); }
                return null;
            }
            return $"nothing to click at '{path}'";
        }

        /// <summary>Types text into the InputField at the path.</summary>
        public static string Type(string path, string text)
        {
            var field = Find(path)?.GetComponent<InputField>();
            if (field == null) return $"no input field at '{path}'";
            field.text = text;
            return null;
        }

        public static string PathOf(GameObject go)
        {
            var names = new List<string>();
            for (var t = go.transform; t != null; t = t.parent) names.Insert(0, t.name);
            return string.Join("/", names);
        }

        /// <summary>What a user would see: the active texts, buttons, toggles, sliders and input fields.</summary>
        public static string DescribeScreen()
        {
            var sb = new StringBuilder();
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "AudioListener volume {0:0.##}", AudioListener.volume));
            foreach (var root in Engine.Roots()) Describe(root, sb);
            return sb.ToString();
        }

        static void Describe(GameObject go, StringBuilder sb)
        {
            if (!go.activeInHierarchy) return;
            var parts = new List<string>();
            foreach (var c in go.components)
            {
                if (c is Behaviour b && !b.enabled) continue;
                var hidden = c.GetComponent<CanvasRenderer>() is CanvasRenderer cr && cr.GetAlpha() <= 0.01f;
                string state = c is Selectable s && !s.interactable ? " (disabled)" : "";
                switch (c)
                {
                    case Text text when !hidden && !string.IsNullOrEmpty(text.text): parts.Add($"\"{text.text}\""); break;
                    case TextMesh mesh when !string.IsNullOrEmpty(mesh.text): parts.Add($"\"{mesh.text}\""); break;
                    case Button _: parts.Add("[button" + state + "]"); break;
                    case Toggle toggle: parts.Add($"[toggle {(toggle.isOn ? "on" : "off")}{state}]"); break;
                    case Slider slider: parts.Add(string.Format(CultureInfo.InvariantCulture, "[slider {0:0.##}/{1:0.##}]", slider.value, slider.maxValue)); break;
                    case InputField input: parts.Add($"[input \"{input.text}\"{state}]"); break;
                    case AudioSource audio when audio.isPlaying || audio.oneShots > 0:
                        parts.Add(string.Format(CultureInfo.InvariantCulture, "[audio {0} volume {1:0.##}]", audio.isPlaying ? "playing" : "one-shot x" + audio.oneShots, audio.volume));
                        audio.oneShots = 0; break;
                }
            }
            var at = go.transform.localPosition; // where a moved UI element stands (e.g. a scrolling ticker)
            if (go.transform is RectTransform && (at.x != 0 || at.y != 0)) parts.Add(string.Format(CultureInfo.InvariantCulture, "@({0:0},{1:0})", at.x, at.y));
            if (parts.Count > 0) sb.AppendLine(PathOf(go) + " " + string.Join(" ", parts));
            foreach (var child in go.transform.children.ToArray()) Describe(child.gameObject, sb);
        }

        /// <summary>Saves PlayerPrefs, as Unity does when the application quits.</summary>
        public static void Shutdown() => PlayerPrefs.Save();

        /// <summary>Forgets every object, scene, asset, coroutine, input and the clock; a fresh engine for the next test.</summary>
        public static void Reset()
        {
            Engine.Reset();
            SceneManager.Reset();
            Resources.Reset();
            Physics.Reset();
            Camera.Reset();
            Input.Reset();
            Time.Reset();
            EventSystem.current = null;
            EventSystem.pointerOverUi = false;
            Application.quitRequested = false;
        }
    }
}
