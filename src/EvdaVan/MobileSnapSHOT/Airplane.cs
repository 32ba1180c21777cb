/*
 * Builds a flat airplane marker mesh and keeps it at a fixed size in millimetres on screen.
 * initAirplaneGo creates the GameObject and caches two textures. It also parses the outline text
 * into vertices with per-edge normals and sets up a fill mesh and a border mesh. Each frame a
 * caller sets the position, heading and colour fields, then calls updateDisplay with the active
 * camera. updateDisplay converts the millimetre sizes into world units, rescales the outline
 * through updateVertices, merges both meshes through updateMeshCombine, and applies rotation and
 * position. initAirplaneGo must run before updateDisplay or show, because both use airplaneGo and
 * the meshes.
 */
using System;
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
[Serializable]
public class Airplane
{
    #region private variables

    #region Gameobject related

    /// <summary>
    /// Outline source read by initMeshVerticesAndUv: comma-separated integers, taken in pairs as an
    /// x value then a z value.
    /// </summary>
    private string vertices_text;
    public enum AirplaneTypes { twin_engine };
    private AirplaneTypes airplaneType;
    public GameObject airplaneGo; // the Airplane GameObject
    #endregion


    #region Colors
    public Color32 fillColor;
    /// <summary>
    /// _fillColor, _triggerColor and _useTriggerTexture hold the values last applied to the
    /// renderer; updateDisplay compares the public fields against them so textures are regenerated
    /// or swapped only on change.
    /// </summary>
    private Color32 _fillColor;
    public Color32 triggerColor;
    private Color32 _triggerColor;
    private Color32 borderColor;
    /// <summary>
    /// Cached main textures for the two colour modes, so switching modes only reassigns
    /// material.mainTexture instead of rebuilding a texture.
    /// </summary>
    private Texture2D regularTexture;
    private Texture2D triggerTexture;

    public bool useTriggerTexture;
    private bool _useTriggerTexture;

    #endregion
    #region Airplane Position and Direction
    public Vector3 position;
    /// <summary>
    /// Heading is in degrees about the vertical axis; _heading is the last applied value and starts
    /// as NaN, so the first updateDisplay always sets the rotation, since NaN compares unequal to
    /// every float.
    /// </summary>
    public float heading;
    public float _heading;
    #endregion
   

    #region Airplane Size Related

    private Camera currentCamera;  // the current active camera.

    /// <summary>
    /// Index of the first outline vertex with the largest x; it starts at 0 and only moves when a
    /// strictly larger x is parsed.
    /// </summary>
    int max_x_index;
    /// <summary>
    /// Target on-screen length in millimetres. airplaneSize is that length in world units and
    /// originalAirplaneSize is the outline's largest x, and their ratio scales the outline. With
    /// the built-in data the largest x is 200, so an airplaneSize of 2 gives a scale of 0.01.
    /// </summary>
    public float airplaneSizeInMm;
    private float originalAirplaneSize;
    private float airplaneSize;

    /// <summary>
    /// Border thickness in millimetres; borderWidth is the full thickness in world units, and
    /// updateVertices puts half of it on each side of the outline.
    /// </summary>
    public float borderWidthInMm;
    private float borderWidth;
    #endregion Airplane Size Related

    #region Mesh Parts

    #region Combine 2 Meshes together

    /// <summary>
    /// Two slots, fill first and border second, merged into the GameObject's mesh by
    /// updateMeshCombine.
    /// </summary>
    CombineInstance[] meshCombine;

    #endregion
    #region FillMesh
    Mesh fillMesh;

    #endregion FillMesh

    #region BorderMesh
    
    Mesh borderMesh;
    #endregion BorderMesh

    #endregion Mesh Parts



    // airplane vertices location
    Vector3[] airplaneVertices;
    /// <summary>
    /// For each vertex k, the unit normal in the x-z plane of the edge from k to k+1 (the last
    /// vertex uses the edge back to vertex 0), and that normal's angle in radians.
    /// </summary>
    Vector3[] airplaneVerticeOffsets;
    float[] airplaneVerticeAngels;

    /// <summary>
    /// Buffers reused by every rebuild: the scaled outline points, and four border points per
    /// outline vertex.
    /// </summary>
    Vector3[] fillMeshVertices;
    Vector3[] borderMeshVertices;

