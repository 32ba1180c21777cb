// Stand-in for the Vectrosity plug-in: a line keeps its points, colour, width, type and joins and owns a real vectorObject; nothing is drawn.
using UnityEngine;

namespace Vectrosity
{
    public enum LineType { Continuous, Discrete }

    public enum Joins { Fill, Weld, None }

    public class VectorLine
    {
        static Camera camera3D;

        GameObject obj;
        Renderer renderer;
        Material lineMaterial;
        Color color = Color.white;
        internal bool autoDraw;

        public Vector3[] points3 { get; set; }
        public float lineWidth { get; set; }
        public LineType lineType { get; set; }
        public Joins joins { get; set; }

        public VectorLine(string name, Vector3[] linePoints, Material material, float width = 1f, LineType lineType = LineType.Discrete, Joins joins = Joins.None)
        {
            points3 = linePoints;
            lineWidth = width;
            this.lineType = lineType;
            this.joins = joins;
            obj = new GameObject(name);
            renderer = obj.AddComponent<MeshRenderer>();
            this.material = material;
        }

        public VectorLine(string name, Vector3[] linePoints, Color color, Material material, float width)
            : this(name, linePoints, material, width)
        {
            this.color = color;
        }

        public GameObject vectorObject
        {
            get { return obj; }
        }

        public string name
        {
            get { return obj.name; }
            set { obj.name = value; }
        }

        // The line's renderer gets its own copy, so recolouring one line leaves the others alone.
        public Material material
        {
            get { return lineMaterial; }
            set
            {
                lineMaterial = value;
                renderer.material = value != null ? new Material(value) : new Material(Shader.Find("Unlit/Color"));
            }
        }

        public bool active
        {
            get { return renderer.enabled; }
            set { renderer.enabled = value; }
        }

        public static void SetCamera3D(Camera camera)
        {
            camera3D = camera;
        }

        public static VectorLine SetLine3D(Color color, params Vector3[] points)
        {
            VectorLine line = new VectorLine("Line", points, null, 1f, LineType.Continuous);
            line.color = color;
            line.Draw3DAuto();
            return line;
        }

        /// <summary>
        /// Only stores the colour here. Vectrosity's SetColor recolours the line's mesh.
        /// </summary>
        public void SetColor(Color color)
        {
            this.color = color;
        }

        // The line's mesh is built from its points (no width, no triangles), which gives its renderer its bounds.
        public void Draw3D()
        {
            MeshFilter filter = obj.GetComponent<MeshFilter>();
            if (filter == null)
                filter = obj.AddComponent<MeshFilter>();
            Mesh mesh = new Mesh();
            mesh.vertices = points3;
            mesh.RecalculateBounds();
            filter.sharedMesh = mesh;
        }

        /// <summary>
        /// Only raises the flag here. In Vectrosity the line is redrawn every frame until that
        /// stops.
        /// </summary>
        public void Draw3DAuto()
        {
            autoDraw = true;
        }

        /// <summary>
        /// Leaves the points unchanged here. Vectrosity fills the line's points with a circle.
        /// </summary>
        public void MakeCircle(Vector3 origin, Vector3 upVector, float radius)
        {
        }

        public void MakeCircle(Vector3 origin, float radius)
        {
        }

        /// <summary>
        /// Leaves the points unchanged here. Vectrosity fills the line's points with a rectangle.
        /// </summary>
        public void MakeRect(Vector3 topLeft, Vector3 bottomRight)
        {
        }

        public void SetTextureScale(Transform thisTransform, float textureScale)
        {
        }

        public void SetTextureScale(float textureScale)
        {
        }
    }
}
