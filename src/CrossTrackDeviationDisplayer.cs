/*
 * Draws a track-up overlay that shows how far the airplane is off the selected run.
 * UpdateBasedOnRunSelected fixes the run as a level line segment. UpdateBasedOnAirplanePosition
 * measures the airplane's perpendicular distance from that line, applies a 2 mm dead band and
 * hysteresis, then exaggerates the result; both methods are public and are fed from elsewhere.
 * Each frame the orthographic track-up view is active, Update applies colour changes, computes
 * widths and a camera-space offset, projects a screen point onto the run, and rebuilds a framed
 * rectangle mesh. The rectangle's length is the exaggerated deviation, mirrored to the airplane's
 * side. Left and right colours are kept in PlayerPrefs.
 */
using UnityEngine;
using System.Text;
using EvdaVan.MobileSnapSHOT;

public class CrossTrackDeviationDisplayer : MonoBehaviour {
    // Used in the calculation of the midline-like run-overview and cross-track-deviation-displayer
    private Vector3 runStartPos;
    private Vector3 runEndPos;
    /// <summary>
    /// Squared XZ length of the run, used as the divisor whenever a point is projected onto the run
    /// line.
    /// </summary>
    private float squaredRunDistance;
    /// <summary>
    /// End minus start in X and Z only; Y is never written and stays zero, so this works as a flat
    /// run direction vector.
    /// </summary>
    private Vector3 runDistanceXZ;

    // Used in the calculations of the intersection between downtrack vector and line segment PO, 
    // and the rotation of the mesh
    private Vector3 planePosition;
    
    /// <summary>
    /// +1, -1 or 0 from AngleDir, giving the airplane's side of the run; UpdateMesh uses it to
    /// mirror vertices and pick UVs.
    /// </summary>
    private float direction;
    /// <summary>
    /// Foot of the perpendicular from the projected screen point onto the run line, at run height;
    /// it becomes borderPositions[0].
    /// </summary>
    private Vector3 intersection;
    /// <summary>
    /// Unsigned perpendicular distance from airplane to run in world units, after the dead band and
    /// hysteresis and then multiplied by exaggertion_factor.
    /// </summary>
    private float planeCrossTrackDeviation;
    // Exaggerate the cross track deviation by - seems that people can't tell the dev
    // if it is not large enough
    private float exaggertion_factor;

    /// <summary>
    /// Last accepted deviation before exaggeration, in world units and in millimetres; a new
    /// reading within 2 mm of the millimetre value is replaced by the stored world value so the
    /// overlay does not flicker.
    /// </summary>
    private float prevPlaneCrossTrackDeviationInUnity;
    private float prevPlaneCrossTrackDeviationInMm;

    // Used in the calculations of the mesh
    public Color32 leftColor = Color.clear;
    public Color32 rightColor = Color.clear;
    // This is the color of the borders of the leftColor and rightColor. I am using
    // it to represent a divider so that there is an actual differentiation between
    // the right and the left;
    // The divider is supposed to be of width smaller than the borders
    private Color32 borderColor = Color.clear;
    /// <summary>
    /// Parent of deviationGo and the source of every screen-to-world and millimetre conversion
    /// here.
    /// </summary>
    private Camera trackupCamera;
    /// <summary>
    /// Camera-space local position of deviationGo; replaced only when some component moves by 0.01
    /// or more.
    /// </summary>
    private Vector3 cameraOffset;

    public bool colorsSetByServer = true;
    private float borderMmWidth;
    private float borderPixelWidth;
    /// <summary>
    /// Recomputed each frame from millimetres on screen into world units, so the widths track zoom.
    /// </summary>
    private float borderWidth;
    private float indicatorMmWidth;
    private float indicatorPixelWidth;
    private float indicatorWidth;
    private Vector3 screenCenterPixelPosition;
    private Vector3 screenCenterWorldPosition;

    /// <summary>
    /// Ground corners of the deviation rectangle: the intersection, that point pushed perpendicular
    /// by the deviation, that point moved along the run by the indicator width, and the
    /// intersection moved the same way.
    /// </summary>
    private Vector3[] borderPositions;

    private GameObject deviationGo;
    /// <summary>
    /// Vertices 0–3 form the inner rectangle, 4–7 the outer rectangle one border width larger, and
    /// 8–11 are copies of 0–3 with their own UVs; the 60 indices hold ten triangles, each listed in
    /// both windings.
    /// </summary>
    private Vector3[] meshVertices;
    private Vector2[] meshUv;
    private int[] meshTriangles;
    private bool planePositionUpdated;
    private bool runUpdated;

