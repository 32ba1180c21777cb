/*
 * During run selection in an orthographic view, follows the mouse or a held touch and highlights
 * the nearest displayed strip with a magenta quad on the screen. getClosestStrip recomputes
 * zoom-dependent sizes, then picks the strip with the smallest perpendicular distance whose
 * projection falls inside it; showClosestStrip builds the indicator from one strip end toward the
 * end nearest the cursor. On release with GPS active, selectStripAccordingToUserInput hands the
 * strip and that near end to SnapShotInteraction and starts the run-selection timer. Update runs
 * this only while the gating conditions hold and otherwise hides the indicator.
 */
using UnityEngine;
using System.Diagnostics;
using EvdaVan.MobileSnapSHOT;


namespace EvdaVan.MobileSnapSHOT{
public class RunSelectScript : MonoBehaviour {

	Camera overviewCamera;

		FlyPlanStrip selectedStrip;
		/// <summary>
		/// The strip end nearest the cursor, i.e. the end the indicator points toward.
		/// </summary>
		Vector3 selectedEndPosition;
		GameObject selectLineGo;

		public Color32 selectLineColor;
		/// <summary>
		/// Colour last applied to the indicator; showClosestStrip recolours only when the public
		/// colour differs from it.
		/// </summary>
		Color32 _selectLineColor;

		Vector3[] meshVertices;
		Vector2[] meshUvs;
		int[] meshTriangles;
		Mesh mesh;

		//The width of the selection line in screen point (pixel)
		float linePixelWidth; 
		//The world width of the selection line calculated according to current camera zoom level
		float lineWorldWidth;

		Vector3 cursorWorldPos;
		/// <summary>
		/// Screen-based limits in world units, refreshed from the camera zoom before each strip
		/// search.
		/// </summary>
		float maxStripDistance;
		float indicatorLength;

		bool showDebugGos;
		GameObject[] verticesGo;

		Stopwatch stopWatch;


		void reset() {
			selectedStrip = null;
		}

		void Awake () {
			stopWatch = new Stopwatch ();
			reset();

			selectLineColor = new Color32 (0xFF, 0x00, 0xFF, 0xFF); 
			_selectLineColor = selectLineColor;

			// The indicator is a child of this object with a four-vertex mesh that
			// showClosestStrip reshapes each frame.
			selectLineGo = new GameObject();
			selectLineGo.AddComponent<MeshFilter>();
			selectLineGo.AddComponent<MeshRenderer>();
			selectLineGo.setColor(selectLineColor);
			selectLineGo.SetActive(false);
			selectLineGo.name = "Selected Strip Indicator";
			selectLineGo.transform.parent = transform;

			meshVertices = new Vector3[4];
			meshUvs = new Vector2[4];

			for ( int i=0; i<meshUvs.Length; i++ ) {
				meshUvs[i] = new Vector2(1, 1);
			}

			// Each triangle appears in both windings, so the quad is drawn from either side.
			meshTriangles = new []{
				0,1,2,
				2,1,0,
				2,3,0,
				0,3,2,
			};

			mesh = selectLineGo.GetComponent<MeshFilter>().mesh;
			mesh.vertices = meshVertices;
			mesh.uv = meshUvs;
			mesh.triangles = meshTriangles;

			linePixelWidth = 3;

			// Cached here, so CameraController must already hold its overview camera when this
			// Awake runs.
			overviewCamera = ConfigurationFilesLoader.CameraController_Instance.OverviewCamera;

			//don't show in Android and iOS
			if ( !Application.isEditor ) {
				showDebugGos = false;
			}
			if ( showDebugGos ) {
				verticesGo = new GameObject[4];
				for ( int i=0; i<meshVertices.Length; i++ ) {
					verticesGo[i] = GameObject.CreatePrimitive(PrimitiveType.Sphere);
					verticesGo[i].transform.localScale = new Vector3(1,1,1);
					verticesGo[i].SetActive(true);
					verticesGo[i].name = "Vertices " + i;
					verticesGo[i].transform.parent = transform;
				}
				verticesGo[0].setColor(Color.red);
				verticesGo[1].setColor(Color.green);
				verticesGo[2].setColor(Color.blue);
				verticesGo[3].setColor(Color.magenta);
			}
		}

