// Stand-in for the Unity engine (UnityEngine): the asset classes (Mesh, Material, Shader, textures, Font, ...); they hold what is set and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        int[] m_Triangles = new int[0];
        Vector2[] m_Uv = new Vector2[0];
        Color[] m_Colors = new Color[0];

        public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
        public int[] triangles { get { return (int[])m_Triangles.Clone(); } set { m_Triangles = value == null ? new int[0] : (int[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])m_Uv.Clone(); } set { m_Uv = value == null ? new Vector2[0] : (Vector2[])value.Clone(); } }
        public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = value == null ? new Color[0] : (Color[])value.Clone(); } }

        // Not called by the scripts: read by the engine stand-in (renderer and collider bounds).
        public Bounds bounds { get; set; }

        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_Triangles = new int[0];
            m_Uv = new Vector2[0];
            m_Colors = new Color[0];
            bounds = new Bounds();
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { bounds = new Bounds(); return; }
            Vector3 lo = m_Vertices[0], hi = m_Vertices[0];
            foreach (Vector3 v in m_Vertices)
            {
                lo = new Vector3(Math.Min(lo.x, v.x), Math.Min(lo.y, v.y), Math.Min(lo.z, v.z));
                hi = new Vector3(Math.Max(hi.x, v.x), Math.Max(hi.y, v.y), Math.Max(hi.z, v.z));
            }
            bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
        }

        /// <summary>
        /// The body is empty, so no normals are computed. Unity recalculates vertex normals from
        /// the triangles.
        /// </summary>
        public void RecalculateNormals() { }

        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            List<Vector3> vertices = new List<Vector3>();
            List<int> triangles = new List<int>();
            List<Vector2> uv = new List<Vector2>();
            foreach (CombineInstance ci in combine)
            {
                if (ci.mesh == null) continue;
                int offset = vertices.Count;
                foreach (Vector3 v in ci.mesh.m_Vertices)
                    vertices.Add(useMatrices ? ci.transform.MultiplyPoint3x4(v) : v);
                foreach (int t in ci.mesh.m_Triangles)
                    triangles.Add(t + offset);
                // mergeSubMeshes is ignored here, and the result always has a single triangle
                // list. Unity keeps one submesh per input when that flag is false.
                uv.AddRange(ci.mesh.m_Uv.Length == ci.mesh.m_Vertices.Length ? ci.mesh.m_Uv : new Vector2[ci.mesh.m_Vertices.Length]);
            }
            m_Vertices = vertices.ToArray();
            m_Triangles = triangles.ToArray();
            m_Uv = uv.ToArray();
            m_Colors = new Color[0];
            RecalculateBounds();
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            // Any name gives a new Shader carrying that name. Unity returns null when no shader of
            // that name exists.
            Shader shader = new Shader();
            shader.name = name;
            return shader;
        }
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
            this.shader = shader;
            color = Color.white;
            mainTextureScale = new Vector2(1f, 1f);
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            mainTextureScale = source.mainTextureScale;
        }

        public Shader shader { get; set; }
        public Color color { get; set; }
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureScale { get; set; }
    }

    public class Texture : Object
    {
        public FilterMode filterMode { get; set; }
    }

    public class Texture2D : Texture
    {
        Color32[] m_Pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
        {
            // format, mipmap and linear are ignored. Only a pixel buffer of width × height is
            // kept, and the texture has no width or height properties as Unity's does.
            m_Pixels = new Color32[width * height];
        }

        public void SetPixels32(Color32[] colors) { SetPixels32(colors, 0); }

        public void SetPixels32(Color32[] colors, int miplevel) { m_Pixels = (Color32[])colors.Clone(); }

        public void Apply() { }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AnimationCurve { }

    public class ScriptableObject : Object { }

    public class Font : Object
    {
        CharacterInfo[] m_CharacterInfo;

        public Material material { get; set; }

        // Fixed-width metrics for the printable ASCII characters.
        public CharacterInfo[] characterInfo
        {
            get
            {
                if (m_CharacterInfo == null)
                {
                    m_CharacterInfo = new CharacterInfo[95];
                    for (int i = 0; i < m_CharacterInfo.Length; i++)
                    {
                        CharacterInfo c = new CharacterInfo();
                        c.index = 32 + i;
                        c.width = 8f;
                        c.uv = new Rect((i % 16) / 16f, (i / 16) / 8f, 1f / 16f, 1f / 8f);
                        c.vert = new Rect(0f, 0f, 8f, -16f);
                        m_CharacterInfo[i] = c;
                    }
                }
                return m_CharacterInfo;
            }
            set { m_CharacterInfo = value; }
        }
    }
}
