/*
 * Moves and draws the airplane marker. In live mode, processAnUpdPacket turns each "plane" packet
 * into a position, heading, turn radius, speed, convergence and camera intervals. Update then
 * moves the airplane toward that position, projects it onto the selected line to place the
 * track-up object, and sizes the sprites and colliders from the camera distance. In demo mode, the
 * airplane flies either a circle of eight waypoints (WaypointsScript) or a run along the selected
 * photos (AirPlaneFlyer), and only one of the two is enabled at a time. When a demo run completes,
 * LateUpdate starts a timed end-of-run panel sequence. Awake caches the transforms that Start,
 * Update and FixedUpdate rely on, so it must run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;

namespace EvdaVan.MobileSnapSHOT
{

/* Name: AirplaneControllerScript
 * Description: Airplane controller script */
public class AirplaneControllerScript : MonoBehaviour {

    /// <summary>
    /// Heading in degrees from packet field 3. It can be NaN. It is static, so every instance
    /// shares it, and Update uses it as the yaw when positions are latitude/longitude.
    /// </summary>
    public static float receivedHeading = 0;
    /// <summary>
    /// Circle-flight settings passed to SetWaypointScript. DemoCircleSpeed is also the
    /// AirPlaneFlyer speed in manual pilot.
    /// </summary>
    public float DemoCircleSpeed = 0.5f;
    public float DemoCircleRotSpeed = 0.25f;
    public float DemoCircleAccuracy = 2;
    /// <summary>
    /// Run-flight settings passed to SetWaypointScript and, for speed, to AirPlaneFlyer.
    /// </summary>
    public float DemoRunSpeed = 0.1f;
    public float DemoRunRotSpeed = 2f;
    public float DemoRunAccuracy = 0.1f;
    /// <summary>
    /// Applied to Demo3DModel every frame by UpdateDemoRun. The scale offset multiplies the
    /// top-down sprite scale.
    /// </summary>
    public float Demo3DScaleOffset = 10f;
    public Vector3 Demo3DPosOffset = Vector3.zero;
    public Vector3 Demo3DRotOffset = Vector3.zero;
    public float CollisionOffset = 1.0f;
    /// <summary>
    /// Once the time since EnterDemoRun reaches this many seconds, UpdateDemoRun holds
    /// DemoStartRunTimeLeft at 0.
    /// </summary>
    public float DemoStartRunTotalSeconds = 1.5f;
    WaypointsScript wpScript;
    AirPlaneFlyer afScript;
    /// <summary>
    /// circlePath is built once in SetDemoMode. runPath is rebuilt on every EnterDemoRun.
    /// </summary>
    List<Vector3> circlePath, runPath;
    public AirPlaneFlyer AFScript { get { return afScript; } }
    public GameObject Demo3DModel;
    /// <summary>
    /// Set by LateUpdate and cleared at the end of ResetEndRunComplete, so one completed run starts
    /// only one end-of-run sequence.
    /// </summary>
    public bool DemoEndStarted = false;
    public float DemoStartRunTime;
    /// <summary>
    /// Despite its name, this holds the elapsed seconds since DemoStartRunTime, as computed by
    /// UpdateDemoRun.
    /// </summary>
    public float DemoStartRunTimeLeft;
    /// <summary>
    /// Holds "header|data" as rebuilt by processAnUpdPacket. When it is empty, the parser sets the
    /// received position to zero.
    /// </summary>
    string receivedPacket = string.Empty;
    public Color AirplaneColor;
    /// <summary>
    /// Static target point that Update copies into ToPos in mid-meridian mode and uses to place
    /// AirplaneToObject.
    /// </summary>
    public static Vector3 airplaneToPosition;
    /// <summary>
    /// When true, Update snaps the airplane straight to each received position. When false, it
    /// interpolates with MoveObject. Live Start sets it, and so does checkIfGPS once GPS turns
    /// active.
    /// </summary>
    public bool IsSmoothing = false;
    /// <summary>
    /// When false, Update hides the airplane model and the heading line in every mode.
    /// </summary>
    public bool IsResetAirplane = true;
    public GameObject AirplaneModel;
    public GameObject AirplaneTopDownObject, Airplane3rdPersonObject;
    public float ToScale = 1f;
    public float ToScaler = 0.0001f;
    /// <summary>
    /// Recomputed every frame as camera distance times Scaler, then clamped into
    /// ScaleMin..ScaleMax. For example, a distance of 40 with Scaler 1 gives 40, which is clamped
    /// to 10.
    /// </summary>
    public float Scale = 0.5f;
    public float Scaler = 1.0f;
    public float ScaleMin = 0.1f;
    public float ScaleMax = 10.0f;
    /// <summary>
    /// Extra scale factors for track-up mode: TrackupScaler for top-down and ThirdPersonScaler for
    /// third person. For example, a scale of 4 becomes 6 with 1.5.
    /// </summary>
    public float TrackupScaler = 1.50f;
    public float ThirdPersonScaler = 1.0f;
    public float AirplaneCursorAlpha = 0.0f;
    public float AirplaneCursorAlphaDamping;
    public float LineWidth = 0.1f;
    public float TPLineWidth = 0.5f;
    /// <summary>
    /// In non-track-up mode, PosOffset.z is the top-down sprite's z scale times this, so the model
    /// and collider shift forward as the sprite grows.
    /// </summary>
    public float PosOffsetZScaler = 1.0f;
    /// <summary>
    /// PosOffset.y = (model y scale + 50) * this. For example, a scale of 1 gives 51 * 0.0001 =
    /// 0.0051.
    /// </summary>
    public float PosOffsetScaler = 0.0001f;
    /// <summary>
    /// Seconds the green take-picture tint lasts before UpdateTakePictureTime restores the normal
    /// color.
    /// </summary>
    public float takePictureTime = 1f;
    public GameObject AirplaneSettingsPanel;
    public Transform FocusObject;
    public GameObject TrackupObject, TrackupAirplaneObject, ReceivedObject, AirplaneToObject, TargetMarker;
    public Material HeadingMaterial;