    private GameObject airplaneGo;

    /// <summary>
    /// Colours last pushed to the mesh. Update compares against these to detect changes; they are
    /// default-initialised, so the first qualifying frame differs from green/cyan and applies the
    /// colours.
    /// </summary>
    private Color32 _leftColor;
    private Color32 _rightColor;
    private Color32 _borderColor;

    private string leftColorKey;
    private string rightColorKey;
    private string lineColorKey;
    private Color32 _displayColor;
    private string displayColorKey;


    private bool debuggingMode = false;
    private GameObject runStartGo;
    private GameObject runEndGo;
    private GameObject[] borderPositionsGo;
    private GameObject[] verticesGo;
    private GameObject originGo;
    private GameObject windowCenterGo;
    /// <summary>
    /// Mesh Y rotation in degrees; a change smaller than 0.01 keeps the previous angle.
    /// </summary>
    private float yRotationAngle;
    private float prevYRotationAngle;
    /// <summary>
    /// When false, UpdateMesh skips repositioning or rotating deviationGo, leaving it at the reset
    /// origin or identity rotation.
    /// </summary>
    private bool reposition;
    private bool rotate;

    private void deleteColorSettings(){
        PlayerPrefs.DeleteKey(leftColorKey);
        PlayerPrefs.DeleteKey(rightColorKey);
        PlayerPrefs.DeleteKey(lineColorKey);
    }

    /// <summary>
    /// Restores green/cyan and writes them to PlayerPrefs; Update sees that they differ from the
    /// applied set and recolours the mesh on the next qualifying frame.
    /// </summary>
    public void resetColorSaved(){
        leftColor = Color.green;
        rightColor = Color.cyan;
        saveColorSettings();
    }

    /// <summary>
    /// Each colour is stored as space-separated r g b a byte values, the form getColorSettings
    /// reads back; only left and right are written.
    /// </summary>
    public void saveColorSettings(){
        // Save the current settings
        PlayerPrefs.SetString(leftColorKey, "" + leftColor.r + " " + leftColor.g + " " + leftColor.b + " " + leftColor.a);
        PlayerPrefs.SetString(rightColorKey, "" + rightColor.r + " " + rightColor.g + " " + rightColor.b + " " + rightColor.a);
    }

    /// <summary>
    /// Reads both colours from PlayerPrefs, falling back to the given default strings when a key is
    /// absent; the new values reach the mesh through Update's change check.
    /// </summary>
    public void getColorSettings()
    {
        // ------------- leftColor --------------
        string leftColorString = PlayerPrefs.GetString(leftColorKey, "0 255 0 0");
        leftColor = ColorParser.ParseColor32Strings(leftColorString);
        // ------------- rightColor --------------
        string rightColorString = PlayerPrefs.GetString(rightColorKey, "0 255 255 0");
        rightColor = ColorParser.ParseColor32Strings(rightColorString);
    }

    private void ShowDisplay()
    {
        // Toggles only when the state differs, avoiding repeated SetActive calls every frame.
        if (!deviationGo.activeInHierarchy)
        {
            deviationGo.SetActive(true);
        }
    }

    private void HideDisplay()
    {
        if (deviationGo.activeInHierarchy)
        {
            deviationGo.SetActive(false);
        }
    }
    
    void Awake() // This one runs no matter what game object is being disabled or enabled
    {
        initialization();
    }


