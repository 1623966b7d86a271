// Stand-in for the Unity engine: the frame loop, script messages, coroutines, Invoke, destruction, scenes and
// the asset registry. Engine is the stand-in's own driving API for the player, not a Unity API.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static int _pendingRequests;

        /// <summary>How many WWW requests are still on their way.</summary>
        public static int PendingRequests
        {
            get { return System.Threading.Volatile.Read(ref _pendingRequests); }
        }

        internal sealed class SceneData
        {
            public string Name;
            public int BuildIndex = -1;
        }

        private sealed class InvokeTimer
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due;
            public int Frame;
        }

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<SceneData> LoadedScenes = new List<SceneData>();
        internal static readonly SceneData DontDestroyScene = new SceneData { Name = "DontDestroyOnLoad" };
        internal static SceneData ActiveScene = new SceneData { Name = "Untitled" };

        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<InvokeTimer> _invokes = new List<InvokeTimer>();
        private static readonly List<Object> _pendingDestroy = new List<Object>();
        private static readonly List<KeyValuePair<Object, float>> _delayedDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly ConcurrentQueue<Action> _posted = new ConcurrentQueue<Action>();
        private static readonly Dictionary<string, Action> _sceneBuilders = new Dictionary<string, Action>();
        private static readonly List<string> _sceneNames = new List<string>();
        private static readonly List<Action> _pendingLoads = new List<Action>();
        private static readonly List<AsyncOperation> _asyncLoads = new List<AsyncOperation>();
        private static readonly Dictionary<string, Func<Object>> _assetMakers = new Dictionary<string, Func<Object>>();
        private static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly HashSet<KeyCode> _nextKeys = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _keys = new HashSet<KeyCode>();
        private static SceneData _buildingScene;
        private static int _loading;
        private static int _buildingAsset;
        private static int _tick;
        private static int _mainThread = Environment.CurrentManagedThreadId;

        static Engine()
        {
            LoadedScenes.Add(ActiveScene);
        }

        public static string PersistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "PersistentData");
        public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static Func<string, string> UrlRewriter { get; set; }
        public static bool QuitRequested { get; set; }

        internal static bool IsMainThread
        {
            get { return Environment.CurrentManagedThreadId == _mainThread; }
        }

        // One frame, in Unity's order.
        public static void Step(float deltaTime)
        {
            _mainThread = Environment.CurrentManagedThreadId;
            Time.Advance(deltaTime);
            lock (_nextKeys)
            {
                _keys = new HashSet<KeyCode>(_nextKeys);
                _nextKeys.Clear();
            }
            int count = _posted.Count;
            for (int i = 0; i < count && _posted.TryDequeue(out Action action); i++)
                Run(action);
            RunSceneLoads();
            foreach (MonoBehaviour mb in Behaviours.ToArray())
            {
                if (mb._onEnabled && !mb._started && !mb._destroyed)
                {
                    mb._started = true;
                    Send(mb, "Start");
                }
            }
            // FixedUpdate runs exactly once per Step, with the same time step as Update. Unity
            // runs it zero or more times per frame on its own fixed timestep.
            Pass("FixedUpdate");
            Pass("Update");
            ResumeCoroutines(false);
            RunTimers();
            Pass("LateUpdate");
            ResumeCoroutines(true);
            while (_pendingDestroy.Count > 0)
            {
                Object[] doomed = _pendingDestroy.ToArray();
                _pendingDestroy.Clear();
                foreach (Object o in doomed)
                    DestroyNow(o);
            }
            // Unsaved PlayerPrefs changes are written at the end of every frame here. Unity writes
            // them only on PlayerPrefs.Save or when the application quits.
            PlayerPrefs.SaveIfDirty();
        }

        // Runs the action at the start of the next frame, on the frame loop's thread.
        public static void Post(Action action)
        {
            _posted.Enqueue(action);
        }

        public static void RegisterScene(string name, Action build)
        {
            if (!_sceneBuilders.ContainsKey(name))
                _sceneNames.Add(name);
            _sceneBuilders[name] = build;
        }

        // Resources.Load and AssetBundle.LoadAsset find these by full path or by last path segment.
        public static void RegisterPrefab(string path, Func<GameObject> make)
        {
            _assetMakers[path] = make;
        }

        public static void RegisterAsset(string path, Func<Object> make)
        {
            _assetMakers[path] = make;
        }

        // The key is down (GetKeyDown) during the next frame.
        public static void PressKey(KeyCode key)
        {
            lock (_nextKeys)
                _nextKeys.Add(key);
        }

        internal static bool IsKeyDown(KeyCode key)
        {
            return _keys.Contains(key);
        }

        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static void Pass(string message)
        {
            foreach (MonoBehaviour mb in Behaviours.ToArray())
            {
                if (mb._onEnabled && mb._started && !mb._destroyed)
                    Send(mb, message);
            }
        }

        // Script messages: instance methods of any visibility, found up to MonoBehaviour.
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            (Type, string, int) key = (type, name, argCount);
            if (_methods.TryGetValue(key, out MethodInfo found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argCount)
                    {
                        found = m;
                        break;
                    }
                }
            }
            _methods[key] = found;
            return found;
        }

        internal static void Send(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, 0);
            if (m == null)
                return;
            try
            {
                object result = m.Invoke(mb, null);
                if (result is IEnumerator routine && message == "Start")
                    StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        // ---- Objects and activation ----

        internal static void Register(GameObject go)
        {
            if (_buildingAsset > 0)
            {
                go._asset = true;
                return;
            }
            go._scene = _buildingScene ?? ActiveScene;
            Objects.Add(go);
        }

        internal static bool IsEngineType(Type t)
        {
            return t.Namespace != null && (t.Namespace == "UnityEngine" || t.Namespace.StartsWith("UnityEngine."));
        }

        internal static bool IsSystemType(Type t)
        {
            return t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System."));
        }

        internal static bool IsUiType(Type t)
        {
            for (; t != null; t = t.BaseType)
            {
                if (t.Namespace == "UnityEngine.UI" || t.Namespace == "UnityEngine.EventSystems" || t.FullName == "UnityEngine.Canvas")
                    return true;
            }
            return false;
        }

        // The object became active in the hierarchy: Awake (first time) and OnEnable below it.
        internal static void Activate(GameObject go)
        {
            if (_loading > 0 || go._asset || go._destroyed || !go.activeInHierarchy)
                return;
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour mb)
                    Awaken(mb);
            }
            foreach (Transform child in go._transform._children.ToArray())
            {
                if (child._gameObject._activeSelf)
                    Activate(child._gameObject);
            }
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            GameObject go = mb._gameObject;
            if (_loading > 0 || go._asset || mb._destroyed || !go.activeInHierarchy)
                return;
            if (!mb._awoken)
            {
                mb._awoken = true;
                Send(mb, "Awake");
            }
            if (!mb._destroyed && mb._enabled && !mb._onEnabled && go.activeInHierarchy)
            {
                mb._onEnabled = true;
                Send(mb, "OnEnable");
            }
        }

        // The object stopped being active in the hierarchy: OnDisable below it, its coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    if (mb._onEnabled)
                    {
                        mb._onEnabled = false;
                        Send(mb, "OnDisable");
                    }
                }
            }
            foreach (Transform child in go._transform._children.ToArray())
            {
                if (child._gameObject._activeSelf)
                    Deactivate(child._gameObject);
            }
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b._enabled == value)
                return;
            b._enabled = value;
            if (!(b is MonoBehaviour mb) || !mb._awoken || mb._destroyed)
                return;
            if (value && !mb._onEnabled && mb._gameObject.activeInHierarchy && _loading == 0)
            {
                mb._onEnabled = true;
                Send(mb, "OnEnable");
            }
            else if (!value && mb._onEnabled)
            {
                mb._onEnabled = false;
                Send(mb, "OnDisable");
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool first)
        {
            for (int i = 0; i < Objects.Count; i++)
            {
                GameObject go = Objects[i];
                if (go._destroyed || !go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    yield return go;
                foreach (Component c in go._components.ToArray())
                {
                    if (!c._destroyed && type.IsInstanceOfType(c))
                        yield return c;
                }
            }
        }

        internal static GameObject[] Roots(SceneData scene)
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in Objects)
            {
                if (!go._destroyed && go._transform._parent == null && go._scene == scene && scene != null)
                    roots.Add(go);
            }
            return roots.ToArray();
        }

        // ---- Destruction ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (delay > 0f)
                _delayedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
            else if (!_pendingDestroy.Contains(obj))
                _pendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj._destroyed)
                return;
            if (obj is GameObject go)
                DestroyGameObject(go);
            else if (obj is Transform)
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c)
                DestroyComponent(c);
            else
                obj._destroyed = true;
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go._destroyed)
                return;
            if (go.activeInHierarchy && !go._asset)
                Deactivate(go);
            List<GameObject> all = new List<GameObject>();
            CollectTree(go, all);
            foreach (GameObject g in all)
            {
                foreach (Component c in g._components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb._awoken && !mb._destroyed)
                        Send(mb, "OnDestroy");
                }
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g._components)
                {
                    Forget(c);
                    c._destroyed = true;
                }
                g._destroyed = true;
                Objects.Remove(g);
            }
            if (go._transform._parent != null)
                go._transform._parent._children.Remove(go._transform);
        }

        private static void CollectTree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go._transform._children)
                CollectTree(child._gameObject, all);
        }

        /// <summary>
        /// Removing a component here does not check whether another component on the object names
        /// it in RequireComponent. Unity refuses such a removal and logs an error.
        /// </summary>
        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb._onEnabled)
                {
                    mb._onEnabled = false;
                    Send(mb, "OnDisable");
                }
                if (mb._awoken)
                    Send(mb, "OnDestroy");
            }
            Forget(c);
            c._gameObject._components.Remove(c);
            c._destroyed = true;
        }

        private static void Forget(Component c)
        {
            if (!(c is MonoBehaviour mb))
                return;
            Behaviours.Remove(mb);
            StopCoroutines(mb);
            _invokes.RemoveAll(t => t.Owner == mb);
        }

        // ---- Coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                return null;
            if (owner._gameObject._asset || !owner._gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            _coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in _coroutines)
            {
                if (co.Owner == owner)
                    co.Done = true;
            }
        }

        // Runs the coroutine to its next yield; nested enumerators run inside it.
        private static void Advance(Coroutine co)
        {
            while (!co.Done)
            {
                IEnumerator top = co.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.Done = true;
                    return;
                }
                if (!moved)
                {
                    co.Stack.Pop();
                    if (co.Stack.Count == 0)
                        co.Done = true;
                    continue;
                }
                object wait = top.Current;
                if (wait is IEnumerator nested && !(wait is CustomYieldInstruction))
                {
                    co.Stack.Push(nested);
                    continue;
                }
                co.Wait = wait;
                co.WaitFrame = Time.frameCount;
                co.WaitTick = _tick;
                if (wait is WaitForSeconds s)
                    co.ResumeTime = Time.time + s._seconds;
                return;
            }
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            int tick = ++_tick;
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (co.Done)
                    continue;
                if (co.Owner._destroyed)
                    co.Done = true;
                else if (IsReady(co, endOfFrame, tick))
                    Advance(co);
            }
            if (endOfFrame)
                _coroutines.RemoveAll(c => c.Done);
        }

        private static bool IsReady(Coroutine co, bool endOfFrame, int tick)
        {
            object w = co.Wait;
            if (w is WaitForEndOfFrame)
                return endOfFrame && co.WaitTick < tick;
            if (endOfFrame || co.WaitFrame >= Time.frameCount)
                return false;
            if (w is WaitForSeconds)
                return Time.time >= co.ResumeTime;
            if (w is Coroutine c)
                return c.Done;
            if (w is AsyncOperation a)
                return a.isDone;
            if (w is CustomYieldInstruction y)
                return !y.keepWaiting;
            // Any other yielded value resumes in the pass after the next frame's Update, and that
            // includes WaitForFixedUpdate. Unity resumes WaitForFixedUpdate right after
            // FixedUpdate instead.
            return true;
        }

        // ---- Invoke and delayed Destroy ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            _invokes.Add(new InvokeTimer { Owner = owner, Method = method, Due = Time.time + time, Frame = Time.frameCount });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            _invokes.RemoveAll(t => t.Owner == owner && (method == null || t.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return _invokes.Exists(t => t.Owner == owner && t.Method == method);
        }

        private static void RunTimers()
        {
            foreach (InvokeTimer t in _invokes.ToArray())
            {
                if (t.Frame >= Time.frameCount || Time.time < t.Due || !_invokes.Contains(t))
                    continue;
                _invokes.Remove(t);
                MethodInfo m = FindMethod(t.Owner.GetType(), t.Method, 0);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + t.Owner.GetType().Name + "." + t.Method + " couldn't be called.");
                    continue;
                }
                try
                {
                    m.Invoke(t.Owner, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
            }
            foreach (KeyValuePair<Object, float> d in _delayedDestroy.ToArray())
            {
                if (Time.time >= d.Value)
                {
                    _delayedDestroy.Remove(d);
                    ScheduleDestroy(d.Key, 0f);
                }
            }
        }

        // ---- Scenes ----

        internal static bool CanLoad(string name)
        {
            if (name != null && _sceneBuilders.ContainsKey(name))
                return true;
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return false;
        }

        internal static void RequestLoad(string name, LoadSceneMode mode)
        {
            if (CanLoad(name))
                _pendingLoads.Add(() => LoadNow(name, mode));
        }

        internal static AsyncOperation RequestLoadAsync(string name, LoadSceneMode mode)
        {
            if (!CanLoad(name))
                return null;
            AsyncOperation op = new AsyncOperation(() => LoadNow(name, mode), Time.frameCount);
            _asyncLoads.Add(op);
            return op;
        }

        private static void RunSceneLoads()
        {
            Action[] loads = _pendingLoads.ToArray();
            _pendingLoads.Clear();
            foreach (Action load in loads)
                load();
            foreach (AsyncOperation op in _asyncLoads.ToArray())
            {
                if (op._frame >= Time.frameCount)
                    continue;
                op._progress = 0.9f;
                if (op.allowSceneActivation)
                {
                    _asyncLoads.Remove(op);
                    op._action();
                    op._progress = 1f;
                    op._done = true;
                }
            }
        }

        private static void LoadNow(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData old in LoadedScenes.ToArray())
                {
                    foreach (GameObject root in Roots(old))
                        DestroyGameObject(root);
                    LoadedScenes.Remove(old);
                }
            }
            SceneData scene = new SceneData { Name = name, BuildIndex = _sceneNames.IndexOf(name) };
            LoadedScenes.Add(scene);
            if (mode == LoadSceneMode.Single)
                ActiveScene = scene;
            SceneData previous = _buildingScene;
            _buildingScene = scene;
            _loading++;
            try
            {
                _sceneBuilders[name]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                _loading--;
                _buildingScene = previous;
            }
            if (_loading > 0)
                return;
            foreach (GameObject go in Objects.ToArray())
            {
                if (go._transform._parent == null && go._activeSelf)
                    Activate(go);
            }
        }

        // ---- Assets ----

        internal static Object FindAsset(string path)
        {
            string key = null;
            string last = LastSegment(path);
            if (_assetMakers.ContainsKey(path))
                key = path;
            else if (_assetMakers.ContainsKey(last))
                key = last;
            else
            {
                foreach (string k in _assetMakers.Keys)
                {
                    if (LastSegment(k) == last)
                    {
                        key = k;
                        break;
                    }
                }
            }
            return key == null ? null : MakeAsset(key, _assetMakers[key]);
        }

        internal static List<Object> AssetsUnder(string folder)
        {
            string prefix = folder.TrimEnd('/') + "/";
            List<Object> result = new List<Object>();
            foreach (string k in new List<string>(_assetMakers.Keys))
            {
                if (k.StartsWith(prefix))
                    result.Add(MakeAsset(k, _assetMakers[k]));
            }
            return result;
        }

        // Builds (once) an asset: objects made here belong to no scene and get no messages until instantiated.
        internal static Object MakeAsset(string key, Func<Object> make)
        {
            if (_assets.TryGetValue(key, out Object asset) && asset != null)
                return asset;
            _buildingAsset++;
            try
            {
                asset = make();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                _buildingAsset--;
            }
            _assets[key] = asset;
            return asset;
        }

        internal static string LastSegment(string path)
        {
            return path.Substring(path.LastIndexOf('/') + 1);
        }
    }
}
