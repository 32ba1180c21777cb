// Stand-in for the Triangle.NET plug-in (old API): the input of a triangulation, points and boundary segments.
using System.Collections.Generic;

namespace TriangleNet.Geometry
{
    public class InputGeometry
    {
        internal List<Point> points;
        internal List<int[]> segments = new List<int[]>();

        public InputGeometry(int capacity)
        {
            points = new List<Point>(capacity);
        }

        public void AddPoint(double x, double y)
        {
            points.Add(new Point(x, y) { id = points.Count });
        }

        public void AddSegment(int p0, int p1, int boundary)
        {
            segments.Add(new int[] { p0, p1, boundary });
        }
    }
}
