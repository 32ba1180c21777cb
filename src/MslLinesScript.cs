/*
 * Draws three flat quads on the 2D GUI layer that mark the aircraft's wingspan against an altitude
 * deviation panel, and moves that panel up or down depending on the camera mode. Awake finds the
 * aircraft and UI objects by hierarchy path, builds the quads and leaves them inactive. Each
 * Update checks the status flag, the selected run's MSL data and the current view, and hides every
 * line if any check fails; otherwise it calls UpdateLines and shows the lines. UpdateLines
 * projects the wingtips to screen space with the viewing camera, works out pixel rectangles, and
 * converts them back to world space through the panel camera to set each quad's position and
 * scale. Nothing runs while the deprecated flag is set: Awake deactivates the object and Update
 * returns at once.
 */
using System;

using UnityEngine;

using EvdaVan.MobileSnapSHOT;

public class MslLinesScript : MonoBehaviour
{
	public GameObject 		AirplaneRotationReference;

	public GameObject 		AnchorOrginInTopDownMode;
	public GameObject		AnchorOrginInThirdPersonMode;

	public GameObject		WidthReferenceInTopDownMode;
	public GameObject		WidthReferenceInThirdPersonMode;

	public GameObject		AltitudeDeviationPanel;
	public GameObject		planAtitudeLabel;

	public GameObject		thinLine;
	public GameObject		thickLineLeft;
	public GameObject		thickLineRight;

	public float			oldPlaneWidth;
	/// <summary>
	/// Height in screen pixels of the thin and thick quads; Awake sets these to 2 and 5, replacing
	/// any Inspector value.
	/// </summary>
	public float			thinLinePixelWidth;
	public float			thickLinesPixelWidth;

	public float			thinLineWidth;
	public float			thickLineWidth;

	public float			thickLineLeftLength;
	public float			thickLineRightLength;
	private bool deprecated = true;


	public Camera			panelCamera;

	public bool Deprecated
	{
		get{ return deprecated;}
	}

	/// <summary>
	/// Gives the object a unit square quad centred on its origin, from -0.5 to 0.5 on x and y, so
	/// its localScale equals its world size in x and y; UpdateLines relies on this when it sets
	/// scale from corner differences.
	/// </summary>
	private void setupLinesMeshes(GameObject lineGo){
			lineGo.AddComponent<MeshFilter> ();
			lineGo.AddComponent<MeshRenderer> ();

			Mesh mesh = lineGo.GetComponent<MeshFilter> ().mesh;

			Vector3[] vertices = new Vector3[] {
				new Vector3 (-0.5f, -0.5f, 0f),
				new Vector3 (-0.5f, 0.5f, 0f),
				new Vector3 (0.5f, 0.5f, 0f),
				new Vector3 (0.5f, -0.5f, 0f),
			};

			Vector2[] uvs = new Vector2[] {
				new Vector2 (0f, 0f),
				new Vector2 (0f, 0f),
				new Vector2 (0f, 0f),
				new Vector2 (0f, 0f),
			};

			// Each face is listed in both windings (3,1,0 with 0,1,3, and 3,2,1 with 1,2,3), so
			// the quad is drawn from either side under back-face culling.
			int[] triangles = new int[] {
				3, 1, 0,
				0, 1, 3,
				3, 2, 1,
				1, 2, 3,
			};

			mesh.vertices = vertices;
			mesh.triangles = triangles;
			mesh.uv = uvs;

			mesh.RecalculateNormals ();
			mesh.RecalculateBounds ();
	}

