using System;
using System.Linq;
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT {
    /// <summary>
    /// Flat arrow mesh in the XZ plane, built from the tail along local +z. Call Set or SetWdith,
    /// then updateDisplay to apply.
    /// </summary>
    public class Arrow
    {
        private string name;

        // A line is basically formed with shafLength, width, anlgle
        // Additionaly we specify the tail position of this line.
        // Normally, unity default of z axis is forward direction. We use z axis too.
        // With these parameters we can update the display meeting these conditions:
        // 1. Regenerate a new mesh if shaftLength, width changed
        // 2. Update transform.position if head position changed
        // 3. Update transform.localRotation if direction changed
        private Vector3 head;
        private Vector3 tail;
        private Vector3 left;
        private Vector3 right;
        private double angle;
        private float shaftLength; // Shaft - the line
        private float headLength; // Head - the line's indicator, an arrow or a triangle
        private float width;
        public Color32 color;

        // Go = mesh 
        // We Create and Destroy this mesh, but
        // We Show and Hide this mesh
        public bool shown;
        GameObject arrowGo;
        /// <summary>
        /// Eleven vertices: 0-3 the shaft rectangle, 4 the tip, 5-10 the head. This matches the
        /// eleven UVs and the highest triangle index, 10.
        /// </summary>
        Vector3[] meshVertices = new Vector3[11];
        Vector2[] meshUv;
        int[] meshTriangles;
        bool meshNeedRegenerated;
        bool redraw;

        public Arrow(string name, Color32 color)
        {
            Debug.Log("New Arrow created with name: \"" + name + "\" and color: " + color);
            this.name = name;
            this.color = color;
            createArrowGo();
        }

        public bool goActive
        {
            get { return arrowGo.activeInHierarchy; }
        }

        void createArrowGo()
        {
            arrowGo = new GameObject();
            arrowGo.name = name;
            arrowGo.transform.position = Vector3.zero;
            arrowGo.AddComponent<MeshFilter>();
            arrowGo.AddComponent<MeshRenderer>();
            arrowGo.setColor(color);
            initializeUvAndTriangles();

            // Vertices are assigned before triangles because Unity rejects triangle indices beyond
            // the current vertex count; all vertices are still zero here.
            Mesh mesh = arrowGo.GetComponent<MeshFilter>().mesh;
            mesh.vertices = meshVertices;
            mesh.triangles = meshTriangles;
            mesh.uv = meshUv;

            // When created not show it immedietly.
            // We intend to show this mesh by call OnWillRenderObject
            arrowGo.SetActive(false);
        }

        public void attachTo(Transform parent)
        {
            arrowGo.transform.parent = parent;
        }

        void updateArrowGoPositionAndRotation()
        {
            Vector3 newRotation = new Vector3(0, (float)(angle / Math.PI * 180), 0);
            // Resetting to identity first makes the rotation absolute; Rotate alone would add to
            // the previous turn on every redraw.
            arrowGo.transform.rotation = Quaternion.identity;
            arrowGo.transform.Rotate(newRotation); // Now transform.forward is towards where arrow headings 
            // The mesh starts at its local origin, so placing the transform at the tail puts the
            // back of the shaft there.
            arrowGo.transform.position = tail;
        }

        void updateMeshVertices(Mesh mesh)
        {
            // angles for left, right
            double negativeAngleSin45 = System.Math.Sin(45 * Mathf.Deg2Rad) * -1;
            double negativeAngleCos45 = System.Math.Cos(45 * Mathf.Deg2Rad) * -1;
            double negativeAngleSin315 = System.Math.Sin(-45 * Mathf.Deg2Rad) * -1;
            double negativeAngleCos315 = System.Math.Cos(-45 * Mathf.Deg2Rad) * -1;

            //------------------------------
            // Vertices
            //------------------------------
            // We add the forward vector offset to move the arrow head to the right place
            meshVertices[0] = new Vector3(-width * 0.5f, 0f, 0f);
            meshVertices[1] = new Vector3(width * 0.5f, 0f, 0f);
            meshVertices[2] = new Vector3(-width * 0.5f, 0f, shaftLength - width * 0.5f);
            meshVertices[3] = new Vector3(width * 0.5f, 0f, shaftLength - width * 0.5f);
            meshVertices[4] = new Vector3(0, 0, shaftLength);
            // The angles for right and left are 45, -45
            meshVertices[5] = getPosition(meshVertices[4], width, negativeAngleSin45, negativeAngleCos45);
            // At -45° the x factor becomes +0.707, mirroring vertex 5 to the other side of the
            // shaft.
            meshVertices[6] = getPosition(meshVertices[4], width, negativeAngleSin315, negativeAngleCos315);
            // Calculate the head left and right
            // Multiple the length of the head
            meshVertices[7] = getPosition(meshVertices[4], headLength, negativeAngleSin45, negativeAngleCos45);
            meshVertices[8] = getPosition(meshVertices[4], headLength, negativeAngleSin315, negativeAngleCos315);
            // Vertices 9 and 10 start from width points 6 and 5 and step headLength back along the
            // opposite diagonal.
            meshVertices[9] = getPosition(meshVertices[6], headLength, negativeAngleSin45, negativeAngleCos45);
            meshVertices[10] = getPosition(meshVertices[5], headLength, negativeAngleSin315, negativeAngleCos315);
            //------------------------------

            

            mesh.vertices = meshVertices;
            // Normals and bounds are recomputed because the vertices moved; stale bounds can make
            // the arrow culled wrongly.
            mesh.RecalculateNormals();
            mesh.RecalculateBounds();
        }

        void initializeUvAndTriangles()
        {
            meshUv = new Vector2[]{
                new Vector2(0f, 0f),
                new Vector2(0f, 0f),
                new Vector2(0f, 0f),
                new Vector2(0f, 0f),
                new Vector2(0f, 0f),
                new Vector2(0f, 0f),
                new Vector2(0f, 0f),
                new Vector2(0f, 0f),
                new Vector2(0f, 0f),
                new Vector2(0f, 0f),
                new Vector2(0f, 0f)
            };

            // Every triangle appears twice with reversed winding, so the arrow shows from above
            // and below.
            meshTriangles = new int[]{
                1,
                0,
                2,
                2,
                0,
                1,
                1,
                2,
                3,
                3,
                2,
                1,
                4,
                7,
                9,
                9,
                7,
                4,
                6,
                4,
                9,
                9,
                4,
                6,
                8,
                5,
                10,
                10,
                5,
                8,
                4,
                5,
                8,
                8,
                5,
                4
            };
        }

        void updateMesh()
        {
            if (!meshNeedRegenerated)
                return;

            Mesh mesh = arrowGo.GetComponent<MeshFilter>().mesh;

            // If the mesh is missing, the flag stays set, so the next redraw tries again.
            if (mesh == null)
                return;

            updateMeshVertices(mesh);

            // Update mesh finished
            // after mesh needn't updated anymore
            // unless shaftLenth, width changed again to generate a different mesh
            meshNeedRegenerated = false;
        }

        Vector3 getPosition(Vector3 anotherPosition, float distance, double sinAngle, double cosAngle)
        {
            Vector3 newPosition;

            newPosition = new Vector3();
            newPosition.x = (float)(anotherPosition.x + sinAngle * distance);
            newPosition.y = anotherPosition.y;
            newPosition.z = (float)(anotherPosition.z + cosAngle * distance);
            return newPosition;
        }


        public void hideDisplay()
        {
            // Does not clear shown. The arrow stays hidden until a later Set or SetWdith marks a
            // redraw and updateDisplay runs.
            if (arrowGo.activeInHierarchy)
                arrowGo.SetActive(false);
        }

        public void updateDisplay()
        {
            // First should we display this arrow?
            if (!shown)
            {
                if (arrowGo.activeInHierarchy)
                    arrowGo.SetActive(false);

                return;
            }

            // Update position and rotation if changed
            if (redraw == true)
            {
                // Kept inactive while the transform and mesh are rewritten, then reactivated in
                // one step.
                arrowGo.SetActive(false);

                updateArrowGoPositionAndRotation();

                // Regenerate mesh if progerties changed
                updateMesh();

                arrowGo.SetActive(true);

                redraw = false;
            }
        }

        public void SetWdith(float width)
        {
            // Only a changed width forces a new mesh; a redraw is requested either way.
            if (this.width != width)
                meshNeedRegenerated = true;
            this.width = width;
            redraw = true;
        }

        public void Set(Vector3 tailPosition, Vector3 headPosition, float headLength)
        {
            // update head positon and tail postion
            // show the line from head position to positon
            head = headPosition;
            tail = tailPosition;

            // update angle
            angle = System.Math.Atan2(head.x - tail.x, head.z - tail.z);

            // update shaftLenth
            // Pythagorean Theorem
            float shaftLength = (float)System.Math.Sqrt(tailPosition.squaredDistanceToInXandZ(headPosition));

            // Should we regenerate triangle?
            if (this.headLength != headLength || this.shaftLength != shaftLength)
                meshNeedRegenerated = true;

            this.headLength = headLength;
            this.shaftLength = shaftLength;

            // Update if mesh or position, rotation changed
            // Mesh need regenerated if shaftLenth, width changed
            // We need update transform.position if head positon changed
            // We need update transform.localRotation if direction changed
            redraw = true;
        }

        public void Set(Vector3 tailPosition, double angle, float shaftLength, float headLength)
        {
            tail = tailPosition;

            // Unlike the other overload, angle is stored as passed and head is left unchanged.
            if (this.headLength != headLength || this.shaftLength != shaftLength)
                meshNeedRegenerated = true;

            this.shaftLength = shaftLength;
            this.headLength = headLength;
            this.angle = angle;

            // Update if mesh or position, rotation changed
            // Mesh need regenerated if shaftLenth, width changed
            // We need update transform.position if head positon changed
            // We need update transform.localRotation if direction changed
            redraw = true;
        }
    }
}
