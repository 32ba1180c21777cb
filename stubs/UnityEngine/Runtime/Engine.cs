// Stand-in for the Unity engine (UnityEngine): the player loop. Not a Unity API.
//
// Control surface for the host and the tests:
//   Engine.Reset()            destroy every object at once (no messages), clear scenes, coroutines, input and
//                             time, reload PlayerPrefs from the current Application.persistentDataPath.
//   Engine.RunFrame()         one frame: pending Starts, fixed steps (FixedUpdate + trigger messages), Update,
//                             coroutines, LateUpdate, OnPostRender/OnGUI, end-of-frame coroutines, then the
//                             destroys and the pending scene load. Game time advances 1/30 s per frame.
//   Engine.RunFrames(n)       n frames as fast as they run.
//   Engine.RunSeconds(s)      frames for s seconds of game time, paced in real time at 30 a second.
//   Engine.QuitRequested      true once Application.Quit ran (OnApplicationQuit sent, PlayerPrefs saved);
//                             frames then no longer run.
//   Engine.SetScreenSize(w, h), Engine.SetTouches(...), Engine.SetMousePosition(p), Engine.SetMouseButton(b, down)
//                             what Screen (1280x720 by default) and Input report.
// Object lists are guarded by one lock and iterated over snapshots, so socket threads may call in at any time.
#pragma warning disable SYSLIB0050 // the serializer rules read [Serializable] and [NonSerialized]
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The frame loop walks snapshot arrays of the registered objects and sends messages by
    /// reflection, caching the methods it finds per type and name. Behaviours skips destroyed
    /// components. Per-frame messages reach only started, enabled behaviours on active objects.
    /// Destroy requests wait in toDestroy until ProcessDestroys near the frame's end. Each
    /// coroutine keeps a stack of nested enumerators, which Step advances until one yields a wait.
    /// </summary>
    public static class Engine
    {
        internal const float FrameTime = 1f / 30f;
        const int PlaceholderDepth = 3;
        internal static readonly object Sync = new object();
        static readonly object frameLock = new object();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<Tuple<Type, string>, MethodInfo[]> messageCache = new Dictionary<Tuple<Type, string>, MethodInfo[]>();
        static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
        static string pendingScene;
        static bool inFrame, endOfFrame;
        internal static string activeScene = "";

        public static bool QuitRequested { get; private set; }

        /// <summary>Names of objects the current scene does not have: GameObject.Find gives null for them and
        /// makes no placeholder. The host fills it for each scene; a scene load empties it.</summary>
        public static readonly HashSet<string> Absent = new HashSet<string>();

        public static void Reset()
        {
            lock (frameLock)
            {
                lock (Sync)
                {
                    foreach (GameObject go in objects)
                    {
                        foreach (Component c in go.ComponentsSnapshot()) c.destroyed = true;
                        go.destroyed = true;
                    }
                    objects.Clear();
                    coroutines.Clear();
                    toDestroy.Clear();
                    touching.Clear();
                }
                pendingScene = null;
                activeScene = "";
                Absent.Clear();
                QuitRequested = false;
                Time.Reset();
                Input.Reset();
                Screen.Reset();
                Application.runInBackground = false;
                Debug.logger.logEnabled = true;
                PlayerPrefs.Load();
            }
        }

        public static void SetScreenSize(int width, int height) { Screen.w = width; Screen.h = height; }

        public static void SetTouches(params Touch[] touches) { Input.current = touches ?? new Touch[0]; }

        public static void SetMousePosition(Vector3 position) { Input.mouse = position; }

        public static void SetMouseButton(int button, bool pressed) { Input.buttons[button] = pressed; }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n && !QuitRequested; i++) RunFrame();
        }

        public static void RunSeconds(float s)
        {
            int n = Math.Max(1, (int)Math.Round(s / FrameTime));
            Stopwatch clock = Stopwatch.StartNew();
            for (int i = 0; i < n && !QuitRequested; i++)
            {
                RunFrame();
                double wait = (i + 1) * (double)FrameTime - clock.Elapsed.TotalSeconds;
                if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
        }

        public static void RunFrame()
        {
            lock (frameLock)
            {
                if (QuitRequested) { ProcessDestroys(); return; }
                Time.frames++;
                inFrame = true;
                endOfFrame = false;
                RunStarts();
                int steps = 0;
                // At most 40 fixed steps run in one frame, and any backlog carries over to later
                // frames because fixedNow keeps its lag; Unity instead bounds catch-up through
                // Time.maximumDeltaTime.
                while (Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-6 && steps++ < 40)
                {
                    Time.fixedNow += Time.fixedDeltaTime;
                    Time.inFixed = true;
                    Each("FixedUpdate", false);
                    Time.inFixed = false;
                    Triggers();
                }
                Each("Update", false);
                ResumeCoroutines();
                Each("LateUpdate", false);
                Each("OnPostRender", true);
                // OnGUI runs once per frame here, while Unity calls it several times a frame, once
                // for each GUI event.
                Each("OnGUI", false);
                endOfFrame = true;
                ResumeCoroutines();
                ProcessDestroys();
                if (pendingScene != null) LoadPendingScene();
                Input.EndFrame();
                inFrame = false;
                Time.now += FrameTime;
            }
        }

        // ---- objects ----

        internal static void Register(GameObject go) { lock (Sync) objects.Add(go); }

        internal static GameObject[] Objects() { lock (Sync) return objects.ToArray(); }

        static IEnumerable<MonoBehaviour> Behaviours(GameObject go)
        {
            foreach (Component c in go.ComponentsSnapshot())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed) yield return mb;
            }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                List<MonoBehaviour> pending = new List<MonoBehaviour>();
                foreach (GameObject go in Objects())
                {
                    if (!go.activeInHierarchy) continue;
                    foreach (MonoBehaviour mb in Behaviours(go))
                        if (mb.awoken && !mb.started && mb.enabled) pending.Add(mb);
                }
                if (pending.Count == 0) return;
                foreach (MonoBehaviour mb in pending)
                {
                    if (mb.started || mb.destroyed || !mb.enabled || !mb.go.activeInHierarchy) continue;
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
        }

        static void Each(string message, bool camerasOnly)
        {
            foreach (GameObject go in Objects())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (camerasOnly)
                {
                    Camera cam = go.Own(typeof(Camera)) as Camera;
                    if (cam == null || !cam.enabled) continue;
                }
                foreach (MonoBehaviour mb in Behaviours(go))
                    if (mb.started && mb.enabled && go.activeInHierarchy) Send(mb, message);
            }
        }

        internal static void Activated(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in Behaviours(go)) Awake(mb);
            foreach (Transform child in go.transform.ChildrenSnapshot()) Activated(child.gameObject);
        }

        static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            Send(mb, "Awake");
        }

        static Type Concrete(Type type)
        {
            if (type == typeof(Renderer)) return typeof(MeshRenderer);
            if (type == typeof(Collider)) return typeof(BoxCollider);
            if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)) return null;
            if (type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return null;
            return type;
        }

        internal static Component AddComponent(GameObject go, Type type, int depth)
        {
            if (type == typeof(RectTransform)) return go.ToRectTransform();
            if (type == typeof(Transform)) return go.transform;
            if (Concrete(type) != type)
            {
                Debug.LogError("AddComponent: cannot add a component of type " + type);
                return null;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                Type required = Concrete(r.m_Type0);
                if (required != null && go.Own(r.m_Type0) == null) AddComponent(go, required, depth);
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            go.Attach(c);
            c.OnAdded();
            FillFields(c, type, c, depth);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && go.activeInHierarchy) Awake(mb);
            return c;
        }

        internal static Component AddForPlaceholder(GameObject go, Type type)
        {
            if (type == typeof(RectTransform)) return go.ToRectTransform();
            Type concrete = Concrete(type);
            return concrete == null ? null : AddComponent(go, concrete, 0);
        }

        // Unity's serializer defaults for a component's serialized fields (public or [SerializeField], not static,
        // not [NonSerialized], not readonly), declared in the class and its bases outside the engine.
        static void FillFields(object target, Type type, Component owner, int depth)
        {
            for (Type t = type; t != null && t != typeof(object) && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || f.FieldType.IsValueType) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (f.GetValue(target) != null) continue;
                    if (depth > 0 && f.FieldType.IsInstanceOfType(target)) continue;
                    object value = DefaultFor(f.FieldType, f.Name, owner, depth);
                    if (value != null) f.SetValue(target, value);
                }
            }
        }

        static object DefaultFor(Type ft, string fieldName, Component owner, int depth)
        {
            if (ft == typeof(string)) return "";
            if (ft.IsArray) return ft.GetArrayRank() == 1 ? Array.CreateInstance(ft.GetElementType(), 0) : null;
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            if (depth >= PlaceholderDepth) return null;
            // Unlike Unity, which leaves an unassigned reference field null, a GameObject or
            // component field gets a new child GameObject named after the field and marked
            // isPlaceholder, with the component added to it. From depth 3 on, the field stays
            // null.
            if (typeof(Object).IsAssignableFrom(ft))
            {
                Type concrete = ft == typeof(GameObject) || ft == typeof(Transform) || ft == typeof(RectTransform) ? ft : Concrete(ft);
                if (concrete == null || !(concrete == typeof(GameObject) || typeof(Component).IsAssignableFrom(concrete))) return null;
                GameObject child = new GameObject(fieldName);
                child.isPlaceholder = true;
                child.transform.SetParent(owner.transform, false);
                if (concrete == typeof(GameObject)) return child;
                return AddComponent(child, concrete, depth + 1);
            }
            if (ft.IsClass && !ft.IsAbstract && !ft.IsGenericType && (ft.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(ft)
                && (ft.Namespace == null || !ft.Namespace.StartsWith("System")) && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object value = Activator.CreateInstance(ft, true);
                FillFields(value, ft, owner, depth + 1);
                return value;
            }
            return null;
        }

        internal static void ScheduleDestroy(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            lock (Sync) toDestroy.Add(o);
        }

        static void ProcessDestroys()
        {
            Object[] list;
            lock (Sync) { list = toDestroy.ToArray(); toDestroy.Clear(); }
            foreach (Object o in list) DestroyNow(o);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject go = o as GameObject;
            Component c = o as Component;
            if (go != null)
            {
                List<GameObject> tree = new List<GameObject>();
                Subtree(go, tree);
                foreach (GameObject g in tree)
                    foreach (MonoBehaviour mb in Behaviours(g))
                        if (mb.awoken) Send(mb, "OnDestroy");
                go.transform.AttachTo(null);
                lock (Sync)
                    foreach (GameObject g in tree)
                    {
                        objects.Remove(g);
                        foreach (Component k in g.ComponentsSnapshot()) k.destroyed = true;
                        g.destroyed = true;
                    }
            }
            else if (c != null)
            {
                // Destroying a Transform is silently ignored here, whereas Unity refuses it with
                // an error.
                if (c is Transform || c.go == null) return;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.awoken) Send(mb, "OnDestroy");
                c.go.Detach(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void Subtree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.ChildrenSnapshot()) Subtree(child.gameObject, into);
        }

        // ---- scenes ----

        internal static void LoadScene(string name) { pendingScene = name; }

        internal static void UnloadScene(string name)
        {
            foreach (GameObject go in Objects())
                if (go.transform.parent == null && !go.dontDestroyOnLoad && go.sceneName == name) ScheduleDestroy(go);
        }

        static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in Objects())
                if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad) DestroyNow(go);
            activeScene = name;
            Absent.Clear();
            Time.levelLoad = Time.now;
            Action<Scene, LoadSceneMode> handler = SceneManager.sceneLoaded;
            if (handler == null) return;
            try { handler(new Scene(name), LoadSceneMode.Single); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void Quit()
        {
            if (QuitRequested) return;
            foreach (GameObject go in Objects())
                foreach (MonoBehaviour mb in Behaviours(go))
                    if (mb.awoken) Send(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
            foreach (GameObject go in Objects())
                if (go.transform.parent == null) ScheduleDestroy(go);
            QuitRequested = true;
        }

        // ---- messages ----

        // Methods of that name declared on the class and its bases (outside the engine), private ones included.
        static MethodInfo[] Methods(Type type, string name)
        {
            Tuple<Type, string> key = Tuple.Create(type, name);
            lock (messageCache)
            {
                MethodInfo[] found;
                if (messageCache.TryGetValue(key, out found)) return found;
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
                found = list.ToArray();
                messageCache[key] = found;
                return found;
            }
        }

        static void Send(Component c, string name) { Invoke(c, name, null, false); }

        static bool Invoke(Component c, string name, object value, bool hasValue)
        {
            MethodInfo chosen = null;
            object[] args = null;
            foreach (MethodInfo m in Methods(c.GetType(), name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (hasValue && ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                {
                    chosen = m;
                    args = new[] { value };
                    break;
                }
                if (ps.Length == 0 && chosen == null) chosen = m;
            }
            if (chosen == null) return false;
            try { chosen.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return true;
        }

        internal static void SendMessage(GameObject go, string name, object value, bool hasValue)
        {
            if (!go.activeInHierarchy) return;
            // Invoke's result is ignored, so a message with no receiver logs nothing here, where
            // Unity's default logs an error.
            foreach (MonoBehaviour mb in Behaviours(go)) Invoke(mb, name, value, hasValue);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            lock (Sync) coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            lock (Sync)
                foreach (Coroutine co in coroutines)
                    if (co.owner == owner && co.root == routine) co.done = true;
        }

        internal static void StopInactiveCoroutines()
        {
            lock (Sync)
                foreach (Coroutine co in coroutines)
                    if (co.owner.destroyed || !co.owner.go.activeInHierarchy) co.done = true;
        }

        static void Step(Coroutine co)
        {
            while (co.stack.Count > 0 && !co.done)
            {
                IEnumerator e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { co.done = true; Debug.LogException(ex); return; }
                if (!more) { co.stack.Pop(); continue; }
                object y = e.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null) { co.stack.Push(nested); continue; }
                co.readyFrame = Time.frames + 1;
                co.until = 0;
                co.atEndOfFrame = false;
                // Any other yielded value, an AsyncOperation included, only waits for the next
                // frame, whereas Unity waits until the operation finishes.
                co.waitFor = y as Coroutine;
                WaitForSeconds seconds = y as WaitForSeconds;
                if (seconds != null) co.until = Time.now + seconds.seconds;
                if (y is WaitForEndOfFrame)
                {
                    co.atEndOfFrame = true;
                    co.readyFrame = inFrame && !endOfFrame ? Time.frames : Time.frames + 1;
                }
                return;
            }
            co.done = true;
        }

        static void ResumeCoroutines()
        {
            Coroutine[] list;
            lock (Sync) list = coroutines.ToArray();
            foreach (Coroutine co in list)
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                if (co.atEndOfFrame != endOfFrame || Time.frames < co.readyFrame || co.until > Time.now + 1e-6) continue;
                if (co.waitFor != null && !co.waitFor.done) continue;
                Step(co);
            }
            lock (Sync) coroutines.RemoveAll(c => c.done);
        }

        // ---- physics ----

        static void Triggers()
        {
            List<Collider> all = new List<Collider>(Colliders());
            if (touching.Count == 0 && !all.Exists(c => c.isTrigger)) return;
            List<Bounds> bounds = all.ConvertAll(c => c.bounds);
            HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
            {
                if (!all[i].isTrigger) continue;
                for (int j = 0; j < all.Count; j++)
                {
                    if (j == i || (all[j].isTrigger && j < i) || all[j].go == all[i].go) continue;
                    // Only world bounding boxes are compared, so touching faces count as overlap
                    // and real collider shapes are ignored. A pair also needs no Rigidbody here,
                    // unlike Unity.
                    if (!Overlap(bounds[i], bounds[j])) continue;
                    Collider a = all[i], b = all[j];
                    if (a.GetInstanceID() > b.GetInstanceID()) { Collider x = a; a = b; b = x; }
                    now.Add(Tuple.Create(a, b));
                }
            }
            HashSet<Tuple<Collider, Collider>> before = touching;
            touching = now;
            foreach (Tuple<Collider, Collider> p in now)
                TriggerMessage(before.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter", p);
            foreach (Tuple<Collider, Collider> p in before)
                if (!now.Contains(p) && IsLive(p.Item1) && IsLive(p.Item2)) TriggerMessage("OnTriggerExit", p);
        }

        static bool IsLive(Collider c) { return !c.destroyed && c.enabled && c.go.activeInHierarchy; }

        static void TriggerMessage(string name, Tuple<Collider, Collider> p)
        {
            foreach (MonoBehaviour mb in Behaviours(p.Item1.go)) if (mb.awoken) Invoke(mb, name, p.Item2, true);
            foreach (MonoBehaviour mb in Behaviours(p.Item2.go)) if (mb.awoken) Invoke(mb, name, p.Item1, true);
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
        }

        internal static IEnumerable<Collider> Colliders()
        {
            foreach (GameObject go in Objects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.ComponentsSnapshot())
                {
                    Collider col = c as Collider;
                    if (col != null && col.enabled) yield return col;
                }
            }
        }

        internal static Camera MainCamera()
        {
            foreach (GameObject go in Objects())
            {
                if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                Camera cam = go.Own(typeof(Camera)) as Camera;
                if (cam != null && cam.enabled) return cam;
            }
            return null;
        }
    }
}
