/*
 * Drives a track-up flight view centred on the airplane. While TrackUpMode is set and a run is in
 * progress (or demo mode is on), Update redraws each frame a gray box around the airplane sized
 * from the photo footprint, a cyan safe-zone rectangle along the selected strip, green and red
 * lines reaching past the strip's ends, and three markers facing the anchor photo. The static
 * TrackupViewMode picks the camera distance and which overlays show, and LateUpdate reapplies the
 * camera and photo ticks when that mode changes. SetTrackupCamera enters the view through
 * EnterTrackUpView and RenderTrackupView, EnterThirdPerson swaps to the third-person camera, and
 * ExitTrackUpView restores the normal flight-plan overlays. Most state sits in public fields and
 * statics shared with the camera, loader and interaction singletons reached through
 * ConfigurationFilesLoader.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vectrosity;

namespace EvdaVan.MobileSnapSHOT
{
    public class TrackUpViewScript : MonoBehaviour {

        /// <summary>
        /// Corner points of the track-up rectangle, shared as a static; Update reads elements 0, 1
        /// and 3 to measure two adjacent side lengths, and this class does not write them.
        /// </summary>
        public static Vector3[] TrackupRectPoints = new Vector3[5];
        /// <summary>
        /// Decides which measured side of TrackupRectPoints becomes PhotoWidth in Update: true lays
        /// the longer side along the airplane's right axis, false the shorter one.
        /// </summary>
        public static bool IsLongWidth = true; //Public for 2D camera transitions

        /// <summary>
        /// Set true at the end of every track-up Update pass; nothing in this class clears it.
        /// </summary>
        public bool HasBeenEnabled;

        public float takePictureTime = 1f;
        public float TrackupZoomDistance = 1.0f;

        public float SelectedLineWidth = 0.3f;

        private GameObject Airplane;

        private float prevtakePicture;

        /// <summary>
        /// Shared view mode read by Update, LateUpdate and UpdateViewMode; the switch labels treat
        /// 1 and 2 as up views, 3 as off-line, 4 as run warning, 5 as run, 6 as chasing and 7 as
        /// "Flit Left All". Start forces 6 in demo mode.
        /// </summary>
        public static int TrackupViewMode = 0;

        public static bool isTrackupView = true;

        /// <summary>
        /// When true, SetTrackupBoxLine draws the airplane box red at width 0.5 instead of gray.
        /// </summary>
        public bool isTakePicture = false;
        private Color normalAirplaneColor;

        /// <summary>
        /// Green line that UpdateStartEndLines extends outward past the selected end of the strip;
        /// TrackupEndVectorLine, drawn red, extends past the other end.
        /// </summary>
        public VectorLine TrackupStartVectorLine;
        public VectorLine TrackupEndVectorLine;

        public float TrackupPanelScaler = 1.0f;

        public float OnLinePanelScaler = 0.0025f;
        public float ThirdPersonPanelScaler = 0.001f;

        public GameObject ThirdPersonPanel;
        public float TrackupPanelScale;

        /// <summary>
        /// Strip length, photo count and photo spacing, filled by RenderTrackupView from the
        /// selected strip; the spacing feeds UpdateTrackupPanel and the third-person distance.
        /// </summary>
        public float SelectedLineLength;
        public int SelectedPhotoCount = 0;
        public float SelectedPhotoSpacing = 0.0f;

        /// <summary>
        /// Chosen each frame by UpdateTrackupPanel from the on-line, third-person or off-line
        /// offset depending on the view mode.
        /// </summary>
        public float TrackupPanelOffset;
        public float OnLinePanelOffset = 0.1f;
        public float ThirdPersonPanelOffset = 0.3f;
        public float OffLinePanelOffset = 1.0f;

        public float TrackupScaler = 1.0f;
        public float TrackupNormalScaler = 1.0f;
        public float TrackupThirdPersonScaler = 0.25f;

        /// <summary>
        /// Parent of the four gray airplane-box lines; its active flag shows or hides the whole box
        /// and is mirrored into isTrackupBoxActive every Update.
        /// </summary>
        private GameObject TrackupBoxParentObject;

        private GameObject TrackupBoxLeft;
        private GameObject TrackupBoxRight;
        private GameObject TrackupBoxTop;
        private GameObject TrackupBoxBottom;

        /// <summary>
        /// Normal width of the airplane-box lines, also the width they are created with in Start.
        /// </summary>
        public float TrackupBoxLineWidth = 0.2f;

        public float BoxWidthScaler = 1.0f;
        public float BoxHeightScaler = 1.0f;
        public float BoxHeightOffset = 0.01f;

        /// <summary>
        /// Parent of the four cyan safe-zone lines, created 0.01 below the origin in Start and
        /// toggled by SetSafezone.
        /// </summary>
        private GameObject SafeZoneParentObject;

        private GameObject SafeZoneLeft;
        private GameObject SafeZoneRight;
        private GameObject SafeZoneTop;
        private GameObject SafeZoneBottom;

        /// <summary>
        /// Shorter of the two safe-zone side lengths, recomputed each track-up frame (or taken from
        /// the demo manager in demo mode); it sizes OnLineDistance and the safe-zone rectangle.
        /// </summary>
        public float SZWidth = 1.0f;
        public float SZLength = 1.0f;

        /// <summary>
        /// Safe-zone line widths for the normal and third-person views; SafeZonePosOffset lowers
        /// the zone lines below the strip.
        /// </summary>
        public float SafeZoneLineWidth = 0.3f;
        public float TPSafeZoneLineWidth = 0.7f;
        public float SafeZonePosOffset = 0.05f;

        public float SafeZoneScaler = 1.0f;

        /// <summary>
        /// Half-width of the safe zone: UpdateSafeZoneRect sets it each frame to SZWidth minus half
        /// of SZWidth, and PhotoScale and TakenPhotoScale are derived from it, so the inspector
        /// value matters only before the first frame.
        /// </summary>
        public float SafeZoneSize = 0.25f;
        public float NormalSafeZoneSize = 0.25f;
        public float TPSafeZoneSize = 0.5f;

        /// <summary>
        /// Static safe-zone corners read by Update to measure the zone's sides; this class does not
        /// assign them.
        /// </summary>
        public static Vector3 SafeZoneCorner1;
        public static Vector3 SafeZoneCorner2;
        public static Vector3 SafeZoneCorner3;
        public static Vector3 SafeZoneCorner4;

        public Vector3 SZCorner1;
        public Vector3 SZCorner2;

        VectorLine safeZoneRect;

        public float SafeZoneSizeOffset;

        /// <summary>
        /// Camera distance for the on-line modes 4 to 6, recomputed in Update as SZWidth plus
        /// OnLineDistanceOffset; SZWidth 4 with offset 0 gives 4.
        /// </summary>
        public float OnLineDistance = 2.0f;
        public float OnLineDistanceOffset = 0f;
        /// <summary>
        /// Airplane's distance from the line in modes 2 and 3; mode 3 multiplies it by
        /// OffLineDistScaler, so a distance of 3 becomes a camera distance of 30 with the default
        /// 10.
        /// </summary>
        public float OffLineDistance = 2.0f;
        public float OffLineDistScaler = 10.0f;

        float zoomTimeStep;

        public float ZoomSpeed = 0.5f;

        bool isZoomToAirplane = false;

        /// <summary>
        /// Gates the per-frame track-up block in Update and the camera reapplication in LateUpdate;
        /// set by EnterTrackUpView and cleared by ExitTrackUpView.
        /// </summary>
        public bool TrackUpMode = false;

        /// <summary>
        /// Cleared by SetTrackupCamera and EnterThirdPerson, and set when an on-line or off-line
        /// view setup finishes.
        /// </summary>
        bool isOnlineViewSetup = false;

        public float DemoOnLineCamOffset = 0.5f;
        public float OnLineCamOffset = 0.75f;
        /// <summary>
        /// Recomputed in UpdateViewMode as the current camera distance times
        /// OffLineCamOffsetScaler.
        /// </summary>
        public float OffLineCamOffset = 1.25f;
        public float OffLineCamOffsetScaler = 1.0f;

        public float CameraOffset;

        /// <summary>
        /// Inspector value of OnLineCamOffset, saved in Start before demo mode may replace it.
        /// </summary>
        float originalOnLineCamOffset;

        /// <summary>
        /// Set by UpdateViewMode: false in modes 2 and 3, true in modes 4 to 6.
        /// </summary>
        bool isScalePlannedPhoto = false;

        public Vector3 StripScale = Vector3.one;

        /// <summary>
        /// Scale of planned photo ticks; ScalePlannedPhotos sets it to SafeZoneSize times
        /// PhotoScaler, and Update rescales whenever the two no longer match.
        /// </summary>
        public float PhotoScale = 1.0f;
        public float PhotoScalerOffLine = 0.1f;
        public float PhotoLineWidthScale = 0.25f;
        public float TPLineWidthScale = 1.25f;
        /// <summary>
        /// Clamp range for third-person tick line widths, which UpdateOnlineView derives from the
        /// camera's horizontal distance to each photo; demo mode overwrites both from the demo
        /// manager.
        /// </summary>
        public float TPPhotoLineWidthMin = 1.0f;
        public float TPPhotoLineWidthMax = 10.0f;

        public float PhotoScaler = 0.5f;
        /// <summary>
        /// Scale of taken photos, set by ScaleTrackUpPhotos from SafeZoneSize with a floor of 0.25.
        /// </summary>
        public float TakenPhotoScale = 1.0f;

        public float TakenLineWidthScale = 1.0f;
        public float TakenPhotoScaler = 0.125f;

        public float FirstMarkerDistance;

        /// <summary>
        /// Flat position of the anchor photo the markers face, recomputed each frame in
        /// UpdateTrackupMarkers.
        /// </summary>
        public Vector3 FirstPhotoPosition;
        /// <summary>
        /// Direction along the strip from the anchor, reversed for the end anchor on multi-photo
        /// strips.
        /// </summary>
        public Vector3 LineDirection;

        public GameObject TrackupMarker1;
        Transform _trackupMarker1Transform;
        public GameObject TrackupMarker2;
        Transform _trackupMarker2Transform;
        public GameObject TrackupMarker3;
        Transform _trackupMarker3Transform;

        /// <summary>
        /// Static marker positions applied to the three markers every track-up frame; Start resets
        /// them to zero and nothing else in this class writes them.
        /// </summary>
        public static Vector3 Marker1Pos;
        public static Vector3 Marker2Pos;
        public static Vector3 Marker3Pos;

        /// <summary>
        /// Marker positions after UpdateTrackupMarkers has pinned their height, kept for reading.
        /// </summary>
        public Vector3 TMarker1;
        public Vector3 TMarker2;
        public Vector3 TMarker3;

        /// <summary>
        /// Mirrors the active flag of the box parent, refreshed at the start of every Update before
        /// any early return.
        /// </summary>
        public static bool isTrackupBoxActive;

        public bool IsMileDistance = true;

        public float MarkerScaler = 0.05f;
        public float TPMarkeScaler = 0.05f;

        VectorLine tuRect;

        public float LineLength = 10000.0f;

        Vector3 lineStart;
        Vector3 lineEnd;
        /// <summary>
        /// With scale s, the start and end lines reach s − 1 strip lengths beyond each strip end;
        /// the default 10 gives 9.
        /// </summary>
        public float StartEndLineScale = 10f;

        /// <summary>
        /// Id of the strip SelectedPhotosList was built from; a mismatch with the current strip
        /// makes UpdateOnlineView rebuild the list.
        /// </summary>
        public int SelectedID;

        /// <summary>
        /// Copy of TrackupViewMode taken late in each track-up Update; LateUpdate compares it with
        /// prevtrackupViewMode to detect a mode change.
        /// </summary>
        public int TVMode;
        /// <summary>
        /// Cleared in most mode branches of Update and LateUpdate; this class does not set it true.
        /// </summary>
        public static bool isRunningUp = false;
        /// <summary>
        /// Mode seen by the previous LateUpdate; the -1 written by SetTrackupCamera matches no
        /// mode, so the next LateUpdate sees a change.
        /// </summary>
        int prevtrackupViewMode = 0;

        public int FirstPhotoIndex = 0;
        public int LastPhotoIndex = 0;
        /// <summary>
        /// Photos of the selected strip, reversed by SetTrackupSelectedPhotos when the end point is
        /// the anchor.
        /// </summary>
        public List<FlightPlanPhotoPosition> SelectedPhotosList = new List<FlightPlanPhotoPosition>();

        public float ThirdDistanceScaler = 2.0f;
        public float ThirdViewDistance;

        public UILabel ThirdRunDistanceLabel;
        public UILabel ThirdTimeLabel;

        /// <summary>
        /// Camera distance read at the start of each Update; marker scale and OffLineCamOffset are
        /// derived from it.
        /// </summary>
        float cameraDistance;
        float prevCameraDistance;

        /// <summary>
        /// While true, GetIsDrawn re-activates hidden photo lines of the selected strip and reports
        /// false; SetTrackupSelectedPhotos sets it.
        /// </summary>
        public bool isRefreshSelectedPhotos = true;
        /// <summary>
        /// While true, UpdateOnlineView rebuilds SelectedPhotosList on each call; set when the list
        /// is first built and while chaining.
        /// </summary>
        public bool IsSetTrackupPhotosList = false;

        /// <summary>
        /// Enables the per-photo tick and X-line refresh in UpdateOnlineView; LateUpdate sets it on
        /// entering mode 5.
        /// </summary>
        public bool IsUpdateOnlinePhotos = true;

        public bool IsFirstRun = true;

        public Vector3 TrackupCamOffset;

        /// <summary>
        /// Airplane-box size along the right and forward axes, derived in Update from
        /// TrackupRectPoints or from the demo width.
        /// </summary>
        float PhotoWidth;
        float PhotoHeight;

        public bool IsPrevTrackupView = false;

        /// <summary>
        /// Set true by RenderTrackupView each time the view is rendered.
        /// </summary>
        public bool IsUpdateHidePhotoXs = false;

        /// <summary>
        /// Set in Update's transition switch: true in mode 5 and false in the default case.
        /// </summary>
        public bool isCase5 = false;
        /// <summary>
        /// Static flag that UpdateViewMode sets true in chasing mode 6 and false in modes 2 to 5.
        /// </summary>
        public static bool isCase6 = false;

		#region Start() & Update()

		/// <summary>
		/// Builds the overlay objects once: the airplane-box and safe-zone lines come from the
		/// loader's prefabs as two-point lines under their own parent objects, and the green start
		/// and red end lines are parented under this object. Marker transforms are cached because
		/// UpdateTrackupMarkers moves them every frame. The box, markers and third-person info
		/// start hidden and are turned on later by UpdateViewMode and RenderTrackupView.
		/// </summary>
		void Start()
		{
            originalOnLineCamOffset = OnLineCamOffset;
            if (ConfigurationFilesLoader.IsDemoMode)
            {
                // Demo mode starts in chasing mode 6 with the demo camera offset.
                TrackupViewMode = 6;
                OnLineCamOffset = DemoOnLineCamOffset;
            }
            else
            {
                OnLineCamOffset = originalOnLineCamOffset;
            }

			Airplane = ConfigurationFilesLoader.AirplaneController_Instance.gameObject;

            TrackupBoxParentObject = GameObject.Instantiate(ConfigurationFilesLoader.FlyPlanLoader_Instance.ParentObjectPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
            TrackupBoxParentObject.name = "Trackup Box Parent Object";

            TrackupBoxLeft = GameObject.Instantiate(ConfigurationFilesLoader.FlyPlanLoader_Instance.VectorLinePrefab) as GameObject;
            TrackupBoxLeft.transform.parent = TrackupBoxParentObject.transform;
            TrackupBoxRight = GameObject.Instantiate(ConfigurationFilesLoader.FlyPlanLoader_Instance.VectorLinePrefab) as GameObject;
            TrackupBoxRight.transform.parent = TrackupBoxParentObject.transform;
            TrackupBoxTop = GameObject.Instantiate(ConfigurationFilesLoader.FlyPlanLoader_Instance.VectorLinePrefab) as GameObject;
            TrackupBoxTop.transform.parent = TrackupBoxParentObject.transform;
            TrackupBoxBottom = GameObject.Instantiate(ConfigurationFilesLoader.FlyPlanLoader_Instance.VectorLinePrefab) as GameObject;
            TrackupBoxBottom.transform.parent = TrackupBoxParentObject.transform;

            Material ObjectMaterial = ConfigurationFilesLoader.FlyPlanLoader_Instance.LineMaterial;
            TrackupBoxLeft.GetComponent<VectorObjectExtend>().InitLineAuto("Trackup Box Left", 2, TrackupBoxLineWidth, Color.gray, ObjectMaterial);
            TrackupBoxRight.GetComponent<VectorObjectExtend>().InitLineAuto("Trackup Box Right", 2, TrackupBoxLineWidth, Color.gray, ObjectMaterial);
            TrackupBoxTop.GetComponent<VectorObjectExtend>().InitLineAuto("Trackup Box Top", 2, TrackupBoxLineWidth, Color.gray, ObjectMaterial);
            TrackupBoxBottom.GetComponent<VectorObjectExtend>().InitLineAuto("Trackup Box Bottom", 2, TrackupBoxLineWidth, Color.gray, ObjectMaterial);

            // The box stays hidden until UpdateViewMode enters mode 4, 5 or 6.
            SetTrackupBoxActive(false);

            // The safe-zone parent sits 0.01 lower than the box parent; its lines are additionally
            // drawn SafeZonePosOffset below the strip.
            SafeZoneParentObject = GameObject.Instantiate(ConfigurationFilesLoader.FlyPlanLoader_Instance.ParentObjectPrefab, new Vector3(0f, -0.01f, 0f), Quaternion.identity) as GameObject;
            SafeZoneParentObject.name = "Safe Zone Parent Object";

            SafeZoneLeft = GameObject.Instantiate(ConfigurationFilesLoader.FlyPlanLoader_Instance.VectorLinePrefab) as GameObject;
            SafeZoneLeft.transform.parent = SafeZoneParentObject.transform;
            SafeZoneRight = GameObject.Instantiate(ConfigurationFilesLoader.FlyPlanLoader_Instance.VectorLinePrefab) as GameObject;
            SafeZoneRight.transform.parent = SafeZoneParentObject.transform;
            SafeZoneTop = GameObject.Instantiate(ConfigurationFilesLoader.FlyPlanLoader_Instance.VectorLinePrefab) as GameObject;
            SafeZoneTop.transform.parent = SafeZoneParentObject.transform;
            SafeZoneBottom = GameObject.Instantiate(ConfigurationFilesLoader.FlyPlanLoader_Instance.VectorLinePrefab) as GameObject;
            SafeZoneBottom.transform.parent = SafeZoneParentObject.transform;

            SafeZoneLeft.GetComponent<VectorObjectExtend>().InitLineAuto("Safe Zone Left", 2, 0.2f, Color.cyan, ObjectMaterial);
            SafeZoneRight.GetComponent<VectorObjectExtend>().InitLineAuto("Safe Zone Right", 2, 0.2f, Color.cyan, ObjectMaterial);
            SafeZoneTop.GetComponent<VectorObjectExtend>().InitLineAuto("Safe Zone Top", 2, 0.2f, Color.cyan, ObjectMaterial);
            SafeZoneBottom.GetComponent<VectorObjectExtend>().InitLineAuto("Safe Zone Bottom", 2, 0.2f, Color.cyan, ObjectMaterial);

            // Each end line starts as a zero-length two-point line; UpdateStartEndLines replaces
            // its points every frame.
            TrackupStartVectorLine = new VectorLine("TrackupStartVectorLine", new Vector3[] { Vector3.zero, Vector3.zero }, ObjectMaterial, 10.0f, LineType.Continuous, Joins.Weld);
            TrackupStartVectorLine.vectorObject.GetComponent<Renderer>().material.color = RenderHelper.GetColor32(custom_colors.GREEN_4, 255);
            TrackupStartVectorLine.lineWidth = 0.25f;
            TrackupStartVectorLine.vectorObject.transform.parent = transform;
            TrackupStartVectorLine.Draw3D();

            TrackupEndVectorLine = new VectorLine("TrackupEndVectorLine", new Vector3[] { Vector3.zero, Vector3.zero }, ObjectMaterial, 10.0f, LineType.Continuous, Joins.Weld);
            TrackupEndVectorLine.vectorObject.GetComponent<Renderer>().material.color = RenderHelper.GetColor32(custom_colors.RED_4, 255);
            TrackupEndVectorLine.lineWidth = 0.25f;
            TrackupEndVectorLine.vectorObject.transform.parent = transform;
            TrackupEndVectorLine.Draw3D();

            _trackupMarker1Transform = TrackupMarker1.transform;
            _trackupMarker2Transform = TrackupMarker2.transform;
            _trackupMarker3Transform = TrackupMarker3.transform;
            // Markers start at the origin until their static positions are set.
            Marker1Pos = new Vector3();
            Marker2Pos = new Vector3();
            Marker3Pos = new Vector3();

            SetTrackupMarkers(false);
            EnableThirdPersonInfo(false);

            ConfigurationFilesLoader.FlyPlanLoader_Instance.CheckUpdatePhotoXs();
		}

        void Update()
        {
            // Refreshed before the early return so the shared flag tracks the box even outside a
            // run.
            isTrackupBoxActive = TrackupBoxParentObject.activeSelf;

            // Outside a run and outside demo mode the camera falls back to the automatic overview
            // and the run is exited; this repeats every frame until a run starts, and nothing
            // below runs.
            if (GlobalVariables.runInProgress == false && !ConfigurationFilesLoader.IsDemoMode)
            {
                ConfigurationFilesLoader.CameraController_Instance.SetAutoOverviewViewMode();
                ConfigurationFilesLoader.SnapShotInteraction_Instance.ExitRun();
                return;
            }

            ConfigurationFilesLoader.FlyPlanLoader_Instance.CheckTempPhotosIDs();

            // Keeps the overview component disabled while this script handles the run.
            if (ConfigurationFilesLoader.Overview_Instance.enabled)
            {
                ConfigurationFilesLoader.Overview_Instance.enabled = false;
            }

            cameraDistance = ConfigurationFilesLoader.CameraController_Instance.GetCameraDistance();

            // Order in this block matters: the scaling calls use SafeZoneSize from the previous
            // frame, UpdateViewMode sets the camera from last frame's OnLineDistance, and the
            // rectangle and safe zone are drawn only after their sizes are recomputed below.
            if (TrackUpMode)
            {
                if (ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip != null)
                {
                    // GetIsDrawn runs first on every pass and re-activates strip and photo lines
                    // as a side effect; the rescale happens when it reports true or when
                    // PhotoScale no longer equals SafeZoneSize × PhotoScaler, e.g. SafeZoneSize 2
                    // and PhotoScaler 0.5 expect 1.
                    if (GetIsDrawn() || PhotoScale != (SafeZoneSize * PhotoScaler))
                    {
                        ScalePlannedPhotos();
                        ScaleTrackUpPhotos();
                        ScaleSafeZone();
                    }
                    // Markers are rescaled every frame so their size follows the camera distance.
                    ScaleTrackupMarkers();
                }

                UpdateTrackupPanel();
                UpdateTrackupMarkers();
                UpdateStartEndLines();
                UpdateViewMode();

                // The safe zone's sides are measured from corner 1 to corners 4 and 3; the shorter
                // becomes SZWidth and the longer SZLength, so lengths 4 and 30 give width 4 and
                // length 30.
                float L1 = UnityHelper.Distance(SafeZoneCorner1, SafeZoneCorner4);
                float L2 = UnityHelper.Distance(SafeZoneCorner1, SafeZoneCorner3);

                if (L1 < L2)
                {
                    SZWidth = L1;
                    SZLength = L2;
                }
                else
                {
                    SZWidth = L2;
                    SZLength = L1;
                }

                // Two adjacent sides of the track-up rectangle. With R1 3 and R2 5, IsLongWidth
                // true gives PhotoWidth 5 and PhotoHeight 3, while false gives width 3 and height
                // 5.
                float R1 = UnityHelper.Distance(TrackupRectPoints[0], TrackupRectPoints[3]);
                float R2 = UnityHelper.Distance(TrackupRectPoints[0], TrackupRectPoints[1]);

                if (IsLongWidth)
                {
                    if (R1 < R2)
                    {
                        PhotoWidth = R2;
                        PhotoHeight = R1;
                    }
                    else
                    {
                        PhotoWidth = R1;
                        PhotoHeight = R2;
                    }
                }
                else
                {
                    if (R1 < R2)
                    {
                        PhotoWidth = R1;
                        PhotoHeight = R2;
                    }
                    else
                    {
                        PhotoWidth = R2;
                        PhotoHeight = R1;
                    }
                }

                // Demo mode replaces the measured sizes with the demo manager's width, making the
                // airplane box a square of that side.
                if (ConfigurationFilesLoader.IsDemoMode)
                {
                    SZWidth = ConfigurationFilesLoader.DemoManager_Instance.DemoSZWidth;
                    TPLineWidthScale = ConfigurationFilesLoader.DemoManager_Instance.DemoTPLineWidthScale;
                    PhotoWidth = SZWidth;
                    PhotoHeight = SZWidth;
                }

                // Recomputed after UpdateViewMode has already used it, so the new value reaches
                // the camera on the next frame.
                OnLineDistance = SZWidth + OnLineDistanceOffset;

                UpdateTrackupRect();
                UpdateSafeZoneRect();

                // UpdateTrackupPanel, called earlier in this block, therefore sees the previous
                // frame's mode, while LateUpdate sees this one.
                TVMode = TrackupViewMode;

                UpdateThirdPersonPanel();

                prevCameraDistance = cameraDistance;

                HasBeenEnabled = true;
            }

            // While the camera is transitioning, the per-mode view refresh reruns every frame:
            // mode 3 and the default redraw the off-line photo set, modes 5 and 6 the on-line
            // ticks, and modes 1, 2, 4 and 7 only update flags.
            if (CameraControllerScript.isTransition)
            {
                switch (TrackupViewMode)
                {
                    case 1: //UpViewLeft
                        break;
                    case 2: //UpViewRight
                        break;
                    case 3: //TrackupOffLine
                        UpdateOfflineView();
                        isRunningUp = false;
                        break;
                    case 4: //TrackupRunWarn
                        isRunningUp = false;
                        break;
                    case 5: //TrackupRun
                        isRunningUp = false;
                        isCase5 = true;
                        UpdateOnlineView();
                        break;
                    case 6:
                        isRunningUp = false;
                        UpdateOnlineView();
                        break; // Chasing mode
                    case 7: //Flit Left All.
                        break;
                    // Any unlisted mode, including 0, also shows the turn radius and clears
                    // isCase5.
                    default:
                        isCase5 = false;
                        ConfigurationFilesLoader.TurnRadidus_Instance.ShowTurnRadius();
                        UpdateOfflineView();
                        break;
                }
            }
        }

        /// <summary>
        /// Reapplies the camera and photo setup once per mode change, outside third person. Mode 3
        /// and the default rebuild the track-up camera at the airplane's current line distance,
        /// modes 4 and 5 refresh the on-line ticks, and mode 7 rebuilds at OnLineDistance only
        /// while the loader's chaining flag is set.
        /// </summary>
        void LateUpdate()
        {
            if (TrackUpMode == true && ThirdPersonButtonScript.IsThirdPerson == false && prevtrackupViewMode != TVMode)
            {
                switch (TrackupViewMode)
                {
                    case 1: //UpViewLeft
                        isRunningUp = false;
                        break;
                    case 2: //UpViewRight
                        isRunningUp = false;
                        break;
                    case 3:
                        SetTrackupCamera(ConfigurationFilesLoader.AirplaneController_Instance.GetLineToAirplaneDistance());
                        ConfigurationFilesLoader.FlyPlanLoader_Instance.CheckUpdatePhotoXs();
                        isRunningUp = false;
                        break; //TrackupOffLine
                    case 4:
                        isRunningUp = false;
                        UpdateOnlineView();
                        ConfigurationFilesLoader.FlyPlanLoader_Instance.CheckUpdatePhotoXs();
                        break; //TrackupRunWarn
                    case 5:
                        // Marking a transition makes Update's transition switch keep calling
                        // UpdateOnlineView while the flag stays set.
                        CameraControllerScript.isTransition = true;
                        UpdateOnlineView();
                        isRunningUp = false;

                        ConfigurationFilesLoader.TrackupView_Instance.IsUpdateOnlinePhotos = true;
                        break; //TrackupRun
                    case 6:
                        isRunningUp = false;
                        break; //Chasing mode
                    case 7:
                        if (FlyPlanLoader.boolRecord.chaining)
                        {
                            SetTrackupCamera(OnLineDistance);
                                UpdateOnlineView();
                            
                        }
                        break; //Flit Left All.
                    default:
                        SetTrackupCamera(ConfigurationFilesLoader.AirplaneController_Instance.GetLineToAirplaneDistance());
                        break;
                }
            }
            // Recorded after the switch, which also overrides the -1 that SetTrackupCamera writes
            // when it is called from here.
            prevtrackupViewMode = TVMode;
        }

        #endregion
        #region Private Update Functions


        /// <summary>
        /// Copies the status panel's two track-up labels into the third-person labels, treating the
        /// one with a colon as the time. With label 1 "12:30" and label 2 "3.2", label 2 fails the
        /// check, so the two swap and the time label shows "12:30"; if neither has a colon the swap
        /// still happens.
        /// </summary>
        void UpdateThirdPersonPanel()
        {
            string durLabel = ConfigurationFilesLoader.StatusPanel_Instance.TrackupLabel1.text;
            string timeLabel = ConfigurationFilesLoader.StatusPanel_Instance.TrackupLabel2.text;
            
            if (!timeLabel.Contains(":"))
            {
                durLabel = ConfigurationFilesLoader.StatusPanel_Instance.TrackupLabel2.text;
                timeLabel = ConfigurationFilesLoader.StatusPanel_Instance.TrackupLabel1.text;
            }
            ThirdRunDistanceLabel.text = durLabel;
            ThirdTimeLabel.text = timeLabel;
        }

        /// <summary>
        /// Sets the camera distance and airplane-box visibility for the current mode every frame.
        /// Modes 2 and 3 measure OffLineDistance and hide the box, with mode 3 pulling the camera
        /// back to that distance times OffLineDistScaler; modes 4 to 6 show the box and use
        /// OnLineDistance, or ThirdViewDistance in modes 5 and 6 when third person is on. Modes 1,
        /// 7 and unlisted ones leave the camera alone.
        /// </summary>
        void UpdateViewMode()
        {
            OffLineCamOffset = cameraDistance * OffLineCamOffsetScaler;

            switch (TrackupViewMode)
            {
                case 1: //UpViewLeft
                    break;
                case 2: //UpViewRight
                    isCase6 = false;
                    OffLineDistance = ConfigurationFilesLoader.AirplaneController_Instance.GetLineToAirplaneDistance();
                    isScalePlannedPhoto = false;
                    if (TrackupBoxParentObject != null && TrackupBoxParentObject.activeSelf)
                    {
                        SetTrackupBoxActive(false);
                    }
                    break;
                case 3: //TrackupOffLine
                    isCase6 = false;
                    OffLineDistance = ConfigurationFilesLoader.AirplaneController_Instance.GetLineToAirplaneDistance();
                    SetTrackupCameraSettings(OffLineDistance * OffLineDistScaler, OffLineCamOffset);
                    isScalePlannedPhoto = false;
                    if (TrackupBoxParentObject != null && TrackupBoxParentObject.activeSelf)
                    {
                        SetTrackupBoxActive(false);
                    }
                    break;
                case 4: //TrackupRunWarn
                    SetTrackupCameraSettings(OnLineDistance, OnLineCamOffset);
                    isCase6 = false;
                    isScalePlannedPhoto = true;
                    if (TrackupBoxParentObject != null && !TrackupBoxParentObject.activeSelf)
                    {
                        SetTrackupBoxActive(true);
                    }
                    break;
                case 5: //TrackupRun
                    isCase6 = false;
                    if (ThirdPersonButtonScript.IsThirdPerson == false)
                    {
                        SetTrackupCameraSettings(OnLineDistance, OnLineCamOffset);
                    }
                    else
                    {
                        SetTrackupCameraSettings(ThirdViewDistance, 0f);
                    }
                    isScalePlannedPhoto = true;

                    if (TrackupBoxParentObject != null && !TrackupBoxParentObject.activeSelf)
                    {
                        SetTrackupBoxActive(true);
                    }
                    break;
                case 6: //TrackupChasing
                    isCase6 = true;
                    if (ThirdPersonButtonScript.IsThirdPerson == false)
                    {
                        SetTrackupCameraSettings(OnLineDistance, OnLineCamOffset);
                    }
                    else
                    {
                        SetTrackupCameraSettings(ThirdViewDistance, 0f);
                    }
                    isScalePlannedPhoto = true;

                    if (TrackupBoxParentObject != null && !TrackupBoxParentObject.activeSelf)
                    {
                        SetTrackupBoxActive(true);
                    }
                    break; //Chasing mode
                case 7: //Flit Left All.
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Places the three markers and finds the anchor photo they face, which needs SelectedStrip
        /// to be set. The anchor is the displayed first photo with the strip direction when the
        /// start point is selected, otherwise the displayed last photo with the direction reversed;
        /// single-photo strips use the selected direction either way. Each marker moves to its
        /// static position, is lifted to FlyPlanStrip.Height, turned toward the anchor and then
        /// pitched to 90 degrees on X while keeping the heading LookAt gave it.
        /// </summary>
        void UpdateTrackupMarkers()
        {
            // Markers hide while the overview toolbar button is toggled in track-up mode; the
            // activeSelf checks avoid calling SetActive every frame.
            if (ConfigurationFilesLoader.SnapShotButtonPanel_Instance.OverviewButton.ToolbarButton.toggled && ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode)
            {
                if (TrackupMarker1.activeSelf)
                {
                    TrackupMarker1.SetActive(false);
                    TrackupMarker2.SetActive(false);
                    TrackupMarker3.SetActive(false);
                }
            }
            else
            {
                if (!TrackupMarker1.activeSelf)
                {
                    TrackupMarker1.SetActive(true);
                    TrackupMarker2.SetActive(true);
                    TrackupMarker3.SetActive(true);
                }
            }

            if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsStartPointSelected)
            {
                 FirstPhotoPosition = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.displayedFirstPhotoIndex].GetFlatPosition();
                if (!ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.isSinglePhotoStrip)
                {
                    LineDirection = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.GetFlatDirection();
                }
                else
                {
                    LineDirection = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.GetFlatSelectedDirection();
                }
            }
            else
            {
                FirstPhotoPosition = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.displayedLastPhotoIndex].GetFlatPosition();
                if (!ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.isSinglePhotoStrip)
                {
                    LineDirection = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.GetFlatDirection() * -1f;
                }
                else
                {
                    LineDirection = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.GetFlatSelectedDirection();
                }
            }
            
            _trackupMarker1Transform.position = Marker1Pos;
            _trackupMarker1Transform.SetPositionY(FlyPlanStrip.Height);

            _trackupMarker2Transform.position = Marker2Pos;
            _trackupMarker2Transform.SetPositionY(FlyPlanStrip.Height);

            _trackupMarker3Transform.position = Marker3Pos;
            _trackupMarker3Transform.SetPositionY(FlyPlanStrip.Height);

            _trackupMarker1Transform.LookAt(FirstPhotoPosition);
            _trackupMarker2Transform.LookAt(FirstPhotoPosition);
            _trackupMarker3Transform.LookAt(FirstPhotoPosition);

            _trackupMarker1Transform.SetLocalEulerX(90.0f);
            _trackupMarker2Transform.SetLocalEulerX(90.0f);
            _trackupMarker3Transform.SetLocalEulerX(90.0f);

            TMarker1 = _trackupMarker1Transform.position;
            TMarker2 = _trackupMarker2Transform.position;
            TMarker3 = _trackupMarker3Transform.position;

            // Distance from marker 1 to the anchor photo, kept in a public field.
            FirstMarkerDistance = UnityHelper.Distance(TMarker1, FirstPhotoPosition);
        }

        /// <summary>
        /// Rebuilds the green and red lines along the selected strip each frame. Both start as the
        /// strip segment, then offset = (start − end) with X and Z scaled by StartEndLineScale
        /// moves one point of each. With start (0,0,0), end (10,0,0) and scale 10 the offset is
        /// (−100,0,0): when the start point is selected green runs 0→−90 beyond the start and red
        /// 100→10 beyond the end; otherwise green runs 100→10 and red 0→−90, so green always
        /// reaches past the selected end.
        /// </summary>
        void UpdateStartEndLines()
        {
            Vector3 start = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.GetFlatCurrentStartPosition();
            Vector3 end = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.GetFlatCurrentEndPosition();

            // Each line gets its own new array, so moving one line's point does not move the
            // other's.
            TrackupStartVectorLine.points3 = new Vector3[] { start, end };
            TrackupEndVectorLine.points3 = new Vector3[] { start, end };

            Vector3 distance = start - end;

            Vector3 offset = Vector3.Scale(distance, new Vector3(StartEndLineScale, 1f, StartEndLineScale));

            if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsStartPointSelected)
            {
                TrackupStartVectorLine.points3[1] = TrackupStartVectorLine.points3[1] + offset;
                TrackupEndVectorLine.points3[0] = TrackupEndVectorLine.points3[0] - offset;
            }
            else
            {
                offset = Vector3.Scale(distance, new Vector3(StartEndLineScale, 1f, StartEndLineScale));
                TrackupStartVectorLine.points3[0] = TrackupStartVectorLine.points3[0] - offset;
                TrackupEndVectorLine.points3[1] = TrackupEndVectorLine.points3[1] + offset;
            }

            float LineWidth = SelectedLineWidth;

            TrackupStartVectorLine.lineWidth = LineWidth;
            TrackupEndVectorLine.lineWidth = LineWidth;

            TrackupStartVectorLine.Draw3D();
            TrackupEndVectorLine.Draw3D();

            // The normal selected-strip line is deactivated on every frame this runs.
            ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedVectorStrip.active = false;
        }

        /// <summary>
        /// Draws the safe zone as four cyan lines around the selected strip, SafeZonePosOffset
        /// below it. The perpendicular is the strip direction rotated 90 degrees about Y, and each
        /// side sits SafeZoneSize from the centre line: SZWidth 4 gives SafeZoneSizeOffset 2 and
        /// SafeZoneSize 2, so the zone is 4 wide across the strip. The top and bottom lines close
        /// the ends at the start and end positions, and third person uses the wider
        /// TPSafeZoneLineWidth.
        /// </summary>
        void UpdateSafeZoneRect()
        {
            Vector3 start = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.GetFlatCurrentStartPosition() - (Vector3.up * SafeZonePosOffset);
            Vector3 end = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.GetFlatCurrentEndPosition() - (Vector3.up * SafeZonePosOffset);

            Vector3 StripDirection = Vector3.Normalize(ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.GetFlatDirection());
            Vector3 crossProduct = Quaternion.Euler(0, 90, 0) * StripDirection;

            float lineWidth = 1f;
            if (ThirdPersonButtonScript.IsThirdPerson == false)
            {
                lineWidth = SafeZoneLineWidth;
            }
            else
            {
                lineWidth = TPSafeZoneLineWidth;
            }

            SafeZoneSizeOffset = SZWidth * 0.5f;
            SafeZoneSize = SZWidth - SafeZoneSizeOffset;

            if (SafeZoneLeft != null)
            {
                Vector3[] points = new Vector3[] { start - (crossProduct * SafeZoneSize), end - (crossProduct * SafeZoneSize) };
                SafeZoneLeft.GetComponent<VectorObjectExtend>().SetLine(points, lineWidth, Color.cyan);
            }
            if (SafeZoneRight != null)
            {
                Vector3[] points = new Vector3[] { start + (crossProduct * SafeZoneSize), end + (crossProduct * SafeZoneSize) };
                SafeZoneRight.GetComponent<VectorObjectExtend>().SetLine(points, lineWidth, Color.cyan);
            }
            if (SafeZoneTop != null)
            {
                Vector3[] points = new Vector3[] { start - (crossProduct * SafeZoneSize), start + (crossProduct * SafeZoneSize) };
                SafeZoneTop.GetComponent<VectorObjectExtend>().SetLine(points, lineWidth, Color.cyan);
            }
            if (SafeZoneBottom != null)
            {
                Vector3[] points = new Vector3[] { end - (crossProduct * SafeZoneSize), end + (crossProduct * SafeZoneSize) };
                SafeZoneBottom.GetComponent<VectorObjectExtend>().SetLine(points, lineWidth, Color.cyan);
            }

            // Copies of the static corners kept in instance fields for reading.
            SZCorner1 = SafeZoneCorner1;
            SZCorner2 = SafeZoneCorner2;
        }

        /// <summary>
        /// Draws the gray box around the airplane, aligned to its forward and right axes and raised
        /// by BoxHeightOffset. With PhotoWidth 6 and PhotoHeight 4 the half sizes are 3 and 2, so
        /// point1 is 3 left and 2 ahead of the centre, point2 3 right and 2 ahead, and points 3 and
        /// 4 the matching corners 2 behind; the sides join them as top, left, bottom and right.
        /// </summary>
        void UpdateTrackupRect()
        {
            Vector3 TrackUpViewCenter = new Vector3(ConfigurationFilesLoader.AirplaneController_Instance.transform.position.x, ConfigurationFilesLoader.AirplaneController_Instance.transform.position.y + BoxHeightOffset, ConfigurationFilesLoader.AirplaneController_Instance.transform.position.z);
            Vector3 NorthDirection = ConfigurationFilesLoader.AirplaneController_Instance.MyTransform.forward;
            Vector3 RightDirection = ConfigurationFilesLoader.AirplaneController_Instance.MyTransform.right;

            float BoxWidth = PhotoWidth;
            float BoxHeight = PhotoHeight;

            float hW = BoxWidth * 0.5f;
            float hH = BoxHeight * 0.5f;

            Vector3 point1 = TrackUpViewCenter + (-RightDirection * hW) + (NorthDirection * hH);
            Vector3 point2 = TrackUpViewCenter + (RightDirection * hW) + (NorthDirection * hH);
            Vector3 point3 = TrackUpViewCenter + (-RightDirection * hW) + (-NorthDirection * hH);
            Vector3 point4 = TrackUpViewCenter + (RightDirection * hW) + (-NorthDirection * hH);

            SetTrackupBoxLine(TrackupBoxTop, point1, point2);
            SetTrackupBoxLine(TrackupBoxLeft, point1, point3);
            SetTrackupBoxLine(TrackupBoxBottom, point3, point4);
            SetTrackupBoxLine(TrackupBoxRight, point2, point4);
        }

        /// <summary>
        /// Picks the panel offset and scaler for modes 4 to 6 using the previous frame's TVMode.
        /// With OnLineDistance 4, a photo spacing under 1 gives an on-line offset of 0.2 and a
        /// spacing of 1 or more gives 2; third person uses the fixed third-person offset and scaler
        /// instead. Other modes take OffLinePanelOffset and keep the last scaler.
        /// </summary>
        void UpdateTrackupPanel()
        {
            if (TVMode == 4 || TVMode == 5 || TVMode == 6)
            {
                if (SelectedPhotoSpacing < 1f)
                {
                    OnLinePanelOffset = (OnLineDistance * 0.5f) * 0.1f;
                }
                else
                {
                    OnLinePanelOffset = (OnLineDistance * 0.5f);
                }
                if (ThirdPersonButtonScript.IsThirdPerson == false)
                {

                    TrackupPanelOffset = OnLinePanelOffset;
                    TrackupPanelScaler = OnLinePanelScaler;
                }
                else
                {
                    TrackupPanelOffset = ThirdPersonPanelOffset;
                    TrackupPanelScaler = ThirdPersonPanelScaler;
                }
            }
            else
            {
                TrackupPanelOffset = OffLinePanelOffset;
            }
        }

        /// <summary>
        /// Re-activates the selected strip's fly line and, while isRefreshSelectedPhotos is set,
        /// each inactive photo line from firstPhotoIndex through lastPhotoIndex inclusive, skipping
        /// photos with no photoLine. It returns the negation of isRefreshSelectedPhotos, so it
        /// reports false during a refresh and true otherwise.
        /// </summary>
        bool GetIsDrawn()
        {
            FlyPlanStrip strip = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip;
            if(!strip.FlyLine.active){
                strip.FlyLine.active = true; //Line isn't always re-drawn, so we need to re-activate it to get a proper line length
            }
            int photoCounts = 0;
            if (isRefreshSelectedPhotos)
            {
                for (int i = strip.firstPhotoIndex; i < strip.lastPhotoIndex + 1; i++)
                {
                    
                    if (ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[i].photoLine != null)
                    {
                        if (ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[i].photoLine.active == false)
                        {
                            ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[i].photoLine.active = true;
                            photoCounts++;
                        }
                    }
                }
                if (photoCounts == strip.GetCurrentPhotoCount())
                {
                    isRefreshSelectedPhotos = true;
                }
            }
            return (!isRefreshSelectedPhotos);
        }

        /// <summary>
        /// Sets up photo ticks for the on-line modes. When the loader holds no temporary photos, it
        /// builds SelectedPhotosList if empty (or rebuilds it while chaining) and draws every tick
        /// alternating blue and orange. With photo ticks shown it rebuilds the list when flagged or
        /// when the strip changed, then recolors and resizes each tick and refreshes the X lines of
        /// updated photos; with ticks hidden it deactivates the selected photo lines instead.
        /// </summary>
        void UpdateOnlineView()
        {
            Color myColor = Color.blue;
            int colorIndex = 0;
            if (ConfigurationFilesLoader.FlyPlanLoader_Instance.IsStartEndEnabled)
            {
                ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableStarEndPoints(false);
            }

            if (ConfigurationFilesLoader.FlyPlanLoader_Instance.TempPhotoParent.transform.childCount == 0)
            {
                if (SelectedPhotosList.Count == 0)
                {
                    SetTrackupSelectedPhotos();
                    IsSetTrackupPhotosList = true;
                }
                if (FlyPlanLoader.boolRecord.chaining)
                {
                    SetTrackupSelectedPhotos();
                }
                // Index 0 is blue, 1 orange, 2 blue, and so on.
                for (int i = 0; i < SelectedPhotosList.Count; i++)
                {
                    if (colorIndex % 2 == 0)
                    {
                        myColor = Color.blue;
                    }
                    else
                    {
                        myColor = RenderHelper.GetColor32(custom_colors.ORANGE_1, 255);
                    }
                    SelectedPhotosList[i].SetTrackUpView(PhotoScale, SelectedLineWidth, myColor);
                    colorIndex++;
                }
            }
            if(FlyPlanLoader.boolRecord.chaining){
                IsSetTrackupPhotosList = true;
            }
            int photoCount = 0;
            colorIndex = 0;
            float myDistance;

            SetSelectedStrip(true);
            if (FlyPlanLoader.boolRecord.photoTicksShow == true)
            {
                if (IsSetTrackupPhotosList || SelectedID != (int)ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.id)
                {
                    SetTrackupSelectedPhotos();
                }
                // When the leg's planned-photo parent has no children, the photoLine references
                // held by the list are dropped.
                if (ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanPlannedPhotosParent(ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.legId).childCount == 0)
                {
                    ResetSelectedPhotoList();
                }
                if (IsUpdateOnlinePhotos)
                {
                    // Stops early if the camera leaves track-up mode partway through the loop.
                    foreach (FlightPlanPhotoPosition photo in SelectedPhotosList)
                    {
                        if (!ConfigurationFilesLoader.CameraController_Instance.IsTrackupMode)
                        {
                            break;
                        }

                        photoCount++;
                        // Multi-photo strips alternate blue and orange unless the selected run has
                        // MSL data and the navigation record asks to use it, in which case every
                        // tick is blue.
                        if(!ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.isSinglePhotoStrip)
                        {   
                            if(ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.hasMslData && ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.use_photo_msl)
                            {
                                myColor = Color.blue;
                            }
                            else if (colorIndex % 2 == 0)
                            {
                                myColor = Color.blue;
                            }
                            else
                            {
                                myColor = RenderHelper.GetColor32(custom_colors.ORANGE_1, 255);
                            }
                        }
                        else 
                        {
                            // On single-photo strips the color is set to blue at index 1, the one
                            // entry that gets a tick below; the others are hidden with
                            // EnablePhotoTick(false).
                            if (colorIndex == 1)
                                myColor = Color.blue;
                        }


                        


                        if (ThirdPersonButtonScript.IsThirdPerson == false)
                        {
                            if (!ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.isSinglePhotoStrip)
                            {
                                photo.SetTrackUpView(PhotoScale, SelectedLineWidth, myColor);

                            }
                            else if (colorIndex == 1)
                            {
                                photo.SetTrackUpView(PhotoScale, SelectedLineWidth, myColor);
                                //Only tick one point
                            }
                            else
                                photo.EnablePhotoTick(false);
                        }
                        else
                        {
                            // In third person the tick width follows the horizontal
                            // camera-to-photo distance (the camera's Y is replaced by the
                            // photo's), clamped to the min/max range: with range 1 to 10, distance
                            // 25 gives 10 and distance 0.4 gives 1.
                            Vector3 CameraPoint = ConfigurationFilesLoader.CameraController_Instance.GetCameraPosition();
                            Vector3 flatPhotoPoint = photo.GetFlatPosition();
                            Vector3 CameraFlatPoint = new Vector3(CameraPoint.x, flatPhotoPoint.y, CameraPoint.z);
                            float distCamToPoint = UnityHelper.Distance(flatPhotoPoint, CameraFlatPoint);

                            if (ConfigurationFilesLoader.IsDemoMode)
                                TPPhotoLineWidthMin = ConfigurationFilesLoader.DemoManager_Instance.DemoTPLineWidthMin;
                            if (ConfigurationFilesLoader.IsDemoMode)
                                TPPhotoLineWidthMax = ConfigurationFilesLoader.DemoManager_Instance.DemoTPLineWidthMax;

                            myDistance = Mathf.Clamp(distCamToPoint, TPPhotoLineWidthMin, TPPhotoLineWidthMax);
                            
                            if(!ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.isSinglePhotoStrip)
                            {
                                photo.SetTrackUpView(PhotoScale, myDistance, myColor);

                            }
                            else if (colorIndex == 1)
                            {
                                photo.SetTrackUpView(PhotoScale, myDistance, myColor);
                                //Only show 1 point
                            }
                            else
                                photo.EnablePhotoTick(false);

                            
                        }
                        colorIndex++;
                    }

                    // Updated photos from UpdateIndexMin onward: those whose takeRunIndex differs
                    // from TotalRuns have their X and updated photo hidden, and those matching it
                    // get their track-up X line refreshed.
                    List<FlightPlanPhotoPosition> tmpupdated = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoUpdatePositions;
                    for (int j = ConfigurationFilesLoader.FlyPlanLoader_Instance.UpdateIndexMin; j < tmpupdated.Count; j++)
                    {
                        if (!ConfigurationFilesLoader.CameraController_Instance.IsTrackupMode)
                        { break; }

                        FlightPlanPhotoPosition photo = tmpupdated[j];

                        if (photo.takeRunIndex != ConfigurationFilesLoader.Instance.TotalRuns)
                        {
                            photo.HideTrackupXPhotoPosition();
                            photo.HideUpdatedPhoto();
                        }
                        else
                        {
                            photo.UpdateTrackupPhotoXLine();
                        }
                    }
                }

            }
            else
            {
                // With photo ticks off, the selected photos' lines are deactivated instead.
                foreach (FlightPlanPhotoPosition photo in SelectedPhotosList)
                {
                    if (photo.photoLine != null) { photo.photoLine.active = false; }
                }
            }
            isOnlineViewSetup = true;
        }

        /// <summary>
        /// Coroutine form of UpdateOnlineView that spreads the same work over frames: it yields
        /// once after hiding the start and end points, before each initial tick, after each photo
        /// in the main loop and after each updated photo. Unlike UpdateOnlineView, its loops do not
        /// stop when the camera leaves track-up mode, so they run to the end one item per frame.
        /// </summary>
        IEnumerator UpdateOnlineViewCR()
        {
            Color myColor = Color.blue;
            int colorIndex = 0;

            if (ConfigurationFilesLoader.FlyPlanLoader_Instance.IsStartEndEnabled)
            {
                ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableStarEndPoints(false);
            }

            yield return null;

            if (ConfigurationFilesLoader.FlyPlanLoader_Instance.TempPhotoParent.transform.childCount == 0)
            {
                if (SelectedPhotosList.Count == 0)
                {
                    SetTrackupSelectedPhotos();
                    IsSetTrackupPhotosList = true;
                }
                if (FlyPlanLoader.boolRecord.chaining)
                {
                    SetTrackupSelectedPhotos();
                }
                for (int i = 0; i < SelectedPhotosList.Count; i++)
                {
                    if (colorIndex % 2 == 0)
                    {
                        myColor = Color.blue;
                    }
                    else
                    {
                        myColor = RenderHelper.GetColor32(custom_colors.ORANGE_1, 255);
                    }
                    yield return null;

                    SelectedPhotosList[i].SetTrackUpView(PhotoScale, SelectedLineWidth, myColor);
                    colorIndex++;

                }
            }
            if (FlyPlanLoader.boolRecord.chaining)
            {
                IsSetTrackupPhotosList = true;
            }
            int photoCount = 0;
            colorIndex = 0;
            float myDistance;

            SetSelectedStrip(true);
            if (FlyPlanLoader.boolRecord.photoTicksShow == true)
            {
                if (IsSetTrackupPhotosList || SelectedID != (int)ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.id)
                {
                    SetTrackupSelectedPhotos();
                }

                if (ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanPlannedPhotosParent(ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.legId).childCount == 0)
                {
                    ResetSelectedPhotoList();
                }

                if (IsUpdateOnlinePhotos)
                {
                    for (int vPhotoCount = 0; vPhotoCount < SelectedPhotosList.Count; vPhotoCount++)
                    {
                        photoCount = vPhotoCount;
                        FlightPlanPhotoPosition photo = SelectedPhotosList[vPhotoCount];

                        if (!ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.isSinglePhotoStrip)
                        {
                            if (ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.hasMslData && ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.use_photo_msl)
                            {
                                myColor = Color.blue;
                            }
                            else if (colorIndex % 2 == 0)
                            {
                                myColor = Color.blue;
                            }
                            else
                            {
                                myColor = RenderHelper.GetColor32(custom_colors.ORANGE_1, 255);
                            }
                        }
                        else if (colorIndex == 1)
                        {
                            myColor = Color.blue;
                        }

                        if (ThirdPersonButtonScript.IsThirdPerson == false)
                        {
                            if (!ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.isSinglePhotoStrip)
                            {
                                photo.SetTrackUpView(PhotoScale, SelectedLineWidth, myColor);

                            }
                            else if (colorIndex == 1)
                            {
                                photo.SetTrackUpView(PhotoScale, SelectedLineWidth, myColor);
                                //Only tick one point
                            }
                            else
                                photo.EnablePhotoTick(false);
                        }
                        else
                        {
                            Vector3 CameraPoint = ConfigurationFilesLoader.CameraController_Instance.GetCameraPosition();
                            Vector3 flatPhotoPoint = photo.GetFlatPosition();
                            Vector3 CameraFlatPoint = new Vector3(CameraPoint.x, flatPhotoPoint.y, CameraPoint.z);
                            float distCamToPoint = UnityHelper.Distance(flatPhotoPoint, CameraFlatPoint);

                            if (ConfigurationFilesLoader.IsDemoMode)
                                TPPhotoLineWidthMin = ConfigurationFilesLoader.DemoManager_Instance.DemoTPLineWidthMin;
                            if (ConfigurationFilesLoader.IsDemoMode)
                                TPPhotoLineWidthMax = ConfigurationFilesLoader.DemoManager_Instance.DemoTPLineWidthMax;

                            myDistance = Mathf.Clamp(distCamToPoint, TPPhotoLineWidthMin, TPPhotoLineWidthMax);

                            if (!ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.isSinglePhotoStrip)
                            {
                                photo.SetTrackUpView(PhotoScale, myDistance, myColor);

                            }
                            else if (colorIndex == 1)
                            {
                                photo.SetTrackUpView(PhotoScale, myDistance, myColor);
                                //Only show 1 point
                            }
                            else
                                photo.EnablePhotoTick(false);
                        }
                        yield return null;
                        colorIndex++;
                    }

                    List<FlightPlanPhotoPosition> tmpupdated = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoUpdatePositions;
                    for (int j = ConfigurationFilesLoader.FlyPlanLoader_Instance.UpdateIndexMin; j < tmpupdated.Count; j++)
                    {
                        FlightPlanPhotoPosition photo = tmpupdated[j];

                        if (photo.takeRunIndex != ConfigurationFilesLoader.Instance.TotalRuns)
                        {
                            photo.HideTrackupXPhotoPosition();
                            photo.HideUpdatedPhoto();
                        }
                        else
                        {
                            photo.UpdateTrackupPhotoXLine();
                        }
                        yield return null;
                    }
                }

            }
            else
            {
                foreach (FlightPlanPhotoPosition f in SelectedPhotosList)
                {
                    if (f.photoLine != null) { f.photoLine.active = false; }
                }
            }
            isOnlineViewSetup = true;
        }

        void CheckSelectedPhotoList()
        {
        }

        /// <summary>
        /// Clears each listed photo's photoLine reference without changing the list, so later null
        /// checks skip those lines.
        /// </summary>
        void ResetSelectedPhotoList()
        {
            foreach (FlightPlanPhotoPosition photo in SelectedPhotosList)
            {
                photo.photoLine = null;
            }
        }

        /// <summary>
        /// Off-line view setup: hides the start and end points and the selected strip, turns off
        /// the selected photos' lines, and draws just the strip's first and last photos at the
        /// off-line scale and width. A non-empty result from GetFirstLastPhotos is read as a
        /// first/last pair, so it must hold at least two entries.
        /// </summary>
        void UpdateOfflineView()
        {
            // Hide SelectedStrip because we don't want photo lines hidden behind it
            if (ConfigurationFilesLoader.FlyPlanLoader_Instance.IsStartEndEnabled)
            {
                ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableStarEndPoints(false);
            }

            Color myColor = Color.blue;

            SetSelectedStrip(false);

            foreach (FlightPlanPhotoPosition photo in SelectedPhotosList)
            {
                if (photo.photoLine != null) { photo.photoLine.active = false; }
            }

                List<FlightPlanPhotoPosition> startEndPhotos = ConfigurationFilesLoader.SnapShotInteraction_Instance.GetFirstLastPhotos();
                if (startEndPhotos.Count > 0)
                {
                    startEndPhotos[0].SetTrackUpView(PhotoScalerOffLine, PhotoLineWidthScale, myColor);
                    startEndPhotos[1].SetTrackUpView(PhotoScalerOffLine, PhotoLineWidthScale, myColor);
                }

                isOnlineViewSetup = true;
        }

        /// <summary>
        /// Rebuilds SelectedPhotosList from the interaction's selected photos and records the strip
        /// id so UpdateOnlineView can detect a strip change. The list is reversed in place when the
        /// end point is the anchor, matching UpdateTrackupMarkers, which anchors on the last photo
        /// in that case. Setting isRefreshSelectedPhotos makes the next GetIsDrawn re-activate the
        /// strip's photo lines.
        /// </summary>
        public void SetTrackupSelectedPhotos()
        {
            isRefreshSelectedPhotos = true;

            SelectedID = (int)ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.id;
            SelectedPhotosList = ConfigurationFilesLoader.SnapShotInteraction_Instance.GetSelectedPhotos();

            if (!ConfigurationFilesLoader.SnapShotInteraction_Instance.IsStartPointSelected)
            {
                SelectedPhotosList.Reverse();
            }
        }

        #endregion

        void SetTrackupCameraSettings(float distance, float offset)
        {
            ConfigurationFilesLoader.CameraController_Instance.SetCameraDistance(distance);
        }

        void SetSelectedStrip(bool enable)
        {
            ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableSelectedStrip(enable);
        }

        void SetTrackupMarkers(bool enabled)
        {
            TrackupMarker1.SetActive(enabled);
            TrackupMarker2.SetActive(enabled);
            TrackupMarker3.SetActive(enabled);
        }

        void SetStartAndEndLines(bool enabled)
        {
            TrackupStartVectorLine.active = enabled;
            TrackupEndVectorLine.active = enabled;
        }

        /// <summary>
        /// Sets the MeshRenderer enabled flag on the Start, End and Side children under both the
        /// Left and Right children of a safe-zone object; each of those six must exist, or
        /// FindChild returns null and the chained call throws.
        /// </summary>
        void SetZone(GameObject zone, bool isOn)
        {
            isOn = false;
            zone.transform.FindChild("Left").transform.FindChild("Start").GetComponent<MeshRenderer>().enabled = isOn;
            zone.transform.FindChild("Left").transform.FindChild("End").GetComponent<MeshRenderer>().enabled = isOn;
            zone.transform.FindChild("Left").transform.FindChild("Side").GetComponent<MeshRenderer>().enabled = isOn;
            zone.transform.FindChild("Right").transform.FindChild("Start").GetComponent<MeshRenderer>().enabled = isOn;
            zone.transform.FindChild("Right").transform.FindChild("End").GetComponent<MeshRenderer>().enabled = isOn;
            zone.transform.FindChild("Right").transform.FindChild("Side").GetComponent<MeshRenderer>().enabled = isOn;
        }

        /// <summary>
        /// Activates the line and sets its color, width and points; it does not draw, so a Draw
        /// call has to follow for the change to show.
        /// </summary>
        void SetSafeZoneLine(VectorLine szLine, float lineWidth, Vector3[] points, Color color)
        {
            szLine.active = true;
            szLine.vectorObject.GetComponent<Renderer>().material.color = color;
            szLine.lineWidth = lineWidth;
            szLine.points3 = points;
        }

        /// <summary>
        /// Color and width precedence: gray at TrackupBoxLineWidth, third person swaps in
        /// TPLineWidthScale as the width, and isTakePicture overrides both with red at 0.5. A null
        /// line object is skipped.
        /// </summary>
        void SetTrackupBoxLine(GameObject lineObject, Vector3 point1, Vector3 point2)
        {
            Color myColor = Color.gray;
            float lineWidth = TrackupBoxLineWidth;
            if (ThirdPersonButtonScript.IsThirdPerson)
            {
                lineWidth = TPLineWidthScale;
            }

            if (isTakePicture)
            {
                myColor = Color.red;
                lineWidth = 0.5f;
            }

            if (lineObject != null)
            {
                Vector3[] points = new Vector3[] { point1, point2 };
                lineObject.GetComponent<VectorObjectExtend>().SetLine(points, lineWidth, myColor);
            }
        }

        void SetTrackupBoxActive(bool enable)
        {
            if (TrackupBoxParentObject != null)
            {
                TrackupBoxParentObject.SetActive(enable);
            }
        }

        float getSafeZonScaleRatio()
        {
            return SelectedPhotoSpacing;
        }

        void SetSafezone(bool enable)
        {
            if (SafeZoneParentObject != null)
            {
                SafeZoneParentObject.SetActive(enable);
            }
        }

        void ScaleSafeZone()
        {
        }

        /// <summary>
        /// Sets PhotoScale to SafeZoneSize × PhotoScaler (2 × 0.5 = 1) and applies it, with
        /// PhotoLineWidthScale, to the planned photos from firstPhotoIndex up to but not including
        /// lastPhotoIndex.
        /// </summary>
        void ScalePlannedPhotos()
        {
            PhotoScale = SafeZoneSize * PhotoScaler;

            for (int i = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.firstPhotoIndex; i < ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.lastPhotoIndex; i++)
            {
                ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[i].ScalePhotoPosition(PhotoScale, PhotoLineWidthScale);
            }
        }

        /// <summary>
        /// Scales taken photos with SafeZoneSize floored at 0.25: with the default TakenPhotoScaler
        /// 0.125, a SafeZoneSize of 0.1 gives 0.03125 and 2 gives 0.25. The line width is read from
        /// the TrackupView_Instance singleton.
        /// </summary>
        public void ScaleTrackUpPhotos()
        {
            float lineWidth = ConfigurationFilesLoader.TrackupView_Instance.TakenLineWidthScale;
            if (SafeZoneSize < 0.25f)
            {
                TakenPhotoScale = 0.25f * TakenPhotoScaler;
            }
            else
            {
                TakenPhotoScale = SafeZoneSize * TakenPhotoScaler;
            }

            List<FlightPlanPhotoPosition> trackupPhotos = GetTrackupPhotos();
            for (int i = 0; i < trackupPhotos.Count; i++)
            {
                trackupPhotos[i].ScaleTrackupPhotoPosition(TakenPhotoScale, lineWidth);
            }
        }

        /// <summary>
        /// Marker scale is linear in camera distance: distance 20 × MarkerScaler 0.05 gives 1, and
        /// third person uses TPMarkeScaler instead.
        /// </summary>
        void ScaleTrackupMarkers()
        {
            float myScalar = 1.0f;
            if (ThirdPersonButtonScript.IsThirdPerson == false)
            {
                myScalar = cameraDistance * MarkerScaler;
            }
            else
            {
                myScalar = cameraDistance * TPMarkeScaler;
            }
            TrackupMarker1.transform.localScale = new Vector3(myScalar, myScalar, myScalar);
            TrackupMarker2.transform.localScale = new Vector3(myScalar, myScalar, myScalar);
            TrackupMarker3.transform.localScale = new Vector3(myScalar, myScalar, myScalar);
        }
        #region Toggle ON/OFF TrackUp View

        void TurnOffStrips()
        {
            ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableStrips(false);
        }

        /// <summary>
        /// Hides planned ticks, taken and updated photo boxes, updated Xs, lidar lines and
        /// temporary photos before track-up drawing starts.
        /// </summary>
        void TurnOffPhotos()
        {
            ConfigurationFilesLoader.FlyPlanLoader_Instance.EnablePlannedPhotoTicks(false);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableTakenPhotoBoxes(false);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableUpdatedPhotoBoxes(false);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableUpdatedPhotoXs(false);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableLidarLines(false);

            ConfigurationFilesLoader.FlyPlanLoader_Instance.DisableTempPhotos();
        }

        void TurnOffTrackUpPhotos()
        {
            ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableTrackupPhotos(false);
        }

        #endregion

        #region View Setup

        void EnableThirdPersonInfo(bool enable)
        {
            NGUITools.SetActiveChildren(ThirdPersonPanel, enable);
        }

        public void SetTrackupPanelScale(float scale)
        {
            int labelsLength = ThirdRunDistanceLabel.text.Length + ThirdTimeLabel.text.Length;
            if (ThirdPersonButtonScript.IsThirdPerson && labelsLength > 15)
            {
                scale = scale * 0.75f;
            }
        }

        /// <summary>
        /// Enters the track-up view at the given camera distance: clears isOnlineViewSetup,
        /// switches the airplane and camera into track-up mode, centres the camera on the airplane,
        /// sets distance and target, then runs EnterTrackUpView and lets the loader update the
        /// flight plan for this view. LateUpdate calls it on mode changes with the airplane's line
        /// distance.
        /// </summary>
        public void SetTrackupCamera(float distance)
        {
            isOnlineViewSetup = false;
            prevtrackupViewMode = -1;
            ConfigurationFilesLoader.AirplaneController_Instance.SetTrackupObject();
            ConfigurationFilesLoader.CameraController_Instance.SetTrackupCamera();

            ConfigurationFilesLoader.CameraController_Instance.SetCameraPosition(ConfigurationFilesLoader.AirplaneController_Instance.MyTransform.position);

            ConfigurationFilesLoader.CameraController_Instance.SetCameraDistance(distance);
            ConfigurationFilesLoader.CameraController_Instance.SetCameraTarget(ConfigurationFilesLoader.AirplaneController_Instance.MyTransform);

            EnterTrackUpView();
            ConfigurationFilesLoader.FlyPlanLoader_Instance.UpdateTrackupviewFlightPlan();
        }

        /// <summary>
        /// Setting TrackUpMode turns on Update's per-frame track-up drawing; RenderTrackupView then
        /// switches the overlays, and CameraOffset takes the on-line offset, which may be the demo
        /// value.
        /// </summary>
        void EnterTrackUpView()
        {
            TrackUpMode = true;
            EnableThirdPersonInfo(true);
            RenderTrackupView();
            CameraOffset = OnLineCamOffset;
        }

        /// <summary>
        /// Switches to the third-person track-up camera aimed at the airplane's focus transform.
        /// ThirdViewDistance = OnLineDistance × SelectedPhotoSpacing × ThirdDistanceScaler, e.g. 4
        /// × 1.5 × 2 = 12, passed to the camera negated as −12. SelectedPhotoSpacing here is the
        /// value from the previous RenderTrackupView, since the call that refreshes it comes
        /// afterwards.
        /// </summary>
        public void EnterThirdPerson()
        {
            isOnlineViewSetup = false;

            ConfigurationFilesLoader.CameraController_Instance.SetTrackupTPCamera();
            ConfigurationFilesLoader.CameraController_Instance.SetCameraPosition(ConfigurationFilesLoader.AirplaneController_Instance.MyTransform.position);
            ConfigurationFilesLoader.CameraController_Instance.SetCameraTarget(ConfigurationFilesLoader.AirplaneController_Instance.FocusTransform);

            float ScaleRatio = SelectedPhotoSpacing * ThirdDistanceScaler;

            ThirdViewDistance = (OnLineDistance * ScaleRatio);
            ConfigurationFilesLoader.CameraController_Instance.SetCameraDistance(-ThirdViewDistance);
            EnableThirdPersonInfo(true);
            RenderTrackupView();
            CameraOffset = 0f;
        }

        /// <summary>
        /// Reads the selected strip's length, photo count and spacing first, since panel offsets
        /// and the third-person distance depend on the spacing. It then hides strips, photos, strip
        /// numbers and start/end points, shows the green and red lines, markers and safe zone, and
        /// shows background lines only when the first background entry is flagged for track-up.
        /// Finally it draws X markers on the track-up photos, shows temporary photos and rescales
        /// the plan.
        /// </summary>
        void RenderTrackupView()
        {
            SelectedLineLength = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.GetFlatCurrentLength();
            SelectedPhotoCount = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.GetCurrentPhotoCount();
            SelectedPhotoSpacing = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.GetCurrentPhotoSpacing();

            TurnOffStrips();
            TurnOffPhotos();
            SetStartAndEndLines(true);
            SetTrackupMarkers(true);
            SetSafezone(true);
            EnabelSafeZone(true);

            ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableStripSeqNumbers(false);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableStripNumbers(false);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableStarEndPoints(false);

            if (ConfigurationFilesLoader.BackgroundLoader_Instance.lines.Count > 0 && ConfigurationFilesLoader.BackgroundLoader_Instance.lines[0].showInTrackup)
            {
                ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableBackgroundLines(true);
            }
            else
            {
                ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableBackgroundLines(false);
            }

            ConfigurationFilesLoader.BackgroundLoader_Instance.DelayUpdateBackgroundLines(0.25f); //due to sprites needing updates to show in low light violet
            if (!ConfigurationFilesLoader.IsDemoMode && FlyPlanLoader.boolRecord.StripSegmentPlan)
            {
                ConfigurationFilesLoader.FlyPlanLoader_Instance.DelayTrackupBackgroundUpdate(0.25f);
            }

            DrawTrackupPhotos();
            ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableTempPhotos();
            ConfigurationFilesLoader.ObjectScaler_Instance.ScaleFlightPlan();
            IsUpdateHidePhotoXs = true;
        }

        /// <summary>
        /// Reverses RenderTrackupView: clears TrackUpMode so Update stops drawing, hides the end
        /// lines, markers, box and safe zone, returns strips and photos to normal view, restores
        /// strip numbers, start/end points and background lines, and removes temporary and track-up
        /// photos. The delayed redraw coroutine runs on this component, so it stops if this object
        /// is deactivated before it finishes.
        /// </summary>
        public void ExitTrackUpView()
        {
            EnableThirdPersonInfo(false);

            ConfigurationFilesLoader.AirplaneController_Instance.SetNormalColor();
            TrackUpMode = false;
            SetStartAndEndLines(false);
            SetTrackupMarkers(false);
            SetTrackupBoxActive(false);
            SetSafezone(false);
            EnabelSafeZone(false);

            SetStripsAndPhotosNormalView();
            ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableStripNumbers(true);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableStrips(true);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableStarEndPoints(true);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableBackgroundLines(true);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.DisableTempPhotos();
            if (!ConfigurationFilesLoader.IsDemoMode && FlyPlanLoader.boolRecord.StripSegmentPlan)
            {
                ConfigurationFilesLoader.FlyPlanLoader_Instance.HideTrackupBackgrounds();
            }

            TurnOffTrackUpPhotos();
            ConfigurationFilesLoader.ObjectScaler_Instance.ScaleFlightPlan();
            StartCoroutine(ConfigurationFilesLoader.ObjectScaler_Instance.DelayForceRedraw(0.25f));
        }

        /// <summary>
        /// Shows the X marker of each photo GetTrackupPhotos returns.
        /// </summary>
        void DrawTrackupPhotos()
        {
            List<FlightPlanPhotoPosition> trackupPhotos = GetTrackupPhotos();
            for (int i = 0; i < trackupPhotos.Count; i++)
            {
                FlightPlanPhotoPosition photo = trackupPhotos[i];
                photo.DisplayTrackupXPhotoPosition();
            }
        }

        /// <summary>
        /// Linear scan by reference over GetTrackupPhotos; returns true as soon as the same photo
        /// object is found and false after a full pass without a match.
        /// </summary>
        public bool IsCurrentRunPhoto(FlightPlanPhotoPosition photo)
        {
            List<FlightPlanPhotoPosition> trackupPhotos = GetTrackupPhotos();
            for (int i = 0; i < trackupPhotos.Count; i++)
            {
                FlightPlanPhotoPosition tmpPhoto = trackupPhotos[i];
                if (photo == tmpPhoto)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the list read from the loader's photoUpdatePositions, and callers walk it from
        /// index 0.
        /// </summary>
        public List<FlightPlanPhotoPosition> GetTrackupPhotos()
        {
            List<FlightPlanPhotoPosition> photoPositions = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoUpdatePositions;
            List<FlightPlanPhotoPosition> currentPhotos;

            int startIndex = ConfigurationFilesLoader.FlyPlanLoader_Instance.UpdateIndexMin;
            if (startIndex > 0)
            {
                startIndex--;
            }
            currentPhotos = new List<FlightPlanPhotoPosition>(photoPositions.Count);

            if (photoPositions.Count != 0 && photoPositions[photoPositions.Count - 1].updateStatus == FlightPlanPhotoPosition.UpdateStatus.Current)
            {
                currentPhotos.Add(photoPositions[photoPositions.Count - 1]);
            }
            return photoPositions;
        }

        /// <summary>
        /// Puts every strip and the photos from UpdateIndexMin to the end of photoPositions back
        /// into normal view at the loader's PhotoLineWidth.
        /// </summary>
        void SetStripsAndPhotosNormalView()
        {
            foreach (FlyPlanStrip strip in ConfigurationFilesLoader.FlyPlanLoader_Instance.strips)
            {
                strip.SetNormalView(ConfigurationFilesLoader.FlyPlanLoader_Instance.PhotoLineWidth);
            }
            for (int i = ConfigurationFilesLoader.FlyPlanLoader_Instance.UpdateIndexMin; i < ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions.Count; i++)
            {
                FlightPlanPhotoPosition photo = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[i];
                photo.SetNormalView(ConfigurationFilesLoader.FlyPlanLoader_Instance.PhotoLineWidth);
            }
        }

        #endregion

        /// <summary>
        /// Walks the active objects tagged SafeZone. When enabling, the one named "Safe Zone " plus
        /// the selected strip id (e.g. "Safe Zone 12") goes through SetZone with true and the rest
        /// with false; when disabling, all get false. The tag must be defined in the project, or
        /// FindGameObjectsWithTag throws.
        /// </summary>
        private void EnabelSafeZone(bool enable)
        {
            GameObject[] SafeZones = GameObject.FindGameObjectsWithTag("SafeZone");

            foreach (GameObject zone in SafeZones)
            {
                if (enable)
                {

                    if (!zone.name.Equals("Safe Zone " + (int)ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.id))
                    {
                        SetZone(zone, false);
                    }
                    else
                    {
                        SetZone(zone, true);
                    }
                }
                else
                {
                    SetZone(zone, enable);
                }
            }
        }
    }
}