    public bool IsResetTargetMarker;
    /// <summary>
    /// True while a MoveObject coroutine runs. Update starts no new interpolation until it clears.
    /// </summary>
    bool IsMoving;
    public MidMeridianPosition receivedMMPosition;
    public Vector3 receivedPosition;
    /// <summary>
    /// Follows receivedPosition with about a two-second lag via delayForPositionCopy. Only its y is
    /// used, to set this object's height.
    /// </summary>
    public Vector3 receivedPositionCopy;
    Vector3 prevPosition;
    public float gpsAltitude;
    public Vector3 ToPos;
    public float receivedSpeedOverGround;
    float receivedTurnRadius;
    bool receivedShowingTurningRadiusStatus;
    bool IsTrackupMoving = false;
    /// <summary>
    /// receivedPosition projected onto the lineStart–lineEnd segment. In live mode it is the
    /// track-up object's target.
    /// </summary>
    public Vector3 TrackupObjectPointOnLine;
	/// <summary>
	/// Shown in the inspector. The distance and signed dot product are written in Update when GPS
	/// is active and the airplane is snapped.
	/// </summary>
	[SerializeField] float airplaneToTrackupLineDistance;
	[SerializeField] float airplaneToTrackupLineDotProduct;
    [SerializeField] float airplaneToTrackupLineAngleDotProduct;
    [SerializeField] Vector3 airplaneToTrackupLineIntersectPoint;

    public float TargetMarkerScale;
    public float PositionRingScale;

    public float ReceivedTurnRadius { get { return receivedTurnRadius; } set { receivedTurnRadius = value; } }

    public Vector3 PosOffset = Vector3.zero;
    public Vector3 TrackupPosOffset = Vector3.zero;
    public float ThirdPersonScaleOffset = 0f;
    public Vector3 RotOffset = Vector3.zero;
    public Vector3 HeadingLineOffset = Vector3.zero;

    public float AirplaneToTrackupLineDistance { get { return airplaneToTrackupLineDistance; } }
    public float AirplaneToTrackupLineDotProduct { get { return airplaneToTrackupLineDotProduct; } }    
    public float AirplaneToTrackupLineAngleDotProduct { get { return airplaneToTrackupLineAngleDotProduct; } }
    public Vector3 AirplaneToTrackupLineIntersectPoint { get { return airplaneToTrackupLineIntersectPoint; } }

    /// <summary>
    /// The heading line holds two points: index 0 is its start at the model and index 1 is
    /// lineLength ahead. Indices past the end return Vector3.zero.
    /// </summary>
    public Vector3 getHeadingPoints(int index)
    {
        if (index > headingLine.points3.Length - 1)
            return Vector3.zero;

        return headingLine.points3[index];
    }

    VectorLine headingLine;
    public float HeadingLineWidth;
    /// <summary>
    /// The width DrawHeadingLine applied on the last frame, which includes the third-person
    /// addition.
    /// </summary>
    public float CurrentHeadingLineWidth;
    Color normalColor;
    /// <summary>
    /// Time.time of the last PlayTakePictureAnimation. ResetTakePicture sets it back to 0.
    /// </summary>
    float prevtakePicture = 0;
    Color normalAirplaneColor;

    public Transform MyTransform { get { return myTransform; } set { myTransform = value; } }
    public Transform AirplaneModelTransform { get { return airplaneModelTransform; } }
    public Transform FocusTransform { get { return focusTransform; } }
    public Transform TrackupObjectTransform { get { return trackupObjectTransform; } }
    public Transform TrackupAirplaneTransform { get { return trackupairplaneTransform; } }

    /// <summary>
    /// Segment built by SetTrackupObject through the strip midpoint, extending LineLength on each
    /// side. Both modes project the airplane onto it.
    /// </summary>
    public Vector3 lineStart = new Vector3();
    public Vector3 lineEnd = new Vector3();

    VectorLine airplaneToTrackupLine;

    Transform myTransform;
    Transform airplaneModelTransform;
    Transform focusTransform;
    Transform trackupObjectTransform;
    Transform trackupairplaneTransform;
    Transform receivedTransform;
    Transform airplaneToTransform;
    Transform targetmarkerTransform;

    /// <summary>
    /// World distance from the airplane to the flight plan centre. Update refreshes it when the
    /// airplane is not at the received position.
    /// </summary>
    float airplaneToFlightPDistance;

    /// <summary>
    /// Packet field 8 plus ConvergeOffset. The offset is added after every parsed packet.
    /// </summary>
    public static float Convergence = 0;

    public BoxCollider AirplaneCollider;
	public BoxCollider AirspaceCollider;

    float vectorRenderePreFloat;
    /// <summary>
    /// Found by name lazily in Update while the track-up box is shown, and reset to null otherwise
    /// so it is looked up again next time.
    /// </summary>
    GameObject VectorTrackupBoxBottom;
    Vector3 VectorRenderer;
    GameObject VectorTrackupBoxParent;

    /// <summary>
    /// How far ahead along the airplane's forward axis the heading line reaches.
    /// </summary>
    float lineLength = 10000f;
    public float ConvergeOffset = 0.001f;
    /// <summary>
    /// Multipliers for the collider sizes set each frame in Update. The airplane's multiplier is
    /// applied to the top-down sprite scale.
    /// </summary>
    public float AirplaneColliderScale = 5f;
    public float AirspaceColliderScale = 50f;
    /// <summary>
    /// Speed over ground copied from each packet. Update uses it to lead the interpolation target
    /// ahead of the received position.
    /// </summary>
    public float speed = 1f;

    public float AirlaneToFlightPlanDistacne { get { return airplaneToFlightPDistance; } }


    /// <summary>
    /// In demo mode, the four helper objects are fetched by scene name, overriding inspector
    /// references, before their transforms are cached.
    /// </summary>
    void Awake()
    {
        if (ConfigurationFilesLoader.IsDemoMode)
        {
            TrackupObject = GameObject.Find("Trackup Object");
            TrackupAirplaneObject = GameObject.Find("Trackup Airplane Object");
            ReceivedObject = GameObject.Find("Received Position Object");
            AirplaneToObject = GameObject.Find("Airplane To Position Object");
        }

        myTransform = GetComponent<Transform>();
        airplaneModelTransform = AirplaneModel.GetComponent<Transform>();
        focusTransform = FocusObject.GetComponent<Transform>();
        trackupObjectTransform = TrackupObject.GetComponent<Transform>();
        trackupairplaneTransform = TrackupAirplaneObject.GetComponent<Transform>();
        receivedTransform = ReceivedObject.GetComponent<Transform>();
        airplaneToTransform = AirplaneToObject.GetComponent<Transform>();

        AirplaneSettingsPanel = GameObject.Find("Airplane Settings Panel");
    }

