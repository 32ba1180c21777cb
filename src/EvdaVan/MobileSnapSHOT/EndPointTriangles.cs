using UnityEngine;
using System;

namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// Builds one end-point marker as a runtime mesh: nine border vertices forming three quad
    /// strips, plus three fill vertices when filled. The fill colour comes from a point-filtered
    /// texture addressed by UV.
    /// </summary>
    [Serializable]
    public class EndPointTriangles
    {
        // Static Readonly Variables
        static readonly Color32[] legOneColors = { new Color32(0,0,255,255), 
                                                    new Color32(255,255,255,255), 
                                                    new Color32(0,0,255,255), 
                                                    new Color32(224,224,255,255), 
                                                    new Color32(192,0,192,255), 
                                                    new Color32(255,128,255,255),
                                                    new Color32(0,00,0,255), 
                                                    new Color32(0,00,0,255)};

        /// <summary>
        /// Same row layout as legOneColors, so index i holds the same role in every leg table.
        /// </summary>
        static readonly Color32[] legTwoColors = { new Color32(255,00,  0, 255), 
                                                    new Color32(0,255,  0, 255), 
                                                    new Color32(255,  00,  0, 255), 
                                                    new Color32(255,224,224,255), 
                                                    new Color32(192,  00,192,255), 
                                                    new Color32(255,128,255,255),
                                                    new Color32(0,00,0,255), 
                                                    new Color32(0,00,0,255)};

        static readonly Color32[] legThreeColors = { new Color32(0,0,0,255), 
                                                    new Color32(255,255,0,255), 
                                                    new Color32(0,  0,  0, 255), 
                                                    new Color32(240,240,240, 255), 
                                                    new Color32(192,  0, 192, 255), 
                                                    new Color32(255,128,255,255),
                                                    new Color32(0,00,0,255), 
                                                    new Color32(0,00,0,255)};

        /// <summary>
        /// Leg numbers other than 1 to 3 fall back to all-black rows, so every status and border
        /// stays visible without a lookup failure.
        /// </summary>
        static readonly Color32[] legInvalidColors = { new Color32(0,0,0,255), 
                                                    new Color32(0,0,0,255), 
                                                    new Color32(0,  0,  0, 255), 
                                                    new Color32(0,0,0, 255), 
                                                    new Color32(0,  0,  0, 255), 
                                                    new Color32(0,0,0,255),
                                                    new Color32(0,00,0,255), 
                                                    new Color32(0,00,0,255)};

        /// <summary>
        /// 1/sin45 = sqrt(2), about 1.414. Offsetting the tip by ct*sqrt(2) keeps a border of
        /// half-width ct along both 45-degree sides.
        /// </summary>
        static readonly float receptcalSin45 = (float) (1 / Math.Sin(Math.PI / 4));

        /// <summary>
        /// tan(67.5) is about 2.414, the bisector slope at a base corner whose angles are 45 and 90
        /// degrees. It moves the base vertices so the border width stays uniform there.
        /// </summary>
        static readonly float tan67point5 = (float) Math.Tan(Math.PI / 180 * 67.5f);
        static readonly float tan45 = (float) Math.Tan(Math.PI / 4);
        static readonly float sin45 = (float) Math.Sin(Math.PI / 4);
        static readonly float cos45 = (float) Math.Cos(Math.PI / 4);

        public enum StatusChoices { On, Off, ReflyOn, ReflyOff, NA };

        // Local Variables
        GameObject		triangleGo = null;					// Pointer to the triangle
        bool		    shown      = false;				    // Show (Triangle GameObject), either camera passes the FlyThroughPoint or the green fiducial is hit
        bool            filled     = true;                  // Is this an deselected or filled triangle
        bool            selected   = true;                  // Has this triangle been select (the gui triangle i s active
        Vector3	      	position   = Vector3.zero;          // Position of the triangle in world coordinates

        GameObject      triangles;
        float           direction;					        // Primary and secondary current direction. 

        float           triangleBaseLength;			        // Length of the triangle base
        float           triangleHeight;				        // Height of the triangle

        float           borderWidth;				        // Border width of the triangle

        Vector3[]       meshVertices;				        // Mesh Array
        Vector2[]       meshUv;						        // Mesh Uv Array
        int[]           meshTriangles;				        // Mesh triangle connection array: defines the triangle points

        // Debug stuff
        GameObject[]    debugVertices;

        // Status variables (legacy)
        StatusChoices status;                               // Used to assign colors

        #region Properties
        public bool Shown {
            get { return shown; }
        }

        public bool Filled {
            get { return filled; }
        }

        public bool Selected {
            get { return selected; }
        }

        public Vector3 Position {
            get { return position; }
        }

        public float Direction {
            get { return direction; }
        }

        public StatusChoices Status {
            get { return status; }
        }
        #endregion
        #region Debug Functions

        void DebugVertices() {
            debugVertices = new GameObject[meshVertices.Length];

            for(int i=0; i<debugVertices.Length; i++) {
                debugVertices[i] = GameObject.CreatePrimitive(PrimitiveType.Cube);
                debugVertices[i].name = triangleGo.name + "'s Vertices # " + i;
                debugVertices[i].transform.position = meshVertices[i];
                debugVertices[i].transform.localScale = new Vector3(borderWidth/10.0f, borderWidth/10.0f, borderWidth/10.0f);
                debugVertices[i].transform.parent = triangleGo.transform;
            }

        }
        #endregion
        #region Initialization Function
        /// <summary>
        /// Function that creates a selected triangle
        /// </summary>
        /// <param name="borderColor">Color of the triangle's border</param>
        /// <param name="fillColorOn">Fill color for a selected triange</param>
        /// <param name="fillColorOff">Fill color for an unselected triange</param>
        void setTriangleColors(Color32 borderColor, Color32 fillColorOn, Color32 fillColorOff, Color32 fillColorReflyOn, Color32 fillColorReflyOff) {
            // Create a 2x4 texture ARGB32 (kind of slow, but ok here)
            Color32[] colors = {
                // Center fill starts here
                borderColor, borderColor,
                fillColorOn, fillColorOff,
                fillColorReflyOn, fillColorReflyOff,
                Color.black, Color.black,
            };

            // This 2x4 variant puts eight colours in two columns, so its V steps are 0.25. The UVs
            // set in setStatus assume the 1x8 layout from setTriangleColors(int).
            const int Width  = 2;
            const int Height = 4;

            Texture2D texture = new Texture2D(Width, Height, TextureFormat.ARGB32, false, false);
            texture.filterMode = FilterMode.Point;
            texture.SetPixels32(colors);
            texture.Apply();
            triangleGo.GetComponent<Renderer>().material.shader      = Shader.Find("Unlit/Texture");
            triangleGo.GetComponent<Renderer>().material.mainTexture = texture;
        }

        void setTriangleColors(int leg) {
            Texture2D texture;
            Color32[] colors = null;

            switch(leg) {
                case 1:
                    colors = legOneColors;
                    break;
                case 2:
                    colors = legTwoColors;
                    break;
                case 3:
                    colors = legThreeColors;
                    break;
                default:
                    colors = legInvalidColors;
                    break;
            }

            // 1x8 texture: row r covers V in [r/8, (r+1)/8). Point filtering plus V on a row's
            // lower edge, such as 0.25 for row 2, samples exactly that row's colour.
            const int Width  = 1;
            const int Height = 8;

            texture = new Texture2D(Width, Height, TextureFormat.ARGB32, false, false);
            texture.filterMode = FilterMode.Point;
            texture.SetPixels32(colors);
            texture.Apply();
            triangleGo.GetComponent<Renderer>().material.shader      = Shader.Find("Unlit/Texture");
            triangleGo.GetComponent<Renderer>().material.mainTexture = texture;
        }

        /// <summary>
        /// Set the status and the selection of a filled triangle
        /// </summary>
        /// <param name="status">New status, selects the fill color</param>
        /// <param name="selected">true -> selected border color</param>
        public void setStatus(StatusChoices status, bool selected) {
            // Selection triangles have no fill vertices 9 to 11, so writing meshUv[9..11] would
            // overflow. Their status is forced to NA instead.
            if(!filled) {
                this.status = StatusChoices.NA;
                return;
            }

            this.selected = selected;
            this.status = status;

            Mesh mesh = triangleGo.GetComponent<MeshFilter>().mesh;
            mesh.vertices  = meshVertices;
            mesh.triangles = meshTriangles;
            // Reads the mesh's current UV array back so that only the border and fill entries are
            // rewritten below.
            meshUv = mesh.uv;

            // Border triangles
            float borderV = selected ? 0.125f : 0.0f;
            // Vertices 0 to 8 are the border strips. V 0.125 selects row 1 (selected border
            // colour) and V 0 selects row 0.
            for(int i = 0; i < 9; i++) {
                meshUv[i] = new Vector2(0, borderV);
            }

            // Center fill
            float fillU = 0.0f;
            // V = row/8: On is row 2, Off row 3, ReflyOn row 4, ReflyOff row 5. NA falls to row 0,
            // the border colour.
            float fillV;
            switch(status) {
                case StatusChoices.On:
                    fillV = 0.25f;
                    break;
                case StatusChoices.Off:
                    fillV = 0.375f;
                    break;
                case StatusChoices.ReflyOn:
                    fillV = 0.5f;
                    break;
                case StatusChoices.ReflyOff:
                    fillV = 0.625f;
                    break;
                default:
                    fillV = 0.0f;
                    break;
            }

            for(int i = 9; i < 12; i++) {
                meshUv[i] = new Vector2(fillU, fillV);
            }

            mesh.uv = meshUv;
        }

        /// <summary>
        /// Function that creates the triangle
        /// </summary>
        /// <param name="name">Triangle id</param>
        /// <param name="leg">Leg number, selects the colors</param>
        /// <param name="isSelection">true -> unfilled selection triangle, false -> filled triangle</param>
        public void initializeTriangles(string name, int leg, bool isSelection) {
            // isSelection means an outline only: 9 vertices and no fill. Filled triangles get 12
            // vertices, and updateTriangle and setStatus branch on this flag.
            filled = !isSelection;

            // Initialize Triangle Object
            triangleGo          = new GameObject();
            triangleGo.name     = name;
            triangleGo.transform.position = Vector3.zero;	// Local position after the parent is assigned
            triangleGo.AddComponent<MeshFilter>();
            triangleGo.AddComponent<MeshRenderer>();

            // Turn-Off Shadows, etc...
            MeshRenderer MR = triangleGo.GetComponent<MeshRenderer>();
            MR.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            MR.receiveShadows = false;
            MR.useLightProbes = false;
            MR.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;

            // Select the triangle material & initialize mesh arrays

            if(filled) {
                setTriangleColors(leg);

                // Twelve vertices: 0 to 8 for the border and 9 to 11 for the fill, which
                // updateTriangle copies from vertices 3 to 5.
                meshVertices = new Vector3[12];		// Coordinates x,y,z
                meshUv = new Vector2[] {				// Texture coordinates u, v
		            new Vector2 (0, 0),					// First set is used for Border triangle
		            new Vector2 (0, 0),
		            new Vector2 (0, 0),
		            new Vector2 (0, 0),
		            new Vector2 (0, 0),
		            new Vector2 (0, 0),		
                    new Vector2 (0, 0),		
                    new Vector2 (0, 0),		
                    new Vector2 (0, 0),		

                    new Vector2 (0, 0.375f),		// Point 9 8th line (blue is 0.125)
		            new Vector2 (0, 0.375f),
                    new Vector2 (0, 0.375f),
		
	            }; 

                // The Triangles: u-line, v-column with counter clock
                meshTriangles = new int[] {	
                    0, 1, 6,    6, 1, 0,
                    6, 1, 7,    7, 1, 6,
                    7, 5, 4,    4, 5, 7,
                    7, 8, 5,    5, 8, 7,
                    8, 6, 3,    3, 6, 8,
                    6, 8, 2,    2, 8, 6,
                    9, 10, 11, 11, 10,  9
                }; 
            }
            else {
                Color32 color;

                switch(leg) {
                    case 1:
                        color = new Color32(0, 0, 255, 255);
                        break;
                    case 2:
                        color = new Color32(255, 0, 0, 255);
                        break;
                    case 3:
                        color = new Color32(0, 0, 0, 255);
                        break;
                    default:
                        color = new Color32(0, 0, 0, 255);
                        break;
                }

                // The outline triangle takes one flat colour per leg through setColor and gets no
                // texture from setTriangleColors.
                triangleGo.setColor(color);


                meshVertices = new Vector3[9];		// Coordinates x,y,z
                meshUv = new Vector2[] {				// Texture coordinates u, v
		            new Vector2 (0, 0),					// First set is used for Border triangle
		            new Vector2 (0, 0),
		            new Vector2 (0, 0),
		            new Vector2 (0, 0),
		            new Vector2 (0, 0),
		            new Vector2 (0, 0),		
                    new Vector2 (0, 0),		
                    new Vector2 (0, 0),		
                    new Vector2 (0, 0),		
	            }; 

                // The Triangles: u-line, v-column with counter clock
                meshTriangles = new int[] {	
                    0, 1, 6,    6, 1, 0,
                    6, 1, 7,    7, 1, 6,
                    7, 5, 4,    4, 5, 7,
                    7, 8, 5,    5, 8, 7,
                    8, 6, 3,    3, 6, 8,
                    6, 8, 2,    2, 8, 6
                }; 
            }           

            // Initial the mesh
            Mesh mesh = triangleGo.GetComponent<MeshFilter>().mesh;
            // Vertices are assigned before triangles because Unity rejects indices that point past
            // the current vertex count.
            mesh.vertices  = meshVertices;
            mesh.triangles = meshTriangles;
            mesh.uv        = meshUv;

            // Disable for initial setup
            triangleGo.SetActive(false);
        }
        #endregion
        #region Triangle Action Functions
        /// <summary>
        /// Set the parent
        /// </summary>
        /// <param name="parent">Parent GameObject</param>
        public void setParent(Transform parent) {
            triangleGo.transform.parent = parent;
        }
        /// <summary>
        /// Rotate the triangle to the given direction
        /// </summary>
        /// <param name="direction">New direction in degree [0, 360)</param>
        public void rotateTriangle(float direction) {
            this.direction = direction;
            // Resets the rotation first so the yaw is absolute, not added on top of the previous
            // direction.
            triangleGo.transform.rotation = Quaternion.identity;
            triangleGo.transform.Rotate(new Vector3(0.0f, direction, 0.0f));
        }
        /// <summary>
        /// Move the tip of the triangle to the given (Unity World) position
        /// </summary>
        /// <param name="tipPosition">New tip position in unity world coordinates</param>
        public void moveTriangle(Vector3 tipPosition) {
            position = tipPosition;
            triangleGo.transform.position = position;
        }
        /// <summary>
        /// Resize the triangle
        /// </summary>
        /// <param name="triangleHeight">New height of the triangle</param>
        /// <param name="borderWidth">New border widht of the triangle</param>
        public void resizeTriangle (float triangleHeight, float borderWidth) {
            updateTriangle(position, triangleHeight, direction, borderWidth);
        }
        /// <summary>
        /// Function that updates the triangle
        /// </summary>
        /// <param name="tipPosition">Tip position in unity world coordinates</param>
        /// <param name="height">Height [m]</param>
        /// <param name="direction">Direction in degree [0, 360)</param>
        /// <param name="borderWidth"></param>
        public void updateTriangle(Vector3 tipPosition, float height, float direction, float borderWidth) {

            // The bare triangle is created in the z-x plane with x == 0 along the z axis that starts at (0,0,0) and then rotated along y
            Vector3[] nTriSqBa  = new Vector3[3];		 // North aligned triangle points of the base triangle [tip, sq 1/3 middle, sq2/3 middle] looking north
            Vector3[] nTriSqRi  = new Vector3[3];		 // North aligned triangle points of the right triangle [tip, sq 1/3 middle, sq2/3 middle] looking north
            Vector3[] nTriSqLe  = new Vector3[3];		 // North aligned triangle points of the left triangle [tip, sq 1/3 middle, sq2/3 middle] looking north
            Vector3[] nTriSqMe  = new Vector3[6];		 // North aligned triangle points of the middle triangle [vertex, sqrt(2)/2*2*weightfactor]

            // Support Variables
            float ct       = borderWidth     * 0.5f;			             // Optimization
            float ctTan675 = ct * tan67point5;		                     // Optimization

            // Triangle Tip is in Unity World Zero and parent of the triangle will be set on the tip position. 
            triangleHeight = height;
            // Base corners lie at (+-height, -height), so the base is 2*height. Example: height 10
            // gives corners (10,-10) and (-10,-10).
            triangleBaseLength = height * 2.0f;
            this.direction = direction;
            this.borderWidth = borderWidth;
            position = tipPosition;

            // The bare triangle is created in the z-x plane with x == 0 along the z axis that starts at (0,0,0) and then rotated along y
            nTriSqBa[0] = Vector3.zero;
            // Corners 1 and 2 are at 45 degrees from the tip in the local x-z plane, which makes a
            // right angle at the tip.
            nTriSqBa[1].x = nTriSqBa[0].x + height;
            nTriSqBa[1].z = nTriSqBa[0].z - height;
            nTriSqBa[2].x = nTriSqBa[0].x - height;
            nTriSqBa[2].z = nTriSqBa[0].z - height;

            // Create the border triangles
            nTriSqRi[0].x = nTriSqBa[0].x;
            nTriSqLe[0].x = nTriSqBa[0].x;
            // Example: borderWidth 2 gives ct 1, so the tip offsets are about +-1.414 and the base
            // offsets about 2.414 in x and 1 in z.
            nTriSqRi[0].z = nTriSqBa[0].z + receptcalSin45 * ct;
            nTriSqLe[0].z = nTriSqBa[0].z - receptcalSin45 * ct;
            nTriSqRi[1].x = nTriSqBa[1].x + ctTan675;
            nTriSqRi[1].z = nTriSqBa[1].z - ct;
            nTriSqLe[1].x = nTriSqBa[1].x - ctTan675;
            nTriSqLe[1].z = nTriSqBa[1].z + ct;
            nTriSqRi[2].x = nTriSqBa[2].x - ctTan675;
            nTriSqRi[2].z = nTriSqBa[2].z - ct;
            nTriSqLe[2].x = nTriSqBa[2].x + ctTan675;
            nTriSqLe[2].z = nTriSqBa[2].z + ct;

            // Turnoff all status
            status = StatusChoices.NA;

            // Now let's take care of the middle triangle
            nTriSqMe[0].z = (nTriSqLe[0].z + nTriSqRi[0].z) * 0.5f;
            float tankTr = borderWidth * sin45;
            nTriSqMe[0].x = nTriSqLe[0].x - tankTr;

            nTriSqMe[1].x = nTriSqLe[1].x + borderWidth; 
            nTriSqMe[1].z = nTriSqLe[1].z - borderWidth;

            nTriSqMe[2].x = nTriSqLe[2].x - borderWidth;
            nTriSqMe[2].z = nTriSqLe[2].z - borderWidth;

            // Mesh Vertices are in the index, going clockwise from bottom (left, middle, right)        
            meshVertices[0] = nTriSqRi[0];
            meshVertices[1] = nTriSqRi[1];
            meshVertices[2] = nTriSqRi[2];

            meshVertices[3] = nTriSqLe[0];
            meshVertices[4] = nTriSqLe[1];
            meshVertices[5] = nTriSqLe[2];

            meshVertices[6] = nTriSqMe[0];
            meshVertices[7] = nTriSqMe[1];
            meshVertices[8] = nTriSqMe[2];

            if(filled) {
                // The fill reuses the inner border corners 3 to 5, so the fill and the border
                // share their edges exactly.
                meshVertices[9] = meshVertices[3];
                meshVertices[10] = meshVertices[4];
                meshVertices[11] = meshVertices[5];
            }

            // Update the  mesh
            Mesh mesh = triangleGo.GetComponent<MeshFilter>().mesh;
            mesh.vertices = meshVertices;
            // Only vertices change here. Normals and bounds are recalculated so that lighting and
            // culling follow the new size.
            mesh.RecalculateNormals();
            mesh.RecalculateBounds();

            // Disable for initial setup
            triangleGo.SetActive(false);

            triangleGo.transform.position = position;
            triangleGo.transform.rotation = Quaternion.identity;
            triangleGo.transform.Rotate(new Vector3(0.0f, direction, 0.0f));

        }

        public void adjustTriangleBasedZoom() {
        }
        #endregion
    }
}
