/*
 * Turns one-finger drags on the flight-plan view into three kinds of action: moving a strip end
 * point, picking a strip for a run, or shifting the whole flight plan. On Started it records the
 * hit point and moves the touch cursor. On Updated, in line-adjust mode with a StartPoint or
 * EndPoint grabbed, it finds the nearest end-point transform, selects it, and moves that point on
 * the sub flight plan named by the point's leg id. While GPS run selection is pending it picks the
 * nearest strip collider and may deselect the line. On Ended it starts the run-selection timer or
 * offsets the plan in XZ, then clears the static drag state that other scripts such as PinchToZoom
 * also read and write.
 */
using UnityEngine;
using System;
using EvdaVan.MobileSnapSHOT;
using System.Linq;

namespace EvdaVan.MobileSnapSHOT{
	public class DragScript: MonoBehaviour {

		/// <summary>
		/// World point hit when the drag started; it is the base for the pan offset and for the
		/// fallback plane used when nothing is selected.
		/// </summary>
		Vector3 startPosition = Vector3.zero;

		/// <summary>
		/// Set on every gesture callback and cleared at Ended; PinchToZoom also clears it while a
		/// pinch updates.
		/// </summary>
		public static bool isDrag;

		public static bool isLineSelected = false;
		/// <summary>
		/// Latched true on Updated once an end point is grabbed and only cleared at Ended, so the
		/// adjustment continues even if the finger leaves the point.
		/// </summary>
		public static bool isEndPointSelected = false;
		/// <summary>
		/// Finger position in world space during Updated, and the reference point for both
		/// closest-transform searches; it is reset to zero at Ended.
		/// </summary>
		public static Vector3 globalDrags = new Vector3(0, 0, 0);
		public static string startOrEndPointCopy = null;
		public static string photoStringPointCopy = null;

		/// <summary>
		/// Set by GetClosestEndPoint; while true, later updates reuse the cached tMinEnd instead of
		/// searching again.
		/// </summary>
		public static bool isFoundEndPoint = false;
		public static bool IsDrag {
			get {
				return isDrag;
			}
		}

		string startOrEndPoint;
		string adjustlegID;
		/// <summary>
		/// Last results of GetClosestStrip and GetClosestEndPoint, kept in fields so the gesture
		/// handler can read them after the call.
		/// </summary>
		Transform tMin;
		Transform tMinEnd;
			
		// Use this for initialization
		void Start() {
		}

