// Stand-in for the Unity engine: camera (Camera.main and a pinhole projection), and rendering, audio,
// particle and animation types that only keep their state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        static readonly List<Camera> enabledCameras = new List<Camera>();
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main => enabledCameras.FirstOrDefault(c => c && c.CompareTag("MainCamera") && c.isActiveAndEnabled);

        void OnEnable() { if (!enabledCameras.Contains(this)) enabledCameras.Add(this); }
        void OnDisable() => enabledCameras.Remove(this);

        float Aspect => Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
        // half extents of the view at distance z
        Vector2 Half(float z)
        {
            float h = orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector2(h * Aspect, h);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            var half = Half(v.z);
            if (half.y == 0) return new Vector3(0.5f, 0.5f, v.z);
            return new Vector3(0.5f + v.x / half.x / 2, 0.5f + v.y / half.y / 2, v.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            var half = Half(p.z);
            var v = new Vector3((p.x - 0.5f) * 2 * half.x, (p.y - 0.5f) * 2 * half.y, p.z);
            return transform.position + transform.rotation * v;
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
        public Ray ViewportPointToRay(Vector3 p)
        {
            var near = ViewportToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            var far = ViewportToWorldPoint(new Vector3(p.x, p.y, nearClipPlane + 1f));
            return new Ray(orthographic ? near : transform.position, far - near);
        }

        internal static void Reset() => enabledCameras.Clear();
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>Reads the size from PNG data; other data is accepted as it is.</summary>
        public bool LoadImage(byte[] data)
        {
            // Data without the PNG marker returns true and keeps the old size; Unity also decodes
            // JPG and returns false for data it cannot read.
            if (data == null || data.Length == 0) return false;
            if (data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            }
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
    }

    public class Material : Object
    {
        public Material() { }
        public Material(Material source) { if (source != null) { name = source.name; mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset; color = source.color; } }
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        Material[] _materials;
        public bool enabled { get; set; } = true;
        public Material material
        {
            get { var m = materials; return m.Length > 0 ? m[0] : null; }
            set { materials = new[] { value }; }
        }
        public Material[] materials
        {
            get { return _materials ??= new[] { new Material { name = name + " (Instance)" } }; }
            set { _materials = value; }
        }
        /// <summary>A unit cube scaled and placed like the object.</summary>
        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public sealed class Canvas : Behaviour { }

    public sealed class CanvasRenderer : Component
    {
        float alpha = 1f;
        public void SetAlpha(float alpha) => this.alpha = alpha;
        public float GetAlpha() => alpha;
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        internal int oneShots; // played since the screen last showed them
        void OnEnable() { if (playOnAwake) Play(); }
        /// <summary>
        /// isPlaying stays true until Stop in this stub, since nothing actually plays; in Unity it
        /// turns false when a non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => oneShots++;
        public void PlayOneShot(AudioClip clip, float volumeScale) => oneShots++;
    }

    public struct GradientColorKey
    {
        public Color color; public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha; public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys { get; set; } = new GradientColorKey[0];
        public GradientAlphaKey[] alphaKeys { get; set; } = new GradientAlphaKey[0];
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }
    }

    public sealed class ParticleSystem : Component
    {
        public struct MinMaxGradient
        {
            public Gradient gradient;
            public MinMaxGradient(Gradient gradient) { this.gradient = gradient; }
        }

        public struct ColorOverLifetimeModule
        {
            internal ParticleSystem system;
            public bool enabled { get => system._colorEnabled; set => system._colorEnabled = value; }
            public MinMaxGradient color { get => system._color; set => system._color = value; }
        }

        internal bool _colorEnabled;
        internal MinMaxGradient _color;
        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public float startLifetime { get; set; } = 5f;
        public bool isPlaying { get; private set; }
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule { system = this };
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        /// <summary>
        /// Clear and Simulate do nothing in this stub, and isPlaying never ends by itself after
        /// duration as it can in Unity.
        /// </summary>
        public void Clear(bool withChildren) { }
        public void Simulate(float t, bool withChildren, bool restart) { }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public sealed class AnimationState
    {
        internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; }
        public AnimationClip clip { get; }
        public string name { get; }
        public float length => clip != null ? clip.length : 0f;
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; }
        public bool enabled { get; set; }
        public float normalizedTime { get => length > 0 ? time / length : 0f; set => time = value * length; }
    }

    /// <summary>Keeps clips and their states; nothing is animated. A clip the data did not give is blank (length 0).</summary>
    public sealed class Animation : Behaviour
    {
        [SerializeField] AnimationClip[] clips = new AnimationClip[0];
        [NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip { get; set; } = new AnimationClip { name = "clip" }; // missing art: a blank clip
        public bool isPlaying => states.Values.Any(s => s.enabled);

        public AnimationState this[string name]
        {
            get
            {
                // An unknown name gets a new blank state here, where Unity's indexer gives null.
                if (!states.TryGetValue(name ?? "", out var s))
                {
                    var c = clips.FirstOrDefault(x => x != null && x.name == name) ?? (clip != null && clip.name == name ? clip : new AnimationClip { name = name });
                    states[name ?? ""] = s = new AnimationState(c, name);
                }
                return s;
            }
        }

        public bool Play() => clip != null && Play(clip.name);
        /// <summary>
        /// This always returns true, even for a name with no clip, whereas Unity's Play returns
        /// false when the animation cannot be played.
        /// </summary>
        public bool Play(string animation)
        {
            foreach (var s in states.Values) s.enabled = false;
            var st = this[animation];
            st.enabled = true; st.weight = 1f; st.time = 0f;
            return true;
        }
        public void Stop() { foreach (var s in states.Values) { s.enabled = false; s.time = 0; } }
        public void Stop(string name) { var s = this[name]; s.enabled = false; s.time = 0; }
        public void Sample() { }
    }
}
