/*
 * Resizes the flight-plan visuals so that each item's scale is the camera distance times its own
 * factor, clamped to its own range where a range is given. The items are the cursor, strips and
 * their colliders, photo markers, start and end points and numbers, preselect numbers, lidar lines
 * and taken photos. Start launches UpdateRoutine, which polls the camera distance every frame and
 * calls ScaleFlightPlan whenever it differs from prevPreferredDistance. ScaleFlightPlan then runs
 * the cursor step at once and, outside track-up mode, starts waitForScaling, which spreads the
 * other steps over several frames. While a run is started, each frame also queues an end-of-frame
 * pass for the selected strip and the first and last photos.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
namespace EvdaVan.MobileSnapSHOT
{
    public class ObjectScaleScript : MonoBehaviour
    {
        private GameObject[] photoPositions;
        private GameObject[] takenphotoPositions;
        private GameObject[] stripStartPoints;
        private GameObject[] stripEndPoints;
        private GameObject[] stripStartNumbers;
        private GameObject[] stripEndNumbers;
        private Dictionary<string, GameObject> stripNumbers;

        /// <summary>
        /// Found by the name "Cursor" in Start; ScaleCursor dereferences it with no null check, so
        /// a scene without that object fails on the first rescale.
        /// </summary>
        private GameObject cursor;

        /// <summary>
        /// Refreshed from the camera controller on every UpdateRoutine pass, so any value set in
        /// the inspector would be overwritten.
        /// </summary>
        [HideInInspector]
        public float CameraPreferedDist;

        //Multipler Factors
        public float OverviewScale = 100.0f;
        public float TrackupviewScale = 100.0f;
        public float stripScaleMinMax = 0.25f;
        public float stripScaler = 0.01f;
        public float singleshotScaler = 0.01f;
        /// <summary>
        /// Added both to photoScaler and to photoScaleMax in ScaleStripColliders, so colliders come
        /// out larger than photo markers: at distance 10 they are 10 × 0.03 = 0.3 against 0.2 for
        /// the markers.
        /// </summary>
        public float colliderScaleOffset = 0.010f;
        public float photoScaleMin = 0.1f;
        public float photoScaleMax = 0.5f;
        /// <summary>
        /// Example: at distance 10 the photo scale is 0.2, inside [0.1, 0.5]; at distance 100 it is
        /// 2, clamped to 0.5.
        /// </summary>
        public float photoScaler = 0.020f;
        /// <summary>
        /// Unlike most factors, the first and last photo scale it produces is not clamped.
        /// </summary>
        public float photoFirstLastScaler = 0.025f;
        public float takenPhotoScaler = 0.50f;
        public float takenScaleMin =0.1f;
        public float takenScaleMax =0.5f;
        public float LidarLineScaler = 1f;
        public float LidarScaleMin = 1f;
        public float LidarScaleMax = 2f;
        public float startendMin = 0.025f;
        public float startendMax = 240f;
        public float startendScaler = 0.05f;
        public float startendOffsetScaler=1.0f;
        public float cursordMin = 0.025f;
        public float cursorMax = 1f;
        public float cursorScaler = 0.025f;
        public float numberOffset = 0.05f;
        public float numberScaler = 0.015f;
        /// <summary>
        /// Its result is clamped with startendMin and startendMax, not with a range of its own.
        /// </summary>
        public float preselectNumberScaler = 0.0015f;
        public float FlightPlanSize;
        public float StripScale;
        public float PhotoScale;
        public float TakenPhotoScale;
        public float LidarLineScale;
        public float StartEndScale;
        /// <summary>
        /// Holds the camera distance from the previous poll; DelayForceRedraw sets it to -1 so that
        /// the next poll rescales unless the distance itself is -1.
        /// </summary>
        public float prevPreferredDistance;

        public static bool isScaling = false;

        public int Refreshes = 3;
        /// <summary>
        /// True from Start until a waitForScaling pass finishes, so every pass started in that
        /// window first waits one second.
        /// </summary>
        public bool isStartupDelay = false;

        // Use this for initialization
        void Start()
        {
            isScaling = false;
            isStartupDelay = true;
            cursor = GameObject.Find("Cursor");

            // StartCoroutine runs a body until its first yield, so UpdateRoutine reads the camera
            // distance and may call ScaleFlightPlan before the coroutines below start.
            StartCoroutine(UpdateRoutine());
            // Zooms the camera after 0.1 s; if that changes the camera distance, the next poll
            // rescales everything.
            StartCoroutine(DelayLoadForceRedraw(0.1f));
            StartCoroutine(ScalePhotoPositions());
            // Started directly so that a delayed full pass happens even when track-up mode stops
            // ScaleFlightPlan from starting one.
            StartCoroutine(waitForScaling());
        }

        // Update is called once per frame
        void Update()
        {

        }

        void LateUpdate()
        {

        }

        /// <summary>
        /// Routine to run on Update
        /// </summary>
        /// <returns>IEnumerator</returns>
        IEnumerator UpdateRoutine()
        {
            // Runs for the life of the component and yields once per frame at the end of the loop
            // body.
            while (true)
            {
                FlightPlanSize = ConfigurationFilesLoader.FlyPlanLoader_Instance.FlightPlanSize;
                CameraPreferedDist = ConfigurationFilesLoader.CameraController_Instance.GetCameraDistance();
                            
                // An exact float comparison, so any change in distance, however small, triggers a
                // full rescale.
                if (prevPreferredDistance != CameraPreferedDist)
                    ScaleFlightPlan();
            
                prevPreferredDistance = CameraPreferedDist;

                if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted)
                {
                    // A new LateUpdateRoutine is started on every frame while the run is active;
                    // each one runs once and ends.
                    StartCoroutine(LateUpdateRoutine());
                }
                yield return null;
            }
        }

        IEnumerator LateUpdateRoutine()
        {
            // Resumes after the frame has been rendered, so the track-up changes run after all
            // Update and LateUpdate calls of that frame.
            yield return new WaitForEndOfFrame();
            ScaleTrackupOverviewFirstLastPhotos();
            ScaleTrackupOverviewStrip();
 
        }

        /// <summary>
        /// Orders the scaling work across frames. Colliders, preselect numbers, background lines
        /// and strips run in the first frame. Photo positions, start and end points and their
        /// numbers run in the next, and updated photos and lidar lines in the one after.
        /// </summary>
        IEnumerator waitForScaling()
        {
            if (isStartupDelay)
            {
                yield return new WaitForSeconds(1);
            }
            StartCoroutine(ScaleStripColliders());
            // Demo mode skips preselect numbers and background lines.
            if (!ConfigurationFilesLoader.IsDemoMode)
            {
                StartCoroutine(ScaleStripPreselectNumbers());
                // Background lines are rescaled only when both the toggle and the checkmark are
                // off.
                if(!DisplayOptionCommands.Instance.DisplayBackgroundToggle && !DisplayOptionCommands.Instance.DisplayBackgroundCheckmark)
                    StartCoroutine(ScaleBackgroundLines());
            }


            
            StartCoroutine(ScaleStrips());
            yield return null;
            StartCoroutine(ScalePhotoPositions());
            StartCoroutine(ScaleStripsStartEndPoints());
            StartCoroutine(ScaleStripsStartEndNumbers());
            yield return null;
            StartCoroutine(ScaleUpdatedPhotos());
            StartCoroutine(ScaleLidarLines());
            // In adjust-line mode the sub-plan adjust colliders are re-enabled after the strip
            // colliders have been rescaled.
            if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLine)
            {
                ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableSubFlightPlanAdjustColliders(true);
            }
            isStartupDelay = false;

        }

        /// <summary>
        /// Scales the flight plan.
        /// </summary>
        public void ScaleFlightPlan()
        {
            // Taken photos are rescaled only when existing runs are being reset; the cursor is
            // always rescaled, synchronously.
            if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsResetExisting)
            {
                StartCoroutine(ScaleTakenPhotos());
            }
            if (!ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode)
            {
                StartCoroutine(waitForScaling());
            }
            // Chaining needs both a started run and chaining recorded in the flight plan loader.
            if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted &&  FlyPlanLoader.boolRecord.chaining)
            {
                ScaleChainingLine();
            }
            ScaleCursor();
        }

        /// <summary>
        /// Scales the cursor.
        /// </summary>
        private void ScaleCursor()
        {
            // Example: at distance 10, 10 × 0.025 = 0.25 lies within [0.025, 1]; at distance 100,
            // 2.5 is clamped to 1.
            var Scale = Mathf.Clamp(CameraPreferedDist * cursorScaler,cursordMin, cursorMax);
            // The z scale of 0 flattens the cursor along z.
            cursor.transform.localScale = new Vector3(Scale, Scale, 0);
        }

        /// <summary>
        /// Scales the background lines.
        /// </summary>
        IEnumerator ScaleBackgroundLines()
        {
            ConfigurationFilesLoader.BackgroundLoader_Instance.UpdateBackgroundLines();
            yield return null;
        }

        IEnumerator ScaleStrips()
        {
            StripScale = Mathf.Clamp(CameraPreferedDist * stripScaler, stripScaleMinMax, stripScaleMinMax);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.ScaleStrips(StripScale);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan2.ScaleStrips(StripScale);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan3.ScaleStrips(StripScale);
            yield return null;
        }

        /// <summary>
        /// Scales strip colliders.
        /// </summary>
        IEnumerator ScaleStripColliders()
        {
            // Example: at distance 10 this is 10 × (0.02 + 0.01) = 0.3, clamped to [0.1, 0.51].
            float stripScale = CameraPreferedDist * (photoScaler + colliderScaleOffset);
            float scaleMax = photoScaleMax + colliderScaleOffset;

            stripScale = Mathf.Clamp(stripScale, photoScaleMin, scaleMax);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.ScaleStripColliders(stripScale);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan2.ScaleStripColliders(stripScale);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan3.ScaleStripColliders(stripScale);
            yield return null;
        }

        /// <summary>
        /// Scales the chaining line.
        /// </summary>
        void ScaleChainingLine()
        {   
            // The chaining width follows the airplane's heading line width plus 0.5 and does not
            // depend on camera distance.
            ConfigurationFilesLoader.FlyPlanLoader_Instance.UpdateChainingLineScale(ConfigurationFilesLoader.AirplaneController_Instance.CurrentHeadingLineWidth + 0.5f);
           
        }

        /// <summary>
        /// Scales the photo positions.
        /// </summary>
        IEnumerator ScalePhotoPositions()
        {
            // PhotoScale is computed once and the three sub-plans are updated one per frame, so
            // after a zoom they catch up over successive frames.
            PhotoScale = Mathf.Clamp(CameraPreferedDist * photoScaler, photoScaleMin, photoScaleMax);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.ScalePhotos(PhotoScale, ConfigurationFilesLoader.FlyPlanLoader_Instance.PhotoLineWidth);
            yield return null;
            ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan2.ScalePhotos(PhotoScale, ConfigurationFilesLoader.FlyPlanLoader_Instance.PhotoLineWidth);
            yield return null;
            ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan3.ScalePhotos(PhotoScale, ConfigurationFilesLoader.FlyPlanLoader_Instance.PhotoLineWidth);
            yield return null;
          
            yield return null;
        }

        /// <summary>
        /// Scales the trackup overview first last photos.
        /// </summary>
        void ScaleTrackupOverviewFirstLastPhotos()
        {
            List<FlightPlanPhotoPosition> firstlastphoto = ConfigurationFilesLoader.SnapShotInteraction_Instance.GetFirstLastPhotos();

            // A non-empty list is read at indices 0 and 1, so it must hold at least two entries.
            if (firstlastphoto.Count == 0)
                return;
            // With exactly one child the temporary photo parent is hidden, and the first and last
            // photos are left untouched.
            if (ConfigurationFilesLoader.FlyPlanLoader_Instance.TempPhotoParent.GetChildCount() == 1)
            {
                ConfigurationFilesLoader.FlyPlanLoader_Instance.TempPhotoParent.SetActive(false);
                return;
            }
            ConfigurationFilesLoader.FlyPlanLoader_Instance.TempPhotoParent.SetActive(true);
            if (ConfigurationFilesLoader.Overview_Instance.IsTrackupOverviewMode)
            {
                // Example: at distance 100 the scale is 2.5, with no clamp.
                var photoScale = CameraPreferedDist * photoFirstLastScaler;

                ConfigurationFilesLoader.FlyPlanLoader_Instance.TempPhotoParent.SetActive(true);
                firstlastphoto[0].SetTrackUpView(photoScale, ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedLineWidth, Color.blue);
                firstlastphoto[1].SetTrackUpView(photoScale, ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedLineWidth, Color.blue);
            }
            else
            {
                // Outside track-up overview mode the tick marks on the first and last photos are
                // hidden.
                firstlastphoto[0].EnablePhotoTick(false);
                firstlastphoto[1].EnablePhotoTick(false);
            }
        }

        /// <summary>
        /// Scales the trackup overview strip.
        /// </summary>
        void ScaleTrackupOverviewStrip()
        {
            if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted)
            {
                // Forces the selected strip's fly line on and resets its width on every
                // end-of-frame pass during a run.
                ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.FlyLine.active = true;
                ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.ScaleStripLineWidth(ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedLineWidth);
            }
        }

        /// <summary>
        /// Scales the taken photos
        /// </summary>
        IEnumerator ScaleTakenPhotos()
        {
            // Example: at distance 0.4 this gives 0.2; at distance 10 it gives 5, clamped to 0.5.
            float takenScale = Mathf.Clamp(CameraPreferedDist* takenPhotoScaler, takenScaleMin, takenScaleMax);
            foreach (FlightPlanPhotoPosition child in ConfigurationFilesLoader.FlyPlanLoader_Instance.photoTakenPositions)
            {
                child.ScaleUpdatePhotoPosition(takenScale);
            }
            yield return null;
        }

        /// <summary>
        /// Scales the updated photos.
        /// </summary>
        IEnumerator ScaleUpdatedPhotos()
        {
            float ratio = ConfigurationFilesLoader.FlyPlanLoader_Instance.UpdateIndexMax - ConfigurationFilesLoader.FlyPlanLoader_Instance.UpdateIndexMin / 100;
            float scale = 0f;

            // Stored in a field so that other components can read the taken photo scale.
            TakenPhotoScale = Mathf.Clamp(CameraPreferedDist * takenPhotoScaler, takenScaleMin, takenScaleMax);


            List<FlightPlanPhotoPosition> tmpupdated = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoUpdatePositions;
            // Starts at UpdateIndexMin, so earlier entries are left alone; if UpdateIndexMin is at
            // or past the list count, the loop does nothing.
            for (int i = ConfigurationFilesLoader.FlyPlanLoader_Instance.UpdateIndexMin; i < tmpupdated.Count; i++)
            {
                FlightPlanPhotoPosition temp = tmpupdated[i];
                temp.DisplayOverviewRunPhotoPosition(ConfigurationFilesLoader.ObjectScaler_Instance.TakenPhotoScale);
                scale += ratio;
            }
            yield return null;
        }


        /// <summary>
        /// Scales the lidar lines.
        /// </summary>
        IEnumerator ScaleLidarLines()
        {
           // Example: at distance 1 the scale is 1; at distance 3 it is clamped to 2.
           LidarLineScale = Mathf.Clamp(CameraPreferedDist* LidarLineScaler, LidarScaleMin, LidarScaleMax);
           ConfigurationFilesLoader.FlyPlanLoader_Instance.ScaleLidarLines(LidarLineScale);
           yield return null;
        }



        /// <summary>
        /// Scales the strips STA and END points.
        /// </summary>
        IEnumerator ScaleStripsStartEndPoints()
        {
            // This shares StartEndScale with ScaleStripsStartEndNumbers and GetStartEndOffset.
            StartEndScale =Mathf.Clamp(CameraPreferedDist * startendScaler, startendMin, startendMax);

            ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.ScaleStripEndPoints(StartEndScale);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan2.ScaleStripEndPoints(StartEndScale);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan3.ScaleStripEndPoints(StartEndScale);
            yield return null;
        }

        /// <summary>
        /// Scales the strips START AND END POINT NUMBER
        /// </summary>
        IEnumerator ScaleStripsStartEndNumbers()
        {
            // Recomputed with the same formula as for the points, so the shared field holds the
            // same value whichever of the two ran last.
            StartEndScale = Mathf.Clamp(CameraPreferedDist * startendScaler, startendMin, startendMax);

            ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.ScaleStripNumbers(StartEndScale, numberScaler,numberOffset);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan2.ScaleStripNumbers(StartEndScale, numberScaler, numberOffset);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan3.ScaleStripNumbers(StartEndScale, numberScaler, numberOffset);
            yield return null;
        }
        /// <summary>
        /// Scales the strip preselect numbers.
        /// </summary>
        IEnumerator ScaleStripPreselectNumbers()
        {
            // Example: at distance 100 this gives 0.15, inside [0.025, 240].
            float numberScale = CameraPreferedDist * preselectNumberScaler;
            numberScale = Mathf.Clamp(numberScale, startendMin, startendMax);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.ScaleStripPreselectNumbers(numberScale);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan2.ScaleStripPreselectNumbers(numberScale);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan3.ScaleStripPreselectNumbers(numberScale);
            yield return null;
        }
        #region DELAY METHODS
        /// <summary>
        /// Delays the update draw photos.
        /// </summary>
        /// <returns>The update draw photos.</returns>
        /// <param name="delay">Delay.</param>
        public IEnumerator DelayUpdateDrawPhotos(float delay)
        {
            // The caller must run this with StartCoroutine; after the delay it reruns the
            // updated-photo pass.
            yield return new WaitForSeconds(delay);
            StartCoroutine(ScaleUpdatedPhotos());
        }

        /// <summary>
        /// Delay force redraw.
        /// </summary>
        /// <returns>The force redraw.</returns>
        /// <param name="delay">Delay.</param>
        public IEnumerator DelayForceRedraw(float delay)
        {

            yield return new WaitForSeconds(delay);
            // Forces the next UpdateRoutine poll to see a change and rescale.
            prevPreferredDistance = -1;
        }

        /// <summary>
        /// Delay force redraw.
        /// </summary>
        /// <returns>The force redraw.</returns>
        /// <param name="delay">Delay.</param>
        public IEnumerator DelayLoadForceRedraw(float delay)
        {
            yield return new WaitForSeconds(delay);
            // Example: an FPSize of 5000 asks for a zoom of 5.
            ConfigurationFilesLoader.CameraController_Instance.Zoom(ConfigurationFilesLoader.FlyPlanLoader_Instance.FPSize * 0.001f);


        }
        #endregion


        /// <summary>
        /// Returns 0 until the start and end scale has been computed once, because the field starts
        /// at its default.
        /// </summary>
        public float GetStartEndOffset()
        {
          return StartEndScale * startendOffsetScaler;
        }

    }
}
