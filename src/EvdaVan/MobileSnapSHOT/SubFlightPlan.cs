/*
 * Manages one leg of a flight plan in a Unity scene: it takes the leg's strips and photo positions
 * from lists passed to InitSubFlightPlan, draws, scales and shows or hides them, and lets the user
 * drag strip end points. Update runs each frame and reads global flags on
 * ConfigurationFilesLoader, FlyPlanLoader, DragScript and FerryModeButtonScript, then toggles
 * strips, numbers, end points and photo ticks to match. While a drag lasts, ChangeEndPoint moves
 * the end point. After release, waitBeforeSending finds the nearest photo and sendCommand passes
 * its text to UpdateSelectEndPoint. The onlySendOnce counter links these steps, and while it is 1
 * Update turns off end-point colliders on all three sub flight plans.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// Each instance holds one leg. Several legs exist side by side, and Update refers to three of
    /// them by name through FlyPlanLoader_Instance.SubFlightPlan1, 2 and 3.
    /// </summary>
    public class SubFlightPlan : MonoBehaviour
    {

        public UIToggle ShowLegToggle;
        public UISprite ShowLegCheckmark;
        /// <summary>
        /// Starts at -1 until InitSubFlightPlan assigns the leg id. AddSubFlightPlanStrips keeps
        /// only strips whose legId equals this value, so it must be set before strips are added.
        /// </summary>
        public long LegID = -1;
        [Header("Leg Info")]
        public int LegID_INT = -1;					// integer for testing

        public int LegOrder = -1;
        /// <summary>
        /// Read every frame by Update. A change here, or a forced update, makes Update call
        /// EnableSubFlightPlan with the new value.
        /// </summary>
        public bool LegShown = true;
		public Color LegColor = Color.blue;			// this currently is not directly used to color lines, but assigned by either order
        [Space(10)]
        [Header("Lists")]
        public List<FlyPlanStrip> LegStrips = new List<FlyPlanStrip>();
        public List<FlightPlanPhotoPosition> LegPhotos = new List<FlightPlanPhotoPosition>();

        [Space(10)]
        [Header("Parents")]
        public GameObject parentStripsGameObject;
        public GameObject parentPlannedPhotosGameObject;
        public GameObject parentUpdatedPhotoBoxesGameObject;		// not used, since photos do not update anymore
        public GameObject parentLidarLinesGameObject;

        private Dictionary<int, FlyPlanStrip> _stripDictionary = new Dictionary<int, FlyPlanStrip>();
        private Dictionary<int, FlightPlanPhotoPosition> _photoDictionary = new Dictionary<int, FlightPlanPhotoPosition>();

        /// <summary>
        /// Holds the LegShown value from the last frame in which Update called EnableSubFlightPlan.
        /// Update compares it with LegShown to notice a change.
        /// </summary>
        private int prevLegOrder = 0;
        private bool prevShown = false;
        /// <summary>
        /// Starts true, so the first Update calls UpdateSubFlightPlanLegOrder once.
        /// UpdateSubFlightPlanInfo sets it again, and Update clears it after the strips are
        /// updated.
        /// </summary>
        private bool isUpdateSFPLegOrder = true;
        public bool IsUpdateSFPLegOrder
        {
            get { return isUpdateSFPLegOrder; }
        }
        /// <summary>
        /// Set from outside, and by EnableSubFlightPlanAdjust, to make the next Update call
        /// EnableSubFlightPlan even if LegShown did not change. Update clears it at the end of
        /// every frame.
        /// </summary>
        public bool IsForceUpdate = true;
        public bool IsFirstUpdate = true;

        /// <summary>
        /// Static, so a single value is shared by every SubFlightPlan instance. sendCommand sets it
        /// in demo mode.
        /// </summary>
        public static bool demoIsCommandSent = false;

        /// <summary>
        /// Tracks the last state applied by EnableStrips. Update reads it to decide whether strips
        /// still need hiding in track-up mode.
        /// </summary>
        public bool isStripsEnabled = false;
        /// <summary>
        /// Tracks the last state applied by EnableEndPoints. Update reads it so it can switch end
        /// points on or off only when the current state differs.
        /// </summary>
        public bool isEndpointsEnabled = false;
        public bool isSubFlightPlanEnabled = false;

        public GameObject endPointTexture;
        public Color endPointTextureColor;

        void Start()
        {
            // Four seconds after start, photo ticks are refreshed once through the same
            // UpdateAllPhotoTicks path used elsewhere. This runs only if photo ticks are enabled
            // at that moment.
            if (DisplayOptionCommands.isPhotoTickEnabled)
            {
                StartCoroutine(ForceUpdateDelay(4.0f, delegate
                {
                    UpdateAllPhotoTicks();
                }));
            }

            StartCoroutine(delayForSLR());
            // The end-point transforms live under a child named "Strips End Points Parent" of the
            // strips parent. ChangeEndPoint and the closest-photo searches look up points by name
            // below it.
            endPointChildren = parentStripsGameObject.FindChildTransform("Strips End Points Parent");
            StartCoroutine(delayEndpoints());
        }

        IEnumerator delayEndpoints()
        {
            // Waits one second before reading the colour, so the end-point meshes it reads from
            // exist by then.
            yield return new WaitForSeconds(1.0f);

            // Reads the colour from a fixed child path: child 1 of the strips parent, then its
            // first child, then that child's first child. Update writes this colour back to
            // endPointTexture once isCommandSent is true.
            endPointTextureColor = parentStripsGameObject.GetChildGameObject(1).GetChildGameObject(0).GetChildGameObject(0).GetComponent<MeshRenderer>().material.color;

        }

        public IEnumerator delayForSLR()
        {
            // Waits one frame before collecting renderers, so children created during this frame
            // are included.
            yield return null;
  
            if (!FlyPlanLoader.boolRecord.photoTicksShow || (FlyPlanLoader.boolRecord.photoTicksShow == true ))
            {
                //set the mesh renderer to true for newly created phototicks in UpdateStrip();
                plannedPhotosRenderer = parentPlannedPhotosGameObject.GetComponentsInChildren<MeshRenderer>(true);

                while (true) // constant loop for optimization do not touch
                {
                    // Each pass of the loop sleeps until some code raises
                    // FlightPlanPhotoPosition.isScalingBusy. It then handles that event and sleeps
                    // again until the flag drops, so each raise is handled at most once.
                    yield return new WaitUntil(() => FlightPlanPhotoPosition.isScalingBusy);
                    // When no run has started, the event sets adjustLineFinish to false and
                    // applies the photo-tick display option to the cached renderers. During a run
                    // the flag is cleared right away, so the wait at the end of the loop returns
                    // without the ticks being touched.
                    if (!ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted && FlightPlanPhotoPosition.isScalingBusy)
                    {
                        FlyPlanLoader.adjustLineFinish = false;
                        if (!FlyPlanLoader.boolRecord.photoTicksShow || (FlyPlanLoader.boolRecord.photoTicksShow == true))
                        {
                            for (int j = 0; j < parentPlannedPhotosGameObject.GetChildCount(); j++)
                            {
                                // The loop bound is the number of direct children of the
                                // planned-photos parent, while the index goes into the renderer
                                // array captured earlier.
                                plannedPhotosRenderer[j].enabled = DisplayOptionCommands.isPhotoTickEnabled;
                            }
                        }
                    }
                    else
                    {
                        FlightPlanPhotoPosition.isScalingBusy = false;
                    }
                    yield return new WaitUntil(() => !FlightPlanPhotoPosition.isScalingBusy);
                }

            }

        }

        public MeshRenderer[] plannedPhotosRenderer;
        public BoxCollider[] plannedPhotosColliders;

        /// <summary>
        /// Parent of all strip start and end point transforms. It is set in Start and must be set
        /// before ChangeEndPoint or either closest-photo search runs.
        /// </summary>
        public Transform endPointChildren;
      
        /// <summary>
        /// The strip object for the end point being dragged. It is found once per drag in
        /// ChangeEndPoint and cleared in waitBeforeSending after release.
        /// </summary>
        private GameObject stripNumber;

        private string endPointStringCopy;
        private string adjustlegID;
        /// <summary>
        /// Sibling index of the partner point of the dragged end point: the next sibling for a
        /// start point, the previous sibling for an end point.
        /// </summary>
        private int indexStartEndPoint;

        public string closestString;
        public GameObject closest;
        public string closestOtherString;
        public GameObject closestOther;

        /// <summary>
        /// 0 while a drag may still send. waitBeforeSending raises it to 1 after release, and
        /// sendCommand resets it to 0 after the command is sent. While it is 1, ChangeEndPoint is
        /// ignored and Update keeps end-point colliders off.
        /// </summary>
        private int onlySendOnce;
        public int copyOfPhotoId;
        public bool isCommandSent;

        /// <summary>
        /// The target position for the dragged end point. ChangeEndPoint first sets it to the
        /// point's current position and overwrites it only when one of the movement rules applies.
        /// </summary>
        private Vector3 newPositionCopy = new Vector3(0f, 0f, 0f);

        /// <summary>
        /// Called repeatedly while an end point is dragged. It moves the point along its own up
        /// axis toward or away from its strip, then starts waitBeforeSending. It requires
        /// endPointString to name a child of endPointChildren and to split into at least six parts
        /// on ':' and ','.
        /// </summary>
        public void ChangeEndPoint(Vector3 photo, string photoString, string endPointString)
        {
            // Acts only during a drag that has found an end point, and only while no command is
            // pending (onlySendOnce is 0).
            if (DragScript.IsDrag && onlySendOnce < 1 && DragScript.isFoundEndPoint )
            {

                string[] singlePhotoString = photoString.Split(new char[] { ':', ',' });
                string[] singleEndPointString = endPointString.Split(new char[] { ':', ',' });

                // Converts the global drag point into the end point's local space. The sign of the
                // local y value then gives the drag direction relative to the point's up axis.
                Vector3 findNewEndPoint = endPointChildren.FindChildTransform(endPointString).InverseTransformPoint(DragScript.globalDrags);

                for (int i = 0; i < 10; i++)
                {
                    // The sixth field of the end-point name is kept. Update and sendCommand test
                    // it for "1", "2" or "3".
                    adjustlegID = singleEndPointString[5];
                }

                // The name is checked for "Start" first, so a name containing both words counts as
                // a start point. If a name contains neither word, indexStartEndPoint keeps its
                // value from an earlier call.
                if (endPointChildren.FindChild(endPointString).name.Contains("Start"))
                {
                    indexStartEndPoint = endPointChildren.FindChild(endPointString).GetSiblingIndex() + 1;

                }
                else if (endPointChildren.FindChild(endPointString).name.Contains("End"))
                {
                    indexStartEndPoint = endPointChildren.FindChild(endPointString).GetSiblingIndex() - 1;
                }

                //get stripNumber helper
                string[] doubleString = endPointString.Split(new char[] { ',' });
             
                // The strip object is searched only while stripNumber is null, so the object found
                // on the first call is reused for the rest of the drag.
                if (stripNumber == null) 
                {
                    for (int i = 0; i < parentStripsGameObject.GetChildGameObject(0).GetChildCount(); i++ )
                    {
                        string[] doubleString1 = parentStripsGameObject.GetChildGameObject(0).GetChildGameObject(i).name.Split(new char[] {','});
                        // Builds a candidate name from the first three comma fields of each strip
                        // child and the fourth comma field of endPointString. It expects every
                        // strip child name to have at least three comma fields.
                        string finalString = doubleString1[0] + "," + doubleString1[1] + "," + doubleString1[2] + "," + doubleString[3];

                        if (parentStripsGameObject.GetChildGameObject(0).GetChildGameObject(i).name.Equals(finalString))
                        {

                            stripNumber = parentStripsGameObject.GetChildGameObject(0).GetChildGameObject(i);
                        }
                    }
                }

                // origCenter1 is the current distance between the dragged point and its partner.
                // origStripNumber is the diagonal of the strip mesh bounds, used below as the
                // strip's length limit.
                float origCenter1 = Vector3.Distance(endPointChildren.FindChild(endPointString).position, endPointChildren.GetChild(indexStartEndPoint).position);
                float origStripNumber = Vector3.Distance(((MeshRenderer)stripNumber.GetComponent<MeshRenderer>()).bounds.min, ((MeshRenderer)stripNumber.GetComponent<MeshRenderer>()).bounds.max);

                endPointStringCopy = endPointString;
                // The closest planned photo to the partner point is found once per drag and
                // cleared in waitBeforeSending.
                if (closestOther == null)
                {

                    FindClosestPhotoOther();
                }

                float origCenter2 = Vector3.Distance(((Transform)endPointChildren.FindChild(endPointString)).transform.position, ((MeshRenderer)closestOther.GetComponent<MeshRenderer>()).bounds.center);
                float percentage = origCenter1 - origCenter2;

                newPositionCopy = endPointChildren.FindChild(endPointString).position;

                // Outside demo mode a drag counts as pulling outward from y >= 0. In demo mode
                // outward needs y >= 0.1, so small positive drags between 0 and 0.1 fall into the
                // inward branch.
                if (!ConfigurationFilesLoader.IsDemoMode)          
                {
                    if (findNewEndPoint.y >= 0f) //drag position vector3 y is 0f since the y value is for Z in unity
                    {

                        // Outward moves happen only while the point is more than 2 units beyond
                        // the partner's up.y value. The step is local y times twice the Inches
                        // value of the camera distance, along the point's up axis. For example, y
                        // = 0.5 with a factor of 4 moves the point 2 units along up.
                        if (origCenter1 > endPointChildren.GetChild(indexStartEndPoint).up.y + 2.0f)
                        {
                        	Vector3 currentLocation = endPointChildren.FindChild(endPointString).position;
						    Vector3 newLocation = currentLocation + ((Transform)endPointChildren.FindChild(endPointString)).transform.up * (findNewEndPoint.y * (FingerGesturesExtensions.Inches(ConfigurationFilesLoader.CameraController_Instance.GetCameraDistance()) * 2.0f));
                        	newPositionCopy = newLocation;
                            //moving up - away from the photos(transform.up + transform.up)                    
                        }

                    } 
				    if (findNewEndPoint.y < 0f )
					  {
                        // Inward moves need both conditions: the points are less than 1.05 times
                        // the strip diagonal apart, and the squared distance from the strip bounds
                        // to the point is under 2. With y = -0.5 and a factor of 4, the point
                        // moves 2 units along -up.
                        if(origCenter1 < origStripNumber * 1.05)
                        {
                             if(((MeshRenderer)stripNumber.GetComponent<MeshRenderer>()).bounds.SqrDistance(endPointChildren.FindChild(endPointString).position) < 2.0f)  
                            {
                                Vector3 currentLocation = endPointChildren.FindChild(endPointString).position;
                                newPositionCopy = currentLocation - ((Transform)endPointChildren.FindChild(endPointString)).transform.up * (-findNewEndPoint.y * (FingerGesturesExtensions.Inches(ConfigurationFilesLoader.CameraController_Instance.GetCameraDistance()) * 2.0f));
                            }
                        }
		            }
                    
        		}
                else
                {
                    if (findNewEndPoint.y >= 0.1)
                    {

                        if (origCenter1 > endPointChildren.GetChild(indexStartEndPoint).up.y + 2.0f)
                        {
                            Vector3 currentLocation = endPointChildren.FindChild(endPointString).position;
                            Vector3 newLocation = currentLocation + ((Transform)endPointChildren.FindChild(endPointString)).transform.up * (findNewEndPoint.y * (FingerGesturesExtensions.Inches(ConfigurationFilesLoader.CameraController_Instance.GetCameraDistance()) * 2.0f));
                            newPositionCopy = newLocation;
                            //moving up - away from the photos(transform.up + transform.up)                    
                        }

                    }
                    if (findNewEndPoint.y < 0.1)
                    {
                        if (origCenter1 < origStripNumber * 1.05)
                        {
                            if (((MeshRenderer)stripNumber.GetComponent<MeshRenderer>()).bounds.SqrDistance(endPointChildren.FindChild(endPointString).position) < 2.0f)
                            {
                                Vector3 currentLocation = endPointChildren.FindChild(endPointString).position;
                                newPositionCopy = currentLocation - ((Transform)endPointChildren.FindChild(endPointString)).transform.up * (-findNewEndPoint.y * (FingerGesturesExtensions.Inches(ConfigurationFilesLoader.CameraController_Instance.GetCameraDistance()) * 2.0f));
                            }
                        }
                    }
                }

				// When no branch above set a position this call, newPositionCopy holds the point's
				// current position, so the point stays where it is.
				endPointChildren.FindChild(endPointString).SetPosition(newPositionCopy);	// may need to change this back to a flat check

                string[] photoStrings = photoString.Split(new char[] { ',', ':' });

                // A leg with more photos than plannedPhotoMAX keeps its planned-photo parent
                // active even when the leg is hidden. Otherwise the parent follows LegShown.
                if (LegPhotos.Count > ConfigurationFilesLoader.FlyPlanLoader_Instance.plannedPhotoMAX)
                {
                    parentPlannedPhotosGameObject.SetActive(true);
                }
                else
                {
                    parentPlannedPhotosGameObject.SetActive(LegShown);
                }
                // Started on every drag frame that passes the guard. Only the first copy that sees
                // the drag released and onlySendOnce still 0 goes on to send.
                StartCoroutine(waitBeforeSending());
            }
        }

        /// <summary>
        /// Searches every object in the scene tagged "PhotoPosition", not only this leg's photos.
        /// It compares squared distances between mesh bounds centres and the dragged end point,
        /// which picks the same nearest object as true distances would.
        /// </summary>
        private GameObject FindClosestPhoto()
        {
            GameObject[] gos;

            float distance = Mathf.Infinity;
            var position = endPointChildren.FindChild(endPointStringCopy).transform.position;

            gos = GameObject.FindGameObjectsWithTag("PhotoPosition");

            foreach (GameObject go in gos)
            {
                Vector3 distance2 = ((MeshRenderer)go.GetComponent<MeshRenderer>()).bounds.center - ((MeshRenderer)((Component)endPointChildren.FindChild(endPointStringCopy)).GetComponent<MeshRenderer>()).bounds.center;

              var diff = distance2.sqrMagnitude;
              
                // closest is not reset at the start of the search. waitBeforeSending clears it
                // after each use, so an empty search returns null.
                if (diff < distance)
                {
                    closest = go.gameObject;
                    distance = diff;
                }
            }
            return closest;
        }

        /// <summary>
        /// Like FindClosestPhoto, but limited to tagged direct children of the planned-photos
        /// parent, and measured from the partner end point at indexStartEndPoint.
        /// </summary>
        private GameObject FindClosestPhotoOther()
        {
            GameObject[] gos;

            float distance = Mathf.Infinity;
            var position = endPointChildren.GetChildGameObject(indexStartEndPoint).transform.position;
            gos = parentPlannedPhotosGameObject.GetChildrenArray();

            foreach (GameObject go in gos)
            {
                if (go.CompareTag("PhotoPosition"))
                {

                    Vector3 distance3 = ((MeshRenderer)((Component)go.transform).GetComponent<MeshRenderer>()).bounds.center - ((MeshRenderer)((Component)endPointChildren.GetChildGameObject(indexStartEndPoint).transform).GetComponent<MeshRenderer>()).bounds.center;

                   var diff = distance3.sqrMagnitude;

                    if (diff < distance)
                    {
                        closestOther = go;
                        distance = diff;
                    }
                }
            }
            return closestOther;
        }

        /// <summary>
        /// Runs after a drag frame. It waits one frame, then waits for release, then clears the
        /// per-drag cache. It sets onlySendOnce to 1 so no other pending copy sends, then looks up
        /// the photo nearest the dragged point.
        /// </summary>
        private IEnumerator waitBeforeSending()
        {
            yield return null;
            yield return new WaitUntil(() => !DragScript.IsDrag);
            if (!DragScript.IsDrag && onlySendOnce < 1)
            {
                // ToString on a Unity GameObject returns text based on its name. That text is what
                // gets stored and later sent.
                closestOtherString = closestOther.ToString();
                stripNumber = null;
                closestOther = null;
                onlySendOnce++;

                FindClosestPhoto();

                if (closest != null)
                {
                    closestString = closest.ToString();

                    // Cleared so the next drag's FindClosestPhoto starts from null. When no photo
                    // is found, nothing is sent and onlySendOnce stays at 1.
                    closest = null;

                    yield return null;
                    StartCoroutine(sendCommand());
                }
            }
        }

        /// <summary>
        /// Sends closestString through UpdateSelectEndPoint when adjustlegID contains "1", "2" or
        /// "3", checked in that order. If it contains none of them, nothing is sent, but
        /// onlySendOnce is still reset to 0 so dragging works again.
        /// </summary>
        private IEnumerator sendCommand()
        {
            print(closestString);

            if (ConfigurationFilesLoader.IsDemoMode)
            {
                demoIsCommandSent = true;
            }
            yield return null;

            if (adjustlegID.Contains("1"))
            {
                ConfigurationFilesLoader.SnapShotInteraction_Instance.UpdateSelectEndPoint(closestString);
            }
            else if (adjustlegID.Contains("2"))
            {
                ConfigurationFilesLoader.SnapShotInteraction_Instance.UpdateSelectEndPoint(closestString);        	
            }
            else if (adjustlegID.Contains("3"))
            {
                ConfigurationFilesLoader.SnapShotInteraction_Instance.UpdateSelectEndPoint(closestString);
            }
            yield return null;
            // Reset two frames after start, which ends the collider lockout that Update applies
            // while onlySendOnce is 1.
            onlySendOnce = 0;
        }
	
        /// <summary>
        /// Runs once per frame. The steps run in order: drag flags, end-point colliders for all
        /// three legs, end-point tint, a pending leg-order update, show or hide, PSU and ferry
        /// overrides, end-point recovery, track-up strip hiding, toggle UI, and photo-tick flags.
        /// Later steps can undo earlier ones in the same frame.
        /// </summary>
        private void Update()
        {
            if (!DragScript.IsDrag)
            {
                DragScript.isFoundEndPoint = false;
            }

            // While an end point is selected, or a drag result is pending (onlySendOnce == 1),
            // end-point colliders are turned off on all three sub flight plans. Otherwise they are
            // turned on when adjust-line mode is active.
            if (DragScript.isEndPointSelected || onlySendOnce == 1)
            {
                ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.EnableEndPointsColliders(false);
                ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan2.EnableEndPointsColliders(false);
                ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan3.EnableEndPointsColliders(false);
            }
            else if (!DragScript.isEndPointSelected && ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLine)
            {
                ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.EnableEndPointsColliders(true);
                ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan2.EnableEndPointsColliders(true);
                ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan3.EnableEndPointsColliders(true);
            }

            if (endPointTexture != null)
            {
                // Once the command is sent, the captured original colour is restored and the
                // reference dropped, so later frames skip this block. Until then the tint follows
                // the first digit found in adjustlegID: for example "12" matches "1" and gives
                // blue.
                if (isCommandSent)
                {
               
					endPointTexture.GetComponent<MeshRenderer>().material.color = endPointTextureColor;
					endPointTexture = null;
                }
                else if (adjustlegID.Contains("1"))
                {
                	endPointTexture.GetComponent<MeshRenderer>().material.color = Color.blue;
            	}
            	else if (adjustlegID.Contains("2"))
                {
					endPointTexture.GetComponent<MeshRenderer>().material.color = Color.red;
                }
                else if (adjustlegID.Contains("3"))
                {
                    endPointTexture.GetComponent<MeshRenderer>().material.color = Color.black;
                }
            }

            // legOrder was updated, need to update the strips
            if( isUpdateSFPLegOrder == true )
            {
                UpdateSubFlightPlanLegOrder();
                isUpdateSFPLegOrder = false;
            }

            // something changed - need to update my elements
            if( prevShown != LegShown || IsForceUpdate || IsFirstUpdate)
            {
                EnableSubFlightPlan( LegShown );
                prevShown = LegShown;
                IsFirstUpdate = false;
            }
            // updates from PSU method on flight plan loader that might effect non shown legs
            else if (LegShown == false && isSubFlightPlanEnabled == true)
            {
                EnableSubFlightPlan(false);
            }
            else if (ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode && LegShown == true && isEndpointsEnabled == true)
            {
                EnableEndPoints(false);
            }
			
            // For a PSU job, strip numbers and end points are turned off whenever both strips and
            // end points are currently marked enabled.
            if(FlyPlanLoader.globBoolRecord.is_PSU_job == true && isEndpointsEnabled == true && isStripsEnabled == true)
            {
                EnableStripNumbers(false);
                EnableEndPoints(false);
            }

            if (FerryModeButtonScript.isFerryMode == true)
            {
                EnableStripNumbers(false);
                EnableEndPoints(false);
            }

			// double check that if we should be shown the endpoints are
			if( LegShown == true 
                && ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted == false 
                && isEndpointsEnabled == false 
                && FlyPlanLoader.globBoolRecord.is_PSU_job == false
                && FerryModeButtonScript.isFerryMode == false )
            {
                EnableEndPoints(true);
            }

            // In track-up mode a shown leg whose strips are still enabled has its strips and photo
            // ticks turned off. isStripsEnabled is then set to false so this happens only once.
            if(ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode == true && LegShown == true && isStripsEnabled == true)
            {
                EnableStrips(false);
                EnableStripPhotoTicks(false);
                isStripsEnabled = false;
            }

            if (ShowLegCheckmark != null)
            {
                ShowLegCheckmark.enabled = LegShown;
            }

            if (ShowLegToggle != null)
            {
                ShowLegToggle.value = LegShown;
            }
            // Cleared after the show/hide step, so a forced update affects only the frame that
            // follows the request.
            IsForceUpdate = false;

            if (FlyPlanLoader.boolRecord.photoTicksShow == false)
            {
                ConfigurationFilesLoader.TrackupView_Instance.isRefreshSelectedPhotos = false;
                ConfigurationFilesLoader.TrackupView_Instance.IsSetTrackupPhotosList = false;
            }
            
        }

		// subflightplan now 'owns' the data and uses when drawing on screen
		public void InitSubFlightPlan( long legid, int legorder, bool legshown, Color legcolor, List<FlyPlanStrip> strips, List<FlightPlanPhotoPosition> photos )
        {
            LegID = legid;
            LegID_INT = (int)legid;         // for testing
            LegOrder = legorder;
            LegShown = legshown;
            LegColor = legcolor;

            AddSubFlightPlanStrips( strips );
            AddSubFlightPlanPhotos( photos );

            if (ConfigurationFilesLoader.IsDemoMode && LegID_INT > 1)
            {
                gameObject.SetActiveChildren(false);
            }
        }

		/// <summary>
		/// Replaces LegStrips with a new list holding the strips of allStripList whose legId equals
		/// LegID. The same strip objects are kept, not copied. An empty input or no match leaves an
		/// empty list.
		/// </summary>
		public void AddSubFlightPlanStrips(  List<FlyPlanStrip> allStripList )
		{
            LegStrips = new List<FlyPlanStrip>();
			for( int i=0; i<allStripList.Count; ++i )
			{
                FlyPlanStrip d = allStripList[i];
                if (d.legId == LegID)
                {
                    LegStrips.Add( d );
                }
			}
		}
		/// <summary>
		/// Replaces LegPhotos with new FlightPlanPhotoPosition objects, one for every entry in
		/// allPhotosList with no leg filter. Each copy carries only id, idServerAssigned and
		/// position. Leg and strip ids are filled in later by DrawPhotoTicks or ScalePhotos.
		/// </summary>
		public void AddSubFlightPlanPhotos(  List<FlightPlanPhotoPosition> allPhotosList )
		{
            LegPhotos = new List<FlightPlanPhotoPosition>();
			for( int i=0; i<allPhotosList.Count; ++i )
			{
                FlightPlanPhotoPosition d = new FlightPlanPhotoPosition();
                d.id = allPhotosList[i].id;
                d.idServerAssigned = allPhotosList[i].idServerAssigned; 
                d.position = allPhotosList[i].position;

                LegPhotos.Add(d);
			}
		}

		// below are helper methods to interact with my data
        public void DrawStrips()
        {
            // Each strip builds its line and collider. A track-up line is added only when the
            // StripSegmentPlan flag is set.
            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.InitStrip();
                strip.InitStripCollider();
                if (FlyPlanLoader.boolRecord.StripSegmentPlan)
                {
                    strip.InitTrackupLine();
                }                
            }
        }

        public void DrawPhotoTicks()
        {
            // Gives each photo this leg's id, displays its tick and assigns it to a strip. It then
            // names the tick's line object from its photo id, leg id and strip id, joined with ':'
            // and ','.
            foreach (FlightPlanPhotoPosition d in LegPhotos)
            {
                d.photolegID = this.LegID;
                d.photolegID_INT = (int)this.LegID;     // for testing

				if(FlyPlanLoader.boolRecord.photoTicksShow || (FlyPlanLoader.boolRecord.photoTicksShow == false ))
				{
					d.DisplayPhotoTick();
				}

                // A photo belongs to the first strip whose inclusive photo index range contains
                // its id. For example, id 12 falls in a strip covering 10 to 20. A photo in no
                // range keeps its previous stripID.
                foreach (FlyPlanStrip s in LegStrips)
                {
                    if (d.id >= s.firstPhotoIndex && d.id <= s.lastPhotoIndex)
                    {
                        d.stripID = s.id;
                        break;
                    }
                }
                if( d.photoLine != null )
                {
                    d.photoLine.vectorObject.name = "Photo id:" + d.id + ",legId:" + d.photolegID + ",stripId:" + d.stripID;
                }
            }

            if (LegPhotos.Count > ConfigurationFilesLoader.FlyPlanLoader_Instance.plannedPhotoMAX)
            {
                parentPlannedPhotosGameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Hides every track-up background on the leg, then shows one only for the globally
        /// selected strip, so SnapShotInteraction_Instance.SelectedStrip must be set. The width
        /// comes from track-up mode, third-person mode or the airspace line width, in that order.
        /// </summary>
        public void DrawTrackupBackground()
        {
            // hide all trackupbackgrounds
            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.HideTrackupBackground();
            }
            float backgroundWidth;
            if (ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode)
            {
                backgroundWidth = ConfigurationFilesLoader.TrackupView_Instance.PhotoLineWidthScale * 2f;
            }
            else if (ThirdPersonButtonScript.IsThirdPerson)
            {
                backgroundWidth = ConfigurationFilesLoader.TrackupView_Instance.TPLineWidthScale * 2f;
            }
            else
            {
                backgroundWidth = ConfigurationFilesLoader.AirspaceLoader_Instance.LineWidth;
            }

            // Keeps the width between 0.1 and 0.9. For example, a PhotoLineWidthScale of 0.6
            // doubles to 1.2 and is clamped to 0.9.
            backgroundWidth = Mathf.Clamp(backgroundWidth, 0.1f, 0.9f);

            // show the trackupbackground for selected strip
            ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.DisplayTrackupBackground(backgroundWidth);
        }

        public void HideTrackupBackgrounds()
        {
            // hide all trackupbackgrounds
            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.HideTrackupBackground();
            }
        }

        public void DrawStartEndPoints()
        {
            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.InitStartEndPoints();
            }
        }

        public void DrawStripNumbers()
        {
            // Each strip's number is drawn slightly lower than the one before, to separate
            // overlapping labels. Three strips get offsets 0, -0.005 and -0.01.
            float stripNumberOffsetYIncrement = 0.005f;
            float stripNumberOffsetYStart = 0f;
            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.InitStripNumbers(stripNumberOffsetYStart);
                stripNumberOffsetYStart -= stripNumberOffsetYIncrement;
            }
        }

		/// <summary>
		/// Only stores the values and raises the flag. The strips are updated by the next Update,
		/// not during this call.
		/// </summary>
		public void UpdateSubFlightPlanInfo( int legOrder, bool shown)
		{
			LegOrder = legOrder;
			LegShown = shown;
			isUpdateSFPLegOrder = true;
		}

        public void UpdateSubFlightPlanLegOrder()
        {
            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.UpdateStrip();
            }
        }
        

        /// <summary>
        /// Only strips flagged by an update are rebuilt with the given width, and their flags are
        /// cleared. The whole flight plan is rescaled afterwards even when no strip changed.
        /// </summary>
        public void UpdateStrips(float width)
        {
            for (int i = 0; i < LegStrips.Count; ++i)
            {
                if (LegStrips[i].displayedPhotoIndicesChangedByUdpate)
                {
                    LegStrips[i].UpdateStripAndTicks(width);
                    LegStrips[i].displayedPhotoIndicesChangedByUdpate = false;
                }
            }
            ConfigurationFilesLoader.ObjectScaler_Instance.ScaleFlightPlan();
        }

        public void UpdateAllPhotoTicks()
        {
            // Need to show all photo ticks if flight plan isn't being shown
            if (LegShown)
            {
                foreach (FlyPlanStrip strip in LegStrips)
                {
                    UpdateAdjustPhotoTicks(strip);
                }
            }
            else
            {
                foreach (FlightPlanPhotoPosition photo in LegPhotos)
                {
                    if (FlyPlanLoader.boolRecord.photoTicksShow == false)
                    {
                        photo.EnablePhotoTick(false);
                    }
                    else
                    {
                        photo.EnablePhotoTick(true);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing for a hidden leg. For each photo on the given strip, it sets
        /// IsDisablePhotoTick from photoTicksShow and applies it. Photos outside the displayed
        /// range keep their current flag when tick reset and adjust-line mode are both active.
        /// After the loop, CheckAdjustList runs once.
        /// </summary>
        public void UpdateAdjustPhotoTicks(FlyPlanStrip strip)
        {
            if (LegShown)
            {
                foreach (FlightPlanPhotoPosition photoPosition in LegPhotos)
                {
                    if (photoPosition.stripID == strip.id)
                    {
                        // A photo inside the strip's displayed index range, or any photo on the
                        // strip in adjust-line mode, takes its state from photoTicksShow.
                        if ((photoPosition.id >= strip.displayedFirstPhotoIndex && photoPosition.id <= strip.displayedLastPhotoIndex) || ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLine)
                        {
                            if (FlyPlanLoader.boolRecord.photoTicksShow == false)
                            {
                                photoPosition.IsDisablePhotoTick = true;
                            }
                            else
                            {
                                photoPosition.IsDisablePhotoTick = false;
                            }
                        }
                        else
                        {
                            if (ConfigurationFilesLoader.FlyPlanLoader_Instance.IsResetTicks && ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLine)
                            {
                            }
                            else
                            {
                                if (FlyPlanLoader.boolRecord.photoTicksShow == false)
                                {
                                    photoPosition.IsDisablePhotoTick = true;
                                }
                                else
                                {
                                    photoPosition.IsDisablePhotoTick = false;
                                }

                            }
                        }

                        photoPosition.EnablePhotoTick(!photoPosition.IsDisablePhotoTick);
                    }

                }
                ConfigurationFilesLoader.FlyPlanLoader_Instance.CheckAdjustList();
            }
        }

        public void UpdateStripsLineWidth(float width)
        {
            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.SetLineWidth(width);
            }
        }

        /// <summary>
        /// Unlike UpdateStrips, this rebuilds every strip and its ticks regardless of the changed
        /// flag, and does not rescale the flight plan afterwards.
        /// </summary>
        public void UpdatePlannedPhotos(float width)
        {
            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.UpdateStripAndTicks(width);
            }
        }

        public void SetStripsDefaultColor()
        {
            foreach (FlyPlanStrip strip in LegStrips)
            {
				strip.SetLineOverviewColor();
            }
        }

        public void SetStripsColor(Color color)
        {
            foreach (FlyPlanStrip strip in LegStrips)
            {	
				strip.SetLineColor(color);
            }
        }

        /// <summary>
        /// Also redraws the shared preselect line at the same width when preselect is active. With
        /// several legs, the last leg scaled sets the final width.
        /// </summary>
        public void ScaleStrips(float width)
        {
            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.ScaleStripLineWidth(width);
            }

            if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsPreselectActive)
            {
                ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLine.lineWidth = width;
                ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLine.Draw3D();
            }
        }

        public void ScaleStripColliders(float width)
        {
            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.ScaleCollider(width);
            }
        }

        /// <summary>
        /// Runs as a coroutine and scales one photo per frame. For example, 300 photos take 300
        /// frames. Nothing is scaled if the planned-photo parent ends up inactive after the
        /// visibility rule above.
        /// </summary>
        public IEnumerator ScalePhotos(float scale, float width)
        {
            if (LegPhotos.Count > ConfigurationFilesLoader.FlyPlanLoader_Instance.plannedPhotoMAX)
            {
                parentPlannedPhotosGameObject.SetActive(true);
            }
            else
            {
                parentPlannedPhotosGameObject.SetActive(LegShown);
            }
            if (parentPlannedPhotosGameObject.activeSelf)
            {
                foreach (FlightPlanPhotoPosition photo in LegPhotos)
                {
                    photo.photolegID = this.LegID;
                    photo.photolegID_INT = (int)this.LegID;     // for testing
                    photo.ScalePhotoPosition(scale, width);
                    yield return null;
                }
            }
        }

        public void ScaleStripEndPoints(float scale)
        {
            // Offsets rise by 0.005 per strip, so strips get 0, 0.005 and 0.01 in list order.
            float offsetYIncrement = 0.005f;
            float stripOffsetY = 0f;
            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.ScaleStripEndPoints(scale, stripOffsetY);
                stripOffsetY += offsetYIncrement;
            }
        }

        public void ScaleStripNumbers(float scale, float scaler, float numberoffset)
        {
            float offsetYIncrement = 0.005f;
            float stripOffsetY = 0f;
            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.ScaleStripNumbers(scale, scaler, numberoffset, stripOffsetY);
                stripOffsetY += offsetYIncrement;
            }
        }

        public void ScaleStripPreselectNumbers(float scale)
        {
            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.ScalePreselectNumber(scale);
            }
        }

		/// <summary>
		/// Applies the shown or hidden state to strips, numbers, end points and ticks. Strip
		/// colliders are always turned off here. Tick colliders are turned off except in demo or
		/// adjust-line mode. Nothing happens in demo mode once a run has started, and then
		/// isSubFlightPlanEnabled keeps its old value.
		/// </summary>
		public void EnableSubFlightPlan(bool enable)
		{
            if(ConfigurationFilesLoader.IsDemoMode && ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted)
            {
                return;
            }

            EnableStrips( enable );
            EnableStripColliders( false );

            EnableStripNumbers( enable );

            // Passes true regardless of the requested state. EnableStripPhotoTicks still hides
            // ticks by its own flags, and UpdateAllPhotoTicks then settles each tick.
            EnableStripPhotoTicks(true);
            
            if (!ConfigurationFilesLoader.IsDemoMode && !ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLine)
            {
                EnablePhotoTickColliders(false);
            }
            
            EnableEndPoints( enable );
            UpdateAllPhotoTicks();

            isSubFlightPlanEnabled = enable;
		}

        public void EnableSubFlightPlanAdjust(bool enable)
        {
            // Set before the LegShown check, so even a hidden leg reapplies its show/hide state on
            // the next Update.
            IsForceUpdate = true;

            if(LegShown != true )
            {
                // do nothing if we should not be shown
                return;
            }

            EnableEndPointsColliders(enable);
            if(FlyPlanLoader.boolRecord.photoTicksShow == false)
            {
                EnableStripPhotoTicks(false);
            }
            else
            {
                EnableStripPhotoTicks( DisplayOptionCommands.isPhotoTickEnabled );
            }
            EnablePhotoTickColliders(enable);
        }

		/// <summary>
		/// A hidden leg always ends up with strips off, whatever is requested. For a PSU job, only
		/// single-shot marks follow the request and lines, shadows and numbers stay off.
		/// isStripsEnabled records the state that was applied.
		/// </summary>
		public void EnableStrips(bool enable)
		{
            if(LegShown != true )
            {
                enable = false;
            }

            foreach (FlyPlanStrip strip in LegStrips)
			{
                if (FlyPlanLoader.globBoolRecord.is_PSU_job == true)
                {
                    //enable only the actives for single shot:
                    strip.EnableSingleShot(enable);
                    strip.EnableStrip(false);
                    strip.EnableStripShadow(false);
                    strip.EnableStripNumbers(false);
                }
                else
                {
                    strip.EnableStrip(enable);
                    strip.EnableStripShadow(enable);
                    strip.EnableStripNumbers(enable);

                    if (strip.isSinglePhotoStrip) 
                        strip.EnableSingleShot(enable);

                }
			}
            isStripsEnabled = enable;
		}

        /// <summary>
        /// Refuses only to enable a hidden leg, while disabling always proceeds. Unlike
        /// EnableStrips, it also calls RenderHelper.ToggleObjectsMeshRenderer with "FlyPlanStrip"
        /// and does not update isStripsEnabled.
        /// </summary>
        public void EnableAllStrips(bool enable)
        {
            if (LegShown == false && enable == true) return;

            RenderHelper.ToggleObjectsMeshRenderer("FlyPlanStrip", enable);

            foreach (FlyPlanStrip strip in LegStrips)
            {
                if (FlyPlanLoader.globBoolRecord.is_PSU_job == true)
                {
                    //enable only the actives for single shot:
                    strip.EnableSingleShot(enable);
                    strip.EnableStripNumbers(false);
                    strip.EnableStrip(false);
                    strip.EnableStripShadow(false);
                }
                else
                {
                    strip.EnableStrip(enable);
                    strip.EnableStripNumbers(enable);
                    strip.EnableStripShadow(enable);

                    if (strip.isSinglePhotoStrip)
                        strip.EnableSingleShot(enable);
                }
            }
        }

		/// <summary>
		/// Acts on the first strip whose id matches the globally selected strip. It colours that
		/// strip for track-up view and copies its displayed photo range into TrackupView_Instance.
		/// The shadow is hidden when the strip is enabled.
		/// </summary>
		public void EnableSelectedStrip( bool enable )
		{
			foreach (FlyPlanStrip strip in LegStrips)
			{
                if (strip.id.Equals(ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.id))
				{
                    strip.EnableStrip(enable);
					if( enable == true )
					{
						strip.EnableStripShadow(false);
					}

                    strip.SetTrackupView( Color.blue, ConfigurationFilesLoader.TrackupView_Instance.SelectedLineWidth );
                    ConfigurationFilesLoader.TrackupView_Instance.FirstPhotoIndex = strip.displayedFirstPhotoIndex;
                    ConfigurationFilesLoader.TrackupView_Instance.LastPhotoIndex = strip.displayedLastPhotoIndex;                         
                    return;
                }
			}
		}

        /// <summary>
        /// A request to enable is turned into disable while the run-select object is active in the
        /// hierarchy.
        /// </summary>
        public void EnableStripColliders(bool enable)
        {
            if (enable == true && ConfigurationFilesLoader.RunSelectScript_Instance.gameObject.activeInHierarchy == true)
            {
                enable = false;
            }

            foreach (FlyPlanStrip strip in LegStrips)
            {
				strip.EnableStripCollider( enable );
            }
        }

		public void EnableStripPhotoTicks( bool enable )
		{
			foreach (FlightPlanPhotoPosition photo in LegPhotos)
			{
                // May need to keep PSU in list
                if (!ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLine && photo.IsDisablePhotoTick || !ConfigurationFilesLoader.FlyPlanLoader_Instance.IsResetTicks)
                {
                    photo.EnablePhotoTick(false);
                }
                else
                {
                    photo.EnablePhotoTick(enable);
                }

			}
		}

        public void EnableEndPoints(bool enable)
        {
            
            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.EnableEndPoints(enable);
            }
            isEndpointsEnabled = enable; // for O-249
        }

		/// <summary>
		/// In adjust-line mode each strip's start and end colliders are resized to 2 by 2 by 0.2 on
		/// every call, whether colliders are being enabled or disabled.
		/// </summary>
		public void EnableEndPointsColliders( bool enable )
		{
			foreach (FlyPlanStrip strip in LegStrips)
			{
				strip.EnableEndPointColliders( enable );
                if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLine)
                {
                    strip.StartEndPoints.EndCollider.size = new Vector3(2, 2, 0.2f);
                    strip.StartEndPoints.StartCollider.size = new Vector3(2, 2, 0.2f);
                }
			}
		}

        public void EnablePhotoTickColliders(bool enable)
        {
            foreach (FlightPlanPhotoPosition photo in LegPhotos)
            {
                photo.EnablePhotoTickCollider(enable);
            }
        }

        /// <summary>
        /// Only in demo mode, and only for photos on the selected strip, does the tick collider
        /// follow the argument. Every other photo's collider is turned off.
        /// </summary>
        public void EnableDemoPhotoTickColliders(bool enable)
        {
            foreach (FlightPlanPhotoPosition photo in LegPhotos)
            {
                if (ConfigurationFilesLoader.IsDemoMode && photo.stripID == ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.id)
                {
                    photo.EnablePhotoTickCollider(enable);
                }
                else
                {
                    photo.EnablePhotoTickCollider(false);
                }
            }
        }

        public void EnableStripNumbers(bool enable)
        {
            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.EnableStripNumbers(enable);
            }
        }

        public void EnableStripSeqNumbers(bool enable)
        {
            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.EnableSeqNumber(enable);
            }
        }

        /// <summary>
        /// Shows preselect numbers for strips with a positive sequence number. They are hidden
        /// while a run is active or the ferry plan is in ferry mode. The strip numbered 1 also
        /// positions the shared preselect line. Does nothing for a hidden leg, and clears
        /// IsProcessPreselect after the loop.
        /// </summary>
        public void SetPreselectOrder()
        {
            if (!LegShown)
            {
                return;
            }

            foreach (FlyPlanStrip strip in LegStrips)
            {
                if (strip.sequenceNumber <= 0 || ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted || ConfigurationFilesLoader.FerryPlanLoader_Instance.IsFerryMode)
                {
                    strip.EnableSeqNumber(false);
                }
                else
                {
                    strip.EnableSeqNumber(true);
                    strip.SetPreselectNumber(strip.sequenceNumber);

                    if (strip.sequenceNumber == 1)
                    {
                        var preselectStartPoint = Vector3.zero;
                        // The line starts at the strip's current start when photoOnIndex equals
                        // firstPhotoIndex, and at its current end otherwise. It then points away
                        // from the strip along its flat direction.
                        if (strip.photoOnIndex == strip.firstPhotoIndex)
                        {
                            preselectStartPoint = strip.GetFlatCurrentStartPosition();
                        }
                        else
                        {
                            preselectStartPoint = strip.GetFlatCurrentEndPosition();
                        }
                        ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLine.points3 = new Vector3[] { preselectStartPoint, preselectStartPoint };

                        var stripDirection = strip.GetFlatDirection();
                        // Only x and z are scaled. For example, direction (1,0,0) with scaler 5
                        // puts the second point 5 units behind a start point, or 5 units past an
                        // end point.
                        var stripScale = Vector3.Scale(stripDirection, new Vector3(ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLineScaler, 1, ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLineScaler));
                        if (strip.photoOnIndex == strip.firstPhotoIndex)
                        {
                            ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLine.points3[1] -= stripScale;
                        }
                        else
                        {
                            ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLine.points3[1] += stripScale;
                        }
                        ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLine.active = true;
                        ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLine.Draw3D();
                    }
                }

                // Sequence end points are shown only for strips whose photoOnIndex is positive.
                if (strip.photoOnIndex <= 0)
                {
                    strip.DisableSeqEndPoints();
                }
                else
                {
                    strip.EnableSeqEndPoint();
                }
            }

            ConfigurationFilesLoader.FlyPlanLoader_Instance.IsProcessPreselect = false;
        }

        /// <summary>
        /// Like SetPreselectOrder, but it never hides numbers, ignores run and ferry state, draws
        /// the line for sequence 1 even when that number is not shown, and leaves
        /// IsProcessPreselect unchanged.
        /// </summary>
        public void ActivatePreselectOrder()
        {
            if (!LegShown)
            {
                return;
            }

            foreach (FlyPlanStrip strip in LegStrips)
            {
                if (strip.sequenceNumber != 0)
                {
                    strip.EnableSeqNumber(true);
                    strip.SetPreselectNumber(strip.sequenceNumber);
                }

                if (strip.sequenceNumber == 1)
                {
                    var preselectStartPoint = Vector3.zero;
                    if (strip.photoOnIndex == strip.firstPhotoIndex)
                    {
                        preselectStartPoint = strip.GetFlatCurrentStartPosition();
                    }
                    else
                    {
                        preselectStartPoint = strip.GetFlatCurrentEndPosition();
                    }
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLine.points3 = new Vector3[] { preselectStartPoint, preselectStartPoint };

                    var stripDirection = strip.GetFlatDirection();
                    var stripScale = Vector3.Scale(stripDirection, new Vector3(ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLineScaler, 1, ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLineScaler));
                    if (strip.photoOnIndex == strip.firstPhotoIndex)
                    {
                        ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLine.points3[1] -= stripScale;
                    }
                    else
                    {
                        ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLine.points3[1] += stripScale;
                    }
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLine.active = true;
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLine.Draw3D();

                }

                if (strip.photoOnIndex <= 0)
                {
                    strip.DisableSeqEndPoints();
                }
                else
                {
                    strip.EnableSeqEndPoint();
                }

            }
        }
        /// <summary>
        /// Matching on id and sectionId is tried across all strips before matching on userId and
        /// sectionId, so an id match always wins. When neither matches, an error is logged and null
        /// is returned.
        /// </summary>
        public FlyPlanStrip GetStripByID(int runId, int sectionId)
        {
            foreach (FlyPlanStrip strip in LegStrips)
            {
                if (strip.id == runId && strip.sectionId == sectionId)
                {
                    return strip;
                }
            }


            foreach (FlyPlanStrip strip in LegStrips)
            {
                if (strip.userId == runId && strip.sectionId == sectionId)
                {
                    return strip;
                }
            }

            Debug.LogError("Cannot find a strip with no matching run id " + runId + ", section id " + sectionId + ", and leg id " + LegID);
            return null;
        }
        
        /// <summary>
        /// Waits the given number of seconds, then calls the delegate once on the main thread.
        /// </summary>
        public IEnumerator ForceUpdateDelay(float delay, Action del)
        {
            yield return new WaitForSeconds(delay);
            del();
        }

        /// <summary>
        /// Restores the normal display after a demo run: strips, strip colliders, end points and
        /// ticks are turned back on, tick colliders are turned off, and ticks are then settled by
        /// UpdateAllPhotoTicks. Temporary photos are removed last through DisableTempPhotos.
        /// </summary>
        public void SubFlightPlanExitDemoRun()
        {
            EnableStrips(true);
            EnableStripColliders(true);
            EnableStripPhotoTicks(true);
            EnablePhotoTickColliders(false);
            EnableEndPoints(true);
            UpdateAllPhotoTicks();
            ConfigurationFilesLoader.FlyPlanLoader_Instance.DisableTempPhotos();
        }
    }
}