    // Use this for initialization
    void Start()
    {
        // Sets the global physics step. Demo uses 0.01 s because FixedUpdate projects the track-up
        // object there. Live sets 10 s, and FixedUpdate does nothing in live mode.
        if (ConfigurationFilesLoader.IsDemoMode)
        {
            Time.fixedDeltaTime = 0.01f;
        }
        else
        {
            Time.fixedDeltaTime = 10.0f;
            IsSmoothing = true;
        }

        // Both lines start as two zero points. Draw3DAuto keeps them redrawn, so later code only
        // swaps points3 and lineWidth.
        headingLine = new VectorLine("Heading Line", new Vector3[] { Vector3.zero, Vector3.zero }, ConfigurationFilesLoader.FlyPlanLoader_Instance.LineMaterial, LineWidth);
        headingLine.vectorObject.GetComponent<Renderer>().material.color = Color.red;

        headingLine.lineWidth = 1f;
        headingLine.Draw3DAuto();

        airplaneToTrackupLine = new VectorLine("AirplaneTrackup Line", new Vector3[] { Vector3.zero, Vector3.zero }, null, LineWidth);
        airplaneToTrackupLine.vectorObject.GetComponent<Renderer>().material.color = Color.magenta;

        airplaneToTrackupLine.lineWidth = 1f;
        airplaneToTrackupLine.Draw3DAuto();

        // Both airplane sprites start hidden and tinted. Update activates whichever one matches
        // the view mode.
        Airplane3rdPersonObject.SetActive(false);
        Airplane3rdPersonObject.GetComponent<SpriteRenderer>().color = AirplaneColor;

        AirplaneTopDownObject.SetActive(false);
        AirplaneTopDownObject.GetComponent<SpriteRenderer>().color = AirplaneColor;

        wpScript = GetComponent<WaypointsScript>();
        afScript = GetComponent<AirPlaneFlyer>();

        // Demo builds the circle flight immediately. Live mode waits on GPS.
        if (ConfigurationFilesLoader.IsDemoMode)
            SetDemoMode();
        else
            StartCoroutine(checkIfGPS());

        AirplaneCollider.enabled = false;
    }

    /// <summary>
    /// Eight points at 45° steps on a circle of radius DemoWPDistance in the XZ plane, local to
    /// WaypointParent. For example, r = 100 at 45° gives about (70.7, 0, 70.7).
    /// </summary>
    void SetCirclePathList()
    {
        circlePath = new List<Vector3>();

        double r = ConfigurationFilesLoader.DemoManager_Instance.DemoWPDistance;
        for (double theta = 0; theta < 360; theta += 45)
        {
            double a = (theta * Math.PI) / 180;
            double x = r * Math.Cos(a);
            double z = r * Math.Sin(a);
            Vector3 pos = new Vector3((float)x, 0f, (float)z);
            circlePath.Add(pos);
        }
    }

    /// <summary>
    /// Compares squared world distances (local point plus parent position) to avoid square roots.
    /// The start value of 1,000,000 is squared, so waypoints farther than 1000 units never win, and
    /// index 0 is returned then or when the list is empty.
    /// </summary>
    int FindNearestWaypoint()
    {
        float min = 1000000;
        int index = 0;

        for (int i = 0; i < circlePath.Count; i++)
        {
            Vector3 playerPos = circlePath[i] + ConfigurationFilesLoader.DemoManager_Instance.WaypointParent.position;
            float d = (playerPos - transform.position).sqrMagnitude;

            if (d < min)
            {
                min = d;
                index = i;
            }
        }

        Debug.Log("Nearst Waypoint Index - " + index);

        return index;
    }

    /// <summary>
    /// Hands control to WaypointsScript. It recentres WaypointParent on the flight plan first, so
    /// FindNearestWaypoint, which reads the parent position, must be called after this.
    /// </summary>
    void SetCirclePath()
    {
        wpScript.enabled = true;
        afScript.enabled = false;

        ConfigurationFilesLoader.DemoManager_Instance.WaypointParent.position = ConfigurationFilesLoader.FlyPlanLoader_Instance.FlightPlanCenterPos;
        SetPlaneFlightPath(circlePath);
    }

    /// <summary>
    /// The run path, start and end follow the selected photos list, which is already in flight
    /// order: the track-up view reverses it when the end point is selected.
    /// </summary>
    void SetRunPath()
    {
        afScript.enabled = true;
        wpScript.enabled = false;
        
        runPath = new List<Vector3>();
        List<FlightPlanPhotoPosition> selectedphotoList = ConfigurationFilesLoader.TrackupView_Instance.SelectedPhotosList;
        
        for (var i = 0; i < selectedphotoList.Count; i++)
            runPath.Add(selectedphotoList[i].GetFlatPosition());

        // The shared list is read as it is, not reversed; an empty list makes First and Last
        // throw.
        Vector3 startPos = selectedphotoList.First().GetFlatPosition();
        // The offset pushes both ends outward along the run so the airplane starts before the
        // first photo. For example, start (0,0,0), end (0,0,1000) and m = 0.1 give offset
        // (0,0,-100): start moves to (0,0,-100) and end to (0,0,1100). The moved end is used only
        // for LookAt.
        Vector3 endPos = selectedphotoList.Last().GetFlatPosition();
        
        Vector3 dir = (startPos - endPos);
        float m = ConfigurationFilesLoader.DemoManager_Instance.DemoRunStartOffset;
        Vector3 offset = Vector3.Scale(dir, new Vector3(m, 1, m));
        startPos = startPos + offset;
        endPos = endPos - offset;
        
        afScript.SetTrackupPath(runPath);
        afScript.Speed = DemoRunSpeed;

        myTransform.position = startPos;
        myTransform.LookAt(endPos);
    }

