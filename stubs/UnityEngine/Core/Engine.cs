// The stand-in's own API (no Unity counterpart): scene registry, the frame loop, object bookkeeping and the player's commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string MethodName;
            public float Time;
            public float Rate;
            public bool Cancelled;
        }

        private sealed class SceneLoad
        {
            public string Name;
            public AsyncOperation Op;
            public bool Additive;
        }

        private sealed class PendingDestroy
        {
            public Object Target;
            public float Time;
        }

        private static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();
        private static readonly List<string> _sceneNames = new List<string>();
        private static readonly List<GameObject> _roots = new List<GameObject>();
        private static readonly List<Behaviour> _behaviours = new List<Behaviour>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
        private static readonly List<PendingDestroy> _destroys = new List<PendingDestroy>();
        private static readonly List<SceneLoad> _sceneLoads = new List<SceneLoad>();
        private static readonly Dictionary<Type, Type[]> _required = new Dictionary<Type, Type[]>();
        private static string _sceneName = "";
        private static int _building;

        internal static bool QuitRequested;

        // ---- scenes ----

        // registers the builder that lays out a scene's root objects
        public static void RegisterScene(string name, Action build)
        {
            if (!_builders.ContainsKey(name))
            {
                _sceneNames.Add(name);
            }
            _builders[name] = build;
        }

        // loads a scene now (the boot scene)
        public static void LoadScene(string name)
        {
            DoLoadScene(name, false);
        }

        public static string CurrentScene
        {
            get { return _sceneName; }
        }

        internal static AsyncOperation RequestSceneLoad(string name, bool async, bool additive)
        {
            SceneLoad load = new SceneLoad { Name = name, Additive = additive };
            if (async)
            {
                load.Op = new AsyncOperation();
            }
            _sceneLoads.Add(load);
            return load.Op;
        }

        private static void ProcessSceneLoads()
        {
            if (_sceneLoads.Count == 0)
            {
                return;
            }
            SceneLoad load = _sceneLoads[0];
            if (load.Op != null)
            {
                // an async load reports progress on one frame and activates on a later one
                if (load.Op._progress < 0.9f)
                {
                    // An async load's progress jumps from its starting value to 0.9 in a single
                    // frame, unlike Unity, where progress rises in steps as the scene loads;
                    // activation comes on a later frame.
                    load.Op._progress = 0.9f;
                    return;
                }
                if (!load.Op.allowSceneActivation)
                {
                    return;
                }
            }
            _sceneLoads.RemoveAt(0);
            DoLoadScene(load.Name, load.Additive);
            if (load.Op != null)
            {
                load.Op.Complete();
            }
        }

        private static void DoLoadScene(string name, bool additive)
        {
            if (!additive)
            {
                foreach (GameObject root in _roots.ToArray())
                {
                    if (!root._dontDestroy)
                    {
                        DestroyNow(root);
                    }
                }
                _sceneName = name;
            }
            Action build;
            if (!_builders.TryGetValue(name, out build))
            {
                // A name with no registered builder has already cleared the old scene's objects
                // and become the current scene name by this point, so the result is an empty
                // scene, unlike Unity, which logs an error and keeps the current scene when a
                // scene is not in the build.
                Debug.Log("Scene '" + name + "' has no builder: loaded an empty scene");
                return;
            }
            _building++;
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                _building--;
            }
            // the scene's objects come alive once all of them are laid out, as in Unity
            foreach (GameObject root in _roots.ToArray())
            {
                Refresh(root);
            }
        }

        // ---- objects ----

        internal static void AddRoot(GameObject go)
        {
            if (!_roots.Contains(go))
            {
                _roots.Add(go);
            }
        }

        internal static void OnReparented(GameObject go, bool wasRoot)
        {
            bool isRoot = go._transform._parent == null;
            if (isRoot && !go._isAsset)
            {
                AddRoot(go);
            }
            else if (!isRoot && wasRoot)
            {
                _roots.Remove(go);
                go._dontDestroy = false;
            }
        }

        internal static int RootIndex(GameObject go)
        {
            return _roots.IndexOf(go);
        }

        internal static void SetRootIndex(GameObject go, int index)
        {
            if (!_roots.Remove(go))
            {
                return;
            }
            index = Math.Max(0, Math.Min(index, _roots.Count));
            _roots.Insert(index, go);
        }

        internal static void MarkDontDestroy(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go == null || go._destroyed)
            {
                return;
            }
            if (go._transform._parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go._dontDestroy = true;
        }

        // all active scene objects, parents before children
        internal static List<GameObject> AllActiveObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in _roots.ToArray())
            {
                CollectActive(root._transform, list);
            }
            return list;
        }

        private static void CollectActive(Transform t, List<GameObject> list)
        {
            GameObject go = t._gameObject;
            if (!go._activeSelf || go._destroyed)
            {
                return;
            }
            list.Add(go);
            foreach (Transform c in t._children.ToArray())
            {
                CollectActive(c, list);
            }
        }

        internal static List<Object> FindObjects(Type type, bool all)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in AllActiveObjects())
            {
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component c in go._components)
                {
                    if (type.IsInstanceOfType(c) && !c._destroyed)
                    {
                        found.Add(c);
                        if (!all)
                        {
                            return found;
                        }
                    }
                }
                if (!all && found.Count > 0)
                {
                    return found;
                }
            }
            return found;
        }

        // GameObject.Find: a path "A/B/C" from a root, or the name of any active object. The player's commands also
        // take "name[N]" for a part: the Nth (from 1) active object of that name there, as list cells share a name
        internal static GameObject FindActive(string name, bool indexed = false)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            bool rootOnly = name.StartsWith("/");
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? "" : path.Substring(slash + 1);
            int nth = indexed ? PartIndex(ref first) : 1;
            // a path looks among the roots first; a bare name takes the objects in hierarchy order
            List<GameObject> starts = new List<GameObject>();
            foreach (GameObject root in _roots.ToArray())
            {
                if (root._name == first && root._activeSelf && !root._destroyed && slash >= 0)
                {
                    starts.Add(root);
                }
            }
            if (!rootOnly)
            {
                foreach (GameObject go in AllActiveObjects())
                {
                    if (go._name == first && !starts.Contains(go))
                    {
                        starts.Add(go);
                    }
                }
            }
            if (nth > 1)
            {
                starts = starts.Count >= nth ? new List<GameObject> { starts[nth - 1] } : new List<GameObject>();
            }
            foreach (GameObject start in starts)
            {
                // existing children only: Transform.Find would make blank ones on a placeholder
                Transform t = start._transform;
                foreach (string part in rest.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string n = part;
                    int i = indexed ? PartIndex(ref n) : 1;
                    t = t == null ? null : i > 1 ? NthActiveChild(t, n, i) : t.FindDirect(n);
                }
                if (t != null && t._gameObject.activeInHierarchy)
                {
                    return t._gameObject;
                }
            }
            return null;
        }

        // "name[N]" -> name, N; a plain name -> 1
        private static int PartIndex(ref string part)
        {
            int n;
            int open = part.LastIndexOf('[');
            if (open <= 0 || !part.EndsWith("]") || !int.TryParse(part.Substring(open + 1, part.Length - open - 2), out n) || n < 1)
            {
                return 1;
            }
            part = part.Substring(0, open);
            return n;
        }

        private static Transform NthActiveChild(Transform t, string name, int nth)
        {
            foreach (Transform c in t._children)
            {
                if (c._gameObject._name == name && c._gameObject.activeInHierarchy && --nth == 0)
                {
                    return c;
                }
            }
            return null;
        }

        internal static Type[] RequiredComponents(Type type)
        {
            Type[] result;
            if (_required.TryGetValue(type, out result))
            {
                return result;
            }
            List<Type> list = new List<Type>();
            foreach (object attr in type.GetCustomAttributes(true))
            {
                if (attr.GetType().Name != "RequireComponent")
                {
                    continue;
                }
                foreach (System.Reflection.FieldInfo f in attr.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
                {
                    Type t = f.GetValue(attr) as Type;
                    if (t != null && !list.Contains(t))
                    {
                        list.Add(t);
                    }
                }
            }
            result = list.ToArray();
            _required[type] = result;
            return result;
        }

        // ---- life cycle ----

        // brings every behaviour under go in line with its object's active state (Awake, OnEnable, OnDisable)
        internal static void Refresh(GameObject go)
        {
            if (_building > 0 || go == null || go._destroyed)
            {
                return;
            }
            foreach (Component c in go._components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null && !b._destroyed)
                {
                    Sync(b);
                }
            }
            foreach (Transform child in go._transform._children.ToArray())
            {
                Refresh(child._gameObject);
            }
        }

        internal static void RefreshBehaviour(Behaviour b)
        {
            if (_building > 0 || b.IsDead)
            {
                return;
            }
            Sync(b);
        }

        private static void Sync(Behaviour b)
        {
            if (b.IsDead || b._dying || b._gameObject._dying)
            {
                return;
            }
            if (b._gameObject.activeInHierarchy)
            {
                if (!b._awakened)
                {
                    b._awakened = true;
                    _behaviours.Add(b);
                    b._inAwake = true;
                    try
                    {
                        Messages.Call(b, "Awake");
                    }
                    finally
                    {
                        b._inAwake = false;
                    }
                    if (b.IsDead || !b._gameObject.activeInHierarchy)
                    {
                        return;
                    }
                }
                else if (b._inAwake)
                {
                    // OnEnable follows once Awake has returned
                    return;
                }
                if (b._enabled && !b._onEnableCalled)
                {
                    b._onEnableCalled = true;
                    Messages.Call(b, "OnEnable");
                }
                else if (!b._enabled && b._onEnableCalled)
                {
                    b._onEnableCalled = false;
                    Messages.Call(b, "OnDisable");
                }
            }
            else
            {
                if (b._onEnableCalled)
                {
                    b._onEnableCalled = false;
                    Messages.Call(b, "OnDisable");
                }
                MonoBehaviour mb = b as MonoBehaviour;
                if (mb != null && !b._gameObject.activeInHierarchy)
                {
                    mb.StopAllCoroutines();
                }
            }
        }

        internal static void AddCoroutine(Coroutine co)
        {
            _coroutines.Add(co);
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float rate)
        {
            InvokeEntry e = new InvokeEntry { Owner = owner, MethodName = methodName, Time = UnityEngine.Time.time + time, Rate = rate };
            owner._invokes.Add(e);
            _invokes.Add(e);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if ((object)obj == null || obj.IsDead)
            {
                return;
            }
            if (IsAsset(obj))
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss. (" + obj.name + ")");
                return;
            }
            _destroys.Add(new PendingDestroy { Target = obj, Time = Time.time + Math.Max(0f, t) });
        }

        internal static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if ((object)obj != null && !allowDestroyingAssets && IsAsset(obj))
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss. (" + obj.name + ")");
                return;
            }
            DestroyNow(obj);
        }

        // a loaded prefab or a part of one (not in the scene)
        private static bool IsAsset(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go == null && obj is Component)
            {
                go = ((Component)obj)._gameObject;
            }
            return go != null && go.IsAssetTree;
        }

        // destroys an object at once: OnDisable and OnDestroy on its scripts, then it is gone
        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.IsDead)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Transform tr = obj as Transform;
            if (tr != null)
            {
                Debug.LogError("Can't destroy Transform component of '" + tr.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                Behaviour b = c as Behaviour;
                c._dying = true;
                if (b != null)
                {
                    DisableForDestroy(b);
                    EndBehaviour(b);
                }
                c._destroyed = true;
                if (c._gameObject != null)
                {
                    c._gameObject._components.Remove(c);
                }
                return;
            }
            if (obj is ScriptableObject)
            {
                Messages.Call(obj, "OnDisable");
                Messages.Call(obj, "OnDestroy");
            }
            obj._destroyed = true;
        }

        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(go._transform, tree);
            foreach (GameObject g in tree)
            {
                g._dying = true;
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g._components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b != null)
                    {
                        DisableForDestroy(b);
                    }
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g._components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b != null)
                    {
                        EndBehaviour(b);
                    }
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g._components)
                {
                    c._destroyed = true;
                }
                g._destroyed = true;
            }
            Transform t = go._transform;
            if (t._parent != null)
            {
                t._parent._children.Remove(t);
                t._parent = null;
            }
            _roots.Remove(go);
        }

        private static void CollectTree(Transform t, List<GameObject> list)
        {
            list.Add(t._gameObject);
            foreach (Transform c in t._children)
            {
                CollectTree(c, list);
            }
        }

        private static void DisableForDestroy(Behaviour b)
        {
            if (b._onEnableCalled)
            {
                b._onEnableCalled = false;
                Messages.Call(b, "OnDisable");
            }
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null)
            {
                mb.StopAllCoroutines();
                mb.CancelInvoke();
            }
        }

        private static void EndBehaviour(Behaviour b)
        {
            _behaviours.Remove(b);
            if (b._awakened)
            {
                b._awakened = false;
                Messages.Call(b, "OnDestroy");
            }
        }

        // ---- the frame ----

        // one frame: scene loads, Start, FixedUpdate, Update, coroutines, Invoke, LateUpdate, end of frame, destroys
        public static void Frame()
        {
            Time.Advance();
            Input.BeginFrame();
            ProcessSceneLoads();

            Behaviour[] snapshot = _behaviours.ToArray();
            foreach (Behaviour b in snapshot)
            {
                if (!b._started && b._onEnableCalled && b.isActiveAndEnabled)
                {
                    b._started = true;
                    object r = Messages.Call(b, "Start");
                    IEnumerator routine = r as IEnumerator;
                    if (routine != null && b is MonoBehaviour && !b.IsDead)
                    {
                        ((MonoBehaviour)b).StartCoroutineNamed(routine, "Start");
                    }
                }
            }
            int steps = 0;
            // Catch-up here is capped at ten fixed steps per frame, whereas Unity bounds it
            // through Time.maximumDeltaTime and has no fixed count of steps.
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time && steps < 10)
            {
                Time.StepFixed();
                steps++;
                Time.InFixedStep = true;
                CallAll(snapshot, "FixedUpdate");
                Time.InFixedStep = false;
            }
            CallAll(snapshot, "Update");
            RunCoroutines(false);
            RunInvokes();
            CallAll(snapshot, "LateUpdate");
            RunCoroutines(true);
            RunDestroys();
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n && !QuitRequested; i++)
            {
                Frame();
            }
        }

        private static void CallAll(Behaviour[] snapshot, string message)
        {
            foreach (Behaviour b in snapshot)
            {
                if (b._started && b._onEnableCalled && !b.IsDead && b._enabled && b._gameObject.activeInHierarchy)
                {
                    Messages.Call(b, message);
                }
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            _coroutines.RemoveAll(c => c._done);
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (co._done)
                {
                    continue;
                }
                bool ready = endOfFrame
                    ? co._wait == Coroutine.WaitKind.EndOfFrame && Time.frameCount >= co._resumeFrame
                    : co._wait != Coroutine.WaitKind.EndOfFrame && co.Ready;
                if (ready)
                {
                    if (endOfFrame)
                    {
                        // a WaitForEndOfFrame yielded during this pass waits for the next frame's end
                        co._resumeFrame = int.MaxValue;
                    }
                    co.Step();
                    if (endOfFrame && co._wait == Coroutine.WaitKind.EndOfFrame && co._resumeFrame == Time.frameCount)
                    {
                        co._resumeFrame = Time.frameCount + 1;
                    }
                }
            }
        }

        private static void RunInvokes()
        {
            _invokes.RemoveAll(e => e.Cancelled);
            foreach (InvokeEntry e in _invokes.ToArray())
            {
                if (e.Cancelled || e.Owner.IsDead)
                {
                    e.Cancelled = true;
                    continue;
                }
                if (Time.time < e.Time)
                {
                    continue;
                }
                if (e.Rate > 0f)
                {
                    e.Time += e.Rate;
                }
                else
                {
                    e.Cancelled = true;
                    e.Owner._invokes.Remove(e);
                }
                System.Reflection.MethodInfo m = Messages.FindMethod(e.Owner.GetType(), e.MethodName, 0);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.MethodName + " couldn't be called.");
                    continue;
                }
                Messages.Invoke(m, e.Owner, null);
            }
        }

        private static void RunDestroys()
        {
            foreach (PendingDestroy d in _destroys.ToArray())
            {
                if (Time.time >= d.Time)
                {
                    _destroys.Remove(d);
                    DestroyNow(d.Target);
                }
            }
        }

        // ---- reset (tests) ----

        // drops every object and clears time, prefs cache, resources cache and pending work; keeps registered scenes.
        // The objects' scripts get no OnDisable/OnDestroy, so a game's quit-time teardown does not leak into the next test.
        public static void Reset()
        {
            foreach (GameObject root in _roots.ToArray())
            {
                List<GameObject> tree = new List<GameObject>();
                CollectTree(root._transform, tree);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g._components)
                    {
                        c._destroyed = true;
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null)
                        {
                            mb._coroutines.Clear();
                            mb._invokes.Clear();
                        }
                    }
                    g._destroyed = true;
                }
            }
            _roots.Clear();
            _behaviours.Clear();
            _coroutines.Clear();
            _invokes.Clear();
            _destroys.Clear();
            _sceneLoads.Clear();
            _sceneName = "";
            _building = 0;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            Application.ResetHandlers();
            Application.ResetPaths();
            AssetBundle.UnloadAllAssetBundles(false);
        }

        // ---- the player's commands ----

        // reads commands one a line: frames N, click PATH, key NAME, show [PATH], quit
        public static void RunCommands(TextReader input, TextWriter output)
        {
            string line;
            while (!QuitRequested && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                int sp = line.IndexOf(' ');
                string cmd = sp < 0 ? line : line.Substring(0, sp);
                string arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
                switch (cmd)
                {
                    case "frames":
                        int n;
                        if (!int.TryParse(arg, out n) || n < 0)
                        {
                            output.WriteLine("frames: bad count '" + arg + "'");
                            continue;
                        }
                        RunFrames(n);
                        continue;
                    case "click":
                        Click(arg, output);
                        break;
                    case "key":
                        KeyCode key;
                        if (!Enum.TryParse(arg, true, out key) || !Enum.IsDefined(typeof(KeyCode), key))
                        {
                            output.WriteLine("key: unknown key '" + arg + "'");
                        }
                        else
                        {
                            Input.PressKey(key);
                        }
                        break;
                    case "show":
                        Show(arg, output);
                        break;
                    case "quit":
                        return;
                    default:
                        output.WriteLine("unknown command: " + line);
                        continue;
                }
                output.Flush();
                Frame();
            }
        }

        // the methods that the prefabs' buttons call (Unity's persistent onClick calls, which a placeholder lacks), as
        // "Class.Method" with the class that declares or inherits it: the player names them, and click's METHOD calls no other
        public static readonly HashSet<string> ButtonCalls = new HashSet<string>();

        // click PATH [METHOD [ARG]]: METHOD names the prefab's persistent onClick call, which a placeholder lacks;
        // as a tap, it reaches only the UI (objects under a Canvas)
        private static void Click(string arg, TextWriter output)
        {
            string path = arg;
            string method = null;
            string param = null;
            GameObject go = FindActive(path, true);
            string[] parts = arg.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (go == null && parts.Length >= 2)
            {
                path = parts[0];
                method = parts[1];
                param = parts.Length > 2 ? parts[2] : null;
                go = FindActive(path, true);
            }
            if (go == null)
            {
                output.WriteLine("click: nothing active at '" + path + "'");
                return;
            }
            if (go.GetComponentInParent<Canvas>() == null)
            {
                output.WriteLine("click: '" + path + "' is under no Canvas: a tap reaches only the UI");
                return;
            }
            Component target = null;
            System.Reflection.MethodInfo call = method != null ? FindPersistent(go, method, param, out target) : null;
            if (method != null && call == null)
            {
                output.WriteLine("click: no component at or above '" + go._name + "' has " + method);
                return;
            }
            if (call != null && !IsButtonCall(target.GetType(), method))
            {
                output.WriteLine("click: no button of the game calls " + target.GetType().Name + "." + method);
                return;
            }
            bool taken = false;
            try
            {
                taken = UnityEngine.EventSystems.PointerClick.Click(go);
                if (call != null)
                {
                    InvokePersistent(call, target, param);
                    taken = true;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e is System.Reflection.TargetInvocationException && e.InnerException != null ? e.InnerException : e, go);
            }
            output.WriteLine(taken ? "click: " + path : "click: nothing at '" + path + "' took the click");
        }

        // as Unity's persistent call: a public method with no parameter or one int, float, string, bool or object
        // parameter, on the first component of the object or of its parents that has it
        private static System.Reflection.MethodInfo FindPersistent(GameObject go, string method, string param, out Component target)
        {
            for (Transform t = go._transform; t != null; t = t._parent)
            {
                foreach (Component c in t._gameObject._components.ToArray())
                {
                    foreach (System.Reflection.MethodInfo m in c.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
                    {
                        if (m.Name == method && m.GetParameters().Length == (param == null ? 0 : 1))
                        {
                            target = c;
                            return m;
                        }
                    }
                }
            }
            target = null;
            return null;
        }

        private static void InvokePersistent(System.Reflection.MethodInfo m, Component c, string param)
        {
            object[] args = new object[param == null ? 0 : 1];
            if (param != null)
            {
                Type pt = m.GetParameters()[0].ParameterType;
                args[0] = typeof(Object).IsAssignableFrom(pt) ? (object)FindActive(param, true) : Convert.ChangeType(param, pt, System.Globalization.CultureInfo.InvariantCulture);
            }
            m.Invoke(c, args);
        }

        private static bool IsButtonCall(Type type, string method)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (ButtonCalls.Contains(t.Name + "." + method))
                {
                    return true;
                }
            }
            return false;
        }

        private static void Show(string path, TextWriter output)
        {
            if (path.Length == 0)
            {
                foreach (GameObject root in _roots.ToArray())
                {
                    ShowTree(root, 0, output);
                }
                return;
            }
            GameObject go = FindActive(path, true);
            if (go == null)
            {
                output.WriteLine("show: nothing active at '" + path + "'");
                return;
            }
            ShowTree(go, 0, output);
        }

        private static void ShowTree(GameObject go, int depth, TextWriter output)
        {
            if (!go._activeSelf || go._destroyed)
            {
                return;
            }
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(' ', depth * 2).Append(go._name);
            foreach (Component c in go._components.ToArray())
            {
                string text = null;
                try
                {
                    text = c._destroyed ? null : c.ShowText;
                }
                catch (Exception e)
                {
                    Debug.LogException(e, c);
                }
                if (text != null)
                {
                    sb.Append(" \"").Append(text.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "")).Append('"');
                }
            }
            output.WriteLine(sb.ToString());
            foreach (Transform child in go._transform._children.ToArray())
            {
                ShowTree(child._gameObject, depth + 1, output);
            }
        }
    }
}