    #region DebugGameobjects

    private bool showDebugGos = false;

 
 
    GameObject viewCenterGo;
    GameObject noseGo;
    GameObject tailGo;
    GameObject cameraGo;
    GameObject sizeGo;
    GameObject borderGo;
    #endregion DebugGameobjects
    #endregion private variables

    #region Data
    /// <summary>
    /// Twin-engine outline as x,z pairs; the fill triangle indices in
    /// init_TwinEngine_FillMeshTriangle refer to positions in this list, so the two must change
    /// together.
    /// </summary>
    string twin_engin_vertices_text = "0,0,4,4,11,10,11,-1,11,10,22,16,35,20,59,20,70,20,70,14,54,14,51,20,54,14,54,0,41,0,41,8,44,14,50,20,59,20,60,20,60,70,60,50,44,50,36,54,31,59,34,35,33,32,32,31,30,31,29,34,30,60,34,88,33,91,31,92,30,92,29,90,29,87,30,60,35,66,45,70,60,70,60,87,61,93,66,98,72,100,84,100,94,96,99,90,100,88,100,20,70,20,90,20,90,88,99,90,90,88,90,48,100,48,91,48,90,48,90,20,99,20,168,10,170,42,173,53,178,58,182,59,189,59,195,56,198,52,200,47,200,9,190,0,190,49,196,55,190,50,190,1,190,0,197,0,161,4,130,0,161,-4,197,0,190,0,190,-1,190,-50,196,-55,190,-49,190,0,200,-9,200,-47,198,-52,195,-56,189,-59,182,-59,178,-58,173,-53,170,-42,168,-10,99,-20,90,-20,90,-48,91,-48,100,-48,90,-48,90,-88,99,-90,90,-88,90,-20,70,-20,100,-20,100,-88,99,-90,94,-96,84,-100,72,-100,66,-98,61,-93,60,-87,60,-70,45,-70,35,-66,30,-60,29,-87,29,-90,30,-92,31,-92,33,-91,34,-88,30,-60,29,-34,30,-31,32,-31,33,-32,34,-35,31,-59,36,-54,44,-50,60,-50,60,-70,60,-20,59,-20,50,-20,44,-14,41,-8,41,0,54,0,54,-14,51,-20,54,-14,70,-14,70,-20,59,-20,35,-20,22,-16,11,-10,11,-1,11,-10,4,-4,";
        #endregion Data
    #region Airplane Initialization

