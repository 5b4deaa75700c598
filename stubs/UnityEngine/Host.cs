// Stand-in for the Unity engine's runtime (no renderer): the player loop that the start program and the
// tests drive frame by frame, the scene registry, object lifetimes, script messages, coroutines, and the
// serialized-field rules of Unity's serializer (defaults on new scripts, copies on Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal class SceneData
        {
            public string name;
            public int handle;
            public bool loaded;
            public readonly List<GameObject> roots = new List<GameObject>();
        }

        class PendingLoad { public string Name; public LoadSceneMode Mode; public AsyncOperation Op; }

        /// <summary>
        /// Every frame advances time by exactly this fixed step, scaled by timeScale for deltaTime.
        /// Unity instead uses the measured length of the last frame. So RunSeconds(1) here is
        /// always Ceiling(1 / 0.05) = 20 frames.
        /// </summary>
        const float FrameTime = 0.05f;
        public static TextWriter LogWriter = Console.Out;
        public static string ResourcesFolder;
        public static event Action<LogType, string> Logged;

        static readonly List<KeyValuePair<string, Action>> _sceneBuilders = new List<KeyValuePair<string, Action>>();
        internal static readonly List<SceneData> LoadedScenes = new List<SceneData>();
        static readonly SceneData _dontDestroy = new SceneData { name = "DontDestroyOnLoad", handle = -1, loaded = true };
        internal static SceneData ActiveScene;
        static SceneData _building;
        static int _nextHandle;
        static readonly List<PendingLoad> _pendingLoads = new List<PendingLoad>();
        static readonly List<Behaviour> _behaviours = new List<Behaviour>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> _toDestroy = new List<KeyValuePair<Object, float>>();

        internal static void OnLog(LogType type, string message) => Logged?.Invoke(type, message);

        // ---- scenes ----
        public static void RegisterScene(string name, Action build)
        {
            _sceneBuilders.RemoveAll(kv => kv.Key == name);
            _sceneBuilders.Add(new KeyValuePair<string, Action>(name, build));
        }
        internal static int SceneIndex(string name) => _sceneBuilders.FindIndex(kv => kv.Key == name);

        /// <summary>Loads the first scene at once and makes it the active one, as the player does at start.</summary>
        public static void LoadFirstScene(string name)
        {
            SetActiveScene(Load(name, LoadSceneMode.Single));
        }

        internal static AsyncOperation QueueLoad(string name, LoadSceneMode mode)
        {
            if (SceneIndex(name) < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var load = new PendingLoad { Name = name, Mode = mode, Op = new AsyncOperation() };
            _pendingLoads.Add(load);
            return load.Op;
        }

        static void ProcessLoads()
        {
            while (_pendingLoads.Count > 0)
            {
                var load = _pendingLoads[0];
                if (!load.Op.allowSceneActivation) { load.Op._progress = 0.9f; return; }
                _pendingLoads.RemoveAt(0);
                Load(load.Name, load.Mode);
                load.Op.Complete();
            }
        }

        static SceneData Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var s in LoadedScenes.ToArray()) Unload(s);
            var scene = new SceneData { name = name, handle = ++_nextHandle };
            var previous = _building;
            _building = scene;
            try { _sceneBuilders[SceneIndex(name)].Value(); }
            finally { _building = previous; }
            LoadedScenes.Add(scene);
            scene.loaded = true;
            if (ActiveScene == null) ActiveScene = scene;
            foreach (var root in scene.roots.ToArray()) Activate(root);
            SceneManager.OnLoaded(new Scene(scene), mode);
            return scene;
        }

        internal static bool SetActiveScene(SceneData scene)
        {
            if (scene == null || !scene.loaded) return false;
            ActiveScene = scene;
            return true;
        }

        internal static bool Unload(SceneData scene)
        {
            if (scene == null || !scene.loaded || scene == _dontDestroy) return false;
            foreach (var root in scene.roots.ToArray()) DestroyNow(root);
            scene.loaded = false;
            LoadedScenes.Remove(scene);
            if (ActiveScene == scene) ActiveScene = LoadedScenes.FirstOrDefault();
            SceneManager.OnUnloaded(new Scene(scene));
            return true;
        }

        internal static void RegisterRoot(GameObject go) => RegisterRoot(go, _building ?? ActiveScene);
        internal static void RegisterRoot(GameObject go, SceneData scene)
        {
            go._scene = scene;
            scene?.roots.Add(go);
        }
        internal static void UnregisterRoot(GameObject go)
        {
            go._scene?.roots.Remove(go);
            go._scene = null;
        }
        internal static void MoveToDontDestroyOnLoad(GameObject root)
        {
            if (root._scene == null || root._scene == _dontDestroy) return;
            UnregisterRoot(root);
            RegisterRoot(root, _dontDestroy);
        }
        internal static IEnumerable<GameObject> Roots(bool includeInactive) =>
            LoadedScenes.Append(_dontDestroy).SelectMany(s => s.roots.ToArray()).Where(r => includeInactive || r.activeInHierarchy);

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            var found = Roots(includeInactive).SelectMany(r => r.Tree(includeInactive))
                .SelectMany(g => type.IsAssignableFrom(typeof(GameObject)) ? new Object[] { g } : g.Live.Where(type.IsInstanceOfType).ToArray());
            return includeInactive ? found.Concat(Resources.Registered.Values.Where(type.IsInstanceOfType)).Distinct() : found;
        }

        // ---- the player loop ----
        static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.unscaledTime += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            ProcessLoads();
            RunStarts();
            foreach (var b in _behaviours.ToArray()) if (b._started && b.isActiveAndEnabled) Messages.Call(b, "Update");
            ResumeCoroutines();
            foreach (var b in _behaviours.ToArray()) if (b._started && b.isActiveAndEnabled) Messages.Call(b, "LateUpdate");
            Input.EndFrame();
            foreach (var kv in _toDestroy.ToArray())
                if (kv.Value <= Time.time) { _toDestroy.Remove(kv); DestroyNow(kv.Key); }
        }
        public static void RunSeconds(float seconds)
        {
            for (int i = 0, frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime)); i < frames; i++) Frame();
        }
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 60f)
        {
            for (float t = 0; t < maxSeconds; t += FrameTime)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var b in _behaviours.ToArray())
                {
                    if (b._started || !b.isActiveAndEnabled) continue;
                    b._started = any = true;
                    if (Messages.Call(b, "Start") is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine);
                }
            }
        }

        // ---- lifetimes and messages ----
        internal static bool IsStubType(Type t) => t.Assembly == typeof(Host).Assembly;

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(Transform)) return go.transform;
            // Only the first two types of each RequireComponent are added here. Unity's
            // RequireComponent can also name a third type, which this stub ignores.
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1 })
                    if (req != null && go.GetComponent(req) == null) AddComponent(go, req);
            if (type == typeof(RectTransform) || type.IsSubclassOf(typeof(RectTransform)))
                return go.transform as RectTransform ?? ToRectTransform(go);
            var c = (Component)Activator.CreateInstance(type, true);
            go.Attach(c);
            if (!IsStubType(type)) Serialization.FillDefaults(c);
            if (c is Behaviour b && go.activeInHierarchy) Awaken(b);
            return c;
        }

        static RectTransform ToRectTransform(GameObject go)
        {
            var old = go._transform;
            var rt = new RectTransform { localRotation = old.localRotation, localScale = old.localScale };
            rt._gameObject = go;
            go._components[go._components.IndexOf(old)] = rt;
            go._transform = rt;
            rt._parent = old._parent;
            if (old._parent != null) old._parent._children[old._parent._children.IndexOf(old)] = rt;
            foreach (var child in old._children) { child._parent = rt; rt._children.Add(child); }
            rt.localPosition = old.localPosition;
            old._destroyed = true;
            return rt;
        }

        static void Awaken(Behaviour b)
        {
            if (!b._awoken)
            {
                b._awoken = true;
                _behaviours.Add(b);
                Messages.Call(b, "Awake");
            }
            if (b.enabled && !b._enableCalled && Object.Alive(b) && b.gameObject.activeInHierarchy)
            {
                b._enableCalled = true;
                Messages.Call(b, "OnEnable");
            }
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (value && !b._enableCalled) { b._enableCalled = true; Messages.Call(b, "OnEnable"); }
            else if (!value && b._enableCalled) { b._enableCalled = false; Messages.Call(b, "OnDisable"); }
        }

        static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go._components.ToArray())
                if (c is Behaviour b && Object.Alive(b) && go.activeInHierarchy) Awaken(b);
            foreach (var child in go._transform._children.ToArray()) Activate(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go._components.ToArray())
            {
                if (c is Behaviour b && b._enableCalled) { b._enableCalled = false; Messages.Call(b, "OnDisable"); }
                if (c is MonoBehaviour mb) StopCoroutines(co => co.Owner == mb);
            }
            foreach (var child in go._transform._children.ToArray()) Deactivate(child.gameObject);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now && !wasActive) Activate(go);
            else if (!now && wasActive) Deactivate(go);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj is GameObject || obj is Component) _toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
            else obj._destroyed = true;
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject go)
            {
                var all = go.Tree(true).ToList();
                foreach (var g in all) foreach (var c in g._components.ToArray()) Disable(c);
                foreach (var g in all) foreach (var c in g._components.ToArray()) Kill(c);
                foreach (var g in all) g._destroyed = true;
                if (go._transform._parent != null) go._transform._parent._children.Remove(go._transform);
                else UnregisterRoot(go);
            }
            else if (obj is Component comp)
            {
                Disable(comp);
                Kill(comp);
                comp.gameObject?._components.Remove(comp);
            }
            else obj._destroyed = true;
        }

        static void Disable(Component c)
        {
            if (c is Behaviour b && b._enableCalled) { b._enableCalled = false; Messages.Call(b, "OnDisable"); }
        }

        static void Kill(Component c)
        {
            if (c._destroyed) return;
            if (c is MonoBehaviour mb) StopCoroutines(co => co.Owner == mb);
            if (c is Behaviour b && b._awoken) { Messages.Call(b, "OnDestroy"); _behaviours.Remove(b); }
            c._destroyed = true;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!Object.Alive(owner) || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner?.gameObject?.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { Owner = owner, Root = routine };
            co.Stack.Push(routine);
            _coroutines.Add(co);
            co.Step();
            if (co.Done) _coroutines.Remove(co);
            return co;
        }
        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (var co in _coroutines.Where(which).ToArray()) { co.Done = true; _coroutines.Remove(co); }
        }
        static void ResumeCoroutines()
        {
            foreach (var co in _coroutines.ToArray())
            {
                if (co.Ready()) co.Step();
                if (co.Done) _coroutines.Remove(co);
            }
        }

        // ---- the host's helpers for building scenes ----
        /// <summary>A new prefab: an asset object that is in no scene and gets no messages; Instantiate copies it.</summary>
        public static GameObject NewPrefab(string name) => new GameObject(name, true);

        /// <summary>What loading a saved scene does for a component's references: each null Object reference in a
        /// serialized field of it gets a new child object (named after the field; a UI object under a UI object) carrying that
        /// component type.</summary>
        public static void FillReferences(Component c)
        {
            foreach (var f in Serialization.Fields(c.GetType()))
            {
                var t = f.FieldType;
                if (f.GetValue(c) != null || !(typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject)) || t.IsAbstract) continue;
                var child = c.transform is RectTransform ? new GameObject(f.Name.TrimStart('_'), typeof(RectTransform)) : new GameObject(f.Name.TrimStart('_'));
                child.transform.SetParent(c.transform, false);
                f.SetValue(c, t == typeof(GameObject) ? (object)child : child.AddComponent(t));
            }
        }

        public static void Register(string resourcePath, Object asset) => Resources.Registered[resourcePath] = asset;

        internal static Object Placeholder(string file, Type type, string name)
        {
            if (type == typeof(Object)) type = typeof(TextAsset);
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            if (o is TextAsset ta) ta.text = File.ReadAllText(file);
            AssetFiles.Read(o, file);
            return o;
        }

        /// <summary>Forgets every scene, object, coroutine and time, so that a test starts from a fresh engine.</summary>
        public static void Reset()
        {
            foreach (var s in LoadedScenes.ToArray()) Unload(s);
            foreach (var r in _dontDestroy.roots.ToArray()) DestroyNow(r);
            _pendingLoads.Clear(); _behaviours.Clear(); _coroutines.Clear(); _toDestroy.Clear();
            Resources.Registered.Clear();
            ActiveScene = null;
            SceneManager.ClearEvents();
            Time.time = Time.unscaledTime = 0; Time.frameCount = 0; Time.timeScale = 1f;
            Screen.fullScreen = true;
            AudioListener.volume = 1f;
            Debug.logger.logEnabled = true;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is Component comp)
            {
                var goCopy = (GameObject)Clone(comp.gameObject, parent, worldPositionStays);
                return goCopy._components[comp.gameObject._components.IndexOf(comp)];
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (original is GameObject go)
            {
                var copy = CopyTree(go, map);
                foreach (var kv in map.ToArray())
                    if (kv.Key is Component src) Serialization.CopyFields(src, (Component)kv.Value, map);
                copy.name = go.name + "(Clone)";
                if (parent != null)
                {
                    copy._transform._parent = parent;
                    parent._children.Add(copy._transform);
                    if (worldPositionStays) copy._transform.position = go._transform.position;
                }
                else RegisterRoot(copy);
                if (copy.activeInHierarchy) Activate(copy);
                return copy;
            }
            var clone = (Object)Activator.CreateInstance(original.GetType(), true);
            Serialization.CopyFields(original, clone, map);
            clone.name = original.name + "(Clone)";
            if (clone is ScriptableObject) { Messages.Call(clone, "Awake"); Messages.Call(clone, "OnEnable"); }
            return clone;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name, true) { _activeSelf = src._activeSelf, tag = src.tag, layer = src.layer };
            map[src] = dst;
            if (src._transform is RectTransform) ToRectTransform(dst);
            map[src._transform] = dst._transform;
            foreach (var c in src._components.Skip(1).Where(Object.Alive))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                dst.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in src._transform._children)
            {
                var childCopy = CopyTree(child.gameObject, map);
                childCopy._transform._parent = dst._transform;
                dst._transform._children.Add(childCopy._transform);
            }
            return dst;
        }

        // ---- script messages by reflection: the most-derived declaration, private ones too ----
        internal static class Messages
        {
            static readonly Dictionary<(Type, string, bool), MethodInfo> _cache = new Dictionary<(Type, string, bool), MethodInfo>();

            static MethodInfo Find(Type type, string name, bool withArg)
            {
                if (_cache.TryGetValue((type, name, withArg), out var m)) return m;
                for (var t = type; m == null && t != null && t != typeof(Object); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(mi => mi.Name == name && (mi.GetParameters().Length == 0 || withArg && mi.GetParameters().Length == 1));
                return _cache[(type, name, withArg)] = m;
            }

            public static object Call(object target, string name, object arg = null)
            {
                var m = Find(target.GetType(), name, arg != null);
                if (m == null) return null;
                try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
            }

            public static bool Send(object target, string name, object arg)
            {
                if (Find(target.GetType(), name, true) == null) return false;
                Call(target, name, arg ?? Missing.Value);
                return true;
            }
        }

        // ---- Unity's serializer rules ----
        internal static class Serialization
        {
            internal static IEnumerable<FieldInfo> Fields(Type type)
            {
                for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (IsSerialized(f, IsStubType(t))) yield return f;
            }

            static bool IsSerialized(FieldInfo f, bool stub)
            {
                if (f.IsNotSerialized || f.IsLiteral) return false;
                if (stub) return true;
                if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) return false;
                return IsSerializable(f.FieldType);
            }

            static bool IsSerializable(Type t)
            {
                // Jagged arrays and lists of lists count as serialized here, because the element
                // check just recurses (List<List<int>> reaches int and passes). Unity's serializer
                // skips such nested collections. Multidimensional arrays are refused, as in Unity.
                if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
                return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                    || (t.IsValueType && (t.IsSerializable || IsStubType(t)))
                    || (t.IsClass && t.IsSerializable && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System"));
            }

            // New scripts and assets: strings, lists, arrays and [Serializable] classes are never null.
            internal static void FillDefaults(object obj, int depth = 0)
            {
                // Nested serializable classes get defaults only down to depth 7, that is eight
                // levels counting the object itself. Unity's serializer stops at a depth of ten.
                if (depth > 7) return;
                foreach (var f in Fields(obj.GetType()))
                {
                    if (f.GetValue(obj) != null || f.FieldType.IsValueType || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                    var t = f.FieldType;
                    object value = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : New(t);
                    f.SetValue(obj, value);
                    if (!t.IsArray && t != typeof(string) && !IsStubType(t)) FillDefaults(value, depth + 1);
                }
            }

            // As the serializer: a class without a parameterless constructor is made without running one.
            static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);

            internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
            {
                foreach (var f in Fields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), map));
            }

            static object Copy(object v, Dictionary<object, object> map)
            {
                switch (v)
                {
                    case null: return null;
                    case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                    case string _: return v;
                    case Delegate _: return v;
                    case Array a:
                        var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                        for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map), i);
                        return arr;
                }
                var t = v.GetType();
                if (t.IsValueType) return v;
                if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    var l = (IList)Activator.CreateInstance(t);
                    foreach (var item in list) l.Add(Copy(item, map));
                    return l;
                }
                var copy = New(t);
                if (v is IDictionary dict)
                    foreach (DictionaryEntry e in dict) ((IDictionary)copy)[Copy(e.Key, map)] = Copy(e.Value, map);
                CopyFields(v, copy, map);
                return copy;
            }
        }
    }
}
