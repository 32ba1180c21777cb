/*
 * Axis-aligned box stored as min and max corners. CheckMinMax grows it one point at a time, and
 * the box can then be queried for its extents, the areas of its three face pairs and its volume.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT {
    public class BBox
    {
        private Vector3 _min;
        private Vector3 _max;

        public BBox()
        {
            // An empty box starts inverted, so the first point passed to CheckMinMax becomes both
            // min and max. Until then Width, Height and Depth are negative.
            _min = Vector3.one * float.MaxValue;
            _max = Vector3.one * float.MinValue;
        }

        public BBox(Vector3 min, Vector3 max)
        {
            _min = min;
            _max = max;
        }
        public float Xmin
        {
            get { return _min.x; }
        }
        public float Ymin
        {
            get { return _min.y; }
        }
        public float Zmin
        {
            get { return _min.z; }
        }

        public float Xmax
        {
            get { return _max.x; }
        }
        public float Ymax
        {
            get { return _max.y; }
        }
        public float Zmax
        {
            get { return _max.z; }
        }

        public float Width
        {
            get { return _max.x - _min.x; }
        }

        public float Height
        {
            get { return _max.y - _min.y; }
        }
        public float Depth
        {
            get { return _max.z - _min.z; }
        }

        #region GetterSetters

        /// <summary>
        /// Each axis is checked on its own, so one point can lower a min and raise a max. For
        /// example, (1,5,2) on an empty box and then (3,0,2) give min (1,0,2) and max (3,5,2).
        /// </summary>
        public void CheckMinMax(Vector3 point)
        {
            if (point.x < _min.x)
                _min.x = point.x;
            if (point.x > _max.x)
                _max.x = point.x;

            if (point.y < _min.y)
                _min.y = point.y;
            if (point.y > _max.y)
                _max.y = point.y;

            if (point.z < _min.z)
                _min.z = point.z;
            if (point.z > _max.z)
                _max.z = point.z;
        }
        /// <summary>
        /// Volume of the box. With the example above Depth is 0, so this returns 0 while
        /// GetWidthHeightSize still returns 2 * 5 = 10.
        /// </summary>
        public float GetSize()
        {
            return Width * Height * Depth;
        }
        public float GetWidthHeightSize()
        {
            return Width * Height;
        }
        public float GetWidthDepthSize()
        {
            return Width * Depth;
        }
        public float GetHeightDepthSize()
        {
            return Height * Depth;
        }
        #endregion
    }
}
