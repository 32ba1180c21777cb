// Stand-in for the Unity engine (UnityEngine): GameObject (components, activity, tags, Find with scene placeholders, CreatePrimitive).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        Transform t;
        bool activeSelfValue = true;
        internal bool dontDestroyOnLoad;
        internal string sceneName;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Transform()) { }

        internal GameObject(string name, Transform transform)
        {
            this.name = name;
            t = transform;
            Attach(t);
            sceneName = Engine.activeScene;
            Engine.Register(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return t; } }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get { return activeSelfValue && (t.parent == null || t.parent.gameObject.activeInHierarchy); }
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SetActive(bool value)
        {
            if (value == activeSelfValue) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (!was && activeInHierarchy) Engine.Activated(this);
            if (was && !activeInHierarchy) Engine.StopInactiveCoroutines();
        }

        internal void SetActiveSilently(bool value) { activeSelfValue = value; }

        internal void Attach(Component c)
        {
            c.go = this;
            lock (Engine.Sync) components.Add(c);
        }

        internal void Detach(Component c) { lock (Engine.Sync) components.Remove(c); }

        internal Component[] ComponentsSnapshot() { lock (Engine.Sync) return components.ToArray(); }

        internal RectTransform ToRectTransform()
        {
            RectTransform rt = t as RectTransform;
            if (rt != null) return rt;
            rt = new RectTransform();
            t.ReplaceWith(rt);
            lock (Engine.Sync) components[components.IndexOf(t)] = rt;
            rt.go = this;
            t.destroyed = true;
            t = rt;
            return rt;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType, 0); }

        internal Component Own(Type type)
        {
            foreach (Component c in ComponentsSnapshot())
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            Component c = Own(type);
            // On a placeholder that lacks the component, one is added and returned, whereas Unity
            // returns null for a missing component.
            if (c == null && isPlaceholder) c = Engine.AddForPlaceholder(this, type);
            return c;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in ComponentsSnapshot()) if (c is T) found.Add((T)(object)c);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            Component c = InChildren(typeof(T));
            if (c == null && isPlaceholder) c = Own(typeof(T)) ?? Engine.AddForPlaceholder(this, typeof(T));
            return (T)(object)c;
        }

        Component InChildren(Type type)
        {
            if (!activeInHierarchy) return null;
            Component c = Own(type);
            if (c != null) return c;
            foreach (Transform child in t.ChildrenSnapshot())
            {
                c = child.gameObject.InChildren(type);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in ComponentsSnapshot())
                if (c is T) found.Add((T)(object)c);
            foreach (Transform child in t.ChildrenSnapshot()) child.gameObject.Collect(found, includeInactive);
        }

        public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false); }

        public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true); }

        // Receivers are never required here, so both options behave alike.
        public void SendMessage(string methodName, object value, SendMessageOptions options) { SendMessage(methodName, value); }

        // Returns the active object of that name or `a/b/c` path; when there is none, creates a placeholder for it.
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            bool rooted = name.StartsWith("/");
            for (int n = parts.Length; n > 0; n--)
            {
                GameObject found = FindActive(parts, n, rooted);
                if (found == null) continue;
                if (n == parts.Length) return found;
                // Only a leading part of the path matched an active object, so placeholder
                // children are made for the rest, whereas Unity returns null.
                return Placeholders(found.transform, parts, n);
            }
            if (Engine.Absent.Contains(name) || Engine.Absent.Contains(parts[0])) return null;
            // Unity's Find returns null when nothing matches, rather than building objects as this
            // does.
            GameObject root = new GameObject(parts[0]);
            root.isPlaceholder = true;
            return Placeholders(root.transform, parts, 1);
        }

        static GameObject Placeholders(Transform parent, string[] parts, int from)
        {
            for (int i = from; i < parts.Length; i++)
            {
                GameObject go = new GameObject(parts[i]);
                go.isPlaceholder = true;
                go.transform.SetParent(parent, false);
                parent = go.transform;
            }
            return parent.gameObject;
        }

        static GameObject FindActive(string[] parts, int count, bool rooted)
        {
            foreach (GameObject go in Engine.Objects())
            {
                if (go.name != parts[count - 1] || !go.activeInHierarchy) continue;
                Transform p = go.transform.parent;
                bool ok = true;
                for (int i = count - 2; i >= 0 && ok; i--)
                {
                    ok = p != null && p.name == parts[i];
                    if (ok) p = p.parent;
                }
                if (ok && (!rooted || p == null)) return go;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // Any tag string is accepted, and an unknown one just finds nothing; Unity throws a
            // UnityException for a tag that is not defined in its tag manager.
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Engine.Objects())
                if (go.tag == tag && go.activeInHierarchy) found.Add(go);
            return found.ToArray();
        }

        // A primitive comes with a MeshFilter (a mesh of Unity's size), a MeshRenderer and its collider
        // (BoxCollider for a cube, MeshCollider for the sphere and the plane, as the scripts destroy them).
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            Mesh mesh = new Mesh();
            mesh.name = type.ToString();
            if (type == PrimitiveType.Plane)
            {
                mesh.vertices = new[] { new Vector3(-5f, 0f, -5f), new Vector3(5f, 0f, -5f), new Vector3(5f, 0f, 5f), new Vector3(-5f, 0f, 5f) };
                mesh.triangles = new[] { 0, 2, 1, 0, 3, 2 };
                mesh.uv = new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(1f, 1f), new Vector2(0f, 1f) };
            }
            else if (type == PrimitiveType.Sphere)
            {
                // An octahedron of six vertices with all-zero UVs stands in for Unity's finely
                // divided sphere mesh, though its bounds still span one unit.
                mesh.vertices = new[] { new Vector3(0.5f, 0f, 0f), new Vector3(-0.5f, 0f, 0f), new Vector3(0f, 0.5f, 0f), new Vector3(0f, -0.5f, 0f), new Vector3(0f, 0f, 0.5f), new Vector3(0f, 0f, -0.5f) };
                mesh.triangles = new[] { 2, 4, 0, 2, 1, 4, 2, 5, 1, 2, 0, 5, 3, 0, 4, 3, 4, 1, 3, 1, 5, 3, 5, 0 };
                mesh.uv = new Vector2[6];
            }
            else
            {
                // Capsule, cylinder and quad also reach this branch and get this unit cube mesh,
                // unlike the shapes Unity builds for them.
                List<Vector3> v = new List<Vector3>();
                for (int i = 0; i < 8; i++) v.Add(new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f));
                mesh.vertices = v.ToArray();
                mesh.triangles = new[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 };
                mesh.uv = new Vector2[8];
            }
            mesh.RecalculateBounds();
            go.AddComponent<MeshFilter>().sharedMesh = mesh;
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
            if (type == PrimitiveType.Cube) go.AddComponent<BoxCollider>();
            else go.AddComponent<MeshCollider>();
            return go;
        }
    }
}