    /// <summary>
    /// Order matters: the circle list must exist before SetCirclePath builds the waypoints, and
    /// both before FindNearestWaypoint picks the entry index. AirplaneCollider is replaced by this
    /// object's own BoxCollider.
    /// </summary>
    void SetDemoMode()
    {
        GetComponent<WaypointsScript>().enabled = true;
        
        AirplaneCollider = GetComponent<BoxCollider>();
        AirplaneCollider.enabled = false;

        SetCirclePathList();
        SetCirclePath();
        SetWaypointScript(FindNearestWaypoint(), DemoCircleSpeed, DemoCircleRotSpeed, DemoCircleAccuracy, true);

        myTransform.position = ConfigurationFilesLoader.FlyPlanLoader_Instance.FlightPlanCenterPos;
        NGUITools.SetActiveChildren(ConfigurationFilesLoader.StatusPanel_Instance.EndRunPanel, false);
        Demo3DModel = myTransform.FindChild("Cesna").transform.gameObject;
    }

    public void SetDemoAutoPilot()
    {
        SetCirclePath();
    }

    /// <summary>
    /// Hands movement to AirPlaneFlyer at circle speed and leaves the waypoints in place.
    /// </summary>
    public void SetDemoManualPilot()
    {
        afScript.enabled = true;
        wpScript.enabled = false;
        afScript.Speed = DemoCircleSpeed;
    }

    /// <summary>
    /// Each waypoint is instantiated at the world point and then reparented with the same value as
    /// its local position, so the path stays relative to WaypointParent. Its MeshCollider is
    /// removed, and the list order follows the path order.
    /// </summary>
    void SetPlaneFlightPath(List<Vector3> path)
    {
        ClearWaypoints();
        
        for (var i = 0; i < path.Count; i++)
        {
            GameObject wp = Instantiate(ConfigurationFilesLoader.DemoManager_Instance.WaypointPrefab, path[i], Quaternion.identity);
            wp.transform.parent = ConfigurationFilesLoader.DemoManager_Instance.WaypointParent;
            wp.transform.localPosition = path[i];

            Destroy(wp.GetComponent<MeshCollider>());
            wpScript.Waypoints.Add(wp);
        }
    }

    /// <summary>
    /// Empties the waypoint list and restarts at index 0 before a new path is added.
    /// </summary>
    void ClearWaypoints()
    {
        ConfigurationFilesLoader.DemoManager_Instance.WaypointParent.DestroyAllChildren();
        wpScript.Waypoints = new List<GameObject>();
        wpScript.waypointIndex = 0;
    }

    /// <summary>
    /// SetRunPath disables WaypointsScript, but SetWaypointScript still stores the run values on
    /// it. DemoRunCount restarts at 0, and the abort message reports it as the number of photos
    /// fired.
    /// </summary>
    public void EnterDemoRun()
    {
        DemoStartRunTime = Time.time;
        DemoStartRunTimeLeft = 0.1f;
        ConfigurationFilesLoader.FlyPlanLoader_Instance.TempPhotoParent.SetActive(true);
        SetRunPath();
        SetWaypointScript(0, DemoRunSpeed, DemoRunRotSpeed, DemoRunAccuracy, false);
        ConfigurationFilesLoader.CameraController_Instance.SetCameraParent(myTransform);
        ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableDemoPhotoColliders(true);
        AirplaneCollider.enabled = false;
        ConfigurationFilesLoader.FlyPlanLoader_Instance.DisableDemoPlannedPhotos();
        ConfigurationFilesLoader.DemoManager_Instance.DemoRunCount = 0;
        SetGages();
        ConfigurationFilesLoader.FlyPlanLoader_Instance.RemoveTrackupPhotosXs();
    }

    /// <summary>
    /// The abort panel coroutine runs alongside the rest. The return to the circle runs only while
    /// the track-up toolbar button is enabled. It then disables that button, so a second call skips
    /// this block.
    /// </summary>
    public void ExitDemoRun()
    {
        if (SnapShotInteraction.IsAbortLineFromServer)
            StartCoroutine(ResetEndRunAborted());
        
        if (ConfigurationFilesLoader.SnapShotButtonPanel_Instance.TrackupButton.ToolbarButton.enabled)
        {
            SetCirclePath();
            SetWaypointScript(FindNearestWaypoint(), DemoCircleSpeed, DemoCircleRotSpeed, DemoCircleAccuracy, true);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.EnablePlannedPhotoColliders(false);
            ConfigurationFilesLoader.SnapShotButtonPanel_Instance.TrackupButton.ToolbarButton.enabled = false;
            ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.SubFlightPlanExitDemoRun();
            ConfigurationFilesLoader.FlyPlanLoader_Instance.DisableTempPhotos();
            ConfigurationFilesLoader.FlyPlanLoader_Instance.TempPhotoParent.SetActive(false);
            DemoManagerScript.IsDemoColliderSet = false;
        }
    }

    void SetWaypointScript(int index, float speed, float rotspeed, float accuracy, bool isloop)
    {
        wpScript.waypointIndex = index;
        wpScript.Speed = speed;
        wpScript.RotationSpeed = rotspeed;
        wpScript.Accuracy = accuracy;
        wpScript.IsLooping = isloop;
    }

    /// <summary>
    /// Fixed gauge values for a demo run: altitude is planned at the strip height, and both
    /// cross-course values start at 80.
    /// </summary>
    void SetGages()
    {
        ConfigurationFilesLoader.StatusPanel_Instance.AltitudeDeviationIncrement = 100;
        ConfigurationFilesLoader.StatusPanel_Instance.PlanAltitudeValue = 0;
        ConfigurationFilesLoader.StatusPanel_Instance.RunAltitudeValue = (int)FlyPlanStrip.Height;
        ConfigurationFilesLoader.StatusPanel_Instance.PlanAltitudeSourceText = ((int)FlyPlanStrip.Height).ToString();
        ConfigurationFilesLoader.StatusPanel_Instance.PlanAltValueSourceText = StatusPanelScript.Get3DigitNumberString(0) + "G";

        GagePanelScript.CourseDeviationValue = 0;
        GagePanelScript.CourseDeviationIncrement = 50;
        GagePanelScript.CrossCourseValue = 80;
        GagePanelScript.CrossCourseSelectedRunValue = 80;
    }

