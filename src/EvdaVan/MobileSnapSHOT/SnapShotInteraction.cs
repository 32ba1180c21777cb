/*
 * Drives strip selection and the run workflow in the 3D flight-plan view. It shows touch and zoom
 * cursor feedback, draws a red overlay over the chosen strip, and switches the UI into and out of
 * a run. Server commands arrive through static fields and flags (ConfirmSelectLine,
 * IsAbortLineFromServer, IsAdjustLineFromServer). Update and LateUpdate poll these each frame, so
 * selection, abort and endpoint refreshes happen in the frame loop rather than at the caller.
 * EnterRun and ExitRun set GlobalVariables.runInProgress, which Update copies into IsRunStarted.
 * Endpoint adjustment takes two steps: SelectEndPoint records the strip and which end was picked,
 * then UpdateSelectEndPoint sends an adjust command or, in demo mode, applies the new photo
 * indices locally.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vectrosity;

namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// This script helps the Camera do its interaction with the touch and click on the devices
    /// </summary>
    public class SnapShotInteraction : MonoBehaviour
    {
        /// <summary>
        /// Set by ConfirmSelectLine and consumed by the next Update, which calls
        /// SelectLineFromServer and clears it there, so each confirmed selection is processed once.
        /// </summary>
        public static bool IsSelectLineFromServer = false;

        /// <summary>
        /// Set to -1 by ExitRun so that, after a run, ConfirmSelectLine treats any incoming id as
        /// new.
        /// </summary>
        public static long SelectedLineIDFromServer;
        public static long SelectedSectionIDFromServer;
        public static long SelectedLegIDFromServer;
        public static Vector3 SelectedLinePosFromServer;
        /// <summary>
        /// The prev* copies are taken in SelectLineFromServer from the current IDs and reset to -1
        /// by ResetPrevSelectedFields.
        /// </summary>
        public static long prevSelectedLineIDFromServer;
        public static long prevSelectedSectionIDFromServer;
        public static long prevSelectedLegIDFromServer;
        /// <summary>
        /// Polled by Update; it is cleared only once the abort is actually carried out, so while
        /// the end-of-run text blocks it the abort is retried every frame.
        /// </summary>
        public static bool IsAbortLineFromServer;
        
        public GameObject TouchCursor;
        private Transform touchcursorTransform;
        private TweenScale touchScale;
        private TweenAlpha touchAlpha;
        /// <summary>
        /// Inspector value; it is not read by the methods here.
        /// </summary>
        public float TouchTime = 0;

        public GameObject ZoomCursor;
        private TweenScale zoomScale;
        private TweenAlpha zoomAlpha;

        public FlyPlanStrip SelectedStrip;
        public FlyPlanStrip LastSelectedStrip;
        public VectorLine SelectedVectorStrip;
        public Vector3 SelectLineHitPoint;
        public bool IsGPSActive;
        public bool IsSimulationActive;
        public bool IsPreselectActive;
        public bool HasSelectedLine;
        /// <summary>
        /// Run and adjust mode flags, read and written by other scripts through
        /// ConfigurationFilesLoader.SnapShotInteraction_Instance as well as here.
        /// </summary>
        public bool IsFlag = false;
        public bool IsResetExisting = true;
        public bool IsPickSequence = false;
        public bool IsAdjustLine = false;
        public bool IsAdjustLineFromServer = false;
        /// <summary>
        /// Set to true by UpdateSelectEndPoint whenever an adjust command is sent or applied in
        /// demo mode; it is not cleared in this class.
        /// </summary>
        public bool IsAdjustLineAttempt = false;
        public bool IsChainingActive = false;
        public bool IsChainingAbort = false;
        /// <summary>
        /// False when the strip's start point was picked in SelectEndPoint, true for its end point.
        /// UpdateSelectEndPoint uses it to decide whether firstPhotoIndex or lastPhotoIndex is
        /// replaced.
        /// </summary>
        public bool IsEndPointSelected;
        /// <summary>
        /// The strip whose endpoint is being adjusted. LateUpdate dereferences it without a null
        /// check, so it must be set before an adjust flag is raised.
        /// </summary>
        public FlyPlanStrip selectedEndPointStrip;
        private FlyPlanStrip prevselectedEndPointStrip;
        public bool IsRunStarted = false;
        public bool IsRunPhotoTaken = false;
        public bool IsExitCooldown = false;
        /// <summary>
        /// Length in seconds of the IsExitCooldown window started by ExitRun.
        /// </summary>
        public float ExitCooldownTime = 4f;
        public bool IsStartPointSelected;

        protected float ZoomDistance = 5f;
        /// <summary>
        /// GetZoomDistance multiplies the camera distance by the scaler, then clamps the result to
        /// ZoomSpeedMin..ZoomSpeedMax.
        /// </summary>
        public float ZoomSpeedScaler = .75f;
        public float ZoomSpeedMin = 10f;
        public float ZoomSpeedMax = 1000f;
        /// <summary>
        /// Rebuilt by GetSelectedPhotos and reset by EnterRun.
        /// </summary>
        List<FlightPlanPhotoPosition> selectedList = new List<FlightPlanPhotoPosition>();
        int amountChanged = 1;
        /// <summary>
        /// Scaled, flattened strip ends set by SelectLine: StartPoint is the end nearer the hit
        /// point and DonePoint is the opposite end.
        /// </summary>
        public Vector3 StartPoint, DonePoint;

        [SerializeField]
        public float SelectedLineWidth = 1f;

        public GameObject cursor;
        /// <summary>
        /// Added to the flattened hit point in MoveCursor before the cursor is placed.
        /// </summary>
        public Vector3 MoveCursorOffset;
        public bool IsInverseZoom;
        /// <summary>
        /// Name of the endpoint object last matched in SelectEndPoint. Demo-mode adjustment checks
        /// it for "Start" to decide which index comes from which closest string.
        /// </summary>
        public string endOrStartPoint;

        /// <summary>
        /// Caches the tween and transform components. TouchCursor and ZoomCursor must be assigned
        /// and must carry TweenScale and TweenAlpha, or the cursor methods will fail later.
        /// </summary>
        void Awake()
        {
                  
            touchcursorTransform = TouchCursor.transform;
            touchScale = TouchCursor.GetComponent<TweenScale>();
            touchAlpha = TouchCursor.GetComponent<TweenAlpha>();

            zoomScale = ZoomCursor.GetComponent<TweenScale>();
            zoomAlpha = ZoomCursor.GetComponent<TweenAlpha>();
        }

        /// <summary>
        /// Builds the single reusable red overlay line. It starts as two zero points, and
        /// DisplaySelectedStrip and SelectLine later fill in its points.
        /// </summary>
        private void LoadSelectedStrip()
        {
            SelectedVectorStrip = new VectorLine("SelectedStrip", new Vector3[] { Vector3.zero, Vector3.zero }, ConfigurationFilesLoader.FlyPlanLoader_Instance.LineMaterial, 10f, LineType.Continuous, Joins.Weld);
            SelectedVectorStrip.vectorObject.GetComponent<Renderer>().material.color = Color.red;
            SelectedVectorStrip.lineWidth = 0.115f;
            SelectedVectorStrip.vectorObject.transform.parent = transform;
            SelectedVectorStrip.vectorObject.tag = "SelectStrip";
            // Draw3DAuto makes Vectrosity redraw the line automatically, so later changes to
            // points3 and lineWidth show without explicit Draw calls.
            SelectedVectorStrip.Draw3DAuto();
        }

        /// <summary>
        /// Runs after Awake on every object, so FlyPlanLoader_Instance's LineMaterial must be ready
        /// by then for LoadSelectedStrip.
        /// </summary>
        void Start()
        {
            LoadSelectedStrip();
            NGUITools.SetActiveChildren(GameObject.Find("Trackup Panel"), false);
            
        }

        /// <summary>
        /// Polls the static server flags each frame and copies the global run state into
        /// IsRunStarted at the end, so IsRunStarted lags runInProgress by up to one frame.
        /// </summary>
        void Update()
        {
            if (ConfigurationFilesLoader.CameraController_Instance.IsTrackupMode)
                ConfigurationFilesLoader.Overview_Instance.enabled = false;

            // Hides the world cursor while track-up mode is on; MoveCursor does the same from its
            // own side.
            if (ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode && cursor.transform.GetComponent<Renderer>().enabled)
                cursor.transform.GetComponent<Renderer>().enabled = false;

            // The run total goes up on every processed selection, including a repeat selection of
            // a new id.
            if (IsSelectLineFromServer)
            {
                SelectLineFromServer();
                ConfigurationFilesLoader.Instance.IncrementTotalsRuns();
            }

            // The abort is deferred while the status panel says the camera keeps firing.
            // IsAbortLineFromServer stays set during that time, so the abort runs on the first
            // frame the text changes.
            if (IsAbortLineFromServer && !ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunText1.Contains("Camera will keep firing"))
            {
                ConfigurationFilesLoader.TrackupView_Instance.ExitTrackUpView();
                ConfigurationFilesLoader.TrackupView_Instance.enabled = false;
                ExitRun();
                IsAbortLineFromServer = false;
                ConfigurationFilesLoader.Instance.IncrementTotalAborts();
                // Records that the run ended by abort; this class does not clear the flag.
                IsChainingAbort = true;
                StartCoroutine(ConfigurationFilesLoader.FlyPlanLoader_Instance.DrawOverviewRunPhotos());
            }
            IsRunStarted = GlobalVariables.runInProgress;
        }

        /// <summary>
        /// Runs after every Update in the frame. When a server adjustment or a demo command is
        /// pending, it refreshes the adjusted strip's endpoints and photo ticks, then clears both
        /// flags so the refresh happens once per command.
        /// </summary>
        void LateUpdate()
        {
            if (IsAdjustLineFromServer ||
                SubFlightPlan.demoIsCommandSent)
            {
                selectedEndPointStrip.UpdateEndPoints();
                selectedEndPointStrip.UpdateStripAndTicks(ConfigurationFilesLoader.FlyPlanLoader_Instance.PhotoLineWidth);
                // IsAdjustLine limits the tick update to the single adjusted strip; otherwise all
                // strips' adjust ticks are rebuilt.
                if (IsAdjustLine) // update a single strip
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.UpdateAdjustLinePhotoTicks(selectedEndPointStrip);
                else // Update all the strips
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.UpdateALLAdjustLinePhotoTicks();
                IsAdjustLineFromServer = false;
                SubFlightPlan.demoIsCommandSent = false;
            }
        }

        /// <summary>
        /// Confirm the Select line command send from the server
        /// </summary>
        /// <param name="pos"></param>
        public void ConfirmSelectLine(int id, Vector3 pos)
        {
            // During a run, a repeat of the already selected id is ignored; outside a run, every
            // call re-selects. The selection itself happens in the next Update.
            if (!IsRunStarted || (SelectedLineIDFromServer != id))
            {
                SelectedLineIDFromServer = id;
                SelectedLinePosFromServer = pos;
                IsSelectLineFromServer = true;
            }
        }

        #region [Cursor methods]

        /// <summary>
        /// Set a temporary Cursor indicator, place it on the first finger position
        /// to give the user the feel they're touching the right position
        /// This method will activate the tweenscale and tweenalpha
        /// </summary>
        /// <param name="gestureposition">Gets the first finger position</param>
        public void SetTouchCursor(Vector3 gestureposition)
        {
            // Converts a screen-pixel position (origin bottom-left) into an offset from the screen
            // centre. For example, on a 1920x1080 screen a tap at (960,540) gives (0,0), and a tap
            // at (0,0) gives (-960,-540).
            touchcursorTransform.localPosition = new Vector3(
                gestureposition.x - (float)Screen.width * 0.5f,
                gestureposition.y - (float)Screen.height * 0.5f
                , 0f);

            // Rewinding before playing restarts both tweens from their start even if a previous
            // touch animation is still running.
            touchScale.ResetToBeginning();
            touchScale.PlayForward();
            touchAlpha.ResetToBeginning();
            touchAlpha.PlayForward();
        }

        /// <summary>
        /// Move the CUrrent cursor to a position in world space, activates the tweenscale and
        /// tweenalpha compas 
        /// </summary>
        /// <param name="hitPoint"></param>
        public void MoveCursor(Vector3 hitPoint)
        {
            // The cursor moves only when no endpoint or strip colliders are active, the camera is
            // not being dragged, and neither run selection nor run sequencing is in progress. In
            // any of those cases the call does nothing.
            if (FlyPlanStrip.endPointCollidersEnabled == false && FlyPlanStrip.stripCollidersEnabled == false
                && DragRecognizer.isCameraDragged == false && RunSelectButtonScript.Instance.IsRunSelection == false
                && SequenceButtonScript.isRunSequence == false)
            {
                if (!ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode)
                {
                    cursor.transform.GetComponent<Renderer>().enabled = true;
                    // The hit point is flattened to the common strip height before the offset is
                    // added, so the cursor always sits on the strip plane.
                    Vector3 newPos = new Vector3(hitPoint.x, FlyPlanStrip.Height, hitPoint.z) + MoveCursorOffset;
                    cursor.transform.position = newPos;

                    // Outside demo mode, the new marker position is also sent over TCP, and the
                    // status bar text is passed by reference so the call can update it.
                    if (!ConfigurationFilesLoader.IsDemoMode)
                        ConfigurationFilesLoader.TcpInteraction_Instance.MoveWaypointMarker(newPos, ref ConfigurationFilesLoader.StatusPanel_Instance.TopStatusBarText);
                }
                else
                    cursor.transform.GetComponent<Renderer>().enabled = false;
            }
        }

        /// <summary>
        /// Shows a selected line preview without actually setting it in run
        /// </summary>
        /// <param name="id"></param>
        public void RunSelectLinePreview(int id, int legid)
        {
            // The preview always looks up section 1 of the given leg and reuses the normal overlay
            // display, without changing run state.
            SelectedStrip = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByID(id, 1, legid);
            DisplaySelectedStrip();
        }

        /// <summary>
        /// There were static variable that do selects the a line from the server
        /// using the line id and hitpoint from the server
        /// </summary>
        public void SelectLineFromServer()
        {
            // The strip comes from FlyPlanLoader's selectedRun IDs, not from
            // SelectedLineIDFromServer. When run selection is off, no strip is selected, but the
            // flags and track-up mode below are still set.
            if (RunSelectButtonScript.Instance.IsRunSelection)
                SelectLine(ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.runId, ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.sectionId, ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.legId, SelectedLinePosFromServer);
            
            prevSelectedLineIDFromServer = SelectedLineIDFromServer;
            prevSelectedSectionIDFromServer = SelectedSectionIDFromServer;
            prevSelectedLegIDFromServer = SelectedLegIDFromServer;

            
            // Clearing IsSelectLineFromServer here stops Update from calling this method again on
            // the next frame.
            HasSelectedLine = true;
            IsSelectLineFromServer = false;
            // Manual track-up mode is set before auto mode, in that order, and the track-up button
            // is switched on afterwards.
            ConfigurationFilesLoader.CameraController_Instance.SetManualTrackupViewMode();
            ConfigurationFilesLoader.CameraController_Instance.SetAutoTrackupViewMode();
            ConfigurationFilesLoader.SnapShotButtonPanel_Instance.TrackupButton.TurnOnTrackUpButton();
        }

        /// <summary>
        /// Selects the strip by its ids and sets the start point nearest to the indicated hitpoint
        /// </summary>
        /// <param name="hitPoint"></param>
        public void SelectLine(int id, int sectionId, int legid, Vector3 hitPoint)
        {
            // In demo mode, section and leg are forced to 1 and written back to selectedRun, so
            // later lookups by selectedRun agree with this selection.
            if (ConfigurationFilesLoader.IsDemoMode)
            {
                sectionId = legid = 1;
                ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.runId = id;
                ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.sectionId = sectionId;
                ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.legId = legid;
            }
            
            SelectLineHitPoint = hitPoint;
            SelectedStrip = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByID(id, sectionId, legid);
            // Strips that are hidden can still be selected; a warning with the strip details is
            // logged.
            if (!SelectedStrip.show && SelectedStrip != null)
            {
                Debug.LogWarning("Strip not shown! - " + SelectedStrip.Details());
            }

            DisplaySelectedStrip();

            // The distances compare the hit point with both strip ends in scaled space to find the
            // nearer end. The overlay is then pushed out beyond that end by 20 times the strip's
            // scaled x/z span, while y is left unscaled.
            float ScaleDownPointRatio = 20f;
            float distanceFromStart = Vector3.Distance(SelectedStrip.startPosition * MidMeridianPosition.ScaleDownRatio, hitPoint * MidMeridianPosition.ScaleDownRatio);
            float distanceFromEnd = Vector3.Distance(SelectedStrip.endPosition * MidMeridianPosition.ScaleDownRatio, hitPoint * MidMeridianPosition.ScaleDownRatio);
            Vector3 stripDirection = SelectedStrip.startPosition * MidMeridianPosition.ScaleDownRatio - SelectedStrip.endPosition * MidMeridianPosition.ScaleDownRatio;
            // Worked example with ScaleDownRatio 1, start (0,0,0) and end (10,0,0): stripDirection
            // is (-10,0,0), and scaling by (20,1,20) gives (-200,0,0).
            Vector3 ScaledStepDirection = Vector3.Scale(stripDirection, new Vector3(ScaleDownPointRatio, 1, ScaleDownPointRatio));

            if (distanceFromStart < distanceFromEnd)
            {
                SelectedVectorStrip.points3[0] += ScaledStepDirection;

                StartPoint = SelectedStrip.GetFlatCurrentStartPosition() * MidMeridianPosition.ScaleDownRatio;
                DonePoint = SelectedStrip.GetFlatCurrentEndPosition() * MidMeridianPosition.ScaleDownRatio;
                // IsStartPointSelected is written only in demo mode or when chaining is on;
                // otherwise it keeps its previous value.
                if (ConfigurationFilesLoader.IsDemoMode || FlyPlanLoader.boolRecord.chaining)
                {
                    IsStartPointSelected = true;

                }
            }
            else
            {
                // Hit nearer the end: subtracting the same vector moves point 1 from (10,0,0) to
                // (210,0,0). StartPoint and DonePoint are swapped, so the run begins at the end
                // nearer the hit.
                SelectedVectorStrip.points3[1] -= ScaledStepDirection; // offset the line overlapping
                StartPoint = SelectedStrip.GetFlatCurrentEndPosition() * MidMeridianPosition.ScaleDownRatio;
                DonePoint = SelectedStrip.GetFlatCurrentStartPosition() * MidMeridianPosition.ScaleDownRatio;
                if (ConfigurationFilesLoader.IsDemoMode || FlyPlanLoader.boolRecord.chaining)
                {
                    IsStartPointSelected = false;

                }
            }
        }

        /// <summary>
        /// displays the selected strip(table)
        /// </summary>
        void DisplaySelectedStrip()
        {
            // Strip widths are refreshed first. The steps below then restore the previously
            // selected strip, point the overlay at the new strip, and set the new strip's own line
            // width to 0 so only the red overlay is visible.
            ConfigurationFilesLoader.FlyPlanLoader_Instance.UpdateStripsLineWidth();

            if (SelectedStrip != null && SelectedVectorStrip != null)
            {
                if (LastSelectedStrip.FlyLine != null)
                    LastSelectedStrip.FlyLine.lineWidth = ConfigurationFilesLoader.FlyPlanLoader_Instance.StripLineWidth;

                LastSelectedStrip = SelectedStrip;
                SelectedVectorStrip.lineWidth = SelectedLineWidth;
                // The overlay is reset to the strip's unscaled start and end, which SelectLine
                // then extends; a fresh array is assigned so the line picks up the new points.
                SelectedVectorStrip.points3 = new Vector3[] { SelectedStrip.startPosition, SelectedStrip.endPosition };
                SelectedVectorStrip.vectorObject.GetComponent<Renderer>().material.color = Color.red;
                SelectedStrip.FlyLine.lineWidth = 0; // hide real vector strip
            }
        }

        /// <summary>
        /// Deselects selected line, hides selection line
        /// </summary>
        public void DeselectLine()
        {            
            // Hides the overlay and restores the last selected strip's normal width.
            // LastSelectedStrip itself is kept, so the next DisplaySelectedStrip restores it
            // again.
            SelectedVectorStrip.active = false;
            HasSelectedLine = false;
            IsSelectLineFromServer = false;
            if(LastSelectedStrip.FlyLine!= null)
                LastSelectedStrip.FlyLine.lineWidth = ConfigurationFilesLoader.FlyPlanLoader_Instance.StripLineWidth;
        }

        /// <summary>
        /// Rebuilds the list on each call from the photoPositions indices displayedFirstPhotoIndex
        /// through displayedLastPhotoIndex inclusive; for example, indices 3..7 give five photos.
        /// </summary>
        public List<FlightPlanPhotoPosition> GetSelectedPhotos()
        {
            selectedList = new List<FlightPlanPhotoPosition>();
            if (selectedList.Count == 0)
            {
                for (int i = SelectedStrip.displayedFirstPhotoIndex;
                         i <= SelectedStrip.displayedLastPhotoIndex;
                         i++)
                {
                    selectedList.Add(ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[i]);
                }
            }

            return selectedList;
        }


        /// <summary>
        /// Collects the SubFlightPlan1 leg photos whose stripID matches the selected strip's id.
        /// For strip 1, the first match is dropped.
        /// </summary>
        public List<FlightPlanPhotoPosition> GetDemoSelectedPhotos()
        {
            List<FlightPlanPhotoPosition> strip = new List<FlightPlanPhotoPosition>();
            int demoShot = (int)ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.id;
            for (int i = 0; i < ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.LegPhotos.Count; i++)
            {
                FlightPlanPhotoPosition shot = ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.LegPhotos[i];
                if ((int)shot.stripID == demoShot)
                {
                    strip.Add(ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.LegPhotos[i]);
                }  
            }

            if(demoShot == 1)
                strip.RemoveAt(0);

            return strip;
        }

        public List<FlightPlanPhotoPosition> GetFirstLastPhotos()
        {
            // Because && binds tighter than ||, the temp list is rebuilt when it is empty during a
            // run, or whenever its count differs from the number of TempPhotoParent children.
            if (ConfigurationFilesLoader.FlyPlanLoader_Instance.photoTempPositions.Count == 0 && IsRunStarted ||
                ConfigurationFilesLoader.FlyPlanLoader_Instance.photoTempPositions.Count != ConfigurationFilesLoader.FlyPlanLoader_Instance.TempPhotoParent.transform.childCount)
            {
                ConfigurationFilesLoader.FlyPlanLoader_Instance.photoTempPositions = GetSelectedPhotos();
            }
            int displayedFirstIndex = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.displayedFirstPhotoIndex;
            int displayedLastIndex = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.displayedLastPhotoIndex;
            List<FlightPlanPhotoPosition> firstLastPhotos = new List<FlightPlanPhotoPosition>();
            // Returns only the temp photos whose id equals the strip's displayed first or last
            // index, and returns an empty list when no run has started.
            if (IsRunStarted)
            {
                foreach (FlightPlanPhotoPosition photo in ConfigurationFilesLoader.FlyPlanLoader_Instance.photoTempPositions)
                {
                    if (photo.id == displayedFirstIndex || photo.id == displayedLastIndex)
                    {
                        firstLastPhotos.Add(photo);
                    }                        
                }
            }
            return firstLastPhotos;            
        }

        /// <summary>
        /// Gets the flat direction of the strip rotated by the given angle around the y-axis
        /// </summary>
        /// <param name="key"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        public Vector3 GetSelectLineDirectionWithOffsetAngle(string key, float angle)
        {
            Vector3 vector = Vector3.zero;
            FlyPlanStrip strip = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByKey(key);
            // multiplies to a certain angle
            vector = Vector3.Normalize(strip.GetFlatDirection());
            return Quaternion.Euler(0, angle, 0) * vector;
        }

        /// <summary>
        /// Gets the flat direction of the strip rotated by the given angle around the y-axis
        /// </summary>
        /// <param name="id"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        public Vector3 GetSelectLineDirectionWithOffsetAngle(int id, float angle)
        {
            // Id 0 is rejected with a warning and returns Vector3.zero, so callers get a zero
            // direction instead of a lookup.
            if (id == 0)
            {
                Debug.LogWarning("Strip id: " + id + " is == 0");
                return Vector3.zero;
            }

            Vector3 vector = Vector3.zero;
            FlyPlanStrip strip = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByID(id);
            // multiplies to a certain angle
            vector = Vector3.Normalize(strip.GetFlatDirection());
            return Quaternion.Euler(0, angle, 0) * vector;
        }

        /// <summary>
        /// Gets the flat direction of the photo's strip rotated by the given angle around the y-axis
        /// </summary>
        /// <param name="photoID"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        public Vector3 GetSelectLineDirectionWithOffsetAngleByPhotoID(int photoID, float angle)
        {
            // Photo id 0 is rejected in the same way, returning Vector3.zero with a warning.
            if (photoID == 0)
            {
                Debug.LogWarning("Photo id: " + photoID + " is == 0");
                return Vector3.zero;
            }

            Vector3 vector = Vector3.zero;
            FlyPlanStrip strip = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByPhotoID(photoID);
            // multiplies to a certain angle
            vector = Vector3.Normalize(strip.GetFlatDirection());
            return Quaternion.Euler(0, angle, 0) * vector;
        }

        #endregion [Cursor methods]

        #region [Enter Exit Run]
        /// <summary>
        /// Pull up all the necessary elements like when we start running
        /// </summary>
        public void EnterRun()
        {
            if (ConfigurationFilesLoader.FlyPlanLoader_Instance.TempPhotoParent.transform.childCount > 0)
                ConfigurationFilesLoader.FlyPlanLoader_Instance.ResetTempPhotos();

            GlobalVariables.runInProgress = true;

            if (!ConfigurationFilesLoader.Instance.IsRunTried)
            {
                ConfigurationFilesLoader.Instance.IsRunTried = true;
            }            
            
            // The overview camera values are saved before any view switch so ExitRun can return to
            // them.
            ConfigurationFilesLoader.Overview_Instance.SetPreviousOverviewValues();

            // A chained run skips the fade and instead asks FlyPlanLoader to update the chaining
            // line.
            if (!IsChainingActive)
                ConfigurationFilesLoader.CameraTransition_Instance.FadeOut(0f, 1.25f);
            else
                ConfigurationFilesLoader.FlyPlanLoader_Instance.IsUpdateChainingLine = true;

            // Relies on SelectedStrip already being set by SelectLine or a preview.
            ConfigurationFilesLoader.CameraTransition_Instance.SetTransitionMessage("Line " + SelectedStrip.userId + " selected");
            ConfigurationFilesLoader.TrackupView_Instance.SetTrackupSelectedPhotos();

            ConfigurationFilesLoader.SnapShotButtonPanel_Instance.TrackupButton.TurnOnTrackUpButton();
            ConfigurationFilesLoader.SnapShotButtonPanel_Instance.TrackupButton.EnableButtonIcon(true);

            ConfigurationFilesLoader.SnapShotButtonPanel_Instance.OverviewButton.TurnOffOverviewButton();

            // Strip colliders and sequence numbers are turned off so strips cannot be picked
            // during the run.
            ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableStripColliders(false);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableStripSeqNumbers(false);

            SelectedVectorStrip.active = false; // hide selected line

            if (ConfigurationFilesLoader.IsDemoMode)
                ConfigurationFilesLoader.AirplaneController_Instance.EnterDemoRun();
            ConfigurationFilesLoader.StatusPanel_Instance.CloseEndOfRunPanel();
            selectedList = new List<FlightPlanPhotoPosition>();
            ConfigurationFilesLoader.FlyPlanLoader_Instance.RemoveTrackupPhotosXs();
        }

        /// <summary>
        /// Pull back all the UI resets the photo line and the statuspanel
        /// including hiding the trackup camera
        /// </summary>
        public void ExitRun()
        {
            // Reverses EnterRun: it clears run state, restores the overview camera and buttons,
            // removes the overlay through DeselectLine, and redraws run photos.
            ConfigurationFilesLoader.FlyPlanLoader_Instance.ResetTempPhotos();
            // Remembers whether the run ended in track-up view (not third person) for the next
            // track-up entry.
            ConfigurationFilesLoader.TrackupView_Instance.IsPrevTrackupView = !ThirdPersonButtonScript.IsThirdPerson;
            GlobalVariables.runInProgress = false;
            
            if (ConfigurationFilesLoader.IsDemoMode)
                ConfigurationFilesLoader.AirplaneController_Instance.ExitDemoRun();
            ConfigurationFilesLoader.Overview_Instance.ExitOverviewRunView();
            ConfigurationFilesLoader.Overview_Instance.enabled = true;
            ConfigurationFilesLoader.SnapShotButtonPanel_Instance.TrackupButton.EnableButtonIcon(false);
            ConfigurationFilesLoader.TrackupView_Instance.ExitTrackUpView();
            ConfigurationFilesLoader.TrackupView_Instance.enabled = false;
            ConfigurationFilesLoader.TrackupView_Instance.HasBeenEnabled = false;
            ConfigurationFilesLoader.Overview_Instance.SetRunOverviewCamera();

            ConfigurationFilesLoader.SnapShotButtonPanel_Instance.OverviewButton.TurnOnOverviewButton();
            DeselectLine();            

            ConfigurationFilesLoader.FlyPlanLoader_Instance.RemoveTrackupPhotosXs();
            ConfigurationFilesLoader.ObjectScaler_Instance.ScaleFlightPlan();

            // Last-run photos are disabled, re-enabled and cleared only when a photo was taken
            // during this run; the flag is then reset for the next run.
            if (IsRunPhotoTaken)
            {
                ConfigurationFilesLoader.FlyPlanLoader_Instance.DisableLastRunPhotos();
                ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableLastRunPhotos();            
                ConfigurationFilesLoader.FlyPlanLoader_Instance.ClearRunPhotos();
            }
            IsRunPhotoTaken = false;
            StartCoroutine(ConfigurationFilesLoader.FlyPlanLoader_Instance.DrawOverviewRunPhotos());
            RunSelectButtonScript.Instance.Reset(true);
            
            // Resetting the server IDs to -1 means ConfirmSelectLine treats any later id as a new
            // line.
            SelectedLineIDFromServer = -1;
            SelectedSectionIDFromServer = -1;
            SelectedLegIDFromServer = -1;            
            // Starts the IsExitCooldown window, which lasts ExitCooldownTime seconds.
            StartCoroutine(StartExitCoolDown());

            ConfigurationFilesLoader.FlyPlanLoader_Instance.DelayUpdatePlannedPhotos(5);
            if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsPreselectActive)
                ConfigurationFilesLoader.FlyPlanLoader_Instance.ActivatePreselectStrips();
        }

        /// <summary>
        /// Sets all three previous-selection IDs to the -1 "none" value.
        /// </summary>
        void ResetPrevSelectedFields()
        {
            prevSelectedLineIDFromServer = -1;
            prevSelectedSectionIDFromServer = -1;
            prevSelectedLegIDFromServer = -1;
        }

        #endregion [Enter Exit Run]

        #region [Adjust Lines]
        /// <summary>
        /// Handles a tap on a photo tick of the strip chosen in SelectEndPoint. The index is the
        /// first field returned by GetPhotoInfo. Nothing happens when no strip is chosen, the strip
        /// has a single photo, or the tapped photo is already one of the displayed ends.
        /// </summary>
        public void UpdateSelectEndPoint(string photo)
        {
            string[] temp = FlightPlanPhotoPosition.GetPhotoInfo(photo);
            int currentSelectedIndex = int.Parse(temp[0]);

            // Start Selected
            if (selectedEndPointStrip != null && !selectedEndPointStrip.isSinglePhotoStrip && 
                selectedEndPointStrip.displayedFirstPhotoIndex != currentSelectedIndex && selectedEndPointStrip.displayedLastPhotoIndex != currentSelectedIndex && !ConfigurationFilesLoader.IsDemoMode)
            {
                // The command replaces firstPhotoIndex when the start point was picked, or
                // lastPhotoIndex when the end point was picked, with the tapped index.
                if (!IsEndPointSelected)
                {
                    ConfigurationFilesLoader.TcpInteraction_Instance.AdjustALineCommandByIndex((int)selectedEndPointStrip.id, (int)selectedEndPointStrip.sectionId, (int)selectedEndPointStrip.legId, selectedEndPointStrip.firstPhotoIndex, currentSelectedIndex);
                    Debug.Log("Sent AdjustALineCommandByIndex Command | Start Photo Index:" + currentSelectedIndex + " Strip:" + (int)selectedEndPointStrip.id + " waiting for server response...");
                }
                else
                {
                    ConfigurationFilesLoader.TcpInteraction_Instance.AdjustALineCommandByIndex((int)selectedEndPointStrip.id, (int)selectedEndPointStrip.sectionId, (int)selectedEndPointStrip.legId, selectedEndPointStrip.lastPhotoIndex, currentSelectedIndex);
                    Debug.Log("Sent AdjustALineCommandByIndex Command | End Photo Index:" + currentSelectedIndex + " Strip:" + (int)selectedEndPointStrip.id + " waiting for server response...");
                }

                // disable changing of lineUIs till response is received.
                ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.isCommandSent = true;
                // All three sub-plans are marked as having a pending command, which blocks line UI
                // changes until the server answers.
                ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan2.isCommandSent = true;
                ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan3.isCommandSent = true;
                amountChanged++;
                IsAdjustLineAttempt = true;
            }
            else if (selectedEndPointStrip != null && !selectedEndPointStrip.isSinglePhotoStrip &&
                selectedEndPointStrip.displayedFirstPhotoIndex != currentSelectedIndex && selectedEndPointStrip.displayedLastPhotoIndex != currentSelectedIndex && ConfigurationFilesLoader.IsDemoMode)
            {
                print("Demo Mode Adjust Line");
                // Demo mode applies the change locally instead of sending it to the server.
                FlyPlanStrip tempStrip = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByID((int)selectedEndPointStrip.id);
                if (tempStrip != null)
                {
                    // Each index is the second token after splitting on ':' and ','; for example,
                    // "x:12,y" gives 12. For a start point, closestString becomes the first index
                    // and closestOtherString the last; for an end point the two are swapped.
                    if (ConfigurationFilesLoader.SnapShotInteraction_Instance.endOrStartPoint.Contains("Start"))
                    {
                        print("startpoint");
                        tempStrip.displayedFirstPhotoIndex = int.Parse(ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.closestString.Split(new char[] { ':', ',' })[1]);
                        tempStrip.displayedLastPhotoIndex = int.Parse(ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.closestOtherString.Split(new char[] { ':', ',' })[1]);
                        tempStrip.displayedPhotoIndicesChangedByUdpate = true;
                    }
                    else
                    {
                        print("endpoint");
                        tempStrip.displayedFirstPhotoIndex = int.Parse(ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.closestOtherString.Split(new char[] { ':', ',' })[1]);
                        tempStrip.displayedLastPhotoIndex = int.Parse(ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.closestString.Split(new char[] { ':', ',' })[1]);
                        tempStrip.displayedPhotoIndicesChangedByUdpate = true;
                    }
                    // Raising IsAdjustLineFromServer makes the next LateUpdate refresh the
                    // adjusted strip's endpoints and ticks, as a server reply would.
                    if (!ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLineFromServer)
                    {
                        ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLineFromServer = true;
                    }
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.AddToAdjustList(tempStrip);
                }
                ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.UpdateAllPhotoTicks();
                ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.isCommandSent = true;
                amountChanged++;
                IsAdjustLineAttempt = true;
            }
        }
        
        /// <summary>
        /// Shows both footprints at the strip's flattened current ends; nothing changes unless both
        /// footprint objects exist.
        /// </summary>
        public void SetSelectedEndPointFootprint()
        {
            if (selectedEndPointStrip != null && selectedEndPointStrip.StartEndPoints.StartFootprint != null && 
                selectedEndPointStrip.StartEndPoints.EndFootprint != null)
            {
                selectedEndPointStrip.StartEndPoints.StartFootprint.SetActive(true);
                selectedEndPointStrip.StartEndPoints.EndFootprint.SetActive(true);
                selectedEndPointStrip.StartEndPoints.StartFootprint.transform.position = selectedEndPointStrip.GetFlatCurrentStartPosition();
                selectedEndPointStrip.StartEndPoints.EndFootprint.transform.position = selectedEndPointStrip.GetFlatCurrentEndPosition();
            }
        }

        /// <summary>
        /// Hides both footprints under the same guard used when showing them.
        /// </summary>
        public void DisableSelectedEndPointFootprint()
        {
            if (selectedEndPointStrip != null && selectedEndPointStrip.StartEndPoints.StartFootprint != null &&
                selectedEndPointStrip.StartEndPoints.EndFootprint != null)
            {
                selectedEndPointStrip.StartEndPoints.StartFootprint.SetActive(false);
                selectedEndPointStrip.StartEndPoints.EndFootprint.SetActive(false);
            }
        }

        /// <summary>
        /// Applies the same enable state to the endpoint colliders of all three sub-plans.
        /// </summary>
        public void EnableAdjustEndPoints(bool enable)
        {
            ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.EnableEndPointsColliders(enable);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan2.EnableEndPointsColliders(enable);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan3.EnableEndPointsColliders(enable);
        }

        /// <summary>
        /// Tick colliders of the previous strip are turned off unless IsAdjustLine is set. The
        /// strip list is then searched for the endpoint name, with start points checked before end
        /// points on each strip. If no name matches, selectedEndPointStrip keeps its old value.
        /// </summary>
        public void SelectEndPoint(string endpointName)
        {
            if (selectedEndPointStrip != null && !ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLine)
                selectedEndPointStrip.EnableStripPhotoTickColliders(false);

            foreach (FlyPlanStrip strip in ConfigurationFilesLoader.FlyPlanLoader_Instance.strips)
            {
                if (strip.StartEndPoints.StartPoint.name.Equals(endpointName))
                {
                    selectedEndPointStrip = strip;  
                    IsEndPointSelected = false;
                    selectedEndPointStrip.EnableStripPhotoTickColliders(true);
                    endOrStartPoint = endpointName;
                    break;
                }
                else if (strip.StartEndPoints.EndPoint.name.Equals(endpointName))
                {
                    selectedEndPointStrip = strip;
                    IsEndPointSelected = true;
                    selectedEndPointStrip.EnableStripPhotoTickColliders(true);
                    endOrStartPoint = endpointName;
                    break;
                }
            }            
        }
#endregion [Adjust Lines]

        #region [Various Methods]

        /// <summary>
        /// Raises IsExitCooldown for ExitCooldownTime seconds; a second ExitRun during the window
        /// starts another coroutine that clears the flag on its own schedule.
        /// </summary>
        IEnumerator StartExitCoolDown()
        {
            IsExitCooldown = true;
            yield return new WaitForSeconds(ExitCooldownTime);
            IsExitCooldown = false;
        }

        /// <summary>
        /// zoom distance, minus from the currentZoom to be operated
        /// </summary>
        /// <returns></returns>
        public float GetZoomDistance()
        {
            return (Mathf.Clamp(ConfigurationFilesLoader.CameraController_Instance.GetCameraDistance() * ConfigurationFilesLoader.SnapShotInteraction_Instance.ZoomSpeedScaler,
                ConfigurationFilesLoader.SnapShotInteraction_Instance.ZoomSpeedMin, ConfigurationFilesLoader.SnapShotInteraction_Instance.ZoomSpeedMax));
        }

        /// <summary>
        /// Restarts the fade-in of the zoom cursor from the beginning.
        /// </summary>
        public void ResetZoomCursor()
        {
            zoomAlpha.ResetToBeginning();
            zoomAlpha.PlayForward();
        }

        public void HideZoomCursor()
        {
            zoomAlpha.PlayReverse();
        }

        /// <summary>
        /// The scale tween is disabled so it cannot override the manual scale. The clamped amount
        /// (1 to 600) is added to the current x and y scale, and z grows by 1 on each call.
        /// </summary>
        public void UpdateZoomCursor(float scale)
        {
            zoomScale.enabled = false;
            scale = Mathf.Clamp(scale, 1, 600);
            ZoomCursor.SetLocalScale(ZoomCursor.transform.localScale + new Vector3(scale, scale, 1));
        }

        /// <summary>
        /// Re-enables the scale tween and animates from the current, manually grown scale back to
        /// Vector3.one.
        /// </summary>
        public void ShrinkZoomCursor()
        {
            zoomScale.enabled = true;
            zoomScale.from = ZoomCursor.transform.localScale;
            zoomScale.to = Vector3.one;
            zoomScale.ResetToBeginning();
            zoomScale.PlayForward();
        }
        #endregion [Various Methods]
    } // end class 
} // end namespace 
