// Stand-in for the Unity engine (UnityEngine): Transform (hierarchy, local and world position/rotation/scale) and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform parentT;
        readonly List<Transform> children = new List<Transform>();
        Vector3 lp = Vector3.zero;
        Quaternion lr = Quaternion.identity;
        Vector3 ls = Vector3.one;

        internal Transform() { }

        public bool hasChanged { get; set; } = true;

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }

        public Transform root { get { Transform r = this; while (r.parentT != null) r = r.parentT; return r; } }

        public int childCount { get { lock (Engine.Sync) return children.Count; } }

        public Vector3 localPosition { get { return lp; } set { lp = value; hasChanged = true; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; hasChanged = true; } }
        public Vector3 localScale { get { return ls; } set { ls = value; hasChanged = true; } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return parentT == null ? lp : parentT.TransformPoint(lp); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? lr : parentT.rotation * lr; }
            set { localRotation = parentT == null ? value : Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        internal Vector3 lossyScale { get { return parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = FromTo(Vector3.up, value); } }
        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = FromTo(Vector3.right, value); } }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 v = lr * Vector3.Scale(ls, position) + lp;
            return parentT == null ? v : parentT.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 v = parentT == null ? position : parentT.InverseTransformPoint(position);
            v = Inverse(lr) * (v - lp);
            return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir);
        }

        public void Rotate(Vector3 eulerAngles) { localRotation = lr * Quaternion.Euler(eulerAngles); }

        public void Translate(float x, float y, float z) { position = position + rotation * new Vector3(x, y, z); }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, parentT)) return;
            for (Transform p = parent; p != null; p = p.parentT) if (ReferenceEquals(p, this)) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool wasActive = go.activeInHierarchy;
            AttachTo(parent);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            hasChanged = true;
            bool active = go.activeInHierarchy;
            if (!wasActive && active) Engine.Activated(go);
            if (wasActive && !active) Engine.StopInactiveCoroutines();
        }

        internal void AttachTo(Transform parent)
        {
            lock (Engine.Sync)
            {
                if (parentT != null) parentT.children.Remove(this);
                parentT = parent;
                if (parent != null) parent.children.Add(this);
            }
        }

        internal void CopyLocal(Transform source) { lp = source.lp; lr = source.lr; ls = source.ls; }

        // Puts `replacement` in this transform's place (a placeholder that turns out to need a RectTransform).
        internal void ReplaceWith(Transform replacement)
        {
            lock (Engine.Sync)
            {
                replacement.CopyLocal(this);
                replacement.parentT = parentT;
                if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = replacement;
                foreach (Transform c in children) { c.parentT = replacement; replacement.children.Add(c); }
                children.Clear();
                parentT = null;
            }
        }

        internal Transform[] ChildrenSnapshot() { lock (Engine.Sync) return children.ToArray(); }

        public Transform GetChild(int index)
        {
            lock (Engine.Sync)
            {
                if (index >= 0 && index < children.Count) return children[index];
            }
            // Unity throws a UnityException here for any out-of-range index. This stub throws
            // ArgumentOutOfRangeException instead, and on a placeholder object it does not throw
            // at all: it keeps adding placeholder children named "Child N" until the index exists.
            if (index < 0 || !go.isPlaceholder) throw new ArgumentOutOfRangeException("index", "Transform child out of bounds");
            while (childCount <= index) NewPlaceholderChild("Child " + childCount);
            return GetChild(index);
        }

        public int GetSiblingIndex()
        {
            lock (Engine.Sync) return parentT == null ? 0 : parentT.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            lock (Engine.Sync)
            {
                if (parentT == null) return;
                parentT.children.Remove(this);
                parentT.children.Insert(Math.Max(0, Math.Min(index, parentT.children.Count)), this);
            }
        }

        public void DetachChildren()
        {
            foreach (Transform c in ChildrenSnapshot()) c.SetParent(null, true);
        }

        // Direct children by name (inactive ones too); `a/b` is a path. On a placeholder a missing child is created as one.
        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in current.ChildrenSnapshot())
                    if (c.name == part) { next = c; break; }
                // Unity's Find returns null when a path step has no matching child. Here a
                // placeholder parent makes that child on the spot, so lookups under a placeholder
                // never give null.
                if (next == null && current.go.isPlaceholder) next = current.NewPlaceholderChild(part);
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        public Transform FindChild(string name) { return Find(name); }

        internal Transform NewPlaceholderChild(string name)
        {
            GameObject child = new GameObject(name);
            child.isPlaceholder = true;
            child.transform.SetParent(this, false);
            return child.transform;
        }

        public IEnumerator GetEnumerator() { return ChildrenSnapshot().GetEnumerator(); }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if (n == 0f) return Quaternion.identity;
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        static Quaternion FromTo(Vector3 from, Vector3 to)
        {
            Vector3 a = from.normalized, b = to.normalized;
            float d = Vector3.Dot(a, b);
            if (d < -0.999999f)
            {
                Vector3 axis = Vector3.Cross(a, Vector3.right);
                if (axis.sqrMagnitude < 1e-6f) axis = Vector3.Cross(a, Vector3.up);
                axis = axis.normalized;
                return new Quaternion(axis.x, axis.y, axis.z, 0f);
            }
            Vector3 c = Vector3.Cross(a, b);
            Quaternion q = new Quaternion(c.x, c.y, c.z, 1f + d);
            float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }
    }

    public class RectTransform : Transform
    {
        internal RectTransform() { }

        public Vector2 anchoredPosition
        {
            // This is just the x and y of localPosition, with no anchor offset. In Unity,
            // anchoredPosition is measured from the anchors' reference point, so the two agree
            // only in special layouts.
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        /// <summary>
        /// This stub builds the rect from sizeDelta alone, centred on the origin. It ignores pivot,
        /// anchors and parent size, which Unity's rect depends on.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); } }
    }
}
