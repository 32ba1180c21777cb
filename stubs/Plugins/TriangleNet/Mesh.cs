// Stand-in for the Triangle.NET plug-in (old API): Triangulate cuts the input polygon (its points in order, either orientation) into triangles by ear clipping.
using System.Collections.Generic;
using TriangleNet.Data;
using TriangleNet.Geometry;

namespace TriangleNet
{
    public class Mesh
    {
        readonly List<Triangle> triangles = new List<Triangle>();

        public ICollection<Triangle> Triangles
        {
            get { return triangles; }
        }

        public void Triangulate(InputGeometry input)
        {
            triangles.Clear();

            // The outline, without repeated points (a closing point equal to the first included).
            List<Vertex> ring = new List<Vertex>();
            foreach (Point p in input.points)
            {
                bool repeated = false;
                foreach (Vertex v in ring)
                {
                    if (v.x == p.x && v.y == p.y) { repeated = true; break; }
                }
                if (!repeated) ring.Add(new Vertex(p.x, p.y, ring.Count));
            }

            // Work counter-clockwise, so convex corners have a positive cross product.
            double area = 0;
            for (int i = 0; i < ring.Count; i++)
            {
                Vertex a = ring[i], b = ring[(i + 1) % ring.Count];
                area += a.x * b.y - b.x * a.y;
            }
            if (area < 0) ring.Reverse();

            while (ring.Count > 3)
            {
                int n = ring.Count;
                int ear = -1;
                bool straight = false;
                for (int i = 0; i < n; i++)
                {
                    Vertex a = ring[(i + n - 1) % n], b = ring[i], c = ring[(i + 1) % n];
                    double turn = Cross(a, b, c);
                    if (turn == 0)
                    {
                        ring.RemoveAt(i);   // a straight corner covers no area
                        straight = true;
                        break;
                    }
                    if (turn > 0 && !AnyInside(ring, a, b, c))
                    {
                        ear = i;
                        break;
                    }
                }
                if (straight) continue;
                if (ear < 0) ear = 0;       // not a simple polygon: cut anyway so the loop ends
                triangles.Add(new Triangle(ring[(ear + n - 1) % n], ring[ear], ring[(ear + 1) % n]));
                ring.RemoveAt(ear);
            }
            if (ring.Count == 3 && Cross(ring[0], ring[1], ring[2]) != 0)
            {
                triangles.Add(new Triangle(ring[0], ring[1], ring[2]));
            }
        }

        static double Cross(Point a, Point b, Point c)
        {
            return (b.x - a.x) * (c.y - b.y) - (b.y - a.y) * (c.x - b.x);
        }

        // Whether another outline point lies in or on the counter-clockwise triangle abc.
        static bool AnyInside(List<Vertex> ring, Vertex a, Vertex b, Vertex c)
        {
            foreach (Vertex p in ring)
            {
                if (p == a || p == b || p == c) continue;
                if (Cross(a, b, p) >= 0 && Cross(b, c, p) >= 0 && Cross(c, a, p) >= 0) return true;
            }
            return false;
        }
    }
}
