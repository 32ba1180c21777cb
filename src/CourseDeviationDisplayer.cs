/*
 * Draws a flat, colored area between the planned run line and the aircraft's short heading
 * segment. updateBasedOnRunSelected takes the run's approach and exit photo positions from the
 * flight plan and caches the run's XZ vector and squared length. updateBasedOnAirplanePosition
 * projects the plane and its heading point onto that line and marks the mesh as stale. Each frame,
 * Update shows the area only in track-up mode with an established plan and the outline not hidden,
 * applies and saves color changes, and rebuilds the mesh only after a new position arrived. The
 * color is kept in PlayerPrefs as a space-separated "r g b a" string.
 */
using System;
using EvdaVan.MobileSnapSHOT;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// displays a minimum area between the planned flight run line (from approach to exit photo)
/// and the airplane's position and heading.
/// </summary>
public class CourseDeviationDisplayer : MonoBehaviour
{

    /// <summary>
    /// Run endpoints, both flattened to the height from HeightManager; every other point is also
    /// set to this height, so the whole mesh lies in one horizontal plane.
    /// </summary>
    private Vector3 runStartPos;
    private Vector3 runEndPos;
    /// <summary>
    /// Zero when the run's start and end share X and Z, which turns the projections in
    /// updateIntersections into NaN or infinity instead of throwing.
    /// </summary>
    private float squaredRunDistance;
    private Vector3 runDistanceXZ;
    private Vector3 planePosition;
    private Vector3 coursePosition;
    private Vector3 intersectionStart;
    private Vector3 intersectionMid;
    private Vector3 intersectionEnd;
    private bool intersected;
    private float progress;
    private GameObject go;
    private Vector3[] meshVertices;
    private Vector2[] meshUv;
    private int[] meshTriangles;
    /// <summary>
    /// Set by each position update and cleared once Update has rebuilt the mesh, so the mesh is
    /// rebuilt at most once per received position.
    /// </summary>
    private bool planePositionUpdated;
    /// <summary>
    /// Last color applied to the mesh; Update compares it with the public displayColor to notice
    /// changes.
    /// </summary>
    private Color32 _displayColor;
    private string displayColorKey;
    public bool colorsSetByServer = true;
    public Color32 displayColor = Color.clear;
    private bool needInit;



    private void deleteColorSetting()
    {
        PlayerPrefs.DeleteKey(displayColorKey);
    }

    public void resetColorSaved()
    {
        // Same value as the default in getColorSetting, so a reset and a missing key give the same
        // color.
        displayColor = new Color32(255, 255, 128, 255);
        saveColorSetting();
    }

    public void saveColorSetting()
    {
        PlayerPrefs.SetString(displayColorKey, string.Empty + displayColor.r + " " + displayColor.g + " " + displayColor.b + " " + displayColor.a);
    }

    public void getColorSetting()
    {
        // The key may be absent on first run, so the default string is parsed instead.
        String Color32String = PlayerPrefs.GetString(displayColorKey, "255 255 128 255");
        displayColor = ColorParser.ParseColor32Strings(Color32String, ' ');
    }


    void initialization()
    {
        displayColorKey = "CourseDeviationColor";

        go = new GameObject();
        go.AddComponent<MeshFilter>();
        go.AddComponent<MeshRenderer>();

        needInit = true;

        // A displayColor still at its clear default means no color was assigned before Awake, so
        // the saved or default color is loaded.
        if (displayColor == Color.clear)
        {
            getColorSetting();
        }



        go.setColor(displayColor);

        _displayColor = displayColor;


        go.name = "Course Deviation";
        // Starts hidden; Update shows it only while its display conditions hold.
        go.SetActive(false);
        go.transform.parent = transform;
    }
    private void causeExcetion()
    {
        double c;
        int zero = 0;
        try
        {
            c = 10;
            c = 10 / zero;
        
        }
        catch (Exception error)
        {
            Debug.LogError("causeExcetion()");
            Debug.LogError(error);
            Debug.LogError(error.StackTrace);
            Debug.LogError(error.StackTrace);
            Debug.LogError("Inner exception: " + error.InnerException);
            Debug.LogError("Source exception: " + error.Source);
            Debug.LogError("TargetSite exception: " + error.TargetSite);
            Debug.LogError("HelpLink exception: " + error.HelpLink);
            Debug.LogError("Message exception: " + error.Message);
        }
    }




    void Awake()
    {
        initialization();
    }



    public void updateBasedOnRunSelected()
    {
        float height;
        // Only X and Z of these positions are kept as they are; Y is overwritten with the shared
        // height below.
        runStartPos = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.approachingPhotoIndex].position;

