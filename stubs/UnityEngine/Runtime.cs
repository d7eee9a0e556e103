// Stand-in for the Unity engine: the runtime behind the object model. Message dispatch by name, the
// object lifecycle (Awake/OnEnable/Start/.../OnDisable/OnDestroy), deferred Destroy, coroutines,
// Instantiate's deep copy, and the frame loop the host (UnityEngine.StandIn.Host) drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float resumeAt;
        internal int yieldFrame;
        internal bool done;
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Only 0 or 1 in this stub, unlike Unity, which also reports values in between while an
        /// operation is still loading.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
    }

    /// <summary>Finds and calls message methods by name: non-public and inherited included, most-derived wins.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();

        static MethodInfo Find(Type type, string name, bool withArg)
        {
            var key = (type, name, withArg);
            if (cache.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
            {
                var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && !x.IsGenericMethod && x.GetParameters().Length <= (withArg ? 1 : 0)).ToList();
                if (candidates.Count == 0) continue;
                m = candidates.FirstOrDefault(x => x.GetParameters().Length == (withArg ? 1 : 0)) ?? candidates[0];
                break;
            }
            return cache[key] = m;
        }

        public static bool Has(Component c, string name) => Find(c.GetType(), name, false) != null;

        public static void Send(Component c, string name, object arg = null, bool withArg = false)
        {
            var m = Find(c.GetType(), name, withArg);
            if (m == null) return;
            var ps = m.GetParameters();
            if (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg)) return;
            try
            {
                // a message may be a coroutine, e.g. IEnumerator Start()
                if (m.Invoke(c, ps.Length == 0 ? null : new[] { arg }) is IEnumerator routine && c is MonoBehaviour mb)
                    Coroutines.Start(mb, routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            running.Add(c);
            Resume(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            object current;
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
                current = c.routine.Current;
            }
            catch (Exception e) { c.done = true; Debug.LogException(e); return; }
            c.yieldFrame = Time.frameCount;
            c.wait = current;
            if (current is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
            else if (current is IEnumerator nested) c.wait = Start(c.owner, nested);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || c.yieldFrame >= Time.frameCount) return false;
            switch (c.wait)
            {
                case WaitForSeconds _: return Time.time >= c.resumeAt;
                case Coroutine inner: return inner.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        public static void Step(bool endOfFrame)
        {
            foreach (var c in running.ToArray())
            {
                if (c.done) continue;
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (Ready(c, endOfFrame)) Resume(c);
            }
            running.RemoveAll(c => c.done);
        }

        public static void StopAll(MonoBehaviour owner)
        {
            foreach (var c in running) if (c.owner == owner) c.done = true;
        }

        public static void Clear() => running.Clear();
    }

    /// <summary>The engine's object registry, lifecycle and frame loop.</summary>
    internal static class Engine
    {
        internal const int DontDestroyOnLoadHandle = -1;
        internal static readonly List<GameObject> all = new List<GameObject>();
        static readonly List<(Object obj, float time)> pendingDestroy = new List<(Object, float)>();
        static float fixedAccumulator;

        internal static void Register(GameObject go)
        {
            all.Add(go);
            go.sceneHandle = SceneManagement.SceneManager.ActiveHandle;
        }

        internal static GameObject RootOf(GameObject go) => go.transform.root.gameObject;

        internal static void SetAsset(GameObject go, bool asset)
        {
            go.asset = asset;
            foreach (var c in go.transform.children) SetAsset(c.gameObject, asset);
        }

        internal static IEnumerable<GameObject> Roots() =>
            all.Where(g => !g.destroyed && !g.asset && g.transform._parent == null).ToList();

        internal static Component AddComponent(GameObject go, Type type, bool messages)
        {
            if (type == typeof(Transform)) return go.transform;
            if (type == typeof(RectTransform)) return ToRectTransform(go);
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError($"AddComponent: cannot add '{type.Name}' to '{go.name}'.");
                return null;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = go;
            go.components.Add(c);
            DataLoader.ApplyDefaults(c);
            if (messages)
            {
                AddRequired(c);
                if (c is Behaviour b && go.activeInHierarchy) Wake(b);
            }
            return c;
        }

        internal static void AddRequired(Component c)
        {
            foreach (RequireComponent r in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && c.gameObject.GetComponent(r.m_Type0) == null)
                    AddComponent(c.gameObject, r.m_Type0, true);
        }

        internal static RectTransform ToRectTransform(GameObject go)
        {
            if (go._transform is RectTransform rt) return rt;
            var old = go._transform;
            rt = new RectTransform
            {
                _gameObject = go, _parent = old._parent,
                _localPosition = old._localPosition, _localRotation = old._localRotation, _localScale = old._localScale
            };
            if (old._parent != null) old._parent.children[old._parent.children.IndexOf(old)] = rt;
            foreach (var child in old.children) { child._parent = rt; rt.children.Add(child); }
            go.components[go.components.IndexOf(old)] = rt;
            go._transform = rt;
            return rt;
        }

        static void Wake(Behaviour b)
        {
            if (!b.awoken) { b.awoken = true; Messages.Send(b, "Awake"); }
            if (b._enabled && !b.enableSent && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.enableSent = true;
                Messages.Send(b, "OnEnable");
            }
        }

        /// <summary>The object just became active in the hierarchy.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is Behaviour b && !b.destroyed && go.activeInHierarchy) Wake(b);
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject._active && go.activeInHierarchy) Activate(child.gameObject);
        }

        /// <summary>The object just became inactive in the hierarchy.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is Behaviour b && b.enableSent)
                {
                    b.enableSent = false;
                    Messages.Send(b, "OnDisable");
                    if (b is MonoBehaviour mb) Coroutines.StopAll(mb);
                }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject._active) Deactivate(child.gameObject);
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null) return;
            pendingDestroy.Add((obj, Time.time + delay));
        }

        static void ProcessDestroys()
        {
            var due = pendingDestroy.Where(p => p.time <= Time.time).ToList();
            pendingDestroy.RemoveAll(p => p.time <= Time.time);
            foreach (var (obj, _) in due) DestroyNow(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy) Deactivate(go);
                    SendDestroy(go);
                    go.transform._parent?.children.Remove(go.transform);
                    MarkDestroyed(go);
                    break;
                case Transform _:
                    Debug.LogError("Can't destroy Transform component. Destroy the GameObject instead.");
                    break;
                case Component c:
                    if (c is Behaviour b)
                    {
                        if (b.enableSent) { b.enableSent = false; Messages.Send(b, "OnDisable"); }
                        if (b.awoken) Messages.Send(b, "OnDestroy");
                        if (b is MonoBehaviour mb) Coroutines.StopAll(mb);
                    }
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        static void SendDestroy(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is Behaviour b && b.awoken && !b.destroyed)
                {
                    Messages.Send(b, "OnDestroy");
                    if (b is MonoBehaviour mb) Coroutines.StopAll(mb);
                }
            foreach (var child in go.transform.children.ToArray()) SendDestroy(child.gameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            foreach (var child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) RootOf(go).sceneHandle = DontDestroyOnLoadHandle;
        }

        internal static Object FindObjectOfType(Type type)
        {
            foreach (var go in all.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type == typeof(GameObject)) return go;
                foreach (var c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        /// <summary>"Name" finds any object with that name; "Root/Child/..." starts at a root object.</summary>
        internal static GameObject FindByPath(string path, bool activeOnly)
        {
            path = path.Trim('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash), rest = slash < 0 ? null : path.Substring(slash + 1);
            foreach (var candidates in new[] { Roots(), all.Where(g => !g.destroyed && !g.asset).ToList() })
                foreach (var go in candidates)
                {
                    if (go.name != first) continue;
                    var t = rest == null ? go.transform : go.transform.Find(rest);
                    if (t != null && (!activeOnly || t.gameObject.activeInHierarchy)) return t.gameObject;
                }
            return null;
        }

        /// <summary>Every enabled behaviour on an active object, in creation order.</summary>
        internal static List<Behaviour> ActiveBehaviours()
        {
            var list = new List<Behaviour>();
            foreach (var go in all.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (c is Behaviour b && b._enabled && b.awoken && !b.destroyed) list.Add(b);
            return list;
        }

        static void SendAll(string message, bool onlyStarted = true)
        {
            foreach (var b in ActiveBehaviours())
                if ((!onlyStarted || b.started) && b.isActiveAndEnabled && !b.destroyed) Messages.Send(b, message);
        }

        internal static void Frame(float dt)
        {
            Time.Advance(dt);
            ProcessDestroys();                       // what the host's actions destroyed between frames
            SceneManagement.SceneManager.ProcessPending();
            Input.BeginFrame();
            foreach (var b in ActiveBehaviours())
                if (!b.started && b.isActiveAndEnabled) { b.started = true; Messages.Send(b, "Start"); }
            fixedAccumulator += Time.deltaTime;
            // The number of fixed steps in one frame has no cap here, so a long dt runs every
            // accumulated FixedUpdate, whereas Unity limits this catch-up with
            // Time.maximumDeltaTime.
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                SendAll("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }
            SendAll("Update");
            Coroutines.Step(false);
            SendAll("LateUpdate");
            ProcessDestroys();
            Coroutines.Step(true);
            ProcessDestroys();
            all.RemoveAll(g => g.destroyed);
        }

        internal static void Reset()
        {
            foreach (var go in all.ToArray()) MarkDestroyed(go);
            all.Clear();
            pendingDestroy.Clear();
            Coroutines.Clear();
            fixedAccumulator = 0;
        }
    }

    /// <summary>Object.Instantiate: a deep copy of the hierarchy with references inside the copy remapped.</summary>
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var root = original as GameObject ?? (original as Component)?.gameObject;
            if (root == null)
            {
                // Anything that is neither a GameObject nor a Component gets a shallow memberwise
                // copy in this stub, so its list and array fields stay shared with the original,
                // whereas Unity copies the serialized fields of such objects into the clone.
                var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var clone = CloneTree(root.transform, null, map);
            clone.name = root.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, 0);
            clone.transform.position = position ?? root.transform.position;
            clone.transform.rotation = rotation ?? root.transform.rotation;
            clone.transform._localScale = root.transform._localScale;
            if (clone.activeInHierarchy) Engine.Activate(clone);
            return (Object)map[original];
        }

        static GameObject CloneTree(Transform src, Transform parent, Dictionary<object, object> map)
        {
            var s = src.gameObject;
            var go = new GameObject(s.name, false) { _active = s._active, _tag = s._tag };
            if (src is RectTransform srt)
            {
                var rt = Engine.ToRectTransform(go);
                rt._sizeDelta = srt._sizeDelta; rt._pivot = srt._pivot;
            }
            var t = go.transform;
            t._localPosition = src._localPosition; t._localRotation = src._localRotation; t._localScale = src._localScale;
            if (parent != null) { t._parent = parent; parent.children.Add(t); }
            map[s] = go; map[src] = t;
            foreach (var c in s.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc._gameObject = go;
                go.components.Add(cc);
                if (c is Behaviour b) ((Behaviour)cc)._enabled = b._enabled;
                map[c] = cc;
            }
            foreach (var child in src.children.ToArray()) if (!child.destroyed) CloneTree(child, t, map);
            return go;
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (var t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
                    if (!engine && !DataLoader.IsSerialized(f)) continue;
                    f.SetValue(dst, CloneValue(f.GetValue(src), map, depth));
                }
            }
        }

        static object CloneValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var vt = v.GetType();
            if (vt.IsValueType || v is string) return v;
            if (v is Events.UnityEventBase e) return e.Clone(map);
            if (v is Array a)
            {
                var copy = Array.CreateInstance(vt.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map, depth), i);
                return copy;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(vt);
                foreach (var x in (IList)v) copy.Add(CloneValue(x, map, depth));
                return copy;
            }
            if (DataLoader.IsPlainSerializable(vt) && depth < 10)
            {
                var copy = DataLoader.New(vt);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            return v;
        }
    }
}
