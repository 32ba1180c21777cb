// Stand-in for the Unity engine (UnityEngine): the built-in components (renderers, colliders, MeshFilter, TextMesh, Camera, ...); nothing draws.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    /// <summary>
    /// Built-in components keep their settings as plain properties and draw nothing. Geometry comes
    /// from the MeshFilter's mesh bounds, turned into world boxes by Physics.WorldBox. Camera
    /// projects points from its transform and the Screen size.
    /// </summary>
    public class Renderer : Component
    {
        Material shared;
        bool instanced;

        public bool enabled { get; set; } = true;
        public bool receiveShadows { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; }
        public ReflectionProbeUsage reflectionProbeUsage { get; set; }
        public bool useLightProbes { get; set; } = true;

        public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }

        // As in Unity, the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!instanced)
                {
                    shared = shared != null ? new Material(shared) : new Material(Shader.Find("Standard"));
                    instanced = true;
                }
                return shared;
            }
            set { shared = value; instanced = true; }
        }

        /// <summary>
        /// Only a MeshFilter's mesh counts here, so a SpriteRenderer gets a zero-size box at its
        /// position, whereas Unity's SpriteRenderer bounds cover its sprite.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                MeshFilter mf = go.Own(typeof(MeshFilter)) as MeshFilter;
                Mesh mesh = mf != null ? mf.sharedMesh : null;
                if (mesh == null) return new Bounds(transform.position, Vector3.zero);
                return Physics.WorldBox(transform, mesh.bounds.center, mesh.bounds.size);
            }
        }

        internal override void OnCloned() { instanced = false; }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        internal virtual Bounds LocalBox()
        {
            MeshFilter mf = go.Own(typeof(MeshFilter)) as MeshFilter;
            return mf != null && mf.sharedMesh != null ? mf.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
        }

        public Bounds bounds { get { Bounds b = LocalBox(); return Physics.WorldBox(transform, b.center, b.size); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        // Like Unity, a box added to an object with a mesh fits the mesh.
        internal override void OnAdded()
        {
            MeshFilter mf = go.Own(typeof(MeshFilter)) as MeshFilter;
            if (mf != null && mf.sharedMesh != null) { center = mf.sharedMesh.bounds.center; size = mf.sharedMesh.bounds.size; }
        }

        internal override Bounds LocalBox() { return new Bounds(center, size); }
    }

    /// <summary>
    /// This MeshCollider has no sharedMesh of its own; its box is the MeshFilter mesh's bounds
    /// through Collider.LocalBox, unlike Unity, where the collider holds its own mesh.
    /// </summary>
    public class MeshCollider : Collider { }

    public class MeshFilter : Component
    {
        Mesh shared;
        bool owned;

        public Mesh sharedMesh { get { return shared; } set { shared = value; owned = false; } }

        // As in Unity, the first read gives this filter its own copy of the shared mesh.
        public Mesh mesh
        {
            get
            {
                if (!owned)
                {
                    // Only the name, vertices, triangles, uv, colors and bounds are copied, while
                    // Unity's instanced mesh carries all the mesh data, including normals and
                    // tangents.
                    Mesh copy = new Mesh();
                    if (shared != null)
                    {
                        copy.name = shared.name;
                        copy.vertices = shared.vertices;
                        copy.triangles = shared.triangles;
                        copy.uv = shared.uv;
                        copy.colors = shared.colors;
                        copy.bounds = shared.bounds;
                    }
                    shared = copy;
                    owned = true;
                }
                return shared;
            }
            set { shared = value; owned = true; }
        }

        internal override void OnCloned() { owned = false; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor anchor { get; set; }
        public TextAlignment alignment { get; set; }
        public float characterSize { get; set; } = 1f;
        public float lineSpacing { get; set; } = 1f;
        public bool richText { get; set; } = true;
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Velocity is only stored here; nothing simulates or moves the body, unlike Unity's
        /// physics.
        /// </summary>
        public Vector3 velocity { get; set; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
        public void SetBool(string name, bool value) { bools[name] = value; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        /// <summary>
        /// This always enumerates nothing, where Unity's Animation yields an AnimationState for
        /// each clip.
        /// </summary>
        public IEnumerator GetEnumerator() { return new object[0].GetEnumerator(); }
    }

    public class AudioSource : Behaviour { }

    // Projection from the camera's transform (position and rotation, looking along its forward),
    // orthographic size or field of view, viewport rect and the Screen size.
    public class Camera : Behaviour
    {
        const float Near = 0.3f;
        float? aspectSet;

        public static Camera main { get { return Engine.MainCamera(); } }

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public int pixelWidth { get { return (int)(rect.width * Screen.width); } }
        public int pixelHeight { get { return (int)(rect.height * Screen.height); } }

        public float aspect
        {
            get { return aspectSet ?? (pixelHeight == 0 ? 1f : pixelWidth / (float)pixelHeight); }
            set { aspectSet = value; }
        }

        // Half extents of the view at distance z (camera space).
        void HalfSize(float z, out float halfW, out float halfH)
        {
            halfH = orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            halfW = halfH * aspect;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float vx = (position.x - rect.x * Screen.width) / Math.Max(1, pixelWidth);
            float vy = (position.y - rect.y * Screen.height) / Math.Max(1, pixelHeight);
            float halfW, halfH;
            HalfSize(position.z, out halfW, out halfH);
            Vector3 local = new Vector3((vx * 2f - 1f) * halfW, (vy * 2f - 1f) * halfH, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Quaternion r = transform.rotation;
            Vector3 local = new Quaternion(-r.x, -r.y, -r.z, r.w) * (position - transform.position);
            float halfW, halfH;
            HalfSize(local.z, out halfW, out halfH);
            return new Vector3(halfW == 0f ? 0.5f : local.x / halfW * 0.5f + 0.5f, halfH == 0f ? 0.5f : local.y / halfH * 0.5f + 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(rect.x * Screen.width + v.x * pixelWidth, rect.y * Screen.height + v.y * pixelHeight, v.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, Near));
            Vector3 direction = orthographic ? transform.forward : origin - transform.position;
            return new Ray(origin, direction);
        }
    }
}
