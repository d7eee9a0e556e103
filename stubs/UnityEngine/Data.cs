// Stand-in for the Unity engine: scenes, resources and the data they are built from.
//
// Data lives under the Resources root (setting UNITY_RESOURCES, default <AppContext.BaseDirectory>/Resources).
//   Resources.Load<T>("A/B") reads A/B.json (or A/B.txt): the text for a TextAsset, the object's fields for a
//   ScriptableObject, an object node (below) for a prefab (GameObject or component). Missing art (Sprite,
//   Texture, AudioClip, Material, ...) is a blank placeholder named after the path; other missing data is null.
//   SceneManager.LoadScene("Main") builds Scenes/Main.json: a JSON array of root object nodes.
//
// Object node:
//   { "name": "Ball", "tag": "Player", "active": true,
//     "position": [0, 1, 0], "rotation": [0, 90, 0] (Euler), "scale": [1, 1, 1]     (local to the parent)
//     "components": [ { "type": "Rigidbody", "useGravity": true },
//                     { "type": "Ball", "SphereCollider": "@Ball", "MagnetBall": "@Ball/Magnet" } ],
//     "children": [ { "name": "Magnet", ... } ] }
// - "type" is a class name (simple or full) looked up across loaded assemblies. "RectTransform" sets the UI
//   transform's values; objects under a RectTransform or with UI components get a RectTransform anyway.
// - The other keys of a component set its serialized fields (public or [SerializeField]); on engine types also
//   their properties ("text", "isOn", "velocity", ...). Vectors and colours are arrays ([x,y,z], [r,g,b,a]) or
//   objects; enums are names ("FreezePositionX|FreezeRotationY"); [Serializable] classes are objects.
// - A field of a UnityEngine.Object type takes:
//     "@Root/Child/Grandchild"  an object of this scene (or, inside a prefab, of that prefab, starting with the
//                               prefab's own name); the field's type picks the GameObject, Transform or component;
//     "Prefabs/Coin"            Resources.Load of that path with the field's type;
//     { object node }           an inline prefab: built inactive-in-no-scene and cloned by Instantiate;
//     { "length": 1.5 }         for an art or ScriptableObject field: a new instance with those values
//                               ("type" may name a subclass).
// - A UnityEvent field or property (e.g. a Button's "onClick") takes a list of calls:
//     [ { "target": "@Canvas/GameEndUi", "method": "Continue" }, { "target": "@Canvas/Tutorial", "method": "Show", "arg": 2 } ]
// - Left empty, a Component or GameObject field gets a blank placeholder: a child object named after the field
//   with that component (nested up to 3 levels); an art field gets a blank asset; arrays and lists become empty,
//   strings "" and [Serializable] classes are created with their defaults, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int handle;
        internal string _name;
        public string name => _name;
        public bool isLoaded => IsValid();
        public bool IsValid() => handle != 0 && SceneManager.loaded.ContainsKey(handle);
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<int, string> loaded = new Dictionary<int, string>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        static int activeHandle, nextHandle = 1;

        internal static int ActiveHandle => activeHandle;
        internal static Scene SceneOf(int handle) =>
            handle == Engine.DontDestroyOnLoadHandle ? new Scene { handle = handle, _name = "DontDestroyOnLoad" }
            : new Scene { handle = handle, _name = loaded.TryGetValue(handle, out var n) ? n : "" };

        public static Scene GetActiveScene() => SceneOf(activeHandle);

        /// <summary>The scene is built at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => pending.Add((sceneName, mode, null));
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            pending.Add((sceneName, mode, op));
            return op;
        }

        internal static void ProcessPending()
        {
            var todo = pending.ToList();
            pending.Clear();
            foreach (var (name, mode, op) in todo)
            {
                LoadNow(name, mode);
                if (op != null) op.isDone = true;
            }
        }

        internal static bool LoadNow(string name, LoadSceneMode mode)
        {
            var file = Path.Combine(Resources.Root, "Scenes", name + ".json");
            if (!File.Exists(file))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded: there is no {file}.");
                return false;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (var root in Engine.Roots().Where(r => r.sceneHandle != Engine.DontDestroyOnLoadHandle).ToList())
                    Engine.DestroyNow(root);
                loaded.Clear();
            }
            int handle = nextHandle++, previous = activeHandle;
            loaded[handle] = name;
            activeHandle = handle;
            try { DataLoader.BuildScene(JToken.Parse(File.ReadAllText(file))); }
            finally { if (mode == LoadSceneMode.Additive && loaded.ContainsKey(previous)) activeHandle = previous; }
            return true;
        }

        internal static void Reset() { loaded.Clear(); pending.Clear(); activeHandle = 0; }
    }
}

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        /// <summary>
        /// The text is re-encoded as UTF-8 here, so a file that is not UTF-8, or that starts with a
        /// byte-order mark, gives other bytes than in Unity, whose TextAsset.bytes returns the
        /// asset's raw contents.
        /// </summary>
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
        public override string ToString() => text;
    }

    public static class Resources
    {
        static string root;
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        internal static string Root
        {
            get
            {
                if (root != null) return root;
                var env = Environment.GetEnvironmentVariable("UNITY_RESOURCES");
                return root = !string.IsNullOrEmpty(env) ? env : Path.Combine(AppContext.BaseDirectory, "Resources");
            }
            set { root = value; cache.Clear(); }
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance ?? typeof(Object);
            if (cache.TryGetValue((path, type), out var hit) && hit != null) return hit;
            // The path is also tried exactly as given, so "A/B.json" loads in this stub, unlike
            // Unity, which wants the path without its extension.
            var file = new[] { ".json", ".txt", "" }.Select(e => Path.Combine(Root, path + e)).FirstOrDefault(File.Exists);
            Object result = null;
            var shortName = Path.GetFileName(path);
            if (file != null)
            {
                var text = File.ReadAllText(file);
                if (typeof(TextAsset).IsAssignableFrom(type) || (type == typeof(Object) && !file.EndsWith(".json")))
                    result = new TextAsset(text) { name = shortName };
                else
                {
                    var tok = JToken.Parse(text);
                    var isNode = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)
                        || (type == typeof(Object) && tok is JObject j && (j["components"] != null || j["children"] != null));
                    if (isNode) result = DataLoader.Pick(DataLoader.BuildPrefab((JObject)tok), type == typeof(Object) ? typeof(GameObject) : type);
                    else if (type == typeof(Object)) result = new TextAsset(text) { name = shortName };
                    else result = DataLoader.NewAsset((JObject)tok, type, shortName);
                }
            }
            else if (DataLoader.IsArt(type)) result = DataLoader.Placeholder(type, shortName);
            // Art with no file gets a blank instance named after the path, unlike Unity, where
            // Resources.Load returns null for a path it cannot find.
            if (result != null) cache[(path, type)] = result;
            return result;
        }

        internal static void Reset() => cache.Clear();
    }

    /// <summary>Builds objects from the data format described at the top of this file.</summary>
    internal static class DataLoader
    {
        sealed class Doc
        {
            public readonly List<GameObject> roots = new List<GameObject>();
            public readonly List<(Component c, JObject data)> pending = new List<(Component, JObject)>();
            public bool asset;
        }

        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engine = typeof(Object).Assembly;

        // ---- building

        internal static void BuildScene(JToken json)
        {
            var doc = new Doc();
            foreach (JObject node in (JArray)(json is JArray ? json : json["objects"]))
                doc.roots.Add(BuildNode(node, null, doc));
            Finish(doc);
            foreach (var r in doc.roots) if (r.activeInHierarchy) Engine.Activate(r);
        }

        internal static GameObject BuildPrefab(JObject node)
        {
            var doc = new Doc { asset = true };
            doc.roots.Add(BuildNode(node, null, doc));
            Finish(doc);
            return doc.roots[0];
        }

        static GameObject BuildNode(JObject node, Transform parent, Doc doc)
        {
            var go = new GameObject((string)node["name"] ?? "GameObject", doc.asset)
            {
                _active = (bool?)node["active"] ?? true,
                _tag = (string)node["tag"] ?? "Untagged"
            };
            if (parent != null) { go.transform._parent = parent; parent.children.Add(go.transform); }
            var entries = (node["components"] as JArray ?? new JArray()).OfType<JObject>()
                .Select(c => (type: ResolveType((string)c["type"]), data: c)).ToList();
            if (parent is RectTransform || entries.Any(e => e.type != null && (e.type == typeof(RectTransform) || e.type == typeof(Canvas)
                    || e.type.Namespace == "UnityEngine.UI" || typeof(UI.Graphic).IsAssignableFrom(e.type))))
                Engine.ToRectTransform(go);
            var t = go.transform;
            if (node["position"] != null) t._localPosition = (Vector3)Convert(node["position"], typeof(Vector3), doc, null);
            if (node["rotation"] != null) t._localRotation = (Quaternion)Convert(node["rotation"], typeof(Quaternion), doc, null);
            if (node["scale"] != null) t._localScale = (Vector3)Convert(node["scale"], typeof(Vector3), doc, null);
            foreach (var (type, data) in entries)
            {
                if (type == null) { Debug.LogError($"Scene data: unknown component type '{data["type"]}' on '{go.name}'."); continue; }
                var c = typeof(Transform).IsAssignableFrom(type) ? go.transform : Engine.AddComponent(go, type, false);
                if (c != null) doc.pending.Add((c, data));
            }
            foreach (JObject child in (node["children"] as JArray ?? new JArray()).OfType<JObject>())
                BuildNode(child, go.transform, doc);
            return go;
        }

        static void Finish(Doc doc)
        {
            foreach (var (c, data) in doc.pending) Populate(c, data, doc);
            foreach (var (c, _) in doc.pending.ToList()) AddRequired(c);
            foreach (var (c, _) in doc.pending.ToList()) Placeholders(c, c.gameObject, 0, new HashSet<Type> { c.GetType() });
        }

        static void AddRequired(Component c)
        {
            foreach (RequireComponent r in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && c.gameObject.GetComponent(r.m_Type0) == null)
                    AddRequired(Engine.AddComponent(c.gameObject, r.m_Type0, false));
        }

        internal static Object NewAsset(JObject data, Type type, string name)
        {
            if (data["type"] != null) type = ResolveType((string)data["type"]) ?? type;
            if (type.IsAbstract) { Debug.LogError($"Data: cannot create abstract '{type.Name}'."); return null; }
            var obj = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)New(type);
            obj.name = name;
            var doc = new Doc { asset = true };
            Populate(obj, data, doc);
            Placeholders(obj, null, 0, new HashSet<Type> { type });
            return obj;
        }

        // ---- fields

        static void Populate(object target, JObject data, Doc doc)
        {
            var type = target.GetType();
            foreach (var p in data.Properties())
            {
                if (p.Name == "type" || (target is Component && p.Name == "name")) continue;
                var f = SerializedField(type, p.Name);
                if (f != null) { f.SetValue(target, Convert(p.Value, f.FieldType, doc, f.GetValue(target))); continue; }
                if (type.Assembly == engine || target is Object)
                {
                    var backing = EngineMember(type, t => t.GetField("_" + p.Name, All));
                    if (backing != null) { backing.SetValue(target, Convert(p.Value, backing.FieldType, doc, backing.GetValue(target))); continue; }
                    var prop = EngineMember(type, t => t.GetProperty(p.Name, All));
                    if (prop != null && (prop.CanWrite || typeof(UnityEventBase).IsAssignableFrom(prop.PropertyType)))
                    {
                        var value = Convert(p.Value, prop.PropertyType, doc, prop.CanRead ? prop.GetValue(target) : null);
                        if (prop.CanWrite) prop.SetValue(target, value);
                        continue;
                    }
                }
                Debug.LogWarning($"Data: {type.Name} has no serialized field '{p.Name}'.");
            }
        }

        static T EngineMember<T>(Type type, Func<Type, T> get) where T : MemberInfo
        {
            for (var t = type; t != null; t = t.BaseType)
                if (t.Assembly == engine) { var m = get(t); if (m != null) return m; }
            return null;
        }

        static FieldInfo SerializedField(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                var f = t.GetField(name, All);
                if (f != null && (IsSerialized(f) || (t.Assembly == engine && f.IsDefined(typeof(SerializeField))))) return f;
            }
            return null;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                if (t.Assembly != engine)
                    foreach (var f in t.GetFields(All)) if (IsSerialized(f)) yield return f;
        }

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializableType(f.FieldType);

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            // Recursion lets arrays or lists of arrays or lists through, unlike Unity, which does
            // not serialize such nested collections.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsValueType) return t.Assembly == engine || t.IsDefined(typeof(SerializableAttribute), false);
            return IsPlainSerializable(t);
        }

        internal static bool IsPlainSerializable(Type t) =>
            t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && t.Assembly != typeof(object).Assembly && !t.ContainsGenericParameters && t.IsDefined(typeof(SerializableAttribute), false);

        internal static bool IsArt(Type t) =>
            typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Object) && t != typeof(GameObject) && t != typeof(TextAsset)
            && !typeof(Component).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t);

        internal static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
        }

        static object Convert(JToken tok, Type t, Doc doc, object existing)
        {
            if (tok == null || tok.Type == JTokenType.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (typeof(UnityEventBase).IsAssignableFrom(t))
            {
                var ev = (UnityEventBase)(existing ?? New(t));
                foreach (JObject call in tok.OfType<JObject>())
                {
                    var target = (Object)Convert(call["target"], typeof(GameObject), doc, null);
                    if (call["component"] != null && target is GameObject go)
                        target = go.GetComponent(ResolveType((string)call["component"]) ?? typeof(Component));
                    ev.persistent.Add(new UnityEventBase.PersistentCall
                    {
                        target = target, method = (string)call["method"], argument = call["arg"], hasArgument = call["arg"] != null
                    });
                }
                return ev;
            }
            if (typeof(Object).IsAssignableFrom(t)) return ConvertObject(tok, t, doc);
            if (t.IsArray)
            {
                var items = tok is JArray a ? a.ToList() : new List<JToken> { tok };
                var arr = Array.CreateInstance(t.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) arr.SetValue(Convert(items[i], t.GetElementType(), doc, null), i);
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in tok is JArray a ? a.ToList() : new List<JToken> { tok })
                    list.Add(Convert(item, t.GetGenericArguments()[0], doc, null));
                return list;
            }
            if (tok is JArray v && t.Assembly == engine && t.IsValueType)
            {
                var f = v.Select(x => (float)x).ToArray();
                float At(int i, float d) => i < f.Length ? f[i] : d;
                if (t == typeof(Vector2)) return new Vector2(At(0, 0), At(1, 0));
                if (t == typeof(Vector3)) return new Vector3(At(0, 0), At(1, 0), At(2, 0));
                if (t == typeof(Color)) return new Color(At(0, 0), At(1, 0), At(2, 0), At(3, 1));
                if (t == typeof(Rect)) return new Rect(At(0, 0), At(1, 0), At(2, 0), At(3, 0));
                if (t == typeof(Quaternion)) return f.Length == 4 ? new Quaternion(f[0], f[1], f[2], f[3]) : Quaternion.Euler(At(0, 0), At(1, 0), At(2, 0));
            }
            if (t.IsEnum)
                return tok.Type == JTokenType.String ? Enum.Parse(t, ((string)tok).Replace("|", ","), true) : Enum.ToObject(t, (long)tok);
            if (tok is JObject o && (IsPlainSerializable(t) || (t.IsValueType && !t.IsPrimitive)))
            {
                var obj = existing ?? New(t);
                Populate(obj, o, doc);
                return obj;
            }
            return tok.ToObject(t);
        }

        static object ConvertObject(JToken tok, Type t, Doc doc)
        {
            if (tok.Type == JTokenType.String)
            {
                var s = (string)tok;
                if (!s.StartsWith("@")) return Resources.Load(s, t);
                var go = ResolvePath(s.Substring(1), doc);
                if (go == null) { Debug.LogWarning($"Data: no object at '{s}'."); return null; }
                return Pick(go, t);
            }
            if (!(tok is JObject o)) { Debug.LogWarning($"Data: cannot make a {t.Name} of '{tok}'."); return null; }
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) return Pick(BuildPrefab(o), t);
            return NewAsset(o, t, (string)o["name"] ?? t.Name);
        }

        internal static Object Pick(GameObject go, Type t)
        {
            if (go == null || t == typeof(GameObject) || t == typeof(Object)) return go;
            if (typeof(Transform).IsAssignableFrom(t)) return t == typeof(RectTransform) ? Engine.ToRectTransform(go) : go.transform;
            var c = go.GetComponent(t);
            if (c == null) Debug.LogWarning($"Data: '{go.name}' has no {t.Name}.");
            return c;
        }

        static GameObject ResolvePath(string path, Doc doc)
        {
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash), rest = slash < 0 ? null : path.Substring(slash + 1);
            foreach (var r in doc.roots)
                if (r.name == first)
                {
                    var found = rest == null ? r.transform : r.transform.Find(rest);
                    if (found != null) return found.gameObject;
                }
            return doc.asset ? null : Engine.FindByPath(path, false);
        }

        // ---- Unity's serialization defaults and the stand-in's placeholders

        internal static void ApplyDefaults(object target, int depth = 0)
        {
            // Only eight levels of nested classes get defaults here (depth 0 to 7), fewer than
            // Unity, which serializes nested classes down to a depth of 10.
            if (depth > 7) return;
            foreach (var f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                var t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (IsPlainSerializable(t)) { var v = New(t); ApplyDefaults(v, depth + 1); f.SetValue(target, v); }
            }
        }

        internal static Object Placeholder(Type t, string name)
        {
            var o = (Object)New(t);
            o.name = name;
            return o;
        }

        /// <summary>Fills serialized references the data left empty (see the top of this file).</summary>
        static void Placeholders(object target, GameObject owner, int depth, HashSet<Type> chain)
        {
            foreach (var f in SerializedFields(target.GetType()))
            {
                var v = f.GetValue(target);
                var t = f.FieldType;
                if (v is Object o && o) continue;
                if (v != null && !(v is Object))
                {
                    if (IsPlainSerializable(t) && depth < 3) Placeholders(v, owner, depth + 1, chain);
                    else if (v is IList list && !(v is Array && t.GetElementType().IsValueType))
                        foreach (var item in list) if (item != null && IsPlainSerializable(item.GetType()) && depth < 3) Placeholders(item, owner, depth + 1, chain);
                    continue;
                }
                // An art field left empty gets a blank asset named after the field, unlike Unity,
                // where an unassigned reference stays null.
                if (IsArt(t)) { f.SetValue(target, Placeholder(t, f.Name)); continue; }
                bool component = typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters;
                if (!(t == typeof(GameObject) || component) || depth >= 3) continue;
                // A Component or GameObject field left empty gets a new object named after the
                // field, unlike Unity, where the reference stays null.
                var go = new GameObject(f.Name, owner == null || owner.asset);
                if (owner != null) go.transform.SetParentSilently(owner.transform);
                if (t == typeof(GameObject)) { f.SetValue(target, go); continue; }
                Component c = typeof(Transform).IsAssignableFrom(t) ? (t == typeof(RectTransform) ? Engine.ToRectTransform(go) : go.transform)
                    : Engine.AddComponent(go, t, false);
                if (owner?.transform is RectTransform) Engine.ToRectTransform(go);
                if (!(c is Transform)) AddRequired(c);
                f.SetValue(target, c);
                if (!(c is Transform) && !chain.Contains(t))
                    Placeholders(c, go, depth + 1, new HashSet<Type>(chain) { t });
            }
        }

        // ---- types

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static bool referencesLoaded;

        internal static Type ResolveType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (types.TryGetValue(name, out var hit)) return hit;
            if (!referencesLoaded)
            {
                referencesLoaded = true;
                var entry = Assembly.GetEntryAssembly();
                if (entry != null)
                    foreach (var r in entry.GetReferencedAssemblies())
                        try { Assembly.Load(r); } catch (Exception) { }
            }
            var all = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a =>
            {
                try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); }
            }).Where(x => typeof(Object).IsAssignableFrom(x) || x.IsDefined(typeof(SerializableAttribute), false)).ToList();
            var matches = all.Where(x => x.FullName == name).ToList();
            if (matches.Count == 0) matches = all.Where(x => x.Name == name).ToList();
            var found = matches.FirstOrDefault(x => x.Assembly == engine) ?? matches.FirstOrDefault();
            if (matches.Count > 1 && found.Assembly != engine)
                Debug.LogWarning($"Data: type name '{name}' is ambiguous; using {found.FullName}.");
            return types[name] = found;
        }
    }
}