    /// <summary>
    /// Must be called once before other members: sets default colours, creates the GameObject with
    /// mesh components under parent, and builds the meshes for the requested type.
    /// </summary>
    public void initAirplaneGo(string name, AirplaneTypes airplaneType, Transform parent)
    {
        fillColor = Color.yellow;
        _fillColor = fillColor;
        triggerColor = new Color32(0, 192, 0, 255);
        _triggerColor = triggerColor;
        borderColor = Color.black;
        _heading = float.NaN;


        airplaneGo = new GameObject();
        airplaneGo.transform.position = Vector3.zero;
        airplaneGo.transform.parent = parent;
        airplaneGo.AddComponent<MeshFilter>();
        airplaneGo.AddComponent<MeshRenderer>();
        // setColors runs twice, trigger colours first and fill colours last, and the material's
        // main texture is read back after each call; this caches both and leaves the material on
        // the regular one, matching useTriggerTexture being false.
        airplaneGo.setColors(triggerColor, borderColor);

        triggerTexture = (Texture2D)airplaneGo.GetComponent<Renderer>().material.mainTexture;

        airplaneGo.setColors(fillColor, borderColor);

        regularTexture = (Texture2D)airplaneGo.GetComponent<Renderer>().material.mainTexture;

        useTriggerTexture = false;

        meshCombine = new CombineInstance[2];
        this.airplaneType = airplaneType;
        // Every type uses the twin-engine outline; the default branch repeats it so any enum value
        // still gets a mesh.
        switch (this.airplaneType)
        {
            case AirplaneTypes.twin_engine:

                airplaneGo.name = "airplane twin_engine: " + name;
                this.vertices_text = this.twin_engin_vertices_text;
                // Vertices must be parsed first, because the triangle step assigns to fillMesh,
                // which initMeshVerticesAndUv creates.
                initMeshVerticesAndUv();
                init_TwinEngine_FillMeshTriangle();
                
                break;
            default:

                airplaneGo.name = "airplane twin_engine: " + name;
                this.vertices_text = this.twin_engin_vertices_text;
                initMeshVerticesAndUv();
                init_TwinEngine_FillMeshTriangle();
                break;
        }

        // Starts hidden; the owner makes it visible through show.
        airplaneGo.SetActive(false);

        showDebugGos = false;
        
        #region is editor
        // The debug markers below are created only when showDebugGos is true, and outside the
        // editor it is forced off.
        if (!Application.isEditor)
        {
            showDebugGos = false;
        }
        #endregion is editor

        if (showDebugGos == true)
        {
            #region ViewCenter
            //DebugGameobjects
            viewCenterGo = GameObject.CreatePrimitive(PrimitiveType.Cube);
            viewCenterGo.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            viewCenterGo.SetActive(true);
            viewCenterGo.name = "View Center";
            viewCenterGo.setColor(Color.red);
            viewCenterGo.transform.parent = airplaneGo.transform;
            #endregion ViewCenter

            #region Nose
            noseGo = GameObject.CreatePrimitive(PrimitiveType.Cube);
            noseGo.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            noseGo.SetActive(true);
            noseGo.name = "nose";
            noseGo.setColor(Color.green);
            noseGo.transform.parent = airplaneGo.transform;
            #endregion Nose
            #region Tail
            tailGo = GameObject.CreatePrimitive(PrimitiveType.Cube);
            tailGo.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            tailGo.SetActive(true);
            tailGo.name = "tail";
            tailGo.setColor(Color.blue);
            tailGo.transform.parent = airplaneGo.transform;
            #endregion Tail
            #region Camera
            cameraGo = GameObject.CreatePrimitive(PrimitiveType.Cube);
            cameraGo.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            cameraGo.SetActive(true);
            cameraGo.name = "camera";
            cameraGo.setColor(Color.black);
            cameraGo.transform.parent = airplaneGo.transform;
            #endregion Camera
            #region Size Go
            sizeGo = GameObject.CreatePrimitive(PrimitiveType.Cube);
            sizeGo.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            sizeGo.SetActive(true);
            sizeGo.name = "size";
            sizeGo.setColor(new Color32(255, 165, 0, 255));
            sizeGo.transform.parent = airplaneGo.transform;
            // The size marker starts inactive; updateDisplay only rescales and moves it.
            sizeGo.SetActive(false);
            #endregion Size Go
            #region Border Go
            borderGo = GameObject.CreatePrimitive(PrimitiveType.Cube);
            borderGo.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            borderGo.SetActive(true);
            borderGo.name = "border offset";
            borderGo.setColor(Color.cyan);
            borderGo.transform.parent = airplaneGo.transform;
            #endregion Border Go
        }
    }
    #endregion Airplane Initialization


    #region Mesh Vertice and UV list
    