		void updateBasedOnCameraZoom () {
			Vector3 newProjectedPos = new Vector3();
			// orthographicSize is half the view height in world units; the width follows from the
			// aspect ratio.
			float screenHeight = overviewCamera.orthographicSize * 2;
			float screenWidth = overviewCamera.orthographicSize * 2 * overviewCamera.aspect;

			// Pixels become world units: size 50 and aspect 1.5 give width 150; on a 1500-pixel
			// screen that is 0.1 per pixel, so the line is 0.3 wide and the 30-pixel search limit
			// is 3.
			lineWorldWidth = linePixelWidth * 1f/(float)Screen.width * screenWidth;

			if ( !Application.isEditor ) {
				maxStripDistance = 30 * 1f/(float)Screen.width * screenWidth;
			} else {
				 
				maxStripDistance = 30 * 1f/(float)Screen.width * screenWidth;
			}

			// The indicator is ten times the larger view side, e.g. 1500 for a 150 × 100 view, so
			// it reaches past the screen edge.
			float ratioToScreenSize = 10;
			if (screenHeight > screenWidth) {
				indicatorLength = screenHeight * ratioToScreenSize;
			} else {
				indicatorLength = screenWidth * ratioToScreenSize;
			}
		}

		/// <summary>
		/// Builds a quad of width lineWorldWidth along the segment in the XZ plane; the two points
		/// must differ in XZ, since the distance divides.
		/// </summary>
		void updateSelectLineGoMesh (Vector3 startPos, Vector3 endPos) {
			Vector3 normalVector = new Vector3();
			float distance = Mathf.Sqrt(startPos.squaredDistanceToInXandZ(endPos));
			// The offset is perpendicular to the segment with half the line width; signs are
			// applied per vertex.
			normalVector.x = lineWorldWidth * 0.5f/distance * (endPos.z-startPos.z);
			normalVector.z = lineWorldWidth * 0.5f/distance * (endPos.x-startPos.x);
			// Vertices 0 and 1 sit on either side of startPos, 3 and 2 beside endPos.
			meshVertices[0].x = startPos.x + normalVector.x;
			meshVertices[0].z = startPos.z - normalVector.z;

			meshVertices[1].x = startPos.x - normalVector.x;
			meshVertices[1].z = startPos.z + normalVector.z;

			meshVertices[3].x = endPos.x + normalVector.x;
			meshVertices[3].z = endPos.z - normalVector.z;

			meshVertices[2].x = endPos.x - normalVector.x;
			meshVertices[2].z = endPos.z + normalVector.z;

			// All four vertices share startPos.y, so the quad is flat at that height.
			float planeY = startPos.y;
			meshVertices[0].y = planeY;
			meshVertices[1].y = planeY;
			meshVertices[2].y = planeY;
			meshVertices[3].y = planeY;

			if ( showDebugGos ) {
				verticesGo[0].transform.position = meshVertices[0];
				verticesGo[1].transform.position = meshVertices[1];
				verticesGo[2].transform.position = meshVertices[2];
				verticesGo[3].transform.position = meshVertices[3];
			}

			mesh.vertices = meshVertices;
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();
		}