	void Awake()
	{
		if (deprecated) {
			this.gameObject.SetActive (false);
			return;
		}

		this.transform.position = Vector3.zero;

		// Each reference is looked up by its full hierarchy path and replaces any Inspector value;
		// GameObject.Find returns null for a missing path, and the camera lookup then throws on
		// GetComponent.
		AirplaneRotationReference = GameObject.Find ("Airplane Controller");

		AnchorOrginInTopDownMode = GameObject.Find("Airplane Controller/Airplane Model/Top Down Airplane/propeller");
		AnchorOrginInThirdPersonMode = GameObject.Find ("Airplane Controller/Airplane Model/3rd Person Airplane/propeller");

		WidthReferenceInTopDownMode = GameObject.Find("Airplane Controller/Airplane Model/Top Down Airplane");
		WidthReferenceInThirdPersonMode = GameObject.Find ("Airplane Controller/Airplane Model/3rd Person Airplane");

		panelCamera = GameObject.Find ("UI Root (2D) Main/Camera").GetComponent<Camera> ();

		AltitudeDeviationPanel = GameObject.Find ("UI Root (2D) Main/Camera/Anchor/Main Panel/Status Panel/Gage Clipped Panel/Altitude Deviation Panel");
		planAtitudeLabel = GameObject.Find ("UI Root (2D) Main/Camera/Anchor/Main Panel/Status Panel/Gage Clipped Panel/Altitude Deviation Panel/Plan Altitude Panel");

		int layerNum = LayerMask.NameToLayer ("Mobile GUI");

		// Each line is built the same way: parented here, put on the "Mobile GUI" layer, given a
		// quad mesh and a colour, and left inactive until Update shows it.
		thinLine = new GameObject ();
		thinLine.name = "Msl Thin Line";
		thinLine.transform.parent = this.transform;
		thinLine.layer = layerNum;
		setupLinesMeshes (thinLine);
		thinLine.setColor (Color.black);
		thinLine.SetActive (false);

		thickLineLeft = new GameObject();
		thickLineLeft.name = "Msl Left Thick Line";
		thickLineLeft.transform.parent = this.transform;
		thickLineLeft.layer = layerNum;
		setupLinesMeshes (thickLineLeft);
		thickLineLeft.setColor (Color.red);
		thickLineLeft.SetActive (false);

		thickLineRight = new GameObject();
		thickLineRight.name = "Msl Right Thick Line";
		thickLineRight.transform.parent = this.transform;
		thickLineRight.layer = layerNum;
		setupLinesMeshes (thickLineRight);
		thickLineRight.setColor (Color.red);
		thickLineRight.SetActive (false);

		thinLinePixelWidth = 2f;
		thickLinesPixelWidth = 5f;

		// A z of int.MaxValue marks that no panel position is cached; Update saves one when it
		// first runs outside the overview and clears it when the view returns to the overview.
		altitudePanelPositionInOverheadView = Vector3.zero;
		altitudePanelPositionInOverheadView.z = int.MaxValue;
	}




	/// <summary>
	/// Accepts null, and calls SetActive only when the state differs, so calling it every frame is
	/// cheap.
	/// </summary>
	private void hideGo(GameObject go){
		if (go == null) {
			return;
		}
		if (go.activeInHierarchy) {
			go.SetActive (false);
		}
	}

	/// <summary>
	/// Because the test uses activeInHierarchy, an object that is inactive only through an ancestor
	/// still gets SetActive(true) on every call.
	/// </summary>
	private void showGo(GameObject go){
		if (go == null) {
			return;
		}
		if (!go.activeInHierarchy) {
			go.SetActive (true);
		}
	}
	
	void Start ()
	{
	}

	/// <summary>
	/// Moves a point in the horizontal XZ plane by offsetDistance along a heading given in degrees,
	/// keeping y. With a heading of 0 and the caller's -90, sin(-90°) = -1 and cos(-90°) = 0, so
	/// anchor (0, 5, 0) at distance 2 becomes (-2, 5, 0); with +90 it becomes (2, 5, 0).
	/// </summary>
	private Vector3 calculateOffsetPosition(Vector3 position, float yRotationInDegree, float offsetDistance)
	{
		Vector3 resultPosition = new Vector3();
		// The degrees are widened to double and passed through convertToRadian, because Math.Sin
		// and Math.Cos take radians.
		Double yRotationInRadian = (double) yRotationInDegree;
		yRotationInRadian = yRotationInRadian.convertToRadian ();
		resultPosition.y = position.y;
		resultPosition.x = position.x + (float) Math.Sin(yRotationInRadian) * offsetDistance;
		resultPosition.z = position.z + (float) Math.Cos(yRotationInRadian) * offsetDistance;

		return resultPosition;
	}

	/// <summary>
	/// Last colour pushed to the thick lines. It starts as Color.clear, so the first status colour
	/// that differs in any channel is applied; while the status colour stays clear, the red set in
	/// Awake remains.
	/// </summary>
	public Color32 oldThickLineColor = Color.clear;

