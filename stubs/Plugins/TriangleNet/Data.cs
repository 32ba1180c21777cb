// Stand-in for the Triangle.NET plug-in (old API): the vertices and triangles of a triangulated mesh.
using TriangleNet.Geometry;

namespace TriangleNet.Data
{
    public class Vertex : Point
    {
        public Vertex(double x, double y, int id) : base(x, y)
        {
            this.id = id;
        }
    }

    public class Triangle
    {
        readonly Vertex[] vertices;

        internal Triangle(Vertex v0, Vertex v1, Vertex v2)
        {
            vertices = new Vertex[] { v0, v1, v2 };
        }

        public Vertex GetVertex(int index)
        {
            return vertices[index];
        }
    }
}
