// Stand-in for the Unity engine (UnityEngine): Object, the base of every engine object (destroyed equals null, Destroy, Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        int instanceId = Interlocked.Increment(ref lastId);
        string objectName = "";
        internal volatile bool destroyed;
        // Stands for an object of the scene (see DESIGN "placeholders"): lookups on it never come back empty.
        internal bool isPlaceholder;

        public Object() { }

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID() { return instanceId; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public override bool Equals(object o) { return base.Equals(o); }

        public override int GetHashCode() { return instanceId; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public static void Destroy(Object obj) { Engine.ScheduleDestroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // For a child object this marks its whole root, whereas Unity only warns for a
            // non-root object and does not keep it.
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }

        // The array's element type is `type`, so `(GameObject[])FindObjectsOfType(typeof(GameObject))` works as in Unity.
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.Objects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.ComponentsSnapshot())
                    if (type.IsInstanceOfType(c)) found.Add(c);
            }
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
            return (Object[])result;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceRoot == null)
            {
                // An object outside the scene, such as a Material or Mesh, is copied shallowly, so
                // its arrays and other references stay shared with the original, unlike Unity's
                // full copy.
                Object copy = (Object)original.MemberwiseClone();
                copy.instanceId = Interlocked.Increment(ref lastId);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> pairs = new List<Component>();
            GameObject clone = CloneTree(sourceRoot, map, pairs);
            clone.name = sourceRoot.name + "(Clone)";
            foreach (Component source in pairs) CopyFields(source, (Component)map[source], map);

            Transform t = clone.transform;
            if (parent != null) t.SetParent(parent, false);
            if (placed) { t.position = position; t.rotation = rotation; }
            if (clone.activeInHierarchy) Engine.Activated(clone);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<Component> pairs)
        {
            GameObject clone = new GameObject(source.name, source.transform is RectTransform ? new RectTransform() : new Transform());
            map[source] = clone;
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.isStatic = source.isStatic;
            clone.isPlaceholder = source.isPlaceholder;
            clone.SetActiveSilently(source.activeSelf);
            Transform st = source.transform, ct = clone.transform;
            map[st] = ct;
            ct.CopyLocal(st);
            if (st is RectTransform) ((RectTransform)ct).sizeDelta = ((RectTransform)st).sizeDelta;
            foreach (Component c in source.ComponentsSnapshot())
            {
                if (c is Transform) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.Attach(cc);
                map[c] = cc;
                pairs.Add(c);
            }
            foreach (Transform child in st.ChildrenSnapshot())
            {
                GameObject cc = CloneTree(child.gameObject, map, pairs);
                cc.transform.AttachTo(ct);
            }
            return clone;
        }

        // Copies every field below Component (MonoBehaviour's own state excluded); references into the source
        // hierarchy are remapped to the clone; arrays and lists are copied.
        static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                // Private and non-serialized fields are copied as well, whereas Unity copies only
                // serialized fields and leaves the rest at their defaults.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(target, Remap(f.GetValue(source), map));
            }
            target.OnCloned();
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : value; }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                if (!copy.GetType().GetElementType().IsValueType && copy.Rank == 1)
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value) copy.Add(Remap(item, map));
                return copy;
            }
            // Other reference values, such as plain class instances or dictionaries, stay shared
            // between source and clone, whereas Unity copies serializable plain classes.
            return value;
        }
    }
}