    void initialization(){ // all initializations
        leftColorKey = "CrossTrackDeviationLeftColor";
        rightColorKey = "CrossTrackDeviationRightColor";

        //Initializa debugging mode
        debuggingMode = false;
        if(!Application.isEditor){
            debuggingMode = false;
        }
        reposition = true;
        rotate = true;
        yRotationAngle = 0;
        prevYRotationAngle = 0f;


        // Initalize fields
        borderPositions = new Vector3[4];
        borderMmWidth = 0.3f;
        indicatorMmWidth = 10f;
        exaggertion_factor = 8f;

        // Sizes match the fixed indices UpdateMesh writes: 12 vertices and ten double-sided
        // triangles.
        meshVertices = new Vector3[12];
        meshUv = new Vector2[12];
        meshTriangles = new int[60];

        // Mesh colors
        borderColor = Color.black;

        leftColor = Color.green;
        rightColor = Color.cyan;

        // Found by hierarchy path; UpdateMesh compares deviationGo's parent with it to cancel the
        // airplane's scale.
        airplaneGo = GameObject.Find("Airplane Controller/Airplane Model/Top Down Airplane");

        trackupCamera = ConfigurationFilesLoader.CameraController_Instance.TrackupCamera;

        // Overlay object starts hidden and is parented to the track-up camera, so UpdateMesh
        // places it with cameraOffset in camera space.
        deviationGo = new GameObject();   // Mesh for deviation
	    deviationGo.AddComponent<MeshFilter>();
	    deviationGo.AddComponent<MeshRenderer>();
        deviationGo.setColors(leftColor, rightColor, borderColor);
        deviationGo.name = "Cross Track Deviation";
        deviationGo.SetActive(false);
        deviationGo.transform.parent = trackupCamera.transform;


        // Debugging mode
        if(debuggingMode){
            runStartGo = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            runStartGo.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
            runStartGo.setColor(Color.red); // red
            runStartGo.name = "Run Start";
            runStartGo.transform.parent = transform;
            runStartGo.transform.localPosition = Vector3.zero;
            runStartGo.SetActive(false);

            runEndGo = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            runEndGo.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
            runEndGo.setColor(Color.blue);   // blue 
            runEndGo.name = "Run End";
            runEndGo.transform.parent = transform;
            runEndGo.transform.localPosition = Vector3.zero;
            runEndGo.SetActive(false);

            // --------- borderPositionsGo ---------
            borderPositionsGo = new GameObject[4];
            for(int i = 0; i < borderPositionsGo.Length; i++){
                borderPositionsGo[i] = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                borderPositionsGo[i].transform.localScale = new Vector3(0.1f,0.1f,0.1f);
                borderPositionsGo[i].name = "Border " + i;
                borderPositionsGo[i].transform.parent = transform;
                borderPositionsGo[i].transform.localPosition = Vector3.zero;
                borderPositionsGo[i].SetActive(false);
            }
            borderPositionsGo[0].setColor(Color.red);
            borderPositionsGo[1].setColor(Color.green);
            borderPositionsGo[2].setColor(Color.blue);
            borderPositionsGo[3].setColor(Color.magenta);

            // --------- verticesGo ---------
            verticesGo = new GameObject[8];
            for(int i = 0; i < verticesGo.Length; i++){
                verticesGo[i] = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                verticesGo[i].transform.localScale = new Vector3(0.1f,0.1f,0.1f);
                verticesGo[i].name = "Vertices " + i;
                verticesGo[i].transform.parent = transform;
                verticesGo[i].transform.localPosition = Vector3.zero;
                verticesGo[i].SetActive(false);
            }
            verticesGo[0].setColor(Color.red);
            verticesGo[1].setColor(Color.green);
            verticesGo[2].setColor(Color.blue);
            verticesGo[3].setColor(Color.magenta);
            verticesGo[4].setColor(Color.red);
            verticesGo[5].setColor(Color.green);
            verticesGo[6].setColor(Color.blue);
            verticesGo[7].setColor(Color.magenta);

            // --------------- originGo --------
            originGo = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            originGo.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            originGo.name = "Origin";
            originGo.setColor(Color.yellow);
            originGo.transform.parent = transform;
            originGo.transform.position = Vector3.zero;

            // --------------- windowCenter ---------
            windowCenterGo = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            windowCenterGo.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            windowCenterGo.name = "Window Center";
            windowCenterGo.setColor(Color.gray);
            windowCenterGo.transform.parent = transform;
            windowCenterGo.transform.localPosition = new Vector3();
            windowCenterGo.SetActive(false);
            
        }
    }

