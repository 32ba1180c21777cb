/*
 * Draws altitude-trend markers beside the photo positions of the selected run. A triangle points
 * up or down where msl rises or falls between consecutive photos, and a text label appears where
 * the run's peak count is above 1. Awake builds inactive triangle and text templates and grows
 * pools of clones from them. updateMslTrianglesList fills one MslTriangle entry per photo with a
 * position, rotation and pooled object. Update runs the steps in order: it checks the gate flags,
 * rebuilds positions when a run was selected, recomputes scales from the orthographic camera, and
 * then pushes changes to the objects. Separate paths hide the markers in the overview and clear
 * them when the run finishes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using EvdaVan.MobileSnapSHOT;

[Serializable]
public class MslTrianglesDisplayer : MonoBehaviour
{      
    /// <summary>
    /// Up means msl rose from the previous photo and Down means it fell. None means no change, and
    /// such entries get no triangle object.
    /// </summary>
    public enum TriangleOrientation {None = 0, Up, Down}      
   
    /// <summary>
    /// Scratch buffers shared by both initializers. Each initializer overwrites them, so Awake
    /// assigns them to a mesh right after each call.
    /// </summary>
    private Vector3[]       meshVertices                    = new Vector3[3];
    private Vector2[]       meshUv;
    private int[]           meshTriangles;

    public GameObject       upTrianglePrefab;
    public GameObject       downTrianglePrefab;
    public GameObject       textPrefab; 
    public GameObject       upTrianglesParent;
    public GameObject       downTrianglesParent;
    public GameObject       textParent;

    /// <summary>
    /// Pools of cloned objects. They only grow, and their objects are reused after a run is
    /// cleared.
    /// </summary>
    public List<GameObject> upTriangleGameObjects;
    public List<GameObject> downTriangleGameObjects;
    public List<GameObject> textGameObjects;

    /// <summary>
    /// Index of the last pooled object handed out; -1 means none yet. Only Awake and
    /// deactivateTrianglesAfterRunFinished set these back to -1.
    /// </summary>
    public int              upTriangleGameObjectIndex;
    public int              downTriangleGameObjectIndex;
    public int              textGameObjectIndex;



    public List<MslTriangle>    upTriangles;
    public List<MslTriangle>    downTriangles;

    public List<MslTriangle>    mslTriangles;
    /// <summary>
    /// Set by updateMslTrianglesList and cleared by updateTriangleDisplay once the entries have
    /// been pushed to their objects.
    /// </summary>
    public bool                 mslTrianglesUpdated;
    /// <summary>
    /// True while deactivateTrianglesForOverview has hidden everything. It lets
    /// updateTriangleDisplay re-show the markers on returning to track-up.
    /// </summary>
    public bool                 mslTrianglesHiddenByOverview;

    public List<Int32>          photoIndices;
    public Int32                startingPhotoIndex;
    public Int32                endingPhotoIndex;


    /// <summary>
    /// A quarter of the strip width, set by setMslPhotoVarables. It is the sideways distance
    /// between each photo position and its triangle.
    /// </summary>
    public float                triangleOffsetDistance;
    public FlyPlanStrip         selectedStrip;

    public int                  lastUpTriangleShowIndex;
    public int                  lastDownTriangleShowIndex;
    /// <summary>
    /// Last valid mslTriangles index for the current run (total_photos - 1). The display loops stop
    /// here even when the list holds older, longer entries.
    /// </summary>
    public int                  lastMslTriangleIndex;
    public int                  lastPhotoIndicesIndex;

    /// <summary>
    /// World-space scales computed by updateScales; scaleUpdated marks a change not yet pushed to
    /// the objects.
    /// </summary>
    public Vector3              triangleScale;
    public Vector3              textScale;
    public bool                 scaleUpdated;


    public bool                 debuggingMode;
    public GameObject           debugStartPositionSphere;
    public GameObject           debugEndPositionSphere;
    
    public List<TriangleOrientation>    orientations;
   
    public bool                 runSelected;

    /// <summary>
    /// Update does nothing until this is true, and Awake sets it to false.
    /// </summary>
    public bool                 canShowMsl;

    public bool                 hasMslData                      = false;
    public bool                 newMslData;
    public bool                 trianglePositionsNeedUpdate;
    public bool                 trianglesNeedDeactivated;

    //--------------------------------------------------------------------------------


    private void initializeUpTriangleMesh()
    {
        // Right triangle in the x-z plane with its tip at +z, one unit long on each leg.
        meshVertices[0] = new Vector3(0,0,0);
        meshVertices[1] = new Vector3(0,0,1);
        meshVertices[2] = new Vector3(1,0,0);

        // Lists the triangle in both windings, so it is visible from above and below.
        meshTriangles   = new int[6] { 2,1,0,0,1,2 };
    }

    

     private void initializeDownTriangleMesh()
    {
        meshVertices[0] = new Vector3(0,0,0);
        // Same shape as the up triangle, but with its tip toward -z.
        meshVertices[1] = new Vector3(0,0,-1);
        meshVertices[2] = new Vector3(1,0,0);

        meshTriangles   = new int[6] {2, 0, 1, 1, 0, 2 };
    }



    private void initializeUv()
    {
        // One UV per vertex, so the count must match the three vertices. All of them are zero.
        meshUv  = new Vector2[3] { new Vector2(0, 0) ,
                                     new Vector2(0, 0),
                                     new Vector2(0, 0) } ;
    }



    /// <summary>
    /// Clones the inactive up or down template under the matching parent. The clone starts
    /// inactive, so it stays hidden until showHideTriangle turns it on.
    /// </summary>
    private GameObject instantiateTrianglePrefab(bool upTriangle, string name)
    {
        GameObject triangle;

        if (upTriangle)
        {
            triangle          = GameObject.Instantiate(upTrianglePrefab)  as GameObject ;
            triangle.transform.parent = upTrianglesParent.transform;
        }
        else
        {
            triangle = GameObject.Instantiate(downTrianglePrefab) as GameObject;
            triangle.transform.parent = downTrianglesParent.transform;
        }

        Debug.Log("instantiateTrianglePrefab(): upTriangle: " + upTriangle + " name: " + name); 
        triangle.name = name;

        return triangle;
    }



    private GameObject instantiateTextPrefab(string name )
    {
        GameObject label   = GameObject.Instantiate(textPrefab)  as GameObject;            
        label.transform.parent = textParent.transform;
         label.name = name;

        return label;
    }



    /// <summary>
    /// Advances the pool index and creates a new clone only when the index passes the end of the
    /// list. For example, with index -1 and an empty list, the index becomes 0 and the method
    /// creates and returns "Up 0". The next call creates "Up 1" unless the index has been reset.
    /// </summary>
    private GameObject retrieveTriangleGameobjectFromList(bool isUpTriangle)
    {
        if (isUpTriangle)
        {
            this.upTriangleGameObjectIndex++;

            if (upTriangleGameObjectIndex >= upTriangleGameObjects.Count)
            {
                GameObject gameObject = instantiateTrianglePrefab(isUpTriangle, "Up " + upTriangleGameObjectIndex);
                this.upTriangleGameObjects.Add(gameObject);
            }

            return upTriangleGameObjects[upTriangleGameObjectIndex];
        }

        this.downTriangleGameObjectIndex++;

        if (downTriangleGameObjectIndex >= downTriangleGameObjects.Count)
        {
            GameObject gameObject = instantiateTrianglePrefab(isUpTriangle, "Down " + downTriangleGameObjectIndex);
            this.downTriangleGameObjects.Add(gameObject);
        }

        return downTriangleGameObjects[downTriangleGameObjectIndex];

   }



    /// <summary>
    /// Works like the triangle pool: advance the index, clone the text template when the list runs
    /// out, and return the object at that index.
    /// </summary>
    private GameObject retrieveTextGameobjectFromList()
    {            
        textGameObjectIndex++;

        if (textGameObjectIndex >= textGameObjects.Count)
        {
            GameObject gameObject = instantiateTextPrefab("Text " + textGameObjectIndex);
            textGameObjects.Add(gameObject);
        }

        return textGameObjects[textGameObjectIndex];
    }


    /// <summary>
    /// Logs every glyph entry of the label's font, for inspection only.
    /// </summary>
    private void printCharacterInfo(GameObject textGo)
    {
        TextMesh  textMesh  = textGo.GetComponent<TextMesh>();
        CharacterInfo[] characterInfos = textMesh.font.characterInfo;
       
        for(int i = 0; i < characterInfos.Length; i++)
        {
            Debug.Log("MslTrianglesDisplayer.printCharacterInfo(): " + i + ": " + Convert.ToChar(characterInfos[i].index) +
             " index: " + characterInfos[i].index +
             " uv: " + characterInfos[i].uv +
             " vert: " + characterInfos[i].vert +
             " width: " + characterInfos[i].width +
             " size: " + characterInfos[i].size +
             " style: " + characterInfos[i].style);
        }
    }



    /// <summary>
    /// Sets the label's string. The object must carry a TextMesh, which every text clone copies
    /// from the template.
    /// </summary>
    private void updateTextOfTextGameObject(string text, GameObject textGo)
    {
        TextMesh textMesh = textGo.GetComponent<TextMesh>();
        textMesh.text = text;

    }



    /// <summary>
    /// Resets all state, then builds the up and down triangle templates, the text template and the
    /// three parent objects as children of this object. The templates are left inactive so only
    /// their clones ever show.
    /// </summary>
    private void Awake()
    {
       this.debuggingMode            = false;
      
        //list initialization:
        this.upTriangleGameObjects    = new List<GameObject>();
        this.downTriangleGameObjects  = new List<GameObject>();
        this.textGameObjects          = new List<GameObject>();

        
        this.upTriangles              = new List<MslTriangle>();
        this.downTriangles            = new List<MslTriangle>();

        this.orientations             = new List<TriangleOrientation>();

        this.triangleScale              = new Vector3();
        this.textScale                = new Vector3();
        this.scaleUpdated             = false;

        this.mslTriangles             = new List<MslTriangle>();
        this.mslTrianglesUpdated      = false;
        this.mslTrianglesHiddenByOverview = false;

        this.lastUpTriangleShowIndex  = -1;
        this.lastDownTriangleShowIndex= -1;

        this.startingPhotoIndex       = -1;
        this.endingPhotoIndex         = -1;

        this.upTriangleGameObjectIndex        = -1;
        this.downTriangleGameObjectIndex      = -1;
        this.textGameObjectIndex              = -1;

        this.selectedStrip            = null;

        this.trianglePositionsNeedUpdate       = false;
        this.trianglesNeedDeactivated          = false;
        this.newMslData                        = false;
        this.runSelected                       = false;
        this.canShowMsl                        = false;

        // Moves this object 10 units below the origin. The templates and parents sit at its
        // position, but the triangles and labels are later placed in world space.
        transform.position                  = new Vector3(0,-10,0);


        // One color shared by both triangle templates and the text.
        Color32 color                       = new Color32(0, 0, 255, 255);
        Mesh mesh;
        

        //Triangle setup:
        initializeUv();

        if (this.debuggingMode)
        {
            debugStartPositionSphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            debugEndPositionSphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);

            debugStartPositionSphere.setColor(Color.red);
            debugEndPositionSphere.setColor(Color.green);

            debugStartPositionSphere.name = "1. Start Position";
            debugEndPositionSphere.name = "2. End Position";

            debugStartPositionSphere.transform.parent = this.transform;
            debugEndPositionSphere.transform.parent = this.transform;

            debugStartPositionSphere.transform.localPosition = Vector3.zero;
            debugEndPositionSphere.transform.localPosition = Vector3.zero;

            debugStartPositionSphere.SetActive(false);
            debugEndPositionSphere.SetActive(false);
        }


        //Up triangle:
        upTrianglePrefab = new GameObject();
        upTrianglePrefab.AddComponent<MeshFilter>();
        upTrianglePrefab.AddComponent<MeshRenderer>();
        
        mesh                            = upTrianglePrefab.GetComponent<MeshFilter>().mesh;
        this.initializeUpTriangleMesh();
        mesh.vertices                   = meshVertices;
        mesh.triangles                  = meshTriangles;
        mesh.uv                         = meshUv;
        upTrianglePrefab.setColor(color);
        upTrianglePrefab.name           = "Height Increase Triangle Prefab";
        upTrianglePrefab.transform.parent     =  this.transform;
        upTrianglePrefab.transform.localPosition =   Vector3.zero;

        // The template itself stays hidden, so it never draws at this object's position.
        upTrianglePrefab.SetActive(false);


        //Down triangle:
        downTrianglePrefab              = new GameObject();
        downTrianglePrefab.AddComponent<MeshFilter>();
        downTrianglePrefab.AddComponent<MeshRenderer>();

        mesh                            = downTrianglePrefab.GetComponent<MeshFilter>().mesh;
        this.initializeDownTriangleMesh();
        mesh.vertices                   = meshVertices;
        mesh.triangles                  = meshTriangles;            
        mesh.uv                         = meshUv;
        downTrianglePrefab.setColor(color);
        downTrianglePrefab.name         = "Height Decrease Triangle Prefab";
        downTrianglePrefab.transform.parent   = this.transform;
        downTrianglePrefab.transform.localPosition = Vector3.zero;
        downTrianglePrefab.SetActive(false);



        //Text setup
        textPrefab                      = new GameObject();
        textPrefab.AddComponent<MeshRenderer>();
        textPrefab.AddComponent<TextMesh>();

        TextMesh textMesh               = textPrefab.GetComponent<TextMesh>();
        Font font                       = null;
        Material material               = null;

        
        // The font must exist under Resources/Fonts. The lines after this one read its material
        // and would fail if the load returned null.
        font                            = (Font)Resources.Load("Fonts/arialbd");
        textMesh.font                   = font;
        material                        = font.material;
        textMesh.GetComponent<Renderer>().material     = material;
        textMesh.alignment              = TextAlignment.Left;
        textMesh.color                  = color;
        // The text's lower-right corner is anchored at its position, and updateText sets that
        // position to the triangle's position.
        textMesh.anchor                 = TextAnchor.LowerRight ;
        textMesh.fontStyle              = FontStyle.Bold;
        // Large glyphs at character size 1; updateScales shrinks them through textScale.
        textMesh.fontSize               = 256;
        textMesh.lineSpacing            = .85f;
        textMesh.characterSize          = 1;
        textMesh.text                   = "123";
        textMesh.richText               = true;


        //text
        textPrefab.name                 = "Text Prefab";
        textPrefab.transform.parent     =  this.transform;
        textPrefab.transform.localPosition =   Vector3.zero;

        textPrefab.SetActive(false);
        

        //Parent transforms:
        upTrianglesParent               =  new GameObject();
        upTrianglesParent.name          =  "Up Triangle Parent";
        upTrianglesParent.transform.parent        =  this.transform;
        upTrianglesParent.transform.localPosition  =Vector3.zero;

        downTrianglesParent             =  new GameObject();
        downTrianglesParent.name        =  "Down Triangle Parent";
        downTrianglesParent.transform.parent      =  this.transform;
        downTrianglesParent.transform.localPosition=Vector3.zero;

        textParent                      =  new GameObject();
        textParent.name                 =  "Text Parent";
        textParent.transform.parent           =  this.transform;
        textParent.transform.localPosition =Vector3.zero;

        if (this.debuggingMode)
        {
            upTrianglePrefab.setColor((Color32)Color.green);
            downTrianglePrefab.setColor((Color32)Color.red);
        }
    }
            

    /// <summary>
    /// If a list is trying to access a index that is out of range 
    /// Fill upp the remaining number of list items with a new items
    /// </summary>
    /// <param name="list"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    private MslTriangle getTriangleGameObjectEntry(List<MslTriangle> list, int index)
    {
        if (index >= list.Count)
        {
            for (int i = list.Count - 1; i <= index; i++)
            {
                list.Add(new MslTriangle());
            }
        }

        return list[index];
    }


    
    /// <summary>
    /// If a list is trying to access a index that is out of range 
    /// Fill upp the remaining number of list items with a new items
    /// </summary>
    /// <param name="index"></param>
    /// <param name="value"></param>
    private void updatePhotoIndicesEntry(int index, int value)
    {
        if (index >= photoIndices.Count)
        {
            for (int i = photoIndices.Count - 1; i <= index; i++)
            {
                photoIndices.Add(0);
            }
        }
        photoIndices[index] = value;
    }


    /// <summary>
    /// If a list is trying to access a index that is out of range 
    /// Fill upp the remaining number of list items with a new items
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private MslTriangle getMslTriangleEntry(int index)
    {
        if (index >= mslTriangles.Count)
        {
            for (int i = mslTriangles.Count - 1; i <= index; i++)
            {
                mslTriangles.Add(new MslTriangle());
            }
        }

        return mslTriangles[index];
    }



    /// <summary>
    /// Stores the selected strip, photo range and triangle offset, and raises the flags that make
    /// Update rebuild the markers and later clear them. For example, a stripWidth of 40 gives an
    /// offset of 10. Nothing changes when the loader's selected run has no msl data.
    /// </summary>
    public void setMslPhotoVarables(Int32 startingPhotoIndex, Int32 endingPhotoIndex, float stripWidth, FlyPlanStrip selectedStrip )
    {
        if (!ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.hasMslData)
        {
            Debug.Log("MslTriangle.settingPhotoIndices(): has no valid msl data to set");
            return;
        }

        this.selectedStrip = selectedStrip;
        this.startingPhotoIndex = startingPhotoIndex;
        this.endingPhotoIndex   = endingPhotoIndex;
        this.triangleOffsetDistance = stripWidth / 4.0f;
        // Makes the next Update call updateMslTrianglesList. trianglesNeedDeactivated stays set
        // until the run is cleared after runFinish.
        this.trianglePositionsNeedUpdate = true;
        this.trianglesNeedDeactivated = true;
        this.runSelected = true;

        Debug.Log("MslTriangle.settingPhotoIndices(): startingPhotoIndex: " + startingPhotoIndex +
                 " endingPhotoIndex: " + endingPhotoIndex);
    }



    /// <summary>
    /// After this, the next Update finds runSelected false and, while trianglesNeedDeactivated is
    /// still set, clears every entry.
    /// </summary>
    public void runFinish()
    {
        runSelected = false;
    }
   

    
    /// <summary>
    /// Returns a rotation whose y is the heading from startPos to endPos, measured from +z toward
    /// +x. For example, v = (1, 0, 1) gives atan2(1, 1), which is 45 degrees.
    /// </summary>
    private Vector3 calculateRotation(Vector3 startPos, Vector3 endPos)
    {
        Vector3 v;
        Vector3 rotation            = new Vector3();
        double angleInRadian        = 0;

        if (debuggingMode)
        {
            debugStartPositionSphere.transform.position = startPos;
            debugEndPositionSphere.transform.position   = endPos;
        }

        v = endPos - startPos;


        angleInRadian = System.Math.Atan2(v.x, v.z);
        rotation.y          = (float) ExtensionMethods.convertToDegree(angleInRadian);

        return rotation;
    }




    /// <summary>
    /// Moves position by offsetDistance along the heading yRotationInDegree in the x-z plane and
    /// keeps y. For example, a heading of -90 with distance 10 gives x - 10 and an unchanged z.
    /// </summary>
    private Vector3 calculateOffsetPosition(Vector3 position, float yRotationInDegree, float offsetDistance)
    {
        Vector3 newPosition;
      
        newPosition = new Vector3();
        double angleRadian      = (double)yRotationInDegree;

        angleRadian             = ExtensionMethods.convertToRadian(angleRadian);

        newPosition.y           = position.y;
        newPosition.x           = position.x + (float)System.Math.Sin(angleRadian) * offsetDistance;
        newPosition.z           = position.z + (float)System.Math.Cos(angleRadian) * offsetDistance;


        return newPosition;
    }


    /// <summary>
    /// Builds one entry per photo of the loader's selected run. Each entry gets an offset position,
    /// a shared rotation, a visibility flag, a photo id, an orientation with a pooled triangle, and
    /// an optional text label.
    /// </summary>
    private void updateMslTrianglesList()
    {
                    
        SelectedRun selectedRun             = ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun;
        int i;

        this.lastMslTriangleIndex       = selectedRun.total_photos - 1;
        
        // Every triangle uses the single heading from the first photo to the last, not a per-photo
        // heading.
        Vector3 rotation                = this.calculateRotation(selectedRun.photo_positions[0], selectedRun.photo_positions[selectedRun.total_photos - 1]);
       
        Vector3 triangleRotation        = rotation;
        Vector3 textRotation            = rotation;
        Vector3 offsetRotation          = rotation;

        float angle;


        // Turning 90 degrees about x lays the TextMesh, which is drawn in its x-y plane, flat in
        // the horizontal plane.
        textRotation.x                   = 90;
        // The heading turned by -90 degrees points sideways off the strip, so each triangle sits
        // triangleOffsetDistance to one side of its photo.
        offsetRotation.y                 -= 90;    




        // Grows the list to total_photos and reuses entries from earlier runs.
        for (i = mslTriangles.Count; i < selectedRun.total_photos; i++)
        {
            mslTriangles.Add(new MslTriangle());
        }


        for (i = 0; i < selectedRun.total_photos; i++)
        {
            mslTriangles[i].position = calculateOffsetPosition(selectedRun.photo_positions[i], offsetRotation.y, triangleOffsetDistance);

            mslTriangles[i].triangleRotation = triangleRotation;

            mslTriangles[i].textRotation    = textRotation;
            mslTriangles[i].showTriangle    = !selectedRun.photo_msl_hide[i];
            mslTriangles[i].photoId         = selectedRun.photo_id[i];



            // The value is an msl difference rather than an angle. For example, msl 100 then 105
            // gives 5, which is Up. The first photo takes the difference between photos 1 and 0,
            // so it matches photo 1 and the run needs at least two photos.
            if (i > 0)
            {
                angle = selectedRun.photo_msl[i] - selectedRun.photo_msl[i - 1];
            }
            else
            {
                angle = selectedRun.photo_msl[1] - selectedRun.photo_msl[0];
            }


            if (angle > 0.0f)
            {
                mslTriangles[i].orientation         = TriangleOrientation.Up;
                // Each call takes the next pooled object. Only deactivateTrianglesAfterRunFinished
                // resets the pool indices.
                mslTriangles[i].triangleGameObject  = retrieveTriangleGameobjectFromList(true);
                mslTriangles[i].updateTriangle();
            }
            else if (angle < 0.0f)
            {
                mslTriangles[i].orientation         = TriangleOrientation.Down;
                mslTriangles[i].triangleGameObject  = retrieveTriangleGameobjectFromList(false);
                mslTriangles[i].updateTriangle();
            }
            else
            {
                // No change in msl means no triangle object. The display loops also hide entries
                // whose orientation is None.
                mslTriangles[i].orientation         = TriangleOrientation.None;
                mslTriangles[i].triangleGameObject    = null;
            }


            //text institation
            if (selectedRun.photo_msl_peaks[i] > 1)
            {
                mslTriangles[i].countDownText           = selectedRun.photo_msl_peaks[i].ToString() + "  " + ((char)(27));
                mslTriangles[i].textGameObject          = retrieveTextGameobjectFromList();
                updateTextOfTextGameObject(mslTriangles[i].countDownText, mslTriangles[i].textGameObject);
            }
            else
            {
                mslTriangles[i].countDownText = string.Empty;
                mslTriangles[i].textGameObject = null;
            }
        }

       
        // Tells updateTriangleDisplay to push scale, rotation and position to every entry on this
        // frame's call.
        this.mslTrianglesUpdated = true;
    }



    /// <summary>
    /// Sizes the markers so they cover a fixed number of screen pixels with an orthographic camera.
    /// World units per pixel are the view width or height divided by the screen size. For example,
    /// an orthographicSize of 50 with aspect 2 on a 1920x960 screen gives a view of 200 by 100
    /// units. That yields x = 12/1920*200 = 1.25 and z = 30/960*100 = 3.125, and a text scale of
    /// 3.125/2/10 = 0.15625. A perspective camera leaves the scales and scaleUpdated unchanged.
    /// </summary>
    public void updateScales()
    {
        float width;
        float height;
                   
        Vector3 newTriangleScale;
        Vector3 newTextScale;

        float newXScale;
        float newYScale;

        Camera  currentCamera      = ConfigurationFilesLoader.CameraController_Instance.GetCurrentViewingCamera();

        #region orthographic
        if (currentCamera.orthographic)
        {
            height    = currentCamera.orthographicSize * 2f;
            width     = currentCamera.orthographicSize * 2f * currentCamera.aspect;

            newXScale = 12.0f / Screen.width * width;
            newYScale = 30.0f / Screen.height * height;

            // The triangle mesh lies in the x-z plane, so the y scale of 0 leaves it flat.
            newTriangleScale    = new Vector3(newXScale, 0, newYScale);
            newYScale           = (float) (newYScale / 2.0f);
            newYScale           = newYScale / 10.0f;
            newTextScale        = new Vector3(newYScale, newYScale, 0);



            // Exact comparison, so the objects are only touched when the camera zoom or screen
            // size actually changed.
            if ( newTriangleScale == this.triangleScale  && newTextScale == this.textScale )
            {
                return;                                                
            }
            else
            {                                        
                this.triangleScale      = newTriangleScale;
                this.textScale          = newTextScale;
                this.scaleUpdated       = true;
            }
        }
        #endregion
    }




    /// <summary>
    /// Does nothing when neither the scale nor the entries changed and the markers are not hidden
    /// by the overview. After an overview it only re-shows entries without moving them. Otherwise
    /// it pushes the current scales, rotations and positions to every entry of the run and sets
    /// visibility from orientation and showTriangle.
    /// </summary>
    private void updateTriangleDisplay()
    {
        MslTriangle entry;
                   
        //Return if the msl triangles does not need to be updated
        if (!scaleUpdated)
        {
            if (!this.mslTrianglesUpdated )
            {
                if (!this.mslTrianglesHiddenByOverview)
                {
                    return;
                }
               
                // Bounded both by the run's last index and by the list size.
                for (int i = 0; i <= this.lastMslTriangleIndex && i < mslTriangles.Count; i++)
                {
                    entry = mslTriangles[i];
                    entry.showHideTriangle(entry.orientation != TriangleOrientation.None && entry.showTriangle) ;
                    entry.showHideText(entry.orientation != TriangleOrientation.None && entry.showTriangle);                        
                }

                this.mslTrianglesHiddenByOverview = false;                    
                return;
            }                                
        }


        for(int i = 0; i <= this.lastMslTriangleIndex && i < mslTriangles.Count; i++)
        {
            entry                       = mslTriangles[i];
            entry.triangleScale         = this.triangleScale;
            entry.textScale             = this.textScale;
            entry.updateTriangle();
            entry.updateText();
            entry.showHideTriangle(entry.orientation != TriangleOrientation.None && entry.showTriangle);
            entry.showHideText(entry.orientation != TriangleOrientation.None && entry.showTriangle);
        }





        // Cleared only after the full pass, so a change is pushed exactly once.
        this.scaleUpdated               = false;
        this.mslTrianglesUpdated        = false;
        this.mslTrianglesHiddenByOverview = false;
    }



    /// <summary>
    /// Returns to the idle state after a run ends. Pool indices go back to -1 so the next run
    /// reuses the existing clones from the start, and each entry's reset parks and hides its
    /// objects and drops its references.
    /// </summary>
    private void deactivateTrianglesAfterRunFinished()
    {
        this.lastDownTriangleShowIndex  = -1;
        this.lastUpTriangleShowIndex    = -1;
        this.startingPhotoIndex         = -1;
        this.endingPhotoIndex           = -1;
        this.trianglePositionsNeedUpdate = false;
        this.trianglesNeedDeactivated   = false;
        this.upTriangleGameObjectIndex  = -1;
        this.downTriangleGameObjectIndex = -1;
        this.textGameObjectIndex        = -1;

        runSelected                     = false;

        int i;


        for (i = 0; i < upTriangles.Count; i++)
        {
            upTriangles[i].reset();
        }

        for (i = 0; i < downTriangles.Count; i++)
        {
            downTriangles[i].reset();
        }

        for (i = 0; i < orientations.Count; i++)
        {
            orientations[i] = TriangleOrientation.None;
        }

        for (i = 0; i < mslTriangles.Count; i++)
        {
            mslTriangles[i].reset();
        }
        
    }



    /// <summary>
    /// Hides every triangle and label once on entering the overview. The flag makes repeat calls
    /// return at once, and updateTriangleDisplay clears it when track-up returns.
    /// </summary>
    private void deactivateTrianglesForOverview()
    {
        if (mslTrianglesHiddenByOverview)
            return;

        this.mslTrianglesHiddenByOverview = true;
        

        for (int i = 0; i < upTriangles.Count; i++)
        {
            upTriangles[i].showHideTriangle(false);
         }

        for (int i = 0; i < downTriangles.Count; i++)
        {
            downTriangles[i].showHideTriangle(false);
        }

        for (int i = 0; i < mslTriangles.Count; i++)
        {
            mslTriangles[i].showHideTriangle(false);
            mslTriangles[i].showHideText(false);
        }
    }




    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    // The selected run's triangles show in trackup and hide in the overview; they are cleared once the run is finished.
    void Update()
    {
        if (!canShowMsl)
            return;
        if (!runSelected)
        {
            if (trianglesNeedDeactivated)
                deactivateTrianglesAfterRunFinished();
            return;
        }
        if (!ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode)
        {
            deactivateTrianglesForOverview();
            return;
        }
        // Positions are rebuilt before the scales and the display update, so a new run's entries
        // receive the current scale in the same frame.
        if (trianglePositionsNeedUpdate)
        {
            trianglePositionsNeedUpdate = false;
            updateMslTrianglesList();
        }
        updateScales();
        updateTriangleDisplay();
    }
}

namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// Per-photo marker state. Its update and showHide methods copy that state onto the pooled
    /// triangle and text objects, which this class only references and never creates or destroys.
    /// </summary>
    [Serializable]
    public class MslTriangle
    {
        public Int32                photoId         = (-1);        
        public Vector3              position        =   Vector3.zero;
        public Vector3              triangleRotation = Vector3.zero;
        public Vector3              textRotation    = Vector3.zero;
        public Vector3              triangleScale   = Vector3.one;
        public float                msl;
        public Vector3              textScale       = Vector3.one;
        public String               countDownText   = String.Empty;
        public GameObject           triangleGameObject;
        public GameObject           textGameObject;
        public MslTrianglesDisplayer.TriangleOrientation orientation;
        public bool                 showTriangle;

        



        /// <summary>
        /// Writes the default transform values to the objects before dropping the references, so
        /// the pooled objects are left at the origin with unit scale and hidden. countDownText,
        /// showTriangle and msl keep their values.
        /// </summary>
        public void reset()
        {           
            this.photoId = (-1);
            this.position = Vector3.zero;

            this.triangleRotation = Vector3.zero;
            this.textRotation     = Vector3.zero;
            this.triangleScale       = Vector3.one;
            this.textScale           = Vector3.one;

            this.orientation        = MslTrianglesDisplayer.TriangleOrientation.None;

            
            this.updateTriangle();
            this.updateText();
            this.showHideTriangle(false);
            this.showHideText(false);

            this.triangleGameObject     = null;
            this.textGameObject          = null;
        }



        /// <summary>
        /// Does nothing without an object. Each transform part is written only when it differs from
        /// the stored value.
        /// </summary>
        public void updateTriangle()
        {
            if (this.triangleGameObject == null)
                 return;

            //anytime a gameobject scale is changed to new vector3 values
            //Unity skews the scale of the object
            //This causes tiny scaling errors.
            //So, we check if the scales havent changes at all before attempting to scale it.
            if (this.triangleGameObject.transform.localScale != this.triangleScale)
            {
                this.triangleGameObject.transform.localScale   =  Vector3.one;                
                this.triangleGameObject.transform.localScale   =  this.triangleScale;
            }          

            if (this.triangleGameObject.transform.rotation.eulerAngles != this.triangleRotation)
            {
                // Rotating from identity by the stored Euler angles gives the same result as
                // assigning that Euler rotation directly.
                this.triangleGameObject.transform.rotation   =  Quaternion.identity;
                this.triangleGameObject.transform.Rotate(this.triangleRotation);
            }

            if (this.triangleGameObject.transform.position != this.position)
            {
                this.triangleGameObject.transform.position   = Vector3.zero;
                this.triangleGameObject.transform.position   = this.position;
            }
        }




        /// <summary>
        /// Same change-checked update as updateTriangle, applied to the label. The label shares the
        /// triangle's position and uses its own scale and rotation.
        /// </summary>
        public void updateText()
        {
            if (this.textGameObject == null)
                return;

            if (this.textGameObject.transform.localScale != this.textScale)
            {
                this.textGameObject.transform.localScale = Vector3.one;
                this.textGameObject.transform.localScale = this.textScale;
            }


            if (this.textGameObject.transform.rotation.eulerAngles != this.textRotation)
            {
                this.textGameObject.transform.rotation = Quaternion.identity;
                this.textGameObject.transform.Rotate(this.textRotation);
            }


            if (this.textGameObject.transform.position != this.position)
            {
                this.textGameObject.transform.position = Vector3.zero;
                this.textGameObject.transform.position = this.position;
            }

        }

        /// <summary>
        /// Toggles the object only when its active state differs from show; a null object is
        /// ignored.
        /// </summary>
        public void showHideTriangle(bool show)
        {
            if (this.triangleGameObject == null)   
                return;

            if (show && !this.triangleGameObject.activeInHierarchy)
            {
                this.triangleGameObject.SetActive(true);                
            }  
            else if ( !show && this.triangleGameObject.activeInHierarchy)
            {
                this.triangleGameObject.SetActive(false);
            }
        }

        

        /// <summary>
        /// Same as showHideTriangle, for the label object.
        /// </summary>
        public void showHideText(bool show)
        {
            if (this.textGameObject == null)
                return;

            if (show && !this.textGameObject.activeInHierarchy)
            {
                this.textGameObject.SetActive(true);
            }
            else if (!show && this.textGameObject.activeInHierarchy)
            {
                this.textGameObject.SetActive(false);        
            }
        }
    }
}