	/// <summary>
	/// Recomputes all three quads each frame. The screen-space span between the projected wingtips
	/// gives distance and lineLength in pixels; rectangles are built around the anchor in pixels,
	/// converted to world space by the panel camera, and their corner differences become each
	/// quad's scale.
	/// </summary>
	private void UpdateLines ()
	{
		// Compared channel by channel so setColor runs only when the status colour actually
		// changes.
		if (StatusPanelScript.AltitudeDeviationPanelThickLineColor.r != this.oldThickLineColor.r ||
			StatusPanelScript.AltitudeDeviationPanelThickLineColor.g != this.oldThickLineColor.g ||
			StatusPanelScript.AltitudeDeviationPanelThickLineColor.b != this.oldThickLineColor.b ||
			StatusPanelScript.AltitudeDeviationPanelThickLineColor.a != this.oldThickLineColor.a) {
			this.thickLineLeft.setColor (StatusPanelScript.AltitudeDeviationPanelThickLineColor);
			this.thickLineRight.setColor (StatusPanelScript.AltitudeDeviationPanelThickLineColor);
			this.oldThickLineColor = StatusPanelScript.AltitudeDeviationPanelThickLineColor;
		}

		Camera currentCamera = ConfigurationFilesLoader.CameraController_Instance.GetCurrentViewingCamera ();
			
		Vector3 anchorPosition = new Vector3 ();
		Vector3 leftPosition = new Vector3 ();
		Vector3 rightPosition = new Vector3 ();
			
		Vector3 temp;

		Vector3 positionInPanelViewLeft = new Vector3();
		Vector3 positionInPanelViewCenter = new Vector3();
		Vector3 positionInPanelViewRight = new Vector3();
		Vector3 scale = new Vector3();

		float distance = 0f;
		float lineLength = 0f;


        // In TopDown Mode
        if (currentCamera.orthographic) {
			anchorPosition = AnchorOrginInTopDownMode.transform.position;

			// The offset is the top-down model's localScale.x, applied at right angles to the
			// aircraft's yaw on each side of the anchor.
			leftPosition = calculateOffsetPosition (
				anchorPosition, 
				AirplaneRotationReference.transform.rotation.eulerAngles.y - 90f, 
				WidthReferenceInTopDownMode.transform.localScale.x 
			);

			rightPosition = calculateOffsetPosition (
				anchorPosition, 
				AirplaneRotationReference.transform.rotation.eulerAngles.y + 90f, 
				WidthReferenceInTopDownMode.transform.localScale.x 
			);

			anchorPosition = currentCamera.WorldToScreenPoint (
				anchorPosition
			);

			leftPosition = currentCamera.WorldToScreenPoint (
				leftPosition
			);

			rightPosition = currentCamera.WorldToScreenPoint (
				rightPosition
			);

			distance = (rightPosition.x - leftPosition.x) + 4; // 4 pixel for boundaries

			distance *= 4f;

			// Only the y of this point is used: the deviation panel moves to 20% of screen height
			// plus 2 pixels and keeps its own x and z.
			positionInPanelViewLeft.x = Screen.width * 0.5f;
			positionInPanelViewLeft.y = Screen.height * 0.2f + 2f;
			positionInPanelViewLeft.z = 0;

			positionInPanelViewLeft = panelCamera.ScreenToWorldPoint (
				positionInPanelViewLeft
			);
	
			AltitudeDeviationPanel.transform.position = 
				new Vector3 (AltitudeDeviationPanel.transform.position.x, positionInPanelViewLeft.y, AltitudeDeviationPanel.transform.position.z);
		}
        // In normal mode
        else {
			anchorPosition = AnchorOrginInTopDownMode.transform.position;
			leftPosition = anchorPosition;

			leftPosition = calculateOffsetPosition (
				anchorPosition, 
				AirplaneRotationReference.transform.rotation.eulerAngles.y - 90f, 
				WidthReferenceInThirdPersonMode.transform.localScale.x 
			);

			rightPosition = calculateOffsetPosition (
				anchorPosition, 
				AirplaneRotationReference.transform.rotation.eulerAngles.y + 90f, 
				WidthReferenceInThirdPersonMode.transform.localScale.x 
			);

			anchorPosition = currentCamera.WorldToScreenPoint (
				anchorPosition
			);

			leftPosition = currentCamera.WorldToScreenPoint (
				leftPosition
			);

			rightPosition = currentCamera.WorldToScreenPoint (
				rightPosition
			);

			distance = rightPosition.x - leftPosition.x + 4; // 4 pizel for boundaies

			distance *= 4f;


			// Same as the top-down case, but at 24.2% of screen height with no 2-pixel offset.
			positionInPanelViewLeft.x = Screen.width * 0.5f;
			positionInPanelViewLeft.y = Screen.height * 0.242f;
			positionInPanelViewLeft.z = 0;

			positionInPanelViewLeft = panelCamera.ScreenToWorldPoint (
				positionInPanelViewLeft
			);

			AltitudeDeviationPanel.transform.position = new Vector3 (AltitudeDeviationPanel.transform.position.x, positionInPanelViewLeft.y, AltitudeDeviationPanel.transform.position.z);
		}

		if (leftPosition.x > rightPosition.x) {
			temp = leftPosition;
			leftPosition = rightPosition;
			rightPosition = temp;
		}

		// lineLength is the full line length in pixels. Example: a 20-pixel wingspan gives (20 + 4) * 4
		// = 96, then 96 * 1.25 = 120, so each half is 60 pixels.
		lineLength = distance;
		lineLength *= 1.25f;

		// The thin line's rectangle is centred 4 pixels below the anchor in screen space,
		// lineLength wide and thinLinePixelWidth tall; Center and Right hold its opposite corners.
		positionInPanelViewLeft = anchorPosition;
		positionInPanelViewLeft.z = 0;
		positionInPanelViewLeft.y -= 4;

		positionInPanelViewCenter = positionInPanelViewLeft;
		positionInPanelViewRight = positionInPanelViewLeft;

		positionInPanelViewCenter.y -= thinLinePixelWidth * 0.5f;
		positionInPanelViewRight.y += thinLinePixelWidth * 0.5f;

		positionInPanelViewCenter.x += lineLength * 0.5f;
		positionInPanelViewRight.x -= lineLength * 0.5f;

		positionInPanelViewLeft = panelCamera.ScreenToWorldPoint (
			positionInPanelViewLeft
		);

		positionInPanelViewCenter = panelCamera.ScreenToWorldPoint (
			positionInPanelViewCenter
		);

		positionInPanelViewRight = panelCamera.ScreenToWorldPoint (
			positionInPanelViewRight
		);

		// Because the quad spans one unit, the absolute world-space corner differences are its
		// width and height.
		scale = new Vector3 (
			Mathf.Abs (positionInPanelViewCenter.x - positionInPanelViewRight.x),
			Mathf.Abs (positionInPanelViewCenter.y - positionInPanelViewRight.y),
			1f);

		// x follows the anchor, but y is taken from the deviation panel, so the line is drawn at
		// the panel's height and not at the aircraft's.
		thinLine.transform.position = new Vector3 (positionInPanelViewLeft.x, AltitudeDeviationPanel.transform.position.y, positionInPanelViewLeft.z);
		thinLine.transform.localScale = scale;

		// Which thick line reaches the deviation panel depends on which side of the aircraft the
		// panel sits. The line on the panel's side is stretched to the panel's x; the other keeps
		// a fixed length of lineLength * 0.5 pixels.
		if (AltitudeDeviationPanel.transform.position.x < positionInPanelViewLeft.x) {
			// Thick-line rectangles sit 4 pixels above the anchor and are thickLinesPixelWidth
			// tall.
			positionInPanelViewLeft = anchorPosition;
			positionInPanelViewLeft.z = 0;
			positionInPanelViewLeft.y += 4;

			positionInPanelViewCenter = positionInPanelViewLeft;
			positionInPanelViewRight = positionInPanelViewLeft;
			
			positionInPanelViewCenter.y -= thickLinesPixelWidth * 0.5f;
			positionInPanelViewRight.y += thickLinesPixelWidth * 0.5f;

			positionInPanelViewCenter.x -= lineLength * 0.5f;
			positionInPanelViewRight.x -= lineLength * 0.5f;

			positionInPanelViewLeft = panelCamera.ScreenToWorldPoint (
				positionInPanelViewLeft
			);
			
			positionInPanelViewCenter = panelCamera.ScreenToWorldPoint (
				positionInPanelViewCenter
			);
			
			positionInPanelViewRight = panelCamera.ScreenToWorldPoint (
				positionInPanelViewRight
			);

			// The right end is pinned to the panel's world x, so this line's length follows the
			// panel, not lineLength.
			positionInPanelViewRight.x = AltitudeDeviationPanel.transform.position.x;

			scale = new Vector3 (
				Mathf.Abs (positionInPanelViewCenter.x - positionInPanelViewRight.x),
				Mathf.Abs (positionInPanelViewCenter.y - positionInPanelViewRight.y),
				1f);

			// Placed at the midpoint of its two corner x values and at the plan altitude label's
			// height; in this branch it runs from lineLength/2 left of the anchor to the panel.
			thickLineLeft.transform.position = new Vector3 ((positionInPanelViewCenter.x + positionInPanelViewRight.x) * 0.5f, planAtitudeLabel.transform.position.y, positionInPanelViewLeft.z);
			thickLineLeft.transform.localScale = scale;

			positionInPanelViewLeft = anchorPosition;
			positionInPanelViewLeft.z = 0;
			positionInPanelViewLeft.y += 4;

			positionInPanelViewCenter = positionInPanelViewLeft;
			positionInPanelViewRight = positionInPanelViewLeft;
			
			positionInPanelViewCenter.y -= thickLinesPixelWidth * 0.5f;
			positionInPanelViewRight.y += thickLinesPixelWidth * 0.5f;

			positionInPanelViewCenter.x += lineLength * 0.5f;
			// The right line covers the outer half: with lineLength 120 it spans 60 to 120 pixels
			// right of the anchor.
			positionInPanelViewRight.x += lineLength;

			positionInPanelViewLeft = panelCamera.ScreenToWorldPoint (
				positionInPanelViewLeft
			);
			
			positionInPanelViewCenter = panelCamera.ScreenToWorldPoint (
				positionInPanelViewCenter
			);
			
			positionInPanelViewRight = panelCamera.ScreenToWorldPoint (
				positionInPanelViewRight
			);

			scale = new Vector3 (
				Mathf.Abs (positionInPanelViewCenter.x - positionInPanelViewRight.x),
				Mathf.Abs (positionInPanelViewCenter.y - positionInPanelViewRight.y),
				1f);

			thickLineRight.transform.position = new Vector3 ((positionInPanelViewCenter.x + positionInPanelViewRight.x) * 0.5f, planAtitudeLabel.transform.position.y, positionInPanelViewLeft.z);
			thickLineRight.transform.localScale = scale;
		} else {
			positionInPanelViewLeft = anchorPosition;
			positionInPanelViewLeft.z = 0;
			positionInPanelViewLeft.y += 4;
			
			positionInPanelViewCenter = positionInPanelViewLeft;
			positionInPanelViewRight = positionInPanelViewLeft;

			positionInPanelViewCenter.y -= thickLinesPixelWidth * 0.5f;
			positionInPanelViewRight.y += thickLinesPixelWidth * 0.5f;

			positionInPanelViewRight.x += lineLength * 0.5f;
			positionInPanelViewCenter.x += lineLength;

			positionInPanelViewLeft = panelCamera.ScreenToWorldPoint (
				positionInPanelViewLeft
			);
			
			positionInPanelViewRight = panelCamera.ScreenToWorldPoint (
				positionInPanelViewRight
			);
			
			positionInPanelViewCenter = panelCamera.ScreenToWorldPoint (
				positionInPanelViewCenter
			);

			// Center is pinned to the panel's x here, so the right thick line runs from
			// lineLength/2 right of the anchor to the panel.
			positionInPanelViewCenter.x = AltitudeDeviationPanel.transform.position.x;

			scale = new Vector3 (
				Mathf.Abs (positionInPanelViewCenter.x - positionInPanelViewRight.x),
				Mathf.Abs (positionInPanelViewCenter.y - positionInPanelViewRight.y),
				1f);

			thickLineRight.transform.position = new Vector3 ((positionInPanelViewCenter.x + positionInPanelViewRight.x) * 0.5f, planAtitudeLabel.transform.position.y, positionInPanelViewLeft.z);
			thickLineRight.transform.localScale = scale;

			positionInPanelViewLeft = anchorPosition;
			positionInPanelViewLeft.z = 0;
			positionInPanelViewLeft.y += 4;
			
			positionInPanelViewCenter = positionInPanelViewLeft;
			positionInPanelViewRight = positionInPanelViewLeft;
			
			positionInPanelViewCenter.y -= thickLinesPixelWidth * 0.5f;
			positionInPanelViewRight.y += thickLinesPixelWidth * 0.5f;

			positionInPanelViewCenter.x -= lineLength * 0.5f;
			// The left line keeps the fixed outer half, from lineLength/2 to lineLength left of
			// the anchor.
			positionInPanelViewRight.x -= lineLength;
			
			positionInPanelViewLeft = panelCamera.ScreenToWorldPoint (
				positionInPanelViewLeft
			);
			
			positionInPanelViewCenter = panelCamera.ScreenToWorldPoint (
				positionInPanelViewCenter
			);
			
			positionInPanelViewRight = panelCamera.ScreenToWorldPoint (
				positionInPanelViewRight
			);

			scale = new Vector3 (
				Mathf.Abs (positionInPanelViewCenter.x - positionInPanelViewRight.x),
				Mathf.Abs (positionInPanelViewCenter.y - positionInPanelViewRight.y),
				1f);

			thickLineLeft.transform.position = new Vector3 ((positionInPanelViewCenter.x + positionInPanelViewRight.x) * 0.5f, planAtitudeLabel.transform.position.y, positionInPanelViewLeft.z);
			thickLineLeft.transform.localScale = scale;
		}
	}