    /// <summary>
    /// Similar to create a polylineMesh
    /// </summary>
    private void initMeshVerticesAndUv()
    {
        string[] SA; //string array
        char[] charSeparators = new char[] { ',' };
        try
        {
            // RemoveEmptyEntries drops the empty piece after the trailing comma, so "0,0,4,4,"
            // yields four entries.
            SA = this.vertices_text.Split(charSeparators, StringSplitOptions.RemoveEmptyEntries);
            #region Sanity Check
            // An empty list or an odd count cannot form x,z pairs; returning here leaves the
            // vertex arrays and both meshes unset.
            if (SA.Length == 0 || (SA.Length % 2) != 0)
            {
                return;
            }

            #endregion Sanity Check
            this.airplaneVertices = new Vector3[SA.Length / 2];
            this.airplaneVerticeOffsets = new Vector3[SA.Length / 2];
            this.airplaneVerticeAngels = new float[SA.Length / 2];
            
            for (int pi = 0; pi < SA.Length; pi += 2)
            {
                #region Init Vertices
                // Each pair becomes a point on the horizontal plane, with the first value as x,
                // the second as z and y fixed at 0, so "4,4" becomes (4,0,4). A non-integer entry
                // throws and is caught at the end.
                int x = int.Parse(SA[pi]);
                int z = int.Parse(SA[pi + 1]);
                int y = 0;

                Vector3 tempVertex = new Vector3(x,y,z);
                

                int index = pi / 2;
                this.airplaneVertices[index] = tempVertex;

                if (this.airplaneVertices[index].x > this.airplaneVertices[max_x_index].x)
                {
                    max_x_index = index;
                }
                #endregion
            }

            #region InitNormalVector
            // Each normal is the edge direction angle plus 90 degrees. For example, from (0,0,0)
            // to (4,0,4) Atan2 gives π/4, plus π/2 is 3π/4, so the offset is about (-0.707, 0,
            // 0.707).
            for (int index = 0; index < this.airplaneVerticeAngels.Length; index++)
            {

                if (index < this.airplaneVertices.Length - 1)
                {
                    float angle = Mathf.Atan2(this.airplaneVertices[index + 1].z - this.airplaneVertices[index].z,
                        this.airplaneVertices[index + 1].x - this.airplaneVertices[index].x) + Mathf.PI / 2.0f;
                    this.airplaneVerticeOffsets[index].x = Mathf.Cos(angle);
                    this.airplaneVerticeOffsets[index].z = Mathf.Sin(angle);
                    this.airplaneVerticeOffsets[index].y = 0;
                    this.airplaneVerticeAngels[index] = angle;
                }
                else
                {
                    // The last vertex closes the outline by taking the edge back to vertex 0.
                    float angle = Mathf.Atan2(this.airplaneVertices[0].z - this.airplaneVertices[index].z,
                        this.airplaneVertices[0].x - this.airplaneVertices[index].x) + Mathf.PI / 2.0f;
                    this.airplaneVerticeOffsets[index].x = Mathf.Cos(angle);
                    this.airplaneVerticeOffsets[index].z = Mathf.Sin(angle);
                    this.airplaneVerticeOffsets[index].y = 0;
                    this.airplaneVerticeAngels[index] = angle;

                }
            }
            #endregion InitNormalVector

            //Sanity check for AirplaneVertices.

            if (!airplaneVertices[0].equalToThisVector3(Vector3.zero))
            {
                // Only logs the problem; building continues with whatever the first vertex is.
                Debug.LogError("The airplane gameobject does not have its first vertice to be zero.");
            }

            //-------------Finalize the airplane vertices --------------------

            #region 2. OriginalAirplaneSize
            //the vertex with the largest x defines the original airplane size.
            originalAirplaneSize = airplaneVertices[max_x_index].x;

            #endregion 2. OriginalAirplaneSize

            #region 3. initialize fill mesh and filter
            //Fill Mesh & Vertices
            int size = airplaneVertices.Length;
            // Fill vertices start as an unscaled copy of the outline. Every uv is the same point,
            // so the whole fill samples one texture position, separate from the border's (0.9,
            // 0.9).
            Vector3[] vertices = new Vector3[size];
            Vector2[] uv = new Vector2[vertices.Length];            
            for (int i = 0; i < size; i++)
            {
                vertices[i] = airplaneVertices[i];
                uv[i] = new Vector2(0.2f, 0.2f);
            }
            fillMeshVertices = vertices;
            Mesh fillMesh = new Mesh();
            fillMesh.vertices = vertices;
            fillMesh.uv = uv;
            
            this.fillMesh = fillMesh;
           
            #endregion 3. initializae fill mesh and filter

            #region 4. initialize border mesh and filter
            //Border Mesh
            vertices = new Vector3[size * 4];
            // Four border vertices per outline vertex, all left at zero until updateVertices
            // places them.
            uv = new Vector2[vertices.Length];            
            for (int i = 0; i < uv.Length; i++)
            {
                uv[i] = new Vector2(0.9f, 0.9f);
            }

                    //Mesh Triangles when borderWidth is zero.             
            int[] triangles = new int[size*12];
            // Each group of four vertices i..i+3 gets two triangles, (i, i+1, i+3) and (i, i+3,
            // i+2). Each is also listed in reverse order so the quad shows from both sides, which
            // gives 12 indices per outline vertex and matches size*12.
            int j = 0;
            for (int i = 0; i < vertices.Length - 3; i += 4)
            {
                triangles[j] = i;
                triangles[j + 1] = i + 1;
                triangles[j + 2] = i + 3;
                triangles[j + 3] = i + 3;
                triangles[j + 4] = i + 1;
                triangles[j + 5] = i;

                triangles[j + 6] = i;
                triangles[j + 7] = i + 3;
                triangles[j + 8] = i + 2;
                triangles[j + 9] = i + 2;
                triangles[j + 10] = i + 3;
                triangles[j + 11] = i;
                j += 12;
            }
            // Kept so updateVertices can overwrite the positions in place and reassign them to the
            // mesh.
            borderMeshVertices = vertices;
            Mesh borderMesh = new Mesh();
            borderMesh.vertices = vertices;
            borderMesh.triangles = triangles;
            borderMesh.uv = uv;
            this.borderMesh = borderMesh;

            #endregion 4. initialize border mesh and filter



        }
        catch (Exception e)
        {
            // Any parse or mesh error is logged and swallowed, leaving the fields that come after
            // the failing step unset.
            Debug.LogError(e);
            return;
        }
    }