		void OnDragGesture(DragGesture gesture)
		{
			ContinuousGesturePhase phase = gesture.Phase;
			var deltaMove = gesture.DeltaMove;
			var totalMove = gesture.TotalMove;

			if (phase == ContinuousGesturePhase.Started) {
				 
				startPosition = gesture.Raycast.Hit3D.point;

				ConfigurationFilesLoader.SnapShotInteraction_Instance.SetTouchCursor (startPosition);

				// Each drag starts unselected; the run-selection block below sets it again if its
				// conditions hold.
				isLineSelected = false;
			}

			isDrag = true;

			if (phase == ContinuousGesturePhase.Updated)
			{

				globalDrags=Camera.main.ScreenToWorldPoint(gesture.Position);

				if (gesture.Selection != null) {

					// Grabbing counts only in line-adjust mode and only for objects tagged
					// StartPoint or EndPoint.
					if ((ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLine && gesture.Selection.tag.Equals("StartPoint")) 
						|| (gesture.Selection != null && ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLine && gesture.Selection.tag.Equals("EndPoint"))) {
						
						isEndPointSelected = true;
					}
					//Change endpoint when the adjustment is on and endpoint is selected
					if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLine && isEndPointSelected) {

						if (!isFoundEndPoint) {

							GetClosestEndPoint ();
						}


						Debug.Log("Drag collided with: " + gesture.Selection.name);

						// The point name read back below must have at least three comma-separated
						// fields, because the third is used as the leg id.
						ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectEndPoint (tMinEnd.name);

						startOrEndPoint = ConfigurationFilesLoader.SnapShotInteraction_Instance.endOrStartPoint;
						// All three sub flight plans are marked as not sent after any end-point
						// move.
						ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.isCommandSent = false;

						ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan2.isCommandSent = false;

						ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan3.isCommandSent = false;

						// Ticks are hidden on all three plans when the record flag is off;
						// otherwise they follow the display option.
						if (!FlyPlanLoader.boolRecord.photoTicksShow) {
						
							ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.EnableStripPhotoTicks (false);
							ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan2.EnableStripPhotoTicks (false);
							ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan3.EnableStripPhotoTicks (false);
						}else{
							
							ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.EnableStripPhotoTicks(DisplayOptionCommands.isPhotoTickEnabled);
							ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan2.EnableStripPhotoTicks(DisplayOptionCommands.isPhotoTickEnabled);
							ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan3.EnableStripPhotoTicks(DisplayOptionCommands.isPhotoTickEnabled);
						}

						Vector3 worldPoint = Camera.main.ScreenToWorldPoint(gesture.Position);
							
						string colliedWithName = gesture.Selection.name;

						string[] stripColliderInfo = colliedWithName.Split(',');

						// The leg id is the third field, e.g. "a,b,2" gives "2".
						string[] myStr = startOrEndPoint.Split(',');
						for (int i = 0; i < 10; i++) {
							adjustlegID = myStr [2];
						}

						if (startOrEndPoint.Contains(adjustlegID)) {
							
							// Tests run in order 1, 2, 3 by substring, so an id such as "12" is
							// handled by sub flight plan 1.
							if (adjustlegID.Contains ("1")) {

								// The end-point texture is the first child of the transform named
								// after the point, found under child 1 of the strips parent;
								// ChangeEndPoint then gets the finger world point, the selected
								// object's name and the point name.
								ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.endPointTexture = ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.parentStripsGameObject.GetChildGameObject (1).FindChildTransform (startOrEndPoint).GetChildGameObject (0);
								ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.ChangeEndPoint (worldPoint, colliedWithName, startOrEndPoint);


							} else if (adjustlegID.Contains ("2")) {

								// Legs 2 and 3 also publish the point name through the static
								// copy.
								startOrEndPointCopy = startOrEndPoint;
								ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan2.endPointTexture = (ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan2.parentStripsGameObject.GetChildGameObject (1).FindChildTransform (startOrEndPoint).GetChildGameObject (0));

								ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan2.ChangeEndPoint (worldPoint, colliedWithName, startOrEndPoint);

							} else if (adjustlegID.Contains ("3")) {

								startOrEndPointCopy = startOrEndPoint;

								ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan3.endPointTexture = (ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan3.parentStripsGameObject.GetChildGameObject (1).FindChildTransform (startOrEndPoint).GetChildGameObject (0));
								ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan3.ChangeEndPoint (worldPoint, colliedWithName, startOrEndPoint);

							}

						}
					}
				}
			}

			//To start run if user selected while gps is active
			if (ConfigurationFilesLoader.CameraController_Instance.CanDrag() && ConfigurationFilesLoader.SnapShotInteraction_Instance.IsGPSActive &&
				 !ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted  && RunSelectButtonScript.Instance.IsRunSelection ) { 
				// Runs in every phase while dragging is allowed, GPS is active, no run has started
				// and run selection is on. On Started, globalDrags still holds its old value (zero
				// after an Ended), so the search measures from there.
				isLineSelected = true; 

				GetClosestStrip ();

				// The collider name is parsed into photo index, line index and subset index; a
				// null result deselects the line.
				string[] stripColliderInfo = FlyPlanStrip.GetStripColliderInfo(tMin.gameObject.name.ToString());
				if(stripColliderInfo != null) {
					int displayPhotoIndex = int.Parse(stripColliderInfo[0]);
					int lineIndex = int.Parse(stripColliderInfo[1]);
					int subsetIndex = int.Parse(stripColliderInfo[2]);

					Vector3 inversedPoint =  new Vector3(0, 0, 0);

					Transform boxColliders = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanStripsCollidersParent(subsetIndex);

					// Photo indices are 1-based here, so photo 1 maps to child 0.
					GameObject chosenColiderGo = boxColliders.GetChildGameObject(displayPhotoIndex-1);

					// The finger point is moved to the collider's height and put in its local
					// space, so only the horizontal offset matters.
					inversedPoint = chosenColiderGo.transform.InverseTransformPoint(new Vector3(globalDrags.x,chosenColiderGo.transform.position.y,globalDrags.z));

					// The selection is kept while the local point is within x in [-5, 5] and z in
					// [-1, 1]: local (3, 0, 0.5) stays selected, (6, 0, 0) falls outside.
					if(RunSelectButtonScript.Instance.IsRunSelection &&(inversedPoint.x <= 5 && inversedPoint.z <= 1) &&
						(inversedPoint.x >= -5 && inversedPoint.z >= -1)) {
						
					}else{

						// Outside that box, the line is deselected only when the gesture has no
						// selection; the bool cast uses Unity's object test, so destroyed objects
						// also count as none.
						if (((bool)gesture.Selection)) {
							if (gesture.Selection.name.Contains ("Strip Collider")) {

							}
						} else {

							isLineSelected = false;
							ConfigurationFilesLoader.SnapShotInteraction_Instance.DeselectLine ();
						}
					}
				} else {
					

					isLineSelected = false;
					ConfigurationFilesLoader.SnapShotInteraction_Instance.DeselectLine ();
				}
			}

