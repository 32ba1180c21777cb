// Stand-in for the Triangle.NET plug-in (old API): a 2D point with the library-internal id.
namespace TriangleNet.Geometry
{
    public class Point
    {
        internal int id;
        internal double x;
        internal double y;

        public Point(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public double X
        {
            get { return x; }
        }

        public double Y
        {
            get { return y; }
        }
    }
}