    /// <summary>
    /// If GPS is already active, the coroutine just yields every frame. Only after an
    /// inactive-to-active change does it set IsSmoothing and end.
    /// </summary>
    IEnumerator checkIfGPS()
    {
        while(true)
        {
            if (!ConfigurationFilesLoader.SnapShotInteraction_Instance.IsGPSActive)
            {
                yield return new WaitUntil(() => ConfigurationFilesLoader.SnapShotInteraction_Instance.IsGPSActive == true);
                IsSmoothing = true;
                
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Update starts one of these on every frame where the copy differs, so several can run at
    /// once. Each copies whatever position is current two seconds later.
    /// </summary>
    IEnumerator delayForPositionCopy()
    {
        yield return new WaitForSeconds(2);
        
        if (!ConfigurationFilesLoader.IsDemoMode)
            receivedPositionCopy = receivedPosition;
    }

    // Update is called once per frame
    void Update()
    {
        // While the track-up box is shown, the model is placed at TrackupPosOffset. The z value is
        // computed from the box bottom's centre but multiplied by zero. Outside that case z is
        // reset to 0.
        if (ConfigurationFilesLoader.CameraController_Instance.IsTrackupMode && !TrackUpViewScript.isRunningUp && FlyPlanLoader.boolRecord.photoTicksShow && TrackUpViewScript.isTrackupBoxActive)
        {
            if (VectorTrackupBoxBottom == null)
            {
                VectorTrackupBoxBottom = GameObject.Find("Vector Trackup Box Bottom");                
            }
            else
            {
                VectorRenderer = VectorTrackupBoxBottom.GetComponent<MeshRenderer>().bounds.center;
                TrackupPosOffset.z = airplaneModelTransform.InverseTransformPoint(VectorRenderer).z * 0;
                airplaneModelTransform.localPosition = TrackupPosOffset;
            }
        }
        else
        {
            VectorTrackupBoxBottom = null;
            TrackupPosOffset.z = 0;
            airplaneModelTransform.localPosition = TrackupPosOffset;
        }

        // For example, a sprite scale of 2 with AirplaneColliderScale 5 gives a 10 × 2 × 10
        // collider.
        AirplaneCollider.size = new Vector3(AirplaneTopDownObject.transform.localScale.x * AirplaneColliderScale, 2, AirplaneTopDownObject.transform.localScale.z * AirplaneColliderScale);

        AirspaceCollider.size = new Vector3(AirspaceColliderScale, 1, AirspaceColliderScale);

        if (!ConfigurationFilesLoader.IsDemoMode)
        {
            // The lead target is the received position plus forward × speed / 100. For example,
            // speed 120 puts it 1.2 units ahead. A time of 200 gives MoveObject a rate of 0.5 per
            // second.
            if (!IsSmoothing && !IsMoving && !ConfigurationFilesLoader.SnapShotInteraction_Instance.HasSelectedLine)
            {
                Vector3 position = receivedPosition + myTransform.forward * (speed * 1f) / 100f;
                StartCoroutine(MoveObject(myTransform, myTransform.position, position, 200));
                StartCoroutine(MoveObject(trackupObjectTransform, trackupObjectTransform.position, TrackupObjectPointOnLine, 200));
            }

            // The camera transition flag also makes any running MoveObject stop.
            if (IsSmoothing){
                CameraControllerScript.isTransition = true;                
            }

            // In mid-meridian mode the yaw comes from the displayed airplane heading. In
            // latitude/longitude mode it comes from receivedHeading.
            if(myTransform.position != receivedPosition)
            {
                airplaneToFlightPDistance = Vector3.Distance(myTransform.position, ConfigurationFilesLoader.FlyPlanLoader_Instance.FlightPlanCenterPos);

                if (Position.type.Equals(Position.Types.MidMeridian)){
                    ToPos = airplaneToPosition;
                    myTransform.rotation = Quaternion.Euler(new Vector3(0, DisplayStatusEntryUpdater.AirplaneHeading, 0));
                }
                else if (Position.type.Equals(Position.Types.LatitudeLongitude))
                    myTransform.rotation = Quaternion.Euler(new Vector3(0, receivedHeading, 0));

                if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsGPSActive)
                {
                    TrackupObjectPointOnLine = Math3d.ProjectPointOnLineSegment(lineStart, lineEnd, receivedPosition);

                    // Smoothing or a selected line snaps both the airplane and the track-up object
                    // instead of interpolating. Only then are the distance and dot product
                    // measured.
                    if (IsSmoothing || ConfigurationFilesLoader.SnapShotInteraction_Instance.HasSelectedLine)
                    {
                        myTransform.position = receivedPosition;
                        trackupObjectTransform.position = TrackupObjectPointOnLine;

                        airplaneToTrackupLineDistance = Vector3.Distance(receivedPosition, TrackupObjectPointOnLine);
                        airplaneToTrackupLineDotProduct = Math3d.SignedDotProduct(receivedPosition, TrackupObjectPointOnLine, ConfigurationFilesLoader.CameraController_Instance.TrackupCamera.transform.localEulerAngles);
                    }
                }


                receivedTransform.position = receivedPosition;
                airplaneToTransform.position = airplaneToPosition;

                prevPosition = receivedPosition;
            }

            if(this.receivedPositionCopy != this.receivedPosition)
                StartCoroutine(delayForPositionCopy());

            gameObject.SetPositionY(receivedPositionCopy.y);
        }

        // The model and heading line are hidden in live mode without GPS, and in any mode when
        // IsResetAirplane is false.
        if ((!ConfigurationFilesLoader.SnapShotInteraction_Instance.IsGPSActive && !ConfigurationFilesLoader.IsDemoMode) || !IsResetAirplane)
        {
            AirplaneModel.SetActive(false);
            headingLine.active = false;
        }
        else
        {
            AirplaneModel.SetActive(true);
            headingLine.active = true;
        }

        // A sprite is switched only when the wanted one is inactive. It is turned on only while
        // AirplaneDisplayer.showAirplane is false. PosOffset.y is updated only on frames with no
        // switch.
        if (ThirdPersonButtonScript.IsThirdPerson && !Airplane3rdPersonObject.activeSelf)
        {
            if(!ConfigurationFilesLoader.AirplaneDisplayer_Instance.showAirplane)
                Airplane3rdPersonObject.SetActive(true);

            AirplaneTopDownObject.SetActive(false);
        }
        else if (!ThirdPersonButtonScript.IsThirdPerson && !AirplaneTopDownObject.activeSelf)
        {
            Airplane3rdPersonObject.SetActive(false);
            if (!ConfigurationFilesLoader.AirplaneDisplayer_Instance.showAirplane)
                AirplaneTopDownObject.SetActive(true);
        }
        else
            PosOffset.y = (airplaneModelTransform.localScale.y + 50f) * PosOffsetScaler;

        if(!ConfigurationFilesLoader.IsDemoMode)
        {
            // In live mode the airplane collider is off during endpoint or strip selection, run
            // selection, or a run sequence.
            if (FlyPlanStrip.endPointCollidersEnabled || FlyPlanStrip.stripCollidersEnabled || RunSelectButtonScript.Instance.IsRunSelection || SequenceButtonScript.isRunSequence)
            {
                AirplaneCollider.enabled = false;
            }
            else
            {
                AirplaneCollider.enabled = true;
            }
        }

        // In track-up mode the model position comes from the track-up branch above instead.
        if (!ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode)
        {
            PosOffset.z = AirplaneTopDownObject.transform.localScale.z * PosOffsetZScaler;
            AirplaneCollider.center = PosOffset;
            airplaneModelTransform.localPosition = PosOffset;
        }
        else
        {

        }

        airplaneModelTransform.localEulerAngles = RotOffset;

        Scale = ConfigurationFilesLoader.CameraController_Instance.GetCameraDistance() * Scaler;

        if (ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode && !ThirdPersonButtonScript.IsThirdPerson)
            Scale *= TrackupScaler;
        else if (ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode && ThirdPersonButtonScript.IsThirdPerson)
            Scale *= ThirdPersonScaler;

        // Only the sprite for the current view is rescaled. The other keeps its last scale.
        if (!ThirdPersonButtonScript.IsThirdPerson)
            AirplaneTopDownObject.transform.localScale = Vector3.one * Mathf.Clamp(Scale, ScaleMin, ScaleMax);
        else
            Airplane3rdPersonObject.transform.localScale = Vector3.one * Mathf.Clamp(Scale, ScaleMin, ScaleMax);

        AirplaneTopDownObject.transform.localPosition = Vector3.zero;
        Airplane3rdPersonObject.transform.localPosition = Vector3.zero;

        DrawHeadingLine();
        UpdateTakePictureTime();

        // During a run, the track-up airplane copies the airplane position with the line's
        // orientation.
        if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted)
            UpdateAirplaneTrackupObject();

        if (ConfigurationFilesLoader.IsDemoMode)
        {
            AirplaneCollider.center = Vector3.zero;

            UpdateDemoRun();
        }
    }

    /// <summary>
    /// Hides the ring during a run. Otherwise it shows the ring and sets its scale tween target to
    /// the active sprite's scale times PositionRingScale.
    /// </summary>
    void UpdatePositionRing()
    {
        Transform t = airplaneModelTransform.FindChild("Position Ring");
        if (t != null)
        {
            Vector3 to = Vector3.one;
            if (!ThirdPersonButtonScript.IsThirdPerson)
                to = AirplaneTopDownObject.transform.localScale;
            else
                to = Airplane3rdPersonObject.transform.localScale;

            if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted)
            {
                t.gameObject.SetActive(false);
                return;
            }
            else
            {
                if (!t.gameObject.activeSelf)
                    t.gameObject.SetActive(true);
            }

            t.gameObject.GetTweenScaleComponent().to = to * PositionRingScale;
        }
    }

