/*
 * Holds one planned or taken photo point of a flight plan and draws its markers in the Unity scene
 * with Vectrosity lines. A planned photo gets a tick across the strip (photoLine).
 * DisplayPhotoTick creates that tick, then SetNormalView and ScalePhotoPosition size it and show
 * or hide it. A taken photo gets a coloured point (takenPoint) in the overview and an X of two
 * lines (xLine1/xLine2) in track-up. Static state holds a pool of pre-built X lines filled by Init
 * and a counter of used entries, which EnableTrackupPhotoXs and ResetPhotoXs act on.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Vectrosity;

namespace EvdaVan.MobileSnapSHOT
{
    [Serializable]
    public class FlightPlanPhotoPosition
    {
        /// <summary>
        /// Set to true on creation; nothing in this class reads or changes it.
        /// </summary>
        public bool shown = true;
        [SerializeField]
        public long id;
        [SerializeField]
        public long idServerAssigned;
        /// <summary>
        /// Defaults to 1 and is overwritten from the selected strip or from the leg's strip whose
        /// photo index range contains id; stripID_INT mirrors it as an int after DisplayPhotoTick.
        /// </summary>
        [SerializeField]
        public long stripID = 1;
        public int stripID_INT = 1;
        /// <summary>
        /// -1 means no leg is known yet; ScalePhotoPosition stops before the strip lookup while it
        /// is negative.
        /// </summary>
        [SerializeField]
        public long photolegID = -1;
        public int photolegID_INT = 1;
        [SerializeField]
        public Vector3 position;
        [SerializeField]
        public MidMeridianPosition mm_position;
        [SerializeField]
        public bool flagged = false;
        [SerializeField]
        public FlightPlanPhotoPosition.Type type;
        /// <summary>
        /// Chooses the material and height of takenPoint in DisplayOverviewRunPhotoPosition;
        /// NotUpdate is turned into Current there.
        /// </summary>
        public FlightPlanPhotoPosition.UpdateStatus updateStatus;
        public bool validMsl;
        public float msl;
        [SerializeField]
        public GameObject AdjustSelectionButton;
        [SerializeField]
        public VectorLine photoLine;
        public bool IsDisablePhotoTick = false;   //Determine whether the tick of point is active
        /// <summary>
        /// Set to ConfigurationFilesLoader.Instance.TotalRuns when the taken marker is first
        /// created or the track-up X is drawn.
        /// </summary>
        public int takeRunIndex = -1;
        public int UpdateID = -1;
        public VectorPoints takenPoint;
        public List<VectorPoints> takenPoints = new List<VectorPoints>();
        public VectorLine xLine1;
        public VectorLine xLine2;
        public BoxCollider colliderBox;
        /// <summary>
        /// Number of pooled X entries counted as in use; DrawTrackupPhotoLinePool raises it and
        /// ResetPhotoXs sets it back to zero.
        /// </summary>
        private static int xLineCounter;
        private int nearestStripID;
        public static Vector3 photoIDPositions;
        /// <summary>
        /// Reused endpoint buffers for the tick and the two X lines, so rescaling does not allocate
        /// new arrays on every call.
        /// </summary>
        private Vector3[] photoPoints = new Vector3[] { Vector3.zero, Vector3.zero };
        private Vector3[] xLine1points = new Vector3[] { Vector3.zero, Vector3.zero };
        private Vector3[] xLine2points = new Vector3[] { Vector3.zero, Vector3.zero };
        /// <summary>
        /// Set to true at the start of ScalePhotoPosition; nothing here sets it back to false.
        /// </summary>
        public static bool isScalingBusy = false;
        /// <summary>
        /// Pool of instances whose only used members are the pre-built hidden X lines; Init fills
        /// it and EnableTrackupPhotoXs indexes it.
        /// </summary>
        static List<FlightPlanPhotoPosition> xLines = new List<FlightPlanPhotoPosition>();
        /// <summary>
        /// FlightPlanPhotoPosition Type.
        /// </summary>
        public enum Type : int
        {
            Index = 0,
            Taken = 1,
            Update = 2,
        }

        /// <summary>
        /// Age of a taken photo relative to the runs; DisplayOverviewRunPhotoPosition maps Current
        /// to blue, LastRun to green and Old to pink.
        /// </summary>
        public enum UpdateStatus : int
        {
            NotUpdate = 0,
            Current = 1,
            LastRun = 2,
            Old = 3
        }
        #region MonoBehaviour functions

        /// <summary>
        /// Builds 1000 pool entries, each with two hidden X lines, and resets the counter.
        /// FlyPlanLoader_Instance must already exist, because CreateTrackupPhotoLine parents the
        /// lines under its object. The list is not cleared, so each call appends another 1000
        /// entries.
        /// </summary>
        public static void Init()
        {
            xLineCounter = 0;
            for (int i = 0; i < 1000; i++)
            {
                FlightPlanPhotoPosition fpPhotopos = new FlightPlanPhotoPosition();
                fpPhotopos.CreateTrackupPhotoLine();
                xLines.Add(fpPhotopos);
            }
        }

        ///Calculate flat position of Photo
        public Vector3 GetFlatPosition()
        {
            // Keeps x and z and replaces y with the common strip height plus the photo offset, so
            // every marker lies on one plane whatever y was stored. Example: position (10, 55,
            // 20), Height 100, offset 0.5 gives (10, 100.5, 20).
            return new Vector3(position.x, FlyPlanStrip.Height + ConfigurationFilesLoader.FlyPlanLoader_Instance.PhotoHeightOffset, position.z);
        }

        /////Display Photopoints in Normal view
        public void SetNormalView(float linewidth)
        {

            if (photoLine != null)
            {
                // Setting sharedMaterial.color changes the colour of every renderer that shares
                // that material, not only this tick.
                if (ConfigurationFilesLoader.FlyPlanLoader_Instance.IsResetTicks)
                {
                    this.photoLine.active = true;
                    if(this.photoLine.vectorObject!=null)
                        this.photoLine.vectorObject.GetComponent<Renderer>().sharedMaterial.color = Color.black;
                }
                // The tick is hidden when this photo's tick is disabled or when ticks are globally
                // off; otherwise ScalePhotoPosition places, draws and shows it.
                if (this.IsDisablePhotoTick == true || !ConfigurationFilesLoader.FlyPlanLoader_Instance.IsResetTicks)
                {
                    this.photoLine.active = false;
                }
                else
                {
                    this.ScalePhotoPosition(ConfigurationFilesLoader.ObjectScaler_Instance.PhotoScale, linewidth);
                }
        }
        }

    /////Display Photopoints in TrackUp
        public void SetTrackUpView(float scale, float linewidth, Color color)
        {
            // If there is no tick yet, DisplayPhotoTick(linewidth) builds it from the selected
            // strip, so a selected strip must exist here.
            if (this.photoLine == null || this.photoLine.vectorObject == null)
            {
                DisplayPhotoTick(linewidth);
            }

            this.photoLine.active = true;
            this.photoLine.lineWidth = linewidth;
            // The tick runs at 90 degrees to the strip line through this photo and spans 2 × scale
            // along that direction, centred on the flat position.
            Vector3 direction = ConfigurationFilesLoader.SnapShotInteraction_Instance.GetSelectLineDirectionWithOffsetAngleByPhotoID((int)this.id, 90.0f);
            photoPoints[0] = GetFlatPosition() + direction * scale;
            photoPoints[1] = GetFlatPosition() - direction * scale;
            this.photoLine.points3 = photoPoints;
            // Uses material rather than sharedMaterial, so the track-up colour goes on this tick's
            // own material instance.
            this.photoLine.vectorObject.GetComponent<Renderer>().material.color = color;
            this.photoLine.Draw3D();
        }

        /////Move and scale Photolines
        public void ScalePhotoPosition(float scale, float linewidth)
        {
            isScalingBusy = true;
            if (this.photoLine != null)
                {
                // While a run is in progress, only the first and last photos of the selected strip
                // keep a visible tick; every other tick is hidden and not rescaled.
                if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted && this != ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.GetFirstPhoto() && this != ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.GetLastPhoto())
                {
                    this.photoLine.active = false;
                    return;
                }


                Vector3 direction = ConfigurationFilesLoader.SnapShotInteraction_Instance.GetSelectLineDirectionWithOffsetAngleByPhotoID((int)this.id, 90.0f);              
                photoPoints[0] = GetFlatPosition() + direction * scale;
                photoPoints[1] = GetFlatPosition() - direction * scale;
                this.photoLine.points3 = photoPoints;
                this.photoLine.lineWidth = linewidth;

                if (this.IsDisablePhotoTick == true || !ConfigurationFilesLoader.FlyPlanLoader_Instance.IsResetTicks)
                {
                    this.photoLine.active = false;
                }
                else
                {
                    this.photoLine.active = true;
                    this.photoLine.Draw3D();
                }

                // The collider is sized from the drawn tick's actual length, measured between its
                // two endpoints.
                float distance = UnityHelper.Distance(photoLine.points3[0], photoLine.points3[1]);
                ScaleColliderBox(distance);
            }
            else
            {
                // With no tick yet, this builds one. DisplayPhotoTick itself calls SetNormalView
                // and so comes back here with photoLine set. During a run it can return without
                // creating a tick, so photoLine can still be null below.
                DisplayPhotoTick();
                if (photolegID < 0)
                    return;
                SubFlightPlan subfp = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlan(photolegID);
                // Chooses the first strip of the leg whose photo index range contains this id.
                // Example: id 12 against strips 1–10 and 11–20 takes the second strip's id.
                foreach (FlyPlanStrip fpStrip in subfp.LegStrips)
                {
                    if (this.id >= fpStrip.firstPhotoIndex && this.id <= fpStrip.lastPhotoIndex)
                    {
                        this.stripID = fpStrip.id;
                        break;
                    }
                }
                // Renames the tick with the strip id found above, in the same "Photo
                // id:..,legId:..,stripId:.." form that GetPhotoInfo parses.
                if(photoLine!=null)
                photoLine.vectorObject.name = "Photo id:" + this.id + ",legId:" + this.photolegID + ",stripId:" + this.stripID;

                     // Removes earlier tick objects under the leg's planned photos parent that
                     // carry this tick's name.
                     var  parentObject = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanPlannedPhotosParent(photolegID);
                if (parentObject == null || photoLine == null)
                    return;
                // The loop reads the child count once. GameObject.Destroy takes effect only after
                // the current frame update, so the indexes stay valid during the loop.
                int count = parentObject.childCount;
                for (int i = 0; i < count; i++)
                {
                    Transform child = parentObject.GetChild(i);
                    if (child != photoLine.vectorObject.transform && child.name == photoLine.vectorObject.name)
                        GameObject.Destroy(child.gameObject);
                }

            }
            
        }
        /////Scale collider box of Photolines
        public void ScaleColliderBox(float scale)
        {
            if (colliderBox != null)
            {
                // Both branches set the same size: x is 1.7 × scale, y is a fixed 1.1 and z is 0.7
                // × scale. Example: scale 2 gives (3.4, 1.1, 1.4).
                if (scale <= 1.5)
                {
                    colliderBox.size = new Vector3((scale) * 1.7f, 1.1f, (scale) * 0.7f);

                }
                else
                {
                    colliderBox.size = new Vector3((scale) * 1.7f, 1.1f, (scale) * 0.7f);
                }
            }
        }

/////Scale Updatephotoline length
        public void ScaleUpdatePhotoPosition(float scale)
        {
            // For a points object, lineWidth is the point size, so scale sets the marker size; the
            // z scale of 0.8 stays fixed.
            if (takenPoint != null)
            {
                takenPoint.lineWidth = scale;
                takenPoint.vectorObject.transform.localScale = new Vector3(1f, 1f, 0.8f);
            }
        }

////Scale Trackuppoints
        public void ScaleTrackupPhotoPosition(float scale, float linewidth)
        {
            if (xLine1 != null && xLine2 != null)
            {
                // Redraws only when the width differs from the current one, so a new scale passed
                // with the same width does not move the X.
                if (xLine1.lineWidth != linewidth)
                {
                    // The two lines run at +45 and -45 degrees to this photo's strip direction, so
                    // together they form an X centred on the flat position.
                    Vector3 direction = ConfigurationFilesLoader.SnapShotInteraction_Instance.GetSelectLineDirectionWithOffsetAngleByPhotoID((int)this.id, 45.0f);
                    xLine1points[0] = GetFlatPosition() + direction * scale;
                    xLine1points[1] = GetFlatPosition() - direction * scale;
                    xLine1.points3 = xLine1points;
                    xLine1.lineWidth = linewidth;
                    direction = ConfigurationFilesLoader.SnapShotInteraction_Instance.GetSelectLineDirectionWithOffsetAngleByPhotoID((int)this.id, -45.0f);
                    xLine2points[0] = GetFlatPosition() + direction * scale;
                    xLine2points[1] = GetFlatPosition() - direction * scale;
                    xLine2.points3 = xLine2points;
                    xLine2.lineWidth = linewidth;
                    xLine1.Draw3D();
                    xLine2.Draw3D();
                }
            }
        }

        /// <summary>
        /// Creates the planned-photo tick. Both points start at the photo's position, so the line
        /// has zero length until SetNormalView lays it across the strip.
        /// </summary>
        public void DisplayPhotoTick()
        {
            var photonameText = "Photo " + id;

            // During a run, a photo outside the selected strip's displayed index range gets no
            // tick, and photoLine keeps its earlier value.
            if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted)
            {
                long photoindex = id;
                int currentstripFirstPhotoIndex = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.displayedFirstPhotoIndex;
                int currentstripLastPhotoIndex = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.displayedLastPhotoIndex;
                if (photoindex < currentstripFirstPhotoIndex)
                    return;
                else if (photoindex > currentstripLastPhotoIndex)
                    return;
                this.stripID = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.id;
                this.photolegID_INT = (int)ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.legId;
                photonameText = "Photo id:" + id + ",legId:" + this.photolegID_INT + ",stripId:" + this.stripID;
            }
            Vector3[] points = new Vector3[] { this.position, this.position };
            photoLine = new VectorLine(photonameText, points, ConfigurationFilesLoader.FlyPlanLoader_Instance.LineMaterial, 1.0f, LineType.Continuous, Joins.Weld);
            // The parent comes from this photo's leg; when the leg has no planned-photos parent,
            // the tick is moved to the temporary parent further down.
            this.photoLine.vectorObject.transform.parent = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanPlannedPhotosParent(this.photolegID);
            this.photoLine.vectorObject.tag = "PhotoPosition";
            this.photoLine.Draw3D();
            if (ConfigurationFilesLoader.FlyPlanLoader_Instance.IsResetTicks == false)
            {
                this.photoLine.active = false;
            }

            if (ConfigurationFilesLoader.IsDemoMode)
                this.photoLine.vectorObject.AddComponent<PhotoScript>();

            // Called before the demo collider is added, so on a fresh instance ScaleColliderBox
            // finds no collider on this first pass.
            SetNormalView(1.0f);
            this.stripID_INT = (int)this.stripID;
            // Ticks that got no leg parent go under TempPhotoParent and are listed in
            // photoTempPositions.
            if (photoLine.vectorObject.transform.parent == null)
            {
                photoLine.vectorObject.transform.SetParent(ConfigurationFilesLoader.FlyPlanLoader_Instance.TempPhotoParent);
                ConfigurationFilesLoader.FlyPlanLoader_Instance.photoTempPositions.Add(this);
            }
            else if (ConfigurationFilesLoader.IsDemoMode)
            {
                // Demo mode only: adds a trigger box that starts disabled and is turned on by
                // EnablePhotoTickCollider; the box is centred on the photo's stored position.
                this.photoLine.vectorObject.GetComponent<PhotoScript>().Position = this.position;
                this.photoLine.vectorObject.AddComponent<BoxCollider>();
                this.photoLine.vectorObject.GetComponent<BoxCollider>().isTrigger = true;
                this.photoLine.vectorObject.GetComponent<BoxCollider>().size = new Vector3(1.45f, 0.15f, 0.015f);
                this.photoLine.vectorObject.GetComponent<BoxCollider>().enabled = false;
                this.photoLine.vectorObject.GetComponent<BoxCollider>().center = this.position;
                colliderBox = this.photoLine.vectorObject.GetComponent<BoxCollider>();
            }
        }

        /// <summary>
        /// Differs from DisplayPhotoTick() in two ways: it always takes the strip and leg from the
        /// selected strip, and it always uses the full "Photo id" name. A photo outside the
        /// displayed range is only logged and still gets a tick.
        /// </summary>
        public void DisplayPhotoTick(float lineWidth)
        {
            long id = this.id;
            int currentstripFirstPhotoIndex = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.displayedFirstPhotoIndex;
            int currentstripLastPhotoIndex = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.displayedLastPhotoIndex;
            if (id < currentstripFirstPhotoIndex || id > currentstripLastPhotoIndex)
                Debug.Log("Out of range photo ID");

            stripID = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.id;
            photolegID_INT = (int)ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.legId;
            Vector3[] points = new Vector3[] { this.position, this.position };
            photoLine = new VectorLine("Photo id:" + this.id+",legId:" + this.photolegID_INT + ",stripId:" + this.stripID, points, ConfigurationFilesLoader.FlyPlanLoader_Instance.LineMaterial, 1.0f, LineType.Continuous, Joins.Weld);
            // The parent is looked up by photolegID, while the name carries photolegID_INT taken
            // from the selected strip.
            photoLine.vectorObject.transform.parent = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanPlannedPhotosParent(photolegID);
            photoLine.vectorObject.tag = "PhotoPosition";
            this.photoLine.Draw3D();
            if (ConfigurationFilesLoader.FlyPlanLoader_Instance.IsResetTicks == false)
            {
                this.photoLine.active = false;
            }
            if (ConfigurationFilesLoader.IsDemoMode)
                photoLine.vectorObject.AddComponent<PhotoScript>();

            // Passes the caller's width on, so the tick is first drawn with that width instead of
            // 1.
            SetNormalView(lineWidth);

            this.stripID_INT = (int)this.stripID;
            if (photoLine.vectorObject.transform.parent == null)
            {
                photoLine.vectorObject.transform.SetParent(ConfigurationFilesLoader.FlyPlanLoader_Instance.TempPhotoParent);
                ConfigurationFilesLoader.FlyPlanLoader_Instance.photoTempPositions.Add(this);
            }
            else if (ConfigurationFilesLoader.IsDemoMode)
            {
                this.photoLine.vectorObject.GetComponent<PhotoScript>().Position = this.position;
                this.photoLine.vectorObject.AddComponent<BoxCollider>();
                this.photoLine.vectorObject.GetComponent<BoxCollider>().isTrigger = true;
                this.photoLine.vectorObject.GetComponent<BoxCollider>().size = new Vector3(1.45f, 0.15f, 0.015f);
                this.photoLine.vectorObject.GetComponent<BoxCollider>().enabled = false;
                this.photoLine.vectorObject.GetComponent<BoxCollider>().center = this.position;
                colliderBox = this.photoLine.vectorObject.GetComponent<BoxCollider>();
            }
        }

        public void EnablePhotoTick(bool enable)
        {
            if (this.photoLine == null)
                return;
            this.photoLine.active = enable;
        }
        public void EnablePhotoTickCollider(bool enable)
        {
            if (colliderBox != null)
                this.colliderBox.enabled = enable;
        }
        /// <summary>
        /// Creates the taken-photo point once, stamping the selected strip, its leg and the current
        /// run count onto this photo. Later calls only recolour, lift and redraw the point.
        /// </summary>
        public void DisplayOverviewRunPhotoPosition(float scale)
        {
            Vector3[] points = new Vector3[] { Vector3.zero, Vector3.zero};
            if (takenPoint == null)
            {
                stripID = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.id;
                photolegID = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.legId;
                takenPoint = new VectorPoints("Updated TakenPhotos" + id + "Strip id: ", points, null);
                takenPoint.vectorObject.transform.SetParent(ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanUpdatedPhotosParent(photolegID));
                takenPoint.vectorObject.tag = "UpdatedPosition";
                takeRunIndex = ConfigurationFilesLoader.Instance.TotalRuns;
            }
            // Each status sits at its own height above the plane: Current at +0.03, LastRun at
            // +0.02, flagged at +0.01 and Old at 0. Overlapping points of different status
            // therefore do not share a height. Flagged takes precedence over any status.
            var offset = new Vector3(0f, 0.01f, 0f);
            Color color = Color.white;

            if (flagged == true)
            {
                takenPoint.material = ConfigurationFilesLoader.FlyPlanLoader_Instance.RedMaterial;
                takenPoint.vectorObject.transform.position = GetFlatPosition() + offset;
            }
            else if (updateStatus == UpdateStatus.Current)
            {
                takenPoint.material = ConfigurationFilesLoader.FlyPlanLoader_Instance.BlueMaterial;
                takenPoint.vectorObject.transform.position = GetFlatPosition() + offset * 3;
            }
            else if (updateStatus == UpdateStatus.LastRun)
            {
                takenPoint.material = ConfigurationFilesLoader.FlyPlanLoader_Instance.GreenMaterial;
                takenPoint.vectorObject.transform.position = GetFlatPosition() + offset * 2;
            }
            else if (updateStatus == UpdateStatus.Old)
            {
                takenPoint.material = ConfigurationFilesLoader.FlyPlanLoader_Instance.PinkBoxMaterial;
                takenPoint.vectorObject.transform.position = GetFlatPosition();
            }
            else
            {
                // A photo with no status is promoted to Current and drawn the same way.
                updateStatus = UpdateStatus.Current;
                takenPoint.material = ConfigurationFilesLoader.FlyPlanLoader_Instance.BlueMaterial;
                takenPoint.vectorObject.transform.position = GetFlatPosition() + offset * 3;
            }
            if (takenPoint.vectorObject != null)
            {
                ScaleUpdatePhotoPosition(ConfigurationFilesLoader.ObjectScaler_Instance.TakenPhotoScale);
            }
            takenPoint.active = true;
            takenPoint.Draw3D();
        }

        public void HideUpdatedPhoto()
        {
            if (takenPoint != null)
            {
                takenPoint.active = false;
            }
        }
        /// <summary>
        /// Same lazy creation as DisplayOverviewRunPhotoPosition, but the point keeps its default
        /// material and sits exactly on the flat position. Its visibility is given by active.
        /// </summary>
        public void CreateOverviewRunPhotoPosition(bool active)
        {
            Vector3[] points = new Vector3[] { Vector3.zero, Vector3.zero };
            if (takenPoint == null)
            {
                stripID = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.id;
                photolegID = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.legId;
                takenPoint = new VectorPoints("Updated UpdatePhotos" + id, points, null);
                takeRunIndex = ConfigurationFilesLoader.Instance.TotalRuns;
            }
            if (takenPoint.vectorObject != null)
            {
                takenPoint.vectorObject.transform.SetParent(ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanUpdatedPhotosParent(photolegID));
                takenPoint.vectorObject.transform.position = GetFlatPosition();
                takenPoint.vectorObject.tag = "UpdatedPosition";
                ScaleUpdatePhotoPosition(ConfigurationFilesLoader.ObjectScaler_Instance.TakenPhotoScale);
            }
            takenPoint.active = active;
            takenPoint.Draw3D();
        }

        #endregion


        /// <summary>
        /// Draws the track-up marker for a taken photo, red when flagged and blue otherwise, using
        /// the selected strip's direction and scale. The strip, leg and run fields are overwritten
        /// from the selected strip on every call.
        /// </summary>
        public void DisplayTrackupXPhotoPosition()
        {
            stripID = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.id;
            stripID_INT = (int)ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.id;
            photolegID_INT = (int)ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.legId;
            takeRunIndex = ConfigurationFilesLoader.Instance.TotalRuns;

            Color currentColor;
            if (flagged == true)
            {
                currentColor = Color.red;
            }
            else
            {
                currentColor = Color.blue;
            }

            Vector3 direction = ConfigurationFilesLoader.SnapShotInteraction_Instance.GetSelectLineDirectionWithOffsetAngle((int)ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.id, 45.0f);
            if (!FlyPlanLoader.boolRecord.photoTicksShow)
                direction = ConfigurationFilesLoader.SnapShotInteraction_Instance.GetSelectLineDirectionWithOffsetAngle((int)ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.id, 90.0f);

            // With photo ticks switched off, only xLine1 is drawn, as a single bar across the
            // strip at 0.3 × the taken-photo scale; xLine2 is left as it was.
            if (!FlyPlanLoader.boolRecord.photoTicksShow)
            {
                Vector3[] points = new Vector3[] { GetFlatPosition() + direction * (ConfigurationFilesLoader.TrackupView_Instance.TakenPhotoScale * 0.3f), GetFlatPosition() - direction * (ConfigurationFilesLoader.TrackupView_Instance.TakenPhotoScale * 0.3f) };
                drawTrackupPhotoLine(ref xLine1, "Updated[L1] Strip id:" + stripID_INT + ",legid:" + photolegID_INT, points, currentColor);
                direction = ConfigurationFilesLoader.SnapShotInteraction_Instance.GetSelectLineDirectionWithOffsetAngle((int)stripID, -45.0f);
            }
            else
            {
                // With photo ticks on, a full-size X is drawn from two lines at +45 and -45
                // degrees.
                Vector3[] points = new Vector3[] { GetFlatPosition() + direction * (ConfigurationFilesLoader.TrackupView_Instance.TakenPhotoScale), GetFlatPosition() - direction * (ConfigurationFilesLoader.TrackupView_Instance.TakenPhotoScale) };
                drawTrackupPhotoLine(ref xLine1, "Updated[L1] Strip id:" + stripID_INT + ",legid:" + photolegID_INT, points, currentColor);
                direction = ConfigurationFilesLoader.SnapShotInteraction_Instance.GetSelectLineDirectionWithOffsetAngle((int)stripID, -45.0f);
                Vector3[] points1 = new Vector3[] { GetFlatPosition() + direction * (ConfigurationFilesLoader.TrackupView_Instance.TakenPhotoScale), GetFlatPosition() - direction * (ConfigurationFilesLoader.TrackupView_Instance.TakenPhotoScale) };
                drawTrackupPhotoLine(ref xLine2, "Updated[L2] Strip id:" + stripID_INT + ",legid:" + photolegID_INT, points1, currentColor);
            }
        }

        public void HideTrackupXPhotoPosition()
        {
            if (xLine1 != null)
                xLine1.active = false;
            if (xLine2 != null)
                xLine2.active = false;
        }

        /// <summary>
        /// Example: "Index Photo Position 5-0: [1,2,3] has flagged set to False." The number after
        /// the dash is idServerAssigned.
        /// </summary>
        public override string ToString()
        {
            string output = string.Empty;
            output += string.Format("{0} Photo Position {1}-{6}: [{2},{3},{4}] has flagged set to {5}.", this.type, this.id, this.position.x, this.position.y, this.position.z, this.flagged, this.idServerAssigned);
            return output;
        }

        public void EnableAdjustLine(bool enable)
        {
            NGUITools.SetActive(AdjustSelectionButton, enable);
        }

        /// <summary>
        /// Creates the line on first use, then reparents, colours, reshapes and shows it. This
        /// instance is added to photoUpdatedXPositions on every call, so drawing a full X adds it
        /// twice.
        /// </summary>
        private void drawTrackupPhotoLine(ref VectorLine line, string name, Vector3[] points, Color color)
        {
            float linewidth = ConfigurationFilesLoader.TrackupView_Instance.TakenLineWidthScale;
            if (line == null)
            {
                line = new VectorLine(name, points, ConfigurationFilesLoader.FlyPlanLoader_Instance.LineMaterial, 1.0f);
            }
            if (line.vectorObject != null)
            {
                line.vectorObject.transform.SetParent(ConfigurationFilesLoader.FlyPlanLoader_Instance.parentUpdatedPhotoXsGameObject.transform);
                line.vectorObject.tag = "UpdatedPosition";
                // Color is set on this line's own material instance.
                line.vectorObject.GetComponent<Renderer>().material.color = color;
                line.points3 = points;
                line.lineWidth = linewidth;
                line.Draw3D();
                line.active = true;
                ConfigurationFilesLoader.FlyPlanLoader_Instance.photoUpdatedXPositions.Add(this);
            }
        }


        /// <summary>
        /// Builds two hidden placeholder lines at the origin with no material; Init calls it for
        /// each pool entry.
        /// </summary>
        public void CreateTrackupPhotoLine()
        {
            xLine1 = new VectorLine("X Line1", new Vector3[] { Vector3.zero, Vector3.zero }, null);
            xLine1.vectorObject.transform.SetParent(ConfigurationFilesLoader.FlyPlanLoader_Instance.parentUpdatedPhotoXsGameObject.transform);
            xLine1.vectorObject.tag = "UpdatedPosition";
            xLine1.active = false;
            xLine2 = new VectorLine("X Line2", new Vector3[] { Vector3.zero, Vector3.zero }, null);
            xLine2.vectorObject.transform.SetParent(ConfigurationFilesLoader.FlyPlanLoader_Instance.parentUpdatedPhotoXsGameObject.transform);
            xLine2.vectorObject.tag = "UpdatedPosition";
            xLine2.active = false;

        }

        /// <summary>
        /// Reuses an existing pooled line, so line must not be null. The colour is not set here.
        /// Each call raises xLineCounter by one.
        /// </summary>
        public void DrawTrackupPhotoLinePool(ref VectorLine line, string name, Vector3[] points, Color color)
        {
            line.vectorObject.name = name;           
            line.points3 = points;
            line.lineWidth = ConfigurationFilesLoader.TrackupView_Instance.TakenLineWidthScale;
            line.Draw3D();
            line.active = true;
            xLineCounter++;
        }

        public void UpdateTrackupPhotoXLine()
        {
            float linewidth = ConfigurationFilesLoader.TrackupView_Instance.TakenLineWidthScale;
            // Refreshes the width only when xLine1 is showing, so hidden markers keep their old
            // width until they are drawn again.
            if (xLine1 != null && xLine1.active == true)
            {
                xLine1.lineWidth = linewidth;
                xLine1.Draw3D();
                // xLine2 is missing when only one line was drawn.
                if (xLine2 != null)
                {
                    xLine2.lineWidth = linewidth;
                    xLine2.Draw3D();
                }
            }
        }

        public static void EnableTrackupPhotoXs(bool enable)
        {
            // Toggles both lines of the first xLineCounter pool entries; Init must have filled
            // xLines first.
            for (int i = 0; i < xLineCounter; i++)
            {
                xLines[i].xLine1.active = enable;
                xLines[i].xLine2.active = enable;
            }
        }

        /// <summary>
        /// Hides the used entries before zeroing the counter; reversing the order would leave them
        /// visible and uncounted.
        /// </summary>
        public static void ResetPhotoXs()
        {
            EnableTrackupPhotoXs(false);
            xLineCounter = 0;
        }

        /// <summary>
        /// Removes the field labels and commas from a tick name and splits on ':'. Example: "Photo
        /// id:5,legId:2,stripId:3" becomes " 5:2:3", giving [" 5", "2", "3"] with a leading space.
        /// The Replace calls are case-sensitive, so "id:" does not match inside "legId:". A name
        /// like "Photo 5" yields a single element, " 5".
        /// </summary>
        public static string[] GetPhotoInfo(string photoname)
        {
            string info = photoname.Replace("Photo", string.Empty);
			info = info.Replace("id:", string.Empty);
			info = info.Replace("sectionId", string.Empty);
			info = info.Replace("legId", string.Empty);
			info = info.Replace("stripId", string.Empty);
			info = info.Replace("userId", string.Empty);
			info = info.Replace(",", string.Empty);
            return info.Split(':');
        }
    }
}