    // Update the mid meridian position based on the mid meridian flown by the airplane
    public void UpdateBasedOnRunSelected() 
    {
        // Run ends are the approaching and exiting photo positions of the selected run, levelled
        // to one height so all later maths is in the XZ plane.
        runStartPos = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.approachingPhotoIndex].position;
        runEndPos = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.exitingPhotoIndex].position;

        runStartPos.y = HeightManager.getHeight("cross track deviation");
        runEndPos.y = runStartPos.y;

        Debug.Log("CrossTrackDeviationDisplayer.updateBasedOnRunSelected(): runStartPos: " + runStartPos.toStringExt());
        Debug.Log("CrossTrackDeviationDisplayer.updateBasedOnRunSelected(): runEndPos: " + runEndPos.toStringExt());

        // Derived run fields must follow the endpoint change; previous deviations are cleared so
        // hysteresis does not compare against the old run.
        UpdateRunFields();
        prevPlaneCrossTrackDeviationInUnity = 0f;
        prevPlaneCrossTrackDeviationInMm = 0f;
        
        // Tells Update to move the debug end markers once.
        runUpdated = true;
    }

    /// <summary>
    /// Example: start (0,0) and end (10,0) in XZ give runDistanceXZ (10,0) and squaredRunDistance
    /// 100.
    /// </summary>
    private void UpdateRunFields(){
        runDistanceXZ.x = runEndPos.x - runStartPos.x;
        runDistanceXZ.z = runEndPos.z - runStartPos.z;
        squaredRunDistance = Mathf.Pow(runDistanceXZ.x, 2) + Mathf.Pow(runDistanceXZ.z, 2);
    }
    /// <summary>
    /// Returns the sign of (fwd × targetDir)·up: +1 or -1 for the two sides of fwd, 0 when
    /// targetDir is collinear with fwd or the cross product lies perpendicular to up.
    /// </summary>
    private float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up) {
        Vector3 perp = Vector3.Cross(fwd, targetDir);
        float dir = Vector3.Dot(perp, up);
        
        if (dir > 0.0f) {
            return 1.0f;
        } else if (dir < 0.0f) {
            return -1.0f;
        } else {
            return 0.0f;
        }
    }

    public void UpdateBasedOnAirplanePosition(){
        // Projects the airplane onto the run line: a = ((P−O)·d)/|d|², foot = O + a·d, deviation =
        // |P − foot| in XZ. Example: O (0,0), d (10,0), P (4,3) give a 0.4, foot (4,0), deviation
        // 3, which becomes 24 after the factor of 8.
        planePosition = ConfigurationFilesLoader.AirplaneController_Instance.receivedPosition;
        planePosition.y = runStartPos.y;

        float crossTrackDeviationInMm;

        Vector3 normalIntersection = new Vector3();
        float normalA = ((planePosition.x - runStartPos.x) * runDistanceXZ.x + (planePosition.z - runStartPos.z) * runDistanceXZ.z) / squaredRunDistance;

        normalIntersection.x = runStartPos.x + normalA * runDistanceXZ.x;
        normalIntersection.z = runStartPos.z + normalA * runDistanceXZ.z;
        normalIntersection.y = runStartPos.y;
        
        planeCrossTrackDeviation = Mathf.Sqrt(planePosition.squaredDistanceToInXandZ(normalIntersection));
        crossTrackDeviationInMm = MidMeridianPosition.NormlizedToMm(planeCrossTrackDeviation);
        // Dead band: 2 mm or less counts as on track and resets the stored values, so UpdateMesh
        // hides the overlay.
        if(Mathf.Abs(crossTrackDeviationInMm) <= 2){
            planeCrossTrackDeviation = 0f;
            crossTrackDeviationInMm = 0f;
            prevPlaneCrossTrackDeviationInUnity = planeCrossTrackDeviation;
            prevPlaneCrossTrackDeviationInMm = crossTrackDeviationInMm;
        }
        else if(Mathf.Abs(crossTrackDeviationInMm - prevPlaneCrossTrackDeviationInMm) <= 2){ // too small of a change
            planeCrossTrackDeviation = prevPlaneCrossTrackDeviationInUnity;
        }
        else{
            prevPlaneCrossTrackDeviationInUnity = planeCrossTrackDeviation;
            prevPlaneCrossTrackDeviationInMm = crossTrackDeviationInMm;
        }
        // Scaling comes after storing, so the stored values stay unexaggerated and the factor is
        // applied exactly once per call.
        planeCrossTrackDeviation *= exaggertion_factor;
        planePositionUpdated = true;
    }

    /// <summary>
    /// Must run before UpdateIntersection, which reads screenCenterWorldPosition, and before
    /// UpdateMesh, which reads the widths and cameraOffset.
    /// </summary>
    private void UpdateWidthsAndCenterPosition(){
        Vector3 cameraOffset = new Vector3();
        float screenHeightInUnits = trackupCamera.orthographicSize * 2f;
        float screenWidthInUnits = trackupCamera.orthographicSize * 2f * trackupCamera.aspect;
        
        // Converting the desired millimeter width to world width (unity units)
        // Way to calculate the border width
        borderWidth = ExtensionMethods.ConvertMilliMeterToWorldUnits(trackupCamera, borderMmWidth);

        // Way to calculate the indicator width
        indicatorWidth = ExtensionMethods.ConvertMilliMeterToWorldUnits(trackupCamera, indicatorMmWidth);

        // Calculate the center position
        screenCenterPixelPosition = new Vector3(0f, 0f, trackupCamera.transform.position.y - planePosition.y);

        
        // Bottom-centre screen point at the same depth. Its XZ distance from the camera, negated
        // and inset by half a border width, becomes cameraOffset.y.
        Vector3 screenRightWorldPosition = trackupCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2, 0f, trackupCamera.transform.position.y - planePosition.y));
        

        // Screen point (0,0), Unity's bottom-left pixel, mapped to world space at the
        // camera-to-airplane depth; UpdateIntersection projects it onto the run.
        screenCenterWorldPosition = trackupCamera.ScreenToWorldPoint(screenCenterPixelPosition);
        if(debuggingMode){
            windowCenterGo.transform.position = screenCenterWorldPosition;
            windowCenterGo.SetActive(true);
        }

        Vector3 offsetAngle = runEndPos - runStartPos;
        Vector3 offset = planePosition - runStartPos;
        Vector3 up = transform.up;

        // Side of the run the airplane is on, measured against this object's up vector.
        float direction = AngleDir(offsetAngle, offset, up);
        
        // Shifts the overlay sideways by the unexaggerated deviation, opposite to the airplane's
        // side.
        cameraOffset.x = -1*direction*planeCrossTrackDeviation/exaggertion_factor;
        
        // Positions and OffsetA
        cameraOffset.y = -1*Mathf.Sqrt(trackupCamera.transform.position.squaredDistanceToInXandZ(screenRightWorldPosition)) + borderWidth/2;
        // Depth along the view is the camera's height above the airplane level, putting the
        // overlay in that plane.
        cameraOffset.z = -1*(planePosition.y - trackupCamera.transform.position.y);
        // The field, not the local of the same name, is replaced only when some component moves by
        // 0.01 or more, damping jitter.
        if(Mathf.Abs(cameraOffset.x - this.cameraOffset.x) >= 0.01 
            || Mathf.Abs(cameraOffset.z - this.cameraOffset.z) >= 0.01
            || Mathf.Abs(cameraOffset.y - this.cameraOffset.y) >= 0.01)
        {
            this.cameraOffset = cameraOffset;
        }
    }

    /// <summary>
    /// Same projection as in UpdateBasedOnAirplanePosition, applied to screenCenterWorldPosition;
    /// the result anchors the rectangle.
    /// </summary>
    private void UpdateIntersection(){
        // Calculate the intersection between the middle horizonal ray and the mid-meridian run
        float intersectionA = ((screenCenterWorldPosition.x - runStartPos.x) * runDistanceXZ.x + (screenCenterWorldPosition.z - runStartPos.z) * runDistanceXZ.z) / squaredRunDistance;

        intersection.x = runStartPos.x + intersectionA * runDistanceXZ.x;
        intersection.z = runStartPos.z + intersectionA * runDistanceXZ.z;
        intersection.y = runStartPos.y;
    }
    
    public void updateAirplaneGoOffset(){
        Vector3 newIntersectionPoint = new Vector3(0f, 0f, trackupCamera.transform.position.y - planePosition.y);
        Vector3 worldIntersectionPoint = trackupCamera.ScreenToWorldPoint(screenCenterPixelPosition);
    }

    // Creating the border mesh for the leg
    private void UpdateMesh()
    {        
        // --------- Get Mesh -------- 
        if(planeCrossTrackDeviation == 0f){
            // A zero deviation, as set by the dead band, hides the overlay instead of drawing a
            // zero-length shape.
            HideDisplay();
            return;
        }

        Mesh mesh = deviationGo.GetComponent<MeshFilter>().mesh;
	    if (mesh == null) {
		    return;
	    }
        
        // --------- Set up the mesh: get the offsets ---------
        Vector3 legOffset = new Vector3();

        float borderToThePi= Mathf.Sin(Mathf.PI);
        float borderToTheAdjacent = Mathf.Cos(Mathf.PI);

        float scalingFactor = 1f;
        // Dividing by the airplane's X scale cancels that scale when the mesh is parented to the
        // airplane.
        if(deviationGo.transform.parent == airplaneGo.transform){
            scalingFactor = 1/airplaneGo.transform.localScale.x;
        }
        
        legOffset = runDistanceXZ;

        // distance between the start pos 'O' and the end pos 'P'
        float runDistance = Mathf.Sqrt(squaredRunDistance);
        // Dividing a width w by run length L makes (w/L)·d a vector of length w along the run, and
        // (d.z, −d.x) scaled the same way is perpendicular to it.
        float borderWidthFactor = borderWidth/runDistance;
        float indicatorWidthFactor = indicatorWidth/runDistance;
        float planeCrossTrackDeviationFactor = planeCrossTrackDeviation/runDistance;

        // Stored in the field because it drives the mirroring of vertices and the choice of UVs
        // below.
        direction = AngleDir(runEndPos - runStartPos, planePosition - runStartPos, transform.up);
        


        // --------- Set up the border positions points ---------
        // start point
        borderPositions[0] =  intersection;

        // edge of OP
        borderPositions[1].x = intersection.x + planeCrossTrackDeviationFactor*legOffset.z;
        // Example: run d (10,0) and deviation 24 give a factor of 2.4, so corner 1 is the
        // intersection plus (0, −24) in XZ.
        borderPositions[1].z = intersection.z - planeCrossTrackDeviationFactor*legOffset.x;
        borderPositions[1].y = runStartPos.y;

        // point next to edge of OP
        borderPositions[2].x = borderPositions[1].x + indicatorWidthFactor*legOffset.x;
        borderPositions[2].z = borderPositions[1].z + indicatorWidthFactor*legOffset.z;
        borderPositions[2].y = borderPositions[1].y;

        // indicator
        borderPositions[3].x = intersection.x + indicatorWidthFactor*legOffset.x;
        borderPositions[3].z = intersection.z + indicatorWidthFactor*legOffset.z;
        borderPositions[3].y = runStartPos.y;

        // --------- Set offsets of the verticesA ---------
        Vector3 offsets = new Vector3();
        // x-axis - This is perhaps the width of the line when converting to the local offset
        offsets.x = Mathf.Sqrt(borderPositions[1].squaredDistanceToInXandZ(borderPositions[0]));

        // z-axis
        offsets.z = Mathf.Sqrt(borderPositions[3].squaredDistanceToInXandZ(borderPositions[0]));

        // -------- Rotation ---------
        yRotationAngle = -1f*Mathf.Atan2(borderPositions[1].z - borderPositions[0].z, borderPositions[1].x - borderPositions[0].x)*Mathf.Rad2Deg;
        // The angle is the negated XZ heading of corner 0→1, so after Rotate the mesh's local X
        // points along the deviation and local Z along the run; offsets.x is therefore the
        // exaggerated deviation and offsets.z the indicator width.
        if(Mathf.Abs(yRotationAngle - prevYRotationAngle) < 0.01f){
            yRotationAngle = prevYRotationAngle;
        }
        else{
            prevYRotationAngle = yRotationAngle;
        }

        // #Debugging mode
        if(debuggingMode){
            for(int i = 0; i < borderPositionsGo.Length; i++){
                borderPositionsGo[i].transform.localPosition = borderPositions[i];
                borderPositionsGo[i].SetActive(true);
            }
        }
        

        // ------- Set mesh vertices -------------
        meshVertices[0].x = direction*borderWidth*scalingFactor;
        // Inner rectangle: x from direction·border to direction·(offsets.x − border), z from
        // border to offsets.z − border; direction mirrors it to the airplane's side. Y is never
        // set and stays zero.
        meshVertices[0].z = borderWidth*scalingFactor;

        // distance between edge of OP and borders multiplied by scale

        meshVertices[1].x = direction*offsets.x*scalingFactor - direction*borderWidth*scalingFactor;
        meshVertices[1].z = borderWidth*scalingFactor;

        meshVertices[2].x = direction*offsets.x*scalingFactor - direction*borderWidth*scalingFactor;
        meshVertices[2].z = offsets.z*scalingFactor - borderWidth*scalingFactor;

        meshVertices[3].x = direction*borderWidth*scalingFactor;
        meshVertices[3].z = offsets.z*scalingFactor - borderWidth*scalingFactor;

        // Outer rectangle 4–7 reaches one border width past the inner extents on every side; the
        // gap between the two rectangles is the frame.
        meshVertices[4].x = -1f*direction*borderWidth*scalingFactor;
        meshVertices[4].z = -1f*borderWidth*scalingFactor;

        meshVertices[5].x = direction*offsets.x*scalingFactor + direction*borderWidth*scalingFactor;
        meshVertices[5].z = -1f*borderWidth*scalingFactor;
        
        meshVertices[6].x = direction*offsets.x*scalingFactor + direction*borderWidth*scalingFactor;
        meshVertices[6].z = offsets.z*scalingFactor + borderWidth*scalingFactor;

        meshVertices[7].x = -1f*direction*borderWidth*scalingFactor;
        meshVertices[7].z = offsets.z*scalingFactor + borderWidth*scalingFactor;

        
        // mirrorred indentical parts
        meshVertices[8] = meshVertices[0];
        // Copies of the inner corners, so the fill can carry UVs different from the frame's.
        meshVertices[9] = meshVertices[1];
        meshVertices[10] = meshVertices[2];
        meshVertices[11] = meshVertices[3];
        
        // #Debugging mode
        if(debuggingMode){
            for(int i = 0; i < 8; i++){
                verticesGo[i].transform.localPosition = meshVertices[i];
                verticesGo[i].SetActive(true);
            }
        }
        

        // ------- Set up the mesh.uv -------------
        for(int i = 0; i < 8; i++){
            // Frame vertices share one UV. The fill uses a different row and a column chosen by
            // side, so what it samples depends on which side of the run the airplane is on.
            meshUv[i] = new Vector2(0.9f, 0.9f);
        }
        if(direction == 1f){
            for(int i = 8; i < 12; i++){
                meshUv[i] = new Vector2(0.9f, 0.4f);
            }
        }
        else{
            for(int i = 8; i < 12; i++){
                meshUv[i] = new Vector2(0.1f, 0.4f);
            }
        }
        // ------- Set up the mesh.triangles -------------
        // Don't render when the offsets are too small

        // x-axis is actually the cross track deviation offsets
        if(offsets.x > borderWidth*2){ // normal description

            // Each triangle appears in both windings so it shows from either face. Indices 0–47
            // form four strips between the outer and inner rectangles (the frame), and 48–59 fill
            // the inner copy 8–11.
            int idx = 0;
            meshTriangles[idx] = 0; meshTriangles[idx+1] = 5; meshTriangles[idx+2] = 1;
            meshTriangles[idx+3] = 1; meshTriangles[idx+4] = 5; meshTriangles[idx+5] = 0;

            idx = 6;
            meshTriangles[idx] = 0; meshTriangles[idx+1] = 4; meshTriangles[idx+2] = 5;
            meshTriangles[idx+3] = 5; meshTriangles[idx+4] = 4; meshTriangles[idx+5] = 0;

            // #NOTE: This is actually the main triangles
            idx = 12;
            meshTriangles[idx] = 1; meshTriangles[idx+1] = 5; meshTriangles[idx+2] = 2;
            meshTriangles[idx+3] = 2; meshTriangles[idx+4] = 5; meshTriangles[idx+5] = 1;

            idx = 18;
            meshTriangles[idx] = 2; meshTriangles[idx+1] = 5; meshTriangles[idx+2] = 6;
            meshTriangles[idx+3] = 6; meshTriangles[idx+4] = 5; meshTriangles[idx+5] = 2;

            idx = 24;
            meshTriangles[idx] = 7; meshTriangles[idx+1] = 2; meshTriangles[idx+2] = 6;
            meshTriangles[idx+3] = 6; meshTriangles[idx+4] = 2; meshTriangles[idx+5] = 7;

            idx = 30;
            meshTriangles[idx] = 7; meshTriangles[idx+1] = 3; meshTriangles[idx+2] = 2;
            meshTriangles[idx+3] = 2; meshTriangles[idx+4] = 3; meshTriangles[idx+5] = 7;

            // ------- Close the mesh up so that it looks 3d -----
            idx = 36;
            meshTriangles[idx] = 7; meshTriangles[idx+1] = 0; meshTriangles[idx+2] = 3;
            meshTriangles[idx+3] = 3; meshTriangles[idx+4] = 0; meshTriangles[idx+5] = 7;

            idx = 42;
            meshTriangles[idx] = 7; meshTriangles[idx+1] = 4; meshTriangles[idx+2] = 0;
            meshTriangles[idx+3] = 0; meshTriangles[idx+4] = 4; meshTriangles[idx+5] = 7;

            // ---- mirroring all indentical parts ----
            idx = 48;
            meshTriangles[idx] = 8; meshTriangles[idx+1] = 9; meshTriangles[idx+2] = 11;
            meshTriangles[idx+3] = 11; meshTriangles[idx+4] = 9; meshTriangles[idx+5] = 8;

            idx = 54;
            meshTriangles[idx] = 11; meshTriangles[idx+1] = 9; meshTriangles[idx+2] = 10;
            meshTriangles[idx+3] = 10; meshTriangles[idx+4] = 9; meshTriangles[idx+5] = 11;
        }
        else{
            // When the deviation is no more than two border widths there is no room for an inner
            // rectangle. Only outer quad 4–7 is drawn, and the remaining indices collapse onto
            // vertex 7 as empty triangles. Example: a border of 0.05 needs offsets.x above 0.1.
            int idx = 0;
            meshTriangles[idx] = 7; meshTriangles[idx+1] = 4; meshTriangles[idx+2] = 5;
            meshTriangles[idx+3] = 5; meshTriangles[idx+4] = 4; meshTriangles[idx+5] = 7;

            idx = 6;
            meshTriangles[idx] = 7; meshTriangles[idx+1] = 5; meshTriangles[idx+2] = 6;
            meshTriangles[idx+3] = 6; meshTriangles[idx+4] = 5; meshTriangles[idx+5] = 7;


            idx = 12;
            for(; idx < meshTriangles.Length; idx++){
                meshTriangles[idx] = 7;
            }
        }

        mesh.vertices = meshVertices;

        mesh.triangles = meshTriangles;

        mesh.uv = meshUv;

        mesh.RecalculateNormals();
        mesh.RecalculateBounds();

        // The transform is reset first, so the rotation is rebuilt each frame rather than
        // accumulated.
        deviationGo.transform.position = Vector3.zero;
        deviationGo.transform.rotation = Quaternion.identity;
        if(rotate){
            deviationGo.transform.Rotate(new Vector3(0f, yRotationAngle, 0f));
        }

        // Placement depends on the parent: under the camera it uses cameraOffset, under this
        // object the run intersection, otherwise the parent's origin.
        if(deviationGo.transform.parent == trackupCamera.transform){
            deviationGo.transform.localPosition = cameraOffset;
        }
        else if(deviationGo.transform.parent == transform){
            if(reposition){
                deviationGo.transform.position = intersection;
                
            }
        }
        else{
            if(reposition){
                deviationGo.transform.localPosition = new Vector3();
            }
        }
        ShowDisplay();
    }

    // Update is called once per frame
    void Update () 
    {
        // Outside the mid-meridian position type, the object is deactivated, which also stops
        // further Update calls until it is reactivated.
        if(EvdaVan.MobileSnapSHOT.Position.type != Position.Types.MidMeridian){
            gameObject.SetActive(false);
            return;
        }

        // ---------------- Run Positions Markers -----
        if(debuggingMode && runUpdated){
            runStartGo.transform.position = runStartPos;
            runEndGo.transform.position = runEndPos;
            runStartGo.SetActive(true);
            runEndGo.SetActive(true);
            runUpdated = false;
        }

        Camera currentCamera = ConfigurationFilesLoader.CameraController_Instance.GetCurrentViewingCamera();

        // Drawn only in an orthographic track-up view, when the plan does not hide the outline and
        // the established flag is set; otherwise hidden.
        if(currentCamera.orthographic
            && ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode
            && (!ConfigurationFilesLoader.FlyPlanLoader_Instance.metaRecord.trackup_xtrack_dev_outline_hide)
            && FlyPlanLoader.boolRecord.established){

            // Colours are re-applied to the mesh and saved only when they differ from the last
            // applied set.
            if(!_leftColor.EqualsToThisColor(leftColor) 
                || !_rightColor.EqualsToThisColor(rightColor)
                || !_borderColor.EqualsToThisColor(borderColor))
            {
                deviationGo.setColors(leftColor, rightColor, borderColor);
                _leftColor = leftColor;
                _rightColor = rightColor;
                _borderColor = borderColor;
                saveColorSettings();
            }
        

            // Order matters: widths and the screen point come first, then the run intersection,
            // then the mesh that uses both.
            UpdateWidthsAndCenterPosition();
            UpdateIntersection();
            UpdateMesh();
            planePositionUpdated = false;
        }
        else{
            HideDisplay();
        }
        


    }
}