		/// <summary>
		/// Returns null with side 0 when no shown strip lies within maxStripDistance.
		/// </summary>
		FlyPlanStrip getClosestStrip(Vector3 position, out int side) {
			FlyPlanStrip currentStrip;
			FlyPlanStrip closestStrip = null;
			side = 0;
			updateBasedOnCameraZoom();
			// The search starts at the pixel-based limit, so strips farther away are never chosen.
			float minDist = maxStripDistance;


			float x, z, lineLengthInXandZ;
			float x0, z0, x2, z2;

			x0 = position.x;
			z0 = position.z;

			for (int i=0; i<ConfigurationFilesLoader.FlyPlanLoader_Instance.strips.Count; i++) {
				currentStrip = ConfigurationFilesLoader.FlyPlanLoader_Instance.strips[i] ;

				if (currentStrip.show) {
					float t;

					Vector3 startPos = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions [currentStrip.displayedFirstPhotoIndex].position;
					Vector3 endPos = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions [currentStrip.displayedLastPhotoIndex].position;

					x = endPos.x-startPos.x;
					z = endPos.z-startPos.z;

					x2 = x0-startPos.x;
					z2 = z0-startPos.z;

					lineLengthInXandZ = x*x + z*z;
					if ( lineLengthInXandZ != 0 ) {
						// Perpendicular distance to the strip's line: from (0,0,0) to (10,0,0) and
						// a cursor at (3,0,1), x = 10, z = 0, x2 = 3, z2 = 1, so d = |1·10 − 3·0|
						// / 10 = 1.
						float d = Mathf.Abs((z2 * x) - (x2 * z))/Mathf.Sqrt(lineLengthInXandZ);

						if (d < minDist) {
							// Projection along the strip: here t = (0 + 30) / 100 = 0.3.
							t = ((z * z2) + (x * x2))/lineLengthInXandZ;

							// Only points beside the strip, strictly between its ends, count.
							if (t > 0 && t < 1) {
								minDist = d;
								closestStrip = currentStrip;

								// Side 2 means the cursor is in the half near the first photo,
								// side 1 the half near the last.
								if ( t <= 0.5 ) {
									side = 2;
								} else {
									side = 1;
								}
							}
						}
					}
				}


			}

			return closestStrip;

		}

		public void showClosestStrip (Vector3 position) {
			FlyPlanStrip closestStrip;
			int side;
			closestStrip = getClosestStrip(position, out side);

			// Cleared to null when nothing is near, so a release then commits nothing.
			selectedStrip = closestStrip;

			if ( closestStrip == null || side == 0 ) {
				if ( selectLineGo.activeInHierarchy ) selectLineGo.SetActive(false);
				return;
			}


			Vector3 startPos, endPos, dirVector, newPos;
			float distance;

			// The indicator starts at the far end and points toward the near one, which becomes
			// selectedEndPosition.
			if ( side == 1 ) {
				startPos = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions [closestStrip.displayedFirstPhotoIndex].position;
				endPos = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions [closestStrip.displayedLastPhotoIndex].position;
				selectedEndPosition = endPos;

				distance = Mathf.Sqrt (startPos.squaredDistanceToInXandZ (endPos));
				dirVector = endPos - startPos;
				// dirVector is scaled by indicatorLength over the XZ length to reach newPos.
				newPos = indicatorLength / distance * dirVector + startPos;
			}else {
				startPos = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions [closestStrip.displayedLastPhotoIndex].position;
				endPos = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions [closestStrip.displayedFirstPhotoIndex].position;
				selectedEndPosition = endPos;
				distance = Mathf.Sqrt (startPos.squaredDistanceToInXandZ (endPos));
				dirVector = endPos - startPos;
				newPos = indicatorLength / distance * dirVector + startPos;
			}

			//to set midtop height
			if (ConfigurationFilesLoader.IsDemoMode) {
				// The demo has no drift-angle displayer: the indicator stays at the strip's height.
			} else if (ConfigurationFilesLoader.DriftAngleDisplayer_Instance.angleStartPosition.y < ConfigurationFilesLoader.DriftAngleDisplayer_Instance.wcaStartPosition.y) {
				// Outside demo mode, the indicator height is halfway between the lower of the
				// angle and WCA start heights and heading point 1.
				startPos.y = ConfigurationFilesLoader.DriftAngleDisplayer_Instance.angleStartPosition.y * 0.5f + ConfigurationFilesLoader.AirplaneController_Instance.getHeadingPoints (1).y * 0.5f;
			} else {
				startPos.y = ConfigurationFilesLoader.DriftAngleDisplayer_Instance.wcaStartPosition.y * 0.5f + ConfigurationFilesLoader.AirplaneController_Instance.getHeadingPoints (1).y * 0.5f;
			}
			// Only startPos's height is used for the quad, so this height applies to all four
			// vertices.
			updateSelectLineGoMesh(startPos, newPos);

			if (!_selectLineColor.EqualsToThisColor(selectLineColor)) {
				selectLineGo.setColor(selectLineColor);
				_selectLineColor = selectLineColor;
			}

			if (!selectLineGo.activeInHierarchy) selectLineGo.SetActive(true);
		}