			Vector3 endPosition = Vector3.zero;

			//End Position = to take X and Z value of the current selection. Coordinate system of X and Y.
			if (gesture.Selection) {
				// Without a selection the finger position is projected onto the start height.
				endPosition = gesture.Raycast.Hit3D.point;
			} else {
				// startPosition is the fallback when the ray is parallel to that plane or meets it
				// behind the camera.
				endPosition = startPosition;
				Ray endRay = Camera.main.ScreenPointToRay(gesture.Position);
				float endEnter;
				if (new Plane(Vector3.up, startPosition).Raycast(endRay, out endEnter)) {
					endPosition = endRay.GetPoint(endEnter);
				}
			}

			if (phase == ContinuousGesturePhase.Ended) {


				// An Ended drag acts only if dragging is allowed, no end point was being adjusted,
				// the finger is not on a panel and no pinch is active or recently released.
				if (ConfigurationFilesLoader.CameraController_Instance.CanDrag() &&  !isEndPointSelected &&
					(!ConfigurationFilesLoader.CameraController_Instance.OnPanel) && !PinchToZoom.IsPinch){

					if (RunSelectButtonScript.Instance.IsRunSelection && isLineSelected) {

						// A selected line during run selection starts the timer instead of
						// panning.
						RunSelectButtonScript.Instance.StartRunSelectionTimer ();
					}else if(ConfigurationFilesLoader.Overview_Instance.enabled && !isLineSelected){

						//Calculates for how much should the strips to be dragged
						Vector3 offsetPoint = endPosition - startPosition;

						// Only X and Z move the plan: start (10, 5, 20) and end (13, 5, 18) give
						// offset (3, 0, -2).
						ConfigurationFilesLoader.FlyPlanLoader_Instance.SetFlightPlanObjectOffset(new Vector3(offsetPoint.x, 0,
							offsetPoint.z));
					}

				}
		

				// Reset after the checks above, since they read isEndPointSelected.
				globalDrags = new Vector3(0, 0, 0);
				isDrag = false;
				isEndPointSelected = false;
			}
		}

		/// <summary>
		/// Linear search over all transforms under the end-points parent for index 1, including the
		/// parent itself, skipping names that contain "Triangle"; 3D distance to globalDrags
		/// decides. If none qualifies, tMinEnd keeps its previous value.
		/// </summary>
		Transform GetClosestEndPoint(){

			Transform[] strip_Line_Triangle_GOs = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanStripsEndPointsParent(1).GetComponentsInChildren<Transform>();

			float minDist = Mathf.Infinity;
			Vector3 currentPos = globalDrags;
			foreach (Transform t in strip_Line_Triangle_GOs) {

				float dist = Vector3.Distance(t.position, currentPos);

				if (dist < minDist) {
					if (!t.name.Contains ("Triangle")) {
						tMinEnd = t;
						minDist = dist;
					}
		
				}
			}

			isFoundEndPoint = true;
			return tMinEnd;

		}

		/// <summary>
		/// Same nearest search over the colliders parent for index 2, with no name filter; the
		/// parent transform itself is also a candidate.
		/// </summary>
		Transform GetClosestStrip(){

			Transform[] strip_Line_Triangle_GOs = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanStripsCollidersParent(2).GetComponentsInChildren<Transform>();

			float minDist = Mathf.Infinity;
			Vector3 currentPos = globalDrags;
			foreach (Transform t in strip_Line_Triangle_GOs) {
				float dist = Vector3.Distance(t.position, currentPos);

				if (dist < minDist) {
					
					tMin = t;
					minDist = dist;
				
				}
			}
			 
			return tMin;

		}
			
			
		}
	}