    /// <summary>
    /// Initioalize fillMesh Triangles. (only include the fill mesh, not the border mesh)
    /// </summary>
    private void init_TwinEngine_FillMeshTriangle()
    {

        try
        {
  
        // Indices into the parsed outline vertices; each triangle is followed by its reverse
        // winding, so the fill renders from above and below.
        int[] triangles = new int[]
        {
            0, 3, 1,
            1, 3, 0,
            1, 3, 2,
            2, 3, 1,
            156, 155, 157,
            157, 155, 156,
            157, 155, 0,
            0, 155, 157,
            4, 3, 14,
            14, 3, 4,
            5, 4, 14,
            14, 4, 5,
            6, 5, 14,
            14, 5, 6,
            15, 6, 14,
            14, 6, 15,
            16, 6, 15,
            15, 6, 16,
            17, 6, 16,
            16, 6, 17,
            144, 155, 154,
            154, 155, 144,
            144, 154, 153,
            153, 154, 144,
            144, 153, 152,
            152, 153, 144,
            143, 144, 152,
            152, 144, 143,
            152, 142, 143,
            143, 142, 152,
            141, 142, 152,
            152, 142, 141,
            30, 24, 38,
            38, 24, 30,
            38, 24, 23,
            23, 24, 38,
            23, 22, 39,
            39, 22, 23,
            39, 38, 23,
            23, 38, 39,
            39, 22, 21,
            21, 22, 39,
            21, 20, 39,
            39, 20, 21,
            31, 32, 30,
            30, 32, 31,
            32, 33, 30,
            30, 33, 32,
            33, 34, 30,
            30, 34, 33,
            34, 35, 30,
            30, 35, 34,
            35, 36, 30,
            30, 36, 35,
            29, 28, 30,
            30, 28, 29,
            28, 27, 30,
            30, 27, 28,
            27, 26, 30,
            30, 26, 27,
            26, 25, 30,
            30, 25, 26,
            25, 24, 30,
            30, 24, 25,
            41, 19, 51,
            51, 19, 41,
            41, 51, 52,
            52, 51, 41,
            42, 41, 52,
            52, 41, 42,
            43, 42, 52,
            52, 42, 43,
            44, 43, 52,
            52, 43, 44,
            45, 44, 52,
            52, 44, 45,
            46, 45, 52,
            52, 45, 46,
            47, 46, 52,
            52, 46, 47,
            53, 52, 48,
            48, 52, 53,
            52, 55, 56,
            56, 55, 52,
            56, 48, 52,
            52, 48, 56,
            56, 55, 51,
            51, 55, 56,
            51, 49, 56,
            56, 49, 51,
            8, 9, 79,
            79, 9, 8,
            9, 10, 79,
            79, 10, 9,
            12, 13, 79,
            79, 13, 12,
            61, 60, 79,
            79, 60, 61,
            60, 59, 79,
            79, 59, 60,
            51, 50, 79,
            79, 50, 51,
            78, 61, 79,
            79, 61, 78,
            78, 75, 61,
            61, 75, 78,
            73, 67, 74,
            74, 67, 73,
            67, 66, 74,
            74, 66, 67,
            66, 65, 74,
            74, 65, 66,
            65, 64, 74,
            74, 64, 65,
            64, 63, 74,
            74, 63, 64,
            63, 62, 74,
            74, 62, 63,
            62, 61, 74,
            74, 61, 62,
            61, 75, 74,
            74, 75, 61,
            75, 70, 72,
            72, 70, 75,
            70, 69, 72,
            72, 69, 70,
            69, 68, 72,
            72, 68, 69,
            68, 73, 72,
            72, 73, 68,
            75, 76, 77,
            77, 76, 75,
            81, 82, 83,
            83, 82, 81,
            85, 90, 86,
            86, 90, 85,
            90, 89, 86,
            86, 89, 90,
            89, 88, 86,
            86, 88, 89,
            88, 83, 86,
            86, 83, 88,
            83, 97, 84,
            84, 97, 83,
            97, 96, 84,
            84, 96, 97,
            96, 95, 84,
            84, 95, 96,
            95, 94, 84,
            84, 94, 95,
            94, 93, 84,
            84, 93, 94,
            93, 92, 84,
            84, 92, 93,
            92, 91, 84,
            84, 91, 92,
            91, 85, 84,
            84, 85, 91,
            83, 80, 97,
            97, 80, 83,
            145, 146, 79,
            79, 146, 145,
            148, 149, 79,
            79, 149, 148,
            149, 150, 79,
            79, 150, 149,
            150, 98, 79,
            79, 98, 150,
            98, 97, 79,
            79, 97, 98,
            97, 80, 79,
            79, 80, 97,
            99, 100, 102,
            102, 100, 99,
            102, 109, 99,
            99, 109, 102,
            103, 104, 105,
            105, 104, 103,
            105, 102, 100,
            100, 102, 105,
            139, 117, 106,
            106, 117, 139,
            106, 99, 139,
            139, 99, 106,
            117, 116, 104,
            104, 116, 117,
            116, 115, 104,
            104, 115, 116,
            115, 114, 104,
            104, 114, 115,
            114, 113, 104,
            104, 113, 114,
            113, 112, 104,
            104, 112, 113,
            112, 111, 104,
            104, 111, 112,
            120, 119, 118,
            118, 119, 120,
            120, 138, 137,
            137, 138, 120,
            120, 137, 136,
            136, 137, 120,
            120, 136, 135,
            135, 136, 120,
            120, 135, 134,
            134, 135, 120,
            120, 134, 121,
            121, 134, 120,
            121, 134, 133,
            133, 134, 121,
            121, 133, 132,
            132, 133, 121,
            121, 132, 131,
            131, 132, 121,
            121, 131, 130,
            130, 131, 121,
            121, 130, 129,
            129, 130, 121,
            121, 122, 123,
            123, 122, 121,
            121, 123, 124,
            124, 123, 121,
            121, 124, 125,
            125, 124, 121,
            121, 125, 126,
            126, 125, 121,
            121, 126, 127,
            127, 126, 121
        };
            // Relies on fillMesh from initMeshVerticesAndUv; if that returned early, this throws
            // and the error is logged.
            fillMesh.triangles = triangles;
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            return;
        }
    }