		/// <summary>
		/// The touch path waits for a 500 ms hold and then follows the first touch; the mouse path
		/// follows the pointer every frame and uses the right button.
		/// </summary>
		void selectStripAccordingToUserInput() {

			Vector3 inputPosition = Vector3.zero;
			bool isHandlerBegins = false;
			bool isHandlerDrags = false;
			bool isHandlerEnds = false;
			bool isHandlerCanceled = false;


			if (Input.touchSupported) {
				Touch[] touches = Input.touches;
				if (Input.touchCount > 0) {

					// The stopwatch starts on the first frame with any touch and is reset when all
					// touches lift.
					if ( stopWatch.ElapsedMilliseconds == 0 ) {
						stopWatch.Start();
					}

					//handle the touch once it has been held for 0.5 sec
					if ( stopWatch.ElapsedMilliseconds > 500 ) {
						inputPosition = touches[0].position;
						// ScreenToWorldPoint takes z as distance in front of the camera; camera
						// height minus strip height targets the strip plane when the camera looks
						// straight down.
						inputPosition.z = overviewCamera.transform.position.y - FlyPlanStrip.Height ;

						cursorWorldPos = overviewCamera.ScreenToWorldPoint (inputPosition);

						// showClosestStrip reassigns it, so a stale strip cannot be committed.
						selectedStrip = null;

						showClosestStrip (cursorWorldPos);

						isHandlerBegins = touches [0].phase == TouchPhase.Began;
						isHandlerDrags = touches [0].phase == TouchPhase.Moved || touches [0].phase == TouchPhase.Stationary;
						isHandlerEnds = touches [0].phase == TouchPhase.Ended || touches [0].phase == TouchPhase.Canceled;
						isHandlerCanceled = touches [0].phase == TouchPhase.Canceled;
					}

				} else if ( stopWatch.ElapsedMilliseconds != 0 ) {
					stopWatch.Reset();
				}
			} else {
				inputPosition = Input.mousePosition;
				inputPosition.z = overviewCamera.transform.position.y - FlyPlanStrip.Height;
				cursorWorldPos = overviewCamera.ScreenToWorldPoint (inputPosition);

				selectedStrip = null;
				showClosestStrip (cursorWorldPos);

				isHandlerBegins = Input.GetMouseButtonDown (1);
				isHandlerDrags = Input.GetMouseButton (1);
				isHandlerEnds = Input.GetMouseButtonUp (1);
			}


			// Commits only when the touch ends or the right button is released over a strip while
			// GPS is active.
			if (isHandlerEnds && selectedStrip != null && ConfigurationFilesLoader.SnapShotInteraction_Instance.IsGPSActive) {

				ConfigurationFilesLoader.FlyPlanLoader_Instance.SetAllPlannedPhotoNormalView ();


				ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip = selectedStrip;
				ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectLineHitPoint = selectedEndPosition;
		
				RunSelectButtonScript.Instance.IsRunSelection = true;

				RunSelectButtonScript.Instance.StartRunSelectionTimer ();

			}


		}


		void Update() {
			Camera currentCamera = ConfigurationFilesLoader.CameraController_Instance.GetCurrentViewingCamera ();
			// Selection runs only in an orthographic view, before a run starts, while run
			// selection is on, and either in demo mode or outside ferry mode.
			if (currentCamera.orthographic 
				&& !ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted && RunSelectButtonScript.Instance.IsRunSelection && (ConfigurationFilesLoader.IsDemoMode || !ConfigurationFilesLoader.FerryPlanLoader_Instance.IsFerryMode)) {
				selectStripAccordingToUserInput();
			} else {
				if ( stopWatch.ElapsedMilliseconds != 0 ) {
					stopWatch.Reset();
				}

				if ( selectLineGo.activeInHierarchy ) {
					selectLineGo.SetActive(false);
				}
			}

		}
}
}
