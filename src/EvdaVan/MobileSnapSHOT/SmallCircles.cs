using UnityEngine;

using System;

namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// Wraps one GameObject holding a circle mesh. The public fields are wanted values, the
    /// underscored fields are the last applied values, and updateDisplay applies only the
    /// differences.
    /// </summary>
    public class SmallCircles
    {
        private GameObject circle;

        public Color32 borderColor;
        private Color32 _borderColor;

        public Color32 fillColor;
        private Color32 _fillColor;

        public int sides;
        private int _sides;

        public int lineWidth;
        private int _lineWidth;


        public int radius;
        private int _radius;


        public Vector3 position;
        private Vector3 _position;

        private bool initializing;

        /// <summary>
        /// Initializes a new instance of the <see cref="SmallCircles"/> class.
        /// </summary>
        /// <param name="name">Name.</param>
        /// <param name="parent">Parent.</param>
        /// <param name="borderColor">Border color.</param>
        /// <param name="fillColor">Fill color.</param>
        /// <param name="lineWidth">Line width.</param>
        /// <param name="radius">Radius.</param>
        public SmallCircles(string name, Transform parent, Color32 borderColor, Color32 fillColor, int lineWidth, int radius)
        {
            // The side count is fixed at 12 here, because the constructor takes no side count.
            sides = 12;
            circle = new GameObject();
            circle.name = name;
            circle.transform.parent = parent;
            circle.AddComponent<MeshFilter>();
            circle.AddComponent<MeshRenderer>();

            this.fillColor = fillColor;
            this.borderColor = borderColor;
            this.lineWidth = lineWidth;
            this.radius = radius;
            this.position = Vector3.zero;

            // Forces every branch of updateDisplay on the first call, because the last-applied
            // fields still hold their defaults.
            initializing = true;
            updateDisplay();
            initializing = false;
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public String name
        {
            get { return circle.name; }
            set { circle.name = value; }
        }

        /// <summary>
        /// This method creates the mesh for the 2D circle.
        /// The order for which the vertices of the triangles has been crafted for an anticlockwise rendering.
        /// </summary>
        /// For each vertex on the rim two triangles are created, one per facing, so the circle stays visible
        /// from both sides. The center of the circle is always the first vertex, that is index 0.
        void createCircleMesh(int sides, Mesh mesh)
        {
            Vector3[] verts;
            Vector2[] UVs;
            int[] indices;

            // normal, then shortcut at not enough sides.
            if (sides >= 3)
            {
                int i, ind;
                float angle_step;
                float angle = 0f;

                // Add one more vertex because the rendering process doesn't complete the circle
                verts = new Vector3[sides + 1];
                UVs = new Vector2[sides + 1];

                // two triangles per side with 3 indices each
                indices = new int[sides * 2 * 3];

                for (i = 0; i < UVs.Length; i++)
                {
                    UVs[i] = Vector2.zero;
                }

                // start with center of circle
                verts[0] = Vector3.zero;

                //Calculate angle step
                angle_step = (2 * Mathf.PI) / sides;

                // Rim vertices lie on a unit circle in the XZ plane, and the radius is not applied
                // here. With 12 sides the step is 30°, and vertex 12 sits at 360°.
                for (i = 1; i < verts.Length; i++)
                {
                    angle = i * angle_step;
                    verts[i].z = Mathf.Sin(angle);
                    verts[i].x = Mathf.Cos(angle);
                    verts[i].y = 0;

                    // Each rim vertex owns six index slots: 0, i, i+1, then the same triangle
                    // reversed. With 12 sides, vertex 12 uses slots 66 to 71 and wraps back to
                    // vertex 1.
                    ind = (i - 1) * 6;

                    indices[ind] = 0;
                    indices[ind + 1] = i;
                    if (i != verts.Length - 1)
                        indices[ind + 2] = i + 1;
                    else
                        indices[ind + 2] = 1;
                    if (i != verts.Length - 1)
                        indices[ind + 3] = i + 1;
                    else
                        indices[ind + 3] = 1;
                    indices[ind + 4] = i;
                    indices[ind + 5] = 0;

                }
                mesh.vertices = verts;
                mesh.uv = UVs;
                mesh.triangles = indices;
            }
            else
            {
                verts = new Vector3[0];
                UVs = new Vector2[0];
                indices = new int[0];
                // With fewer than 3 sides, the mesh is left untouched and normals and bounds are
                // not recalculated.
                return;
            }

            mesh.RecalculateNormals();
            mesh.RecalculateBounds();
        }

        public void updateMesh()
        {
            // MeshFilter.mesh gives this object its own mesh instance, so rebuilding it does not
            // affect other circles.
            Mesh mesh = circle.GetComponent<MeshFilter>().mesh;
            this.createCircleMesh(sides, mesh);
        }

        public void updateDisplay()
        {
            // A change in side count, line width or radius rebuilds the mesh, and the last-applied
            // copies are updated after the rebuild.
            if (initializing || _sides != sides || _lineWidth != lineWidth || _radius != radius)
            {
                updateMesh();
                _sides = sides;
                _lineWidth = lineWidth;
                _radius = radius;
            }
            if (initializing || !(_borderColor.EqualsToThisColor(borderColor))
                || !(_fillColor.EqualsToThisColor(fillColor)))
            {
                circle.setColors(fillColor, borderColor);
                _borderColor = borderColor;
                _fillColor = fillColor;

            }
            if (initializing || _position != position)
            {
                // Sets the world position, not a position local to the parent.
                this.circle.transform.position = position;
                _position = position;

            }
        }

    }
}