    #endregion Mesh Vertice and UV list

    #region Update 
    /// <summary>
    /// Rescales the outline to airplaneSize and rebuilds the border strip around it. airplaneSize
    /// and borderWidth must be set first, and originalAirplaneSize must be nonzero.
    /// </summary>
    public void updateVertices()
    {
        //scale each airplane vertice and update the fill mesh and filter.
        
        float scale = airplaneSize / originalAirplaneSize;
        for (int i = 0; i < airplaneVertices.Length; i++)
        {
            // Example: a scale of 0.01 turns vertex (4,0,4) into (0.04,0,0.04).
            fillMeshVertices[i] = airplaneVertices[i]*scale;
        }
        fillMesh.vertices = fillMeshVertices;
        fillMesh.RecalculateNormals();
        fillMesh.RecalculateBounds();

        //update the border width.... 
        int j, k;
        // Half the width goes on each side, so a borderWidth of 0.2 places points 0.1 outward and
        // 0.1 inward along each edge normal.
        float borderWidth = this.borderWidth / 2.0f;
        j = 0;
        k = 0;
        // Vertex k contributes four border points: k plus and minus the normal of edge k, then k+1
        // plus and minus the same normal. This forms a quad of constant thickness along that edge.
        for (j = 0; j < borderMeshVertices.Length - 3; j += 4, k++)
        {
            borderMeshVertices[j] = fillMeshVertices[k] + airplaneVerticeOffsets[k] * borderWidth;
            borderMeshVertices[j + 1] = fillMeshVertices[k] - airplaneVerticeOffsets[k] * borderWidth;

            if (k < fillMeshVertices.Length - 1)
            {
                borderMeshVertices[j + 2] = fillMeshVertices[k + 1] + airplaneVerticeOffsets[k] * borderWidth;
                borderMeshVertices[j + 3] = fillMeshVertices[k + 1] - airplaneVerticeOffsets[k] * borderWidth;
            }
            else
            {
                // The last edge closes back to vertex 0.
                borderMeshVertices[j + 2] = fillMeshVertices[0] + airplaneVerticeOffsets[k] * borderWidth;
                borderMeshVertices[j + 3] = fillMeshVertices[0] - airplaneVerticeOffsets[k] * borderWidth;
            }
        }
        borderMesh.vertices = borderMeshVertices;
        borderMesh.RecalculateNormals();
        borderMesh.RecalculateBounds();
        
    }

