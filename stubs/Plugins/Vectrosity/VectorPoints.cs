// Stand-in for the Vectrosity plug-in: a set of points, kept like a line and drawn as nothing.
using UnityEngine;

namespace Vectrosity
{
    public class VectorPoints : VectorLine
    {
        public VectorPoints(string name, Vector3[] points, Material material, float width = 1f)
            : base(name, points, material, width)
        {
        }
    }
}