    /// <summary>
    /// Shows the marker only in third person and scales it from the model's local scale times
    /// TargetMarkerScale.
    /// </summary>
    void UpdateTargetMarker()
    {
        if (IsResetTargetMarker)
        {

            if (ThirdPersonButtonScript.IsThirdPerson && !TargetMarker.activeSelf)
            {
                TargetMarker.SetActive(true);
            }
            else if (!ThirdPersonButtonScript.IsThirdPerson && TargetMarker.activeSelf)
            {
                TargetMarker.SetActive(false);
            }

            if (TargetMarker.activeSelf)
                targetmarkerTransform.localScale = airplaneModelTransform.localScale * TargetMarkerScale;
        }
    }

    /// <summary>
    /// In demo mode the track-up object follows the airplane's projection onto the line at the
    /// fixed step.
    /// </summary>
    void FixedUpdate()
    {
        if (ConfigurationFilesLoader.IsDemoMode)
        {
            trackupObjectTransform.position = Math3d.ProjectPointOnLineSegment(lineStart, lineEnd, this.transform.position);

            return;
        }
    }

    /// <summary>
    /// Fires once per completed demo run. DemoEndStarted blocks restarts during the roughly
    /// four-second sequence.
    /// </summary>
    void LateUpdate()
    {
        if (ConfigurationFilesLoader.IsDemoMode && !DemoEndStarted && AirPlaneFlyer.IsComplete && ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted)
        {
            DemoEndStarted = true;
            StartCoroutine(ResetEndRunComplete());
        }
    }

    /// <summary>
    /// DemoStartRunTimeLeft is elapsed time. For example, if the run is entered at t = 10, it reads
    /// 1.0 at t = 11 and 0 from t = 11.5 onward with the default of 1.5 s.
    /// </summary>
    void UpdateDemoRun()
    {
        Demo3DModel.SetLocalPosition(Demo3DPosOffset);
        Demo3DModel.SetLocalEulers(Demo3DRotOffset);
        Demo3DModel.SetLocalScale(AirplaneTopDownObject.transform.localScale * Demo3DScaleOffset);
        GagePanelScript.CrossCourseSelectedRunValue = Mathf.Abs(myTransform.localEulerAngles.y);
        GagePanelScript.CrossCourseValue = Mathf.Abs(myTransform.localEulerAngles.y);
        DemoStartRunTimeLeft = Time.time - DemoStartRunTime;

        if (DemoStartRunTimeLeft >= this.DemoStartRunTotalSeconds)
            DemoStartRunTimeLeft = 0;
    }