    /// <summary>
    /// Merges fill and border into the MeshFilter's mesh as one submesh. useMatrices is false, so
    /// the zero transforms are not applied and vertices are copied as they are. This must follow
    /// updateVertices so the merged copy has current positions.
    /// </summary>
    private void updateMeshCombine()
    {
        meshCombine[0].mesh = fillMesh;
        meshCombine[1].mesh = borderMesh;
        meshCombine[0].transform = Matrix4x4.zero;
        meshCombine[1].transform = Matrix4x4.zero;
        airplaneGo.GetComponent<MeshFilter>().mesh.CombineMeshes(meshCombine, true, false);   
    }


    /// <summary>
    /// Applies pending colour, size, heading and position changes for the given camera; the owner
    /// calls it every frame.
    /// </summary>
    public void updateDisplay(Camera camera)
    {
        
        #region Check Colors
        // In each mode, a changed colour regenerates and re-caches that mode's texture; otherwise,
        // if the mode just switched, the cached texture is put back. Example: with unchanged
        // colours, turning useTriggerTexture on and then off swaps triggerTexture in and then
        // regularTexture back, with no regeneration.
        if (useTriggerTexture == false)
        {
            if(_fillColor.EqualsToThisColor(fillColor) == false)
            {
                airplaneGo.setColors(fillColor, borderColor);
                _fillColor = fillColor;
                regularTexture = (Texture2D)airplaneGo.GetComponent<Renderer>().material.mainTexture;
                _useTriggerTexture = useTriggerTexture;                
            }
            else if (_useTriggerTexture != useTriggerTexture)
            {
                airplaneGo.GetComponent<Renderer>().material.mainTexture = regularTexture;
                _useTriggerTexture = useTriggerTexture;
            }
        }
        else //useTriggerTexture is True.
        {
            if (_triggerColor.EqualsToThisColor(triggerColor) == false)
            {
                airplaneGo.setColors(triggerColor, borderColor);
                _triggerColor = triggerColor;
                triggerTexture = (Texture2D)airplaneGo.GetComponent<Renderer>().material.mainTexture;
                _useTriggerTexture = useTriggerTexture;

            }
            else if (_useTriggerTexture != useTriggerTexture)
            {
                airplaneGo.GetComponent<Renderer>().material.mainTexture = triggerTexture;
                _useTriggerTexture = useTriggerTexture;
            }
        }
        #endregion Check Colors
        float newSize;                                
        #region Check Size and scale
        // Orthographic: the world size depends only on the camera's conversion, so meshes are
        // rebuilt only when the converted size differs from the last one.
        if (camera.orthographic)
        {
            newSize = camera.ConvertMilliMeterToWorldUnits(airplaneSizeInMm);
            if (showDebugGos)
            {
                sizeGo.transform.localScale = new Vector3(newSize, newSize, newSize);
                sizeGo.transform.position = this.position;
            }
            if (newSize != this.airplaneSize)
            {
                this.airplaneSize = newSize;
                this.borderWidth = camera.ConvertMilliMeterToWorldUnits(borderWidthInMm); 

                updateVertices();
                updateMeshCombine();
            }
        }
        else  // perspective Camera
        {

            // Perspective: the size is measured on screen. The airplane's screen point is shifted
            // down by the target length in pixels, and a ray through it is cast onto the
            // horizontal plane through the airplane. The horizontal distance to the hit point
            // becomes the world size.
            Vector3 positionInScreen = camera.WorldToScreenPoint(this.position);


            Vector3 vertexNoseInScreen = positionInScreen;

            //Move the average airplane size in pixel to see if it detects the width changes.                
            Vector3 vertexTailInScreen = positionInScreen;


            Vector3 cameraPosition = camera.transform.position;
            cameraPosition.y = this.position.y;

            float distanceTo_airplanePosition = Vector3.Distance(this.position, camera.transform.position);

            Vector3 vertexBorderInScreen = positionInScreen;
            Vector3 borderPoint;

            vertexNoseInScreen = positionInScreen;
            vertexTailInScreen = positionInScreen;
            cameraPosition = camera.transform.position;
            distanceTo_airplanePosition = Vector3.Distance(this.position, camera.transform.position);

            //plane is the same elevation as the airplane... 
            Plane plane = new Plane(Vector3.up, this.position);

            if (showDebugGos)
                noseGo.transform.position = this.position;
            //Find Tail pointHit
            
            float termIndPx = (Screen.dpi / 25.4f) * airplaneSizeInMm;

            vertexNoseInScreen.y -= termIndPx;

            Ray ray = camera.ScreenPointToRay(vertexNoseInScreen);
            float distance;

            plane.Raycast(ray, out distance);

            Vector3 pointHit = ray.GetPoint(distance);
            
            if (showDebugGos)
            {
                Debug.DrawRay(ray.origin, ray.direction * 10, Color.red, 5.0f);

                tailGo.transform.position = pointHit;
            }

            // Distance in x and z only, so the hit point's height does not count.
            float tempSize = Mathf.Sqrt(this.position.squaredDistanceToInXandZ(pointHit));

            if (showDebugGos)
            {
                float tempX = camera.pixelWidth * 0.5f;
                float tempY = camera.pixelHeight * 0.5f;
                viewCenterGo.transform.position = camera.ScreenToWorldPoint(new Vector3(tempX, tempY, distanceTo_airplanePosition));
                cameraGo.transform.position = camera.transform.position;
            }

            this.airplaneSize = tempSize;


            #region airplane border width
            // The border width is measured the same way, starting from borderWidthInMm.
            termIndPx = (Screen.dpi / 25.4f) * borderWidthInMm;
            vertexBorderInScreen.y -= termIndPx;

            ray = camera.ScreenPointToRay(vertexBorderInScreen);

            plane.Raycast(ray, out distance);

            borderPoint = ray.GetPoint(distance);

            if (showDebugGos)
            {
                Debug.DrawRay(ray.origin, ray.direction * 10, Color.green, 5.0f);

                borderGo.transform.position = borderPoint;
            }

            tempSize = Mathf.Sqrt(this.position.squaredDistanceToInXandZ(borderPoint));

            // If the border exceeds 2% of the airplane size, it is set to 1.5%. Example: a size of
            // 10 and a measured border of 0.3 give 0.03 > 0.02, so the border becomes 0.15.
            if (tempSize / this.airplaneSize > 0.02)
            {
                tempSize = this.airplaneSize * 0.015f;
            }
            borderWidth = tempSize;

            #endregion airplane border width

            #region Update Mesh and Filter
            // The perspective path rebuilds the meshes on every call, since the measured size
            // changes with camera distance and angle.
            updateVertices();
            updateMeshCombine();
            #endregion Update Mesh and Filter
        }
        #endregion Check Size and scale
        #region Check Heading and rotation
        // The mesh is turned about y by heading plus 90 degrees, so a heading of 0 gives a
        // rotation of 90.
        if (this.heading != this._heading)
        {

            airplaneGo.transform.rotation = Quaternion.Euler(new Vector3(0, this.heading + 90.0f, 0));
            this._heading = heading;

        }
        #endregion Check Heading and rotation
        #region Check and Update Position
        // The position is written only when it differs from the transform's.
        if (!position.equalToThisVector3(airplaneGo.transform.position))
        {
            airplaneGo.transform.position = position;
        }
        #endregion Check and Update Position
    }
    #endregion Update

    /// <summary>
    /// Toggles the GameObject only when its activeInHierarchy state differs from the request.
    /// </summary>
    public void show(bool show)
    {
        if(airplaneGo.activeInHierarchy != show)
            airplaneGo.SetActive(show);
    }
}
}