	/// <summary>
	/// Cached deviation panel position. y keeps the height from before UpdateLines moved the panel,
	/// and z doubles as the int.MaxValue empty marker.
	/// </summary>
	public Vector3 altitudePanelPositionInOverheadView;

	void Update ()
	{
		if (deprecated) {
			return;
		}

		// Each guard hides all three lines and returns before any layout work, so UpdateLines runs
		// only when the status flag is set, the selected run has MSL data that is valid, and the
		// view is not the overview.
		if (!StatusPanelScript.AltitudeDeviationPanelThickLineShown) {
			hideGo (this.thinLine);
			hideGo (this.thickLineLeft);
			hideGo (this.thickLineRight);
			return;
		}
		
		if (!ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.hasMslData) {
			hideGo (this.thinLine);
			hideGo (this.thickLineLeft);
			hideGo (this.thickLineRight);
			return;
		}
		
		if (!ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.validPhotoMslData) {
			hideGo (this.thinLine);
			hideGo (this.thickLineLeft);
			hideGo (this.thickLineRight);
			return;
		}

		// On entering the overview, the cached height is restored once and the marker is reset,
		// which undoes the vertical move made by UpdateLines.
		if (ConfigurationFilesLoader.CameraController_Instance.CurrentView == camera_views.OVERVIEW) {
			hideGo (this.thinLine);
			hideGo (this.thickLineLeft);
			hideGo (this.thickLineRight);
			if (this.altitudePanelPositionInOverheadView.z != int.MaxValue) {
				this.AltitudeDeviationPanel.transform.position = new Vector3 (AltitudeDeviationPanel.transform.position.x, altitudePanelPositionInOverheadView.y, AltitudeDeviationPanel.transform.position.z);
				altitudePanelPositionInOverheadView.z = int.MaxValue;
			}

			return;
		}

		// The full position is saved only on the first frame outside the overview; later frames
		// refresh x and z but keep that y, because by then UpdateLines has changed the panel's y.
		if (this.altitudePanelPositionInOverheadView.z == int.MaxValue) {
			altitudePanelPositionInOverheadView = AltitudeDeviationPanel.transform.position;
		} else {
			altitudePanelPositionInOverheadView.x = AltitudeDeviationPanel.transform.position.x;
			altitudePanelPositionInOverheadView.z = AltitudeDeviationPanel.transform.position.z;
		}

		// Layout is computed before the lines are shown, so they first appear at their new
		// positions.
		UpdateLines ();

		showGo (this.thinLine);
		showGo (this.thickLineLeft);
		showGo (this.thickLineRight);
	}
}