    /// <summary>
    /// Shows the abort panel for three seconds, comparing DemoRunCount with the strip's planned
    /// photo count, and only then exits the run.
    /// </summary>
    IEnumerator ResetEndRunAborted()
    {
        NGUITools.SetActiveChildren(ConfigurationFilesLoader.StatusPanel_Instance.EndRunPanel, true);
        int lastrunID = (int)ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.id;
        int currentCount = ConfigurationFilesLoader.DemoManager_Instance.DemoRunCount;
        int lastrunCount = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.GetCurrentPhotoCount();
        ConfigurationFilesLoader.StatusPanel_Instance.EndOfRuntTextColor = Color.black;
        ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunBGColor = Color.yellow;
        ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunText1 = "Line " + lastrunID + " aborted\n\n";
        ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunText2 = currentCount + " photos fired out of " + lastrunCount + " photos planned";
        ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunLabel.text = ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunText1 + ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunText2;
        ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunSprite.width = ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunLabel.width;
        ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunSprite.height = ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunLabel.height;
        yield return new WaitForSeconds(3);
        NGUITools.SetActiveChildren(ConfigurationFilesLoader.StatusPanel_Instance.EndRunPanel, false);

        ConfigurationFilesLoader.SnapShotInteraction_Instance.ExitRun();
    }

    /// <summary>
    /// Clears IsComplete first so LateUpdate cannot retrigger. The sequence runs: "standby" for 1
    /// s, hidden for 1 s, then completion text for 2 s. The completion text reports the planned
    /// count as the fired count. Finally it hides the panel and clears DemoEndStarted.
    /// </summary>
    IEnumerator ResetEndRunComplete()
    {
        AirPlaneFlyer.IsComplete = false;

        ConfigurationFilesLoader.SnapShotInteraction_Instance.ExitRun();

        NGUITools.SetActiveChildren(ConfigurationFilesLoader.StatusPanel_Instance.EndRunPanel, true);

        int lastrunID = (int)ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.id;
        int lastrunCount = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.GetCurrentPhotoCount();
        ConfigurationFilesLoader.StatusPanel_Instance.EndOfRuntTextColor = Color.black;
        ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunBGColor = Color.yellow;
        String linefinished = "Line finished, please standby...";
        ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunText1 = linefinished;
        ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunLabel.text = ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunText1;
        ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunSprite.width = ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunLabel.width;
        ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunSprite.height = ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunLabel.height;

        yield return new WaitForSeconds(1);

        //line 1 blinking
        NGUITools.SetActiveChildren(ConfigurationFilesLoader.StatusPanel_Instance.EndRunPanel, false);
        yield return new WaitForSeconds(1);
        NGUITools.SetActiveChildren(ConfigurationFilesLoader.StatusPanel_Instance.EndRunPanel, true);

        //line 2 blinking
        ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunText1 = "Line " + lastrunID + " completed\n\n";
        ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunText2 = lastrunCount + " photos fired out of " + lastrunCount + " photos planned";
        ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunLabel.text = ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunText1 + ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunText2;
        ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunSprite.width = ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunLabel.width;
        ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunSprite.height = ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunLabel.height;

        yield return new WaitForSeconds(2);


        NGUITools.SetActiveChildren(ConfigurationFilesLoader.StatusPanel_Instance.EndRunPanel, false);

        DemoEndStarted = false;
    }

    void UpdateAirplaneTrackupObject()
    {
        trackupairplaneTransform.position = this.transform.position;
        trackupairplaneTransform.rotation = trackupObjectTransform.rotation;
    }

    /// <summary>
    /// Only headers equal to "plane" are kept. The header and data are joined with '|', which the
    /// parser uses as a separator alongside ','.
    /// </summary>
    public void processAnUpdPacket(string header, string data)
    {
        if (string.Compare(header, "plane") != 0)
        {
            return;
        }
        receivedPacket = header + "|" + data;

        updatePositionFromReceivedPacket();
    }

    /// <summary>
    /// Token order after splitting: header, two position fields, heading, turn radius, GPS
    /// altitude, turning-radius flag, speed, convergence, minimum interval, interval. Empty fields
    /// are removed, so a blank field shifts every later one. Missing trailing fields keep their
    /// previous values. Fewer than three tokens throw.
    /// </summary>
    void updatePositionFromReceivedPacket()
    {
        if (string.Compare(receivedPacket, string.Empty) == 0)
        {
            receivedPosition = Vector3.zero;
            return;
        }

        const Char charSeparator = ',';
        const Char packetTypeSeparator = '|';
        Char[] separatorChars = new Char[] { charSeparator, packetTypeSeparator };
        String packetString;

        packetString = receivedPacket.ToString();
        String[] split = packetString.Split(separatorChars, StringSplitOptions.RemoveEmptyEntries);

        //parse the NML string back into a vector3
        String strHeader = split[0];

        if (string.Compare(strHeader.Trim(), "plane") != 0)
            return;

        if (Position.type == Position.Types.MidMeridian)
            receivedMMPosition = MidMeridianPosition.ParseStrings(split[1], split[2]);

        // The height is forced to the strip height, whatever altitude the packet carries.
        receivedPosition = Position.NormlizedToVector3(split[1], split[2]);
        receivedPosition.y = FlyPlanStrip.Height;
        //heading could be NaN
        //it's okay, receivedHeading will be set to NaN
        if (split.Length >= 4)
            receivedHeading = (float)double.Parse(split[3], CultureInfo.InvariantCulture);

        if (split.Length >= 5)
            receivedTurnRadius = (float)double.Parse(split[4], CultureInfo.InvariantCulture);

        if (split.Length >= 6)
            gpsAltitude = (float)double.Parse(split[5], CultureInfo.InvariantCulture);

        if (split.Length >= 7)
            receivedShowingTurningRadiusStatus = bool.Parse(split[6]);

        if(split.Length >= 8)
            receivedSpeedOverGround = (float)double.Parse(split[7], CultureInfo.InvariantCulture);        

        if (split.Length >= 9)
            Convergence = (float)double.Parse(split[8], CultureInfo.InvariantCulture);

        // If the packet has no speed field, this copies the last received speed.
        speed = receivedSpeedOverGround;
        Convergence += ConvergeOffset;

        ConfigurationFilesLoader.TurnRadidus_Instance.ResetRadiusCircles = receivedShowingTurningRadiusStatus;

        if (split.Length >= 10)
        {
            int mininterval = int.Parse(split[9]);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.confCamRecord.mininterval = mininterval;
        }

        if (split.Length >= 11)
        {
            int interval = int.Parse(split[10]);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.triggeringRecord.interval = interval;
        }

        // The deviation displayers are refreshed only in track-up mode, after all fields are
        // stored.
        if (ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode)
        {
            ConfigurationFilesLoader.CourseDeviationDisplayer_Instance.updateBasedOnAirplanePosition();
            ConfigurationFilesLoader.AltitudeDeviationDisplayer_Instance.updateBasedOnAirplanePosition();
            ConfigurationFilesLoader.CrossTrackDeviationDisplayer_Instance.UpdateBasedOnAirplanePosition();
        }
    }