        runEndPos = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.exitingPhotoIndex].position;

        height = HeightManager.getHeight("course deviation");

        runStartPos.y = height;
        runEndPos.y = height;

        updateRunFields();
    }


    void updateRunFields()
    {
        // Only X and Z are set; runDistanceXZ.y is never written here.
        runDistanceXZ.x = runEndPos.x - runStartPos.x;
        runDistanceXZ.z = runEndPos.z - runStartPos.z;
        squaredRunDistance = Mathf.Pow(runDistanceXZ.x, 2) + Mathf.Pow(runDistanceXZ.z, 2);
    }


    public void updateBasedOnAirplanePosition()
    {
        coursePosition = ConfigurationFilesLoader.AirplaneController_Instance.getHeadingPoints(1);
        planePosition = ConfigurationFilesLoader.AirplaneController_Instance.receivedPosition;

        coursePosition.y = runStartPos.y;
        planePosition.y = runStartPos.y;

        updateIntersections();
        planePositionUpdated = true;
    }


    void updateIntersections()
    {
        // projection of the plane and course points onto the run line
        float progress = ((planePosition.x - runStartPos.x) * runDistanceXZ.x + (planePosition.z - runStartPos.z) * runDistanceXZ.z) / squaredRunDistance;
        // Example: run from (0,0) to (10,0) in XZ gives runDistanceXZ (10,0) and
        // squaredRunDistance 100; a plane at (4,3) gives progress 0.4, so intersectionStart is
        // (4,0), the plane's foot on the line.
        intersectionStart.x = runStartPos.x + progress * runDistanceXZ.x;
        intersectionStart.z = runStartPos.z + progress * runDistanceXZ.z;
        // The local progress is reused for the heading point, giving intersectionEnd as its foot
        // on the run line.
        progress = ((coursePosition.x - runStartPos.x) * runDistanceXZ.x + (coursePosition.z - runStartPos.z) * runDistanceXZ.z) / squaredRunDistance;
        intersectionEnd.x = runStartPos.x + progress * runDistanceXZ.x;
        intersectionEnd.z = runStartPos.z + progress * runDistanceXZ.z;
        // The returned flag picks the triangle or quad shape in updateMesh; intersectionMid is
        // only used when it is true.
        intersected = Utility.getSegmentIntersection(planePosition, coursePosition, intersectionStart, intersectionEnd,out intersectionMid);

        // Y is set after the intersection call so all vertices sit at the run height whatever the
        // helper wrote.
        intersectionStart.y = runStartPos.y;
        intersectionEnd.y = runStartPos.y;
        intersectionMid.y = runStartPos.y;
    }

    void updateMesh()
    {
        Mesh mesh = go.GetComponent<MeshFilter>().mesh;
        // Returns without change when the filter has no mesh.
        if (mesh == null)
        {
            return;
        }

        if (intersected)
        {
            meshVertices = new Vector3[5];
            meshUv = new Vector2[5] { new Vector2(0f, 0f), new Vector2(0f, 0f), new Vector2(0f, 0f), new Vector2(0f, 0f), new Vector2(0f, 0f) };
            meshVertices[0] = intersectionStart;
            meshVertices[1] = planePosition;
            meshVertices[2] = intersectionMid;
            meshVertices[3] = intersectionEnd;
            meshVertices[4] = coursePosition;
            // Draws the triangle from the crossing point to intersectionEnd and coursePosition,
            // listed in both windings so it shows from above and below.
            meshTriangles = new int[6] { 2, 3, 4, 4, 3, 2 };
        }
        else
        {
            // When the heading segment does not cross the run line, the area is a quad.
            meshVertices = new Vector3[4];
            meshVertices[0] = intersectionStart;
            meshVertices[1] = planePosition;
            meshVertices[2] = coursePosition;
            meshVertices[3] = intersectionEnd;
            meshUv = new Vector2[4] { new Vector2(0f, 0f), new Vector2(0f, 0f), new Vector2(0f, 0f), new Vector2(0f, 0f) };
            // Two triangles form the quad plane, foot, heading point and its foot; each is
            // repeated with reversed winding so it shows from either side.
            meshTriangles = new int[12] { 0, 1, 2, 2, 1, 0, 2, 3, 0, 0, 3, 2 };
        }

        // Clear comes first so the new vertex count does not clash with old triangle indices.
        mesh.Clear();
        mesh.vertices = meshVertices;
        mesh.triangles = meshTriangles;
        mesh.uv = meshUv;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
    }




    void ChangeColor()
    {
    }
    void HideDisplay()
    {
        if (go.activeInHierarchy)
        {
            go.SetActive(false);
        }
    }
    void ShowDisplay()
    {
        if (!go.activeInHierarchy)
        {
            go.SetActive(true);
        }
    }

    void Update()
    {
        // All three conditions must hold; otherwise the object is hidden but its mesh and color
        // are left as they are.
        if (ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode
            && !ConfigurationFilesLoader.FlyPlanLoader_Instance.metaRecord.trackup_course_dev_outline_hide
            && FlyPlanLoader.boolRecord.established)
        {

            if (!_displayColor.EqualsToThisColor(displayColor))
            {
                go.setColor(displayColor);
                _displayColor = displayColor;
                // Any change to the public color is persisted right away.
                saveColorSetting();

            }
            if (planePositionUpdated)
            {
                updateMesh();
                planePositionUpdated = false;
            }
            ShowDisplay();
        }
        else
        {
            HideDisplay();
        }

    }
}
