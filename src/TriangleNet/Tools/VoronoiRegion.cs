using System.Collections.Generic;
using System.Linq;
using TriangleNet.Geometry;
using TriangleNet.Data;

namespace TriangleNet.Tools
{
    /// <summary>
    /// Voronoi cell around one generator vertex; its polygon is filled through Add after
    /// construction.
    /// </summary>
    public class VoronoiRegion
    {
        // Region ID gets copied from generator vertex.
        int id;
        Point generator;

        List<Point> vertices;

        // Regions with at least one unbounded vertex have this flag set.
        bool bounded;

        public VoronoiRegion(Vertex generator)
        {
            id = generator.id;
            this.generator = generator;

            vertices = new List<Point>();
            // Regions start bounded; only the Bounded setter clears the flag.
            bounded = true; 
        }

        /// <summary>
        /// Gets the ID of the region.
        /// </summary>
        public int ID
        {
            get { return id; }
        }

        /// <summary>
        /// Gets the region generator.
        /// </summary>
        public Point Generator
        {
            get { return generator; }
        }

        /// <summary>
        /// Gets the vertices of the region polygon.
        /// </summary>
        public ICollection<Point> Vertices
        {
            // Returns the live list, so additions through this collection change the region
            // itself.
            get { return vertices; }
        }

        /// <summary>
        /// Gets or sets the region boundedness.
        /// </summary>
        public bool Bounded
        {
            get { return bounded; }
            set { bounded = value; }
        }

        /// <summary>
        /// Add a vertex to the region.
        /// </summary>
        /// <param name="point"></param>
        public void Add(Point point)
        {
            vertices.Add(point);
        }

        /// <summary>
        /// Add a list of vertices to the region.
        /// </summary>
        /// <param name="points"></param>
        public void Add(List<Point> points)
        {
            // Appends in the given order after any vertices already added.
            vertices.AddRange(points);
        }

        /// <summary>
        /// Gets a string representation of the region.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // A region whose generator has id 7 prints "R-ID 7".
            return string.Format("R-ID {0}", this.id);
        }
    }
}