    /// <summary>
    /// The line runs from the model (plus HeadingLineOffset) to lineLength along forward. In third
    /// person TPLineWidth is added, for example 2 + 0.5 = 2.5.
    /// </summary>
    void DrawHeadingLine()
    {
        headingLine.points3 = new Vector3[] {airplaneModelTransform.position + HeadingLineOffset, airplaneModelTransform.position + HeadingLineOffset + myTransform.forward * lineLength };

        float w = HeadingLineWidth;

        float tp = TPLineWidth;
        if (!ThirdPersonButtonScript.IsThirdPerson){
            headingLine.lineWidth = w;
        }
        else{
            headingLine.lineWidth = w + tp;
        }

        CurrentHeadingLineWidth = headingLine.lineWidth;
    }

	void DrawAirplaneToTrackupLine()
	{
		airplaneToTrackupLine.points3 = new Vector3[] { airplaneModelTransform.position, airplaneToPosition };
		airplaneToTrackupLine.lineWidth = LineWidth;
	}

    /// <summary>
    /// The object is first placed at the chosen start and turned to face the far end, which fixes
    /// its orientation. Its position is then replaced by the airplane's projection onto the new
    /// segment. For example, midpoint (0,0,0), direction (0,0,1) and LineLength 500 give endpoints
    /// (0,0,500) and (0,0,-500).
    /// </summary>
    public void SetTrackupObject()
    {
        Vector3 startPos = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.GetFlatCurrentStartPosition();
        Vector3 endPos = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.GetFlatCurrentEndPosition();

        Vector3 startTemp, endTemp;

        if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsStartPointSelected)
        {
            startTemp = startPos;
            endTemp = endPos;
        }
        else
        {
            startTemp = endPos;
            endTemp = startPos;
        }

        trackupObjectTransform.position = startTemp;
        trackupObjectTransform.LookAt(endTemp);

        Vector3 midpoint = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.GetFlatCurrentMidPoint();
        Vector3 dir = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.GetFlatDirection();

        lineStart = midpoint + dir * ConfigurationFilesLoader.TrackupView_Instance.LineLength;
        lineEnd = midpoint + -dir * ConfigurationFilesLoader.TrackupView_Instance.LineLength;
        trackupObjectTransform.position = Math3d.ProjectPointOnLineSegment(lineStart, lineEnd, myTransform.position);
    }

    /// <summary>
    /// With time 200 the rate is 0.5 per second, so a full lerp takes about two seconds at any
    /// frame rate. It stops early on a camera transition or when the airplane is off the received
    /// position. IsMoving is shared, so the first coroutine to finish clears it.
    /// </summary>
    IEnumerator MoveObject(Transform thisTransform, Vector3 startPos, Vector3 endPos, float time)
    {
        IsMoving = true;
        float i = 0.0f;
        float rate = 100f / time;
        while (i <= 1.0)
        {
            i += Time.deltaTime * rate;
            thisTransform.position = Vector3.Lerp(startPos, endPos, i);

            if (CameraControllerScript.isTransition || i >= 1.0f || myTransform.position != receivedPosition)
                break;

            yield return 0;
        }
        IsMoving = false;
    }

    /// <summary>
    /// Horizontal distance only, because the airplane point takes the track-up object's y. The
    /// result is clamped to 0.5..50000, so a directly overhead airplane gives 0.5.
    /// </summary>
    public float GetLineToAirplaneDistance()
    {
        Vector3 p1 = trackupObjectTransform.position;
        Vector3 p2 = myTransform.position;
        float dist = UnityHelper.Distance(p1, new Vector3(p2.x, p1.y, p2.z));

        return Mathf.Clamp(dist, 0.5f, 50000f);
    }

    /// <summary>
    /// The green tint resets once takePictureTime seconds have passed since
    /// PlayTakePictureAnimation.
    /// </summary>
    void UpdateTakePictureTime()
    {
        if (Time.time - prevtakePicture > takePictureTime && ConfigurationFilesLoader.TrackupView_Instance.isTakePicture)
        {
            ResetTakePicture();
        }
    }

    void ResetTakePicture()
    {
        ConfigurationFilesLoader.TrackupView_Instance.isTakePicture = false;

        SetNormalColor();

        prevtakePicture = 0;
    }

    public void PlayTakePictureAnimation()
    {
        ConfigurationFilesLoader.TrackupView_Instance.isTakePicture = true;

        SetAirplaneColor(RenderHelper.GetColor32(custom_colors.GREEN_4));

        prevtakePicture = Time.time;
    }

    public void SetAirplaneColor(Color color)
    {
        AirplaneTopDownObject.GetComponent<SpriteRenderer>().color = color;
        Airplane3rdPersonObject.GetComponent<SpriteRenderer>().color = color;
    }

    public void SetNormalColor()
    {
        AirplaneTopDownObject.GetComponent<SpriteRenderer>().color = AirplaneColor;
        Airplane3rdPersonObject.GetComponent<SpriteRenderer>().color = AirplaneColor;
    }

    /// <summary>
    /// Stores the new colour as the normal colour, so later resets after a take-picture tint return
    /// to it.
    /// </summary>
    public void ChangeNormalColor(Color color)
    {
        AirplaneColor = color;

        SetNormalColor();
    }
}
}
