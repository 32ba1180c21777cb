using UnityEngine;
using System;
using EvdaVan.MobileSnapSHOT;

/// <summary>
/// Draws a flat quad from corner1 to corner4 just below the selected run. It is shown only in
/// track-up mode, and only while showAvailableOffTrackLimit is set.
/// </summary>
public class OffTrackLimitDisplayer : MonoBehaviour 
{
	public Vector3 corner1, corner2, corner3, corner4;
	/// <summary>
	/// Distance the quad sits below the run height. A run at y=100 puts the quad at y=99.94.
	/// </summary>
	public static float limitHeightOffset = 0.06f;
	public bool needUpdateDisplay;
  public GameObject limitGo;
	private Vector2[] meshUv;
	private int[] meshTriangles;
	private Vector3[] meshVertices = new Vector3[4];
  /// <summary>
  /// Stays -2 until the first mesh update sets it from the selected run.
  /// </summary>
  public float height = -2.0f;
  public bool showAvailableOffTrackLimit;

  private void
  initialization()
  {
		showAvailableOffTrackLimit = true;

    limitGo = new GameObject();

    limitGo.AddComponent<MeshFilter>();
    limitGo.AddComponent<MeshRenderer>();
    
    initializeUvAndTriangles ();

    Mesh mesh = limitGo.GetComponent<MeshFilter>().mesh;
    mesh.vertices = meshVertices;
    mesh.triangles = meshTriangles;
    mesh.uv = meshUv;
		limitGo.setColor (new Color32 (192, 255, 192, 255));

    limitGo.name = "Run Off Track Limit";
    // Starts hidden. Update shows it once track-up mode is on.
    limitGo.SetActive(false);
    limitGo.transform.parent= gameObject.transform; 
    
  } // end of >initialization()

  /// <summary>
  /// Called when the object is initialized
  /// </summary>
  void Awake()
  {
		initialization ();
  } // end of>Awake()

  /// <summary>
  /// Get the height of the run by finding which run it is
  /// </summary>
  private void
  getHeightOfSelectedRun()
  {
    int runId;
    int sectionId;
    int legId;

		// Takes the ids from selectedRun when that flag is set, and otherwise from the ids last
		// received from the server.
		if (ConfigurationFilesLoader.UdpPacketProcessor_Instance.IgnoreOlderRunSelectedPacket) {      
      runId = ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.runId;
      sectionId = ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.sectionId;
      legId = ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.legId;
			Debug.Log ("OffTrackLimitDisplayer.udpateMesh(): Based on new selected run type object: runId: " + runId + " sectionId: " + sectionId + " legId: " + legId);
		} else {
      runId = (int) SnapShotInteraction.SelectedLineIDFromServer;
      sectionId = (int) SnapShotInteraction.SelectedSectionIDFromServer;
      legId = (int) SnapShotInteraction.SelectedLegIDFromServer;
			Debug.Log ("OffTrackLimitDisplayer.udpateMesh(): Based on old selected run info: runId: " + runId + " sectionId: " + sectionId + " legId: " + legId);
		}
		FlyPlanStrip CurrentRun = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByID (runId, sectionId, legId);
		Debug.Log ("OffTrackLimitDisplayer.udpateMesh() currently selected run: " + (CurrentRun != null ? CurrentRun.ToString () : "null"));
    
    // If the exact leg is not found, tries leg 1 of the same section, then leg 1 of section 1.
    if (CurrentRun == null) {
      CurrentRun = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByID(runId, sectionId, 1);
    }
    // Try Section 1
    if (CurrentRun == null) {
      CurrentRun = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByID(runId, 1, 1);
    
    } // end of ...if still not found, try section 1
    
    if (CurrentRun != null) {
      // Uses the lower of the first two fly line points, so the quad stays under the run's lower
      // end.
      height = Math.Min (CurrentRun.FlyLine.points3 [0].y, CurrentRun.FlyLine.points3 [1].y);
    } else {
			// With no matching strip the quad is placed relative to -1.
			height = -1.0f;

    } // end of ...if unableable to find current run

  } // end of >getHeightOfSelectedRun()
  
  /// <summary>
  /// Update the positions of the corners
  /// </summary>
  private void 
  udpateMesh ()
  {
    Mesh mesh = limitGo.GetComponent<MeshFilter>().mesh;
    
    if (mesh == null) {
      return;
    }
  
    getHeightOfSelectedRun();
    
    // All four corners get the same y, so the quad is always horizontal.
    corner1.y = height - limitHeightOffset;
    corner2.y = corner1.y;
    corner3.y = corner1.y;
    corner4.y = corner1.y;
    
    // Vertices are stored relative to corner1 and the object is moved to corner1. The first vertex
    // is therefore always the origin.
    Vector3 c = corner1 - corner1;
    Vector3 c2 = corner2 - corner1;
    Vector3 c3 = corner3 - corner1;
    Vector3 c4 = corner4 - corner1;
    
    limitGo.transform.position = corner1;
    meshVertices[0] = c;
    meshVertices[1] = c2;
    meshVertices[2] = c3;
    meshVertices[3] = c4;
   
    mesh.vertices = meshVertices;
    mesh.RecalculateNormals ();
    mesh.RecalculateBounds ();

  } // end of >udpateMesh()

  /// <summary>
  /// Initialize the UVs adn triangles of the mesh
  /// </summary>
  private void 
  initializeUvAndTriangles()
  {
    meshUv = new Vector2[] {
        new Vector2(0, 0),
        new Vector2(0, 0),
        new Vector2(0, 0),
        new Vector2(0, 0),
    };
    // Each triangle is listed in both windings so the quad is visible from above and below.
    meshTriangles = new int[] {0, 1, 2, 2, 1, 0, 2, 3, 0, 0, 3, 2}; // clockwise  and counter  clockwise for visible on both sides
  } // end of >initializeUvAndTriangles()

  /// <summary>
  /// Update the display if it is enabled
  /// </summary>
  public void 
  updateDisplay()
  {
    // The mesh is rebuilt only when needUpdateDisplay is set. Callers must set it again after
    // changing the corners.
    if (!needUpdateDisplay) {
      return;
    }
    // Kept hidden while the vertices are rewritten, then shown again.
    limitGo.SetActive (false);
    udpateMesh();
    needUpdateDisplay = false;
		limitGo.SetActive (true); 
  } // end of >updateDisplay()

  /// <summary>
  /// Hide the display
  /// </summary>
  public void
  HideDisplay()
  { 
    if (limitGo.activeInHierarchy) {
      limitGo.SetActive(false);
    } // end of ..if the display is active in the hierary
  } // end of >HideDisplay()

  /// <summary>
  /// Show the dislay
  /// </summary>
  public void 
  ShowDisplay()
  {
    if (!limitGo.activeInHierarchy) {
      limitGo.SetActive(true);
    } // end of ...if the display isn't active in hierarchy
  } // end of >ShowDisplay()

  /// <summary>
  /// Called once per frame
  /// </summary>
  void Update()
  {
		// Turning the limit off wins over track-up mode.
		if (showAvailableOffTrackLimit == false) {
			HideDisplay ();
			return;
		}
		if (ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode) {
			updateDisplay();
			ShowDisplay();
      
		} else {
			HideDisplay();
		}
  } // end of >Update()
}
