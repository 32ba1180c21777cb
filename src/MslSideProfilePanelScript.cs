/*
 * Draws a draggable on-screen panel that plots the selected run's per-photo photo_msl values as a
 * thick profile line. The panel also has a height axis, a distance axis, tick labels and a dot at
 * the airplane's current position and altitude. Each frame, Update hides the panel when the run
 * lacks data or the camera is in overview. Otherwise it handles touch or mouse dragging and
 * applies staged property values; only when needToUpdatePanelMesh is set does it recompute the
 * layout and rebuild five part meshes that are merged into panelGo's single mesh. Two hidden text
 * objects are measured to reserve label margins around the plotted area. The airplane dot is
 * repositioned every frame from the layout saved by the last rebuild.
 */
using UnityEngine;
using Vectrosity;
using EvdaVan.MobileSnapSHOT;
using System.Collections.Generic;
using System;

/// <summary>
/// Awake looks up "UI Root (2D) Main/Camera" and loads the Resources font "Fonts/arial", then uses
/// both at once, so both must exist in the running project.
/// </summary>
public class MslSideProfilePanelScript : MonoBehaviour
{
    /// <summary>
    /// Drag is entered when a press begins inside the panel. It is left when that press ends, or
    /// when the overview view forces Normal. Only Drag lets move events reposition the panel.
    /// </summary>
    private enum PanelStatus
    {
        Normal,
        Drag,
        
    }

    /// <summary>
    /// Result of relationBetweenTwoAngles. Right means the second direction is turned clockwise
    /// from the first by less than pi, and Left means counterclockwise by less than pi. Same and
    /// Opposite need exact float equality.
    /// </summary>
    private enum AngleRelation
    {
        Unknown,
        Same,
        Opposite,
        Left,
        Right

    }

    private MslSideProfilePanelScript.PanelStatus panelStatus;
    /// <summary>
    /// Index into Input.touches of the touch driving a drag, or -1 when none is tracked. It is
    /// reset when a drag ends, when the overview view is shown, or when it runs past the array.
    /// </summary>
    private int trackTouchIndex;
    /// <summary>
    /// Pixel offset from the data area's centre to the press point, kept so the panel keeps the
    /// same offset under the finger instead of jumping its centre there.
    /// </summary>
    private Vector3 cursorOffset;
    private bool showExistingMslProfilePanel;
    /// <summary>
    /// Set to -1 when photo data is invalid; otherwise recomputed every frame as the square root of
    /// the squared X/Z distance from the received airplane position to the exiting photo position.
    /// </summary>
    private float planeDistanceToLastPhoto;
    private float planeDistanceToFirstPhoto;
    /// <summary>
    /// Straight-line span of the run from first to last photo, recomputed on each rebuild; the
    /// per-frame dot placement divides planeDistanceToLastPhoto by it.
    /// </summary>
    private float distanceBetweenFirstAndLastPhoto;
    /// <summary>
    /// Snapshot of the selected run taken on each rebuild; the per-frame dot placement keeps using
    /// this snapshot until the next rebuild.
    /// </summary>
    private SelectedRun selrun;
    /// <summary>
    /// Empty slots reserved before and after the profile. With total_photos photos, the data width
    /// is split into total_photos + 40 + 10 equal slots.
    /// </summary>
    private int pbases_in_front;
    private int pbases_in_back;
    /// <summary>
    /// legendOrigin is the world point where the two axis bars meet. legendExt holds the far ends
    /// of those bars: x for the horizontal bar and y for the vertical bar.
    /// </summary>
    private Vector3 legendOrigin;
    private Vector3 legendExt;
    /// <summary>
    /// World position of the first photo's slot at the data area's bottom edge; the profile line,
    /// the distance ticks and the dot all measure from it.
    /// </summary>
    private Vector3 startPos;
    private float panelWidth;
    private float panelHeight;
    /// <summary>
    /// World width of one photo slot.
    /// </summary>
    private float per_pbase_distance;
    /// <summary>
    /// scalingY is world units per photo_msl unit. centerY is the lift above the data bottom at
    /// which photo_msl_min is drawn, set to 20% of the data height.
    /// </summary>
    private float scalingY;
    private float centerY;
    /// <summary>
    /// Each settable property writes a new* value and raises a has* flag. Update copies the value
    /// into the *_internal field before any rebuild, so geometry always uses values fixed for the
    /// whole pass.
    /// </summary>
    private Vector3 onScreenCoordinate_internal;
    private Vector3 newOnScreenCoordinate;
    private bool hasNewOnScreenCoordinate;
    private float screenWidthPercentage_internal;
    private float newScreenWidthPercentage;
    private bool hasNewScreenWidthPercentage;
    private float screenHeightPercentage_internal;
    private float newScreenHeightPercentage;
    private bool hasNewScreenHeightPercentage;
    /// <summary>
    /// One world-space point per photo; the array is recreated with length total_photos on every
    /// rebuild.
    /// </summary>
    private Vector3[] heightLinePoints;
    private List<Vector3> distanceLegendPoints;
    private List<Vector3> heightLegendPoints;
    private List<string> distanceLegendLabels;
    private List<string> heightLegendLabels;
    /// <summary>
    /// Widest distance label and tallest height label from the last tick pass, in world units.
    /// </summary>
    private Vector3 legendMaxDimension;
    /// <summary>
    /// Corners in the order bottom-left, top-left, top-right, bottom-right. The data arrays bound
    /// the plotted area. The border arrays add the label margins and serve for the outline, the
    /// background, hit testing and as the origin of panel-local coordinates.
    /// </summary>
    private Vector3[] panelDataBorderOnscreenPoints;
    private Vector3[] panelDataBorderWorldPoints;
    private Vector3[] panelBorderOnscreenPoints;
    private Vector3[] panelBorderWorldPoints;
    /// <summary>
    /// Set by every property setter except PanelColor, by the staged-value copies and by invalid
    /// photo data. Cleared only after a full rebuild.
    /// </summary>
    private bool needToUpdatePanelMesh;
    private Vector3 plane_pos;
    /// <summary>
    /// Added to the data plane's z for the text labels and the airplane dot.
    /// </summary>
    private float zOffsetFromBackground;
    /// <summary>
    /// Added to the z of each data corner after ScreenToWorldPoint.
    /// </summary>
    private float panelOffsetFromNguiPlane;
    /// <summary>
    /// Each *Pixel* field is a size in screen pixels. updateLineWidth converts it into the matching
    /// world-space field on every rebuild.
    /// </summary>
    private float borderPixelWidth;
    private float borderWidth;
    private float circlePixelSize;
    private float circleSize;
    private float circleBorderPixelSize;
    private float circleBorderSize;
    private float heightLinePixelWidth;
    private float heightLineWidth;
    private float textPixelHeight;
    private float textHeight;
    private Vector3 textScale;
    private float textPixelOffsetFromLegend;
    private float textOffsetFromLegend;
    private Camera panelCamera;
    private GameObject panelGo;
    private Color32 panelColor_internal;
    private Color32 newPanelColor;
    private bool hasNewPanelColor;
    private GameObject airplaneDotGo;
    private Color32 airplaneColor;
    /// <summary>
    /// Five slots merged into panelGo's mesh: background, border, profile line, axis bars and
    /// ticks, in that order.
    /// </summary>
    private CombineInstance[] panelCombine;
    private Mesh backgroundMesh;
    private Mesh borderMesh;
    private Mesh lineMesh;
    private Texture panelTexture;
    private Mesh legendMesh;
    private Mesh legendTickMesh;
    private Mesh airplaneMesh;
    private GameObject heightTextPrefab;
    private GameObject heightTextDimensionGo;
    private List<GameObject> heightTextGameObjects;
    private GameObject distanceTextPrefab;
    private GameObject distanceTextDimensionGo;
    private List<GameObject> distanceTextGameObjects;
    private Vector3[] borderMeshVertices1;
    private Vector3[] borderMeshVertices2;

    private GameObject cornerGo0;
    private GameObject cornerGo1;
    private GameObject cornerGo2;
    private GameObject cornerGo3;
    private Vector3[] planeVertices;
    private Vector2[] planeUvs;
    private int[] planeTriangles;
    private Vector3[] profileVertices;
    private Vector2[] profileUvs;
    private int[] profileTriangles;

    /// <summary>
    /// Normalised screen position of the data area's centre, as fractions of width and height. The
    /// getter returns the applied value, so a value set this frame is not seen until Update copies
    /// it.
    /// </summary>
    public Vector3 OnScreenCoordinate
    {
        get
        {
            return onScreenCoordinate_internal;
        }
        set
        {
            newOnScreenCoordinate = value;
            hasNewOnScreenCoordinate = true;
            needToUpdatePanelMesh = true;
        }
    }

    /// <summary>
    /// Fraction of Screen.width used as the data area's width; setting it goes through the same
    /// staging as OnScreenCoordinate.
    /// </summary>
    private float ScreenWidthPercentage
    {
        get
        {
            return screenWidthPercentage_internal;
        }
        set
        {
            newScreenWidthPercentage = value;
            hasNewScreenWidthPercentage = true;
            needToUpdatePanelMesh = true;
        }
    }

    public float ScreenHeightPercentage
    {
        get
        {
            return screenHeightPercentage_internal;
        }
        set
        {
            newScreenHeightPercentage = value;
            hasNewScreenHeightPercentage = true;
            needToUpdatePanelMesh = true;
        }
    }

    /// <summary>
    /// Write-only. The colour is applied in Update, and unlike the geometry setters it does not
    /// request a mesh rebuild.
    /// </summary>
    public Color32 PanelColor
    {
        set
        {
            newPanelColor = value;
            hasNewPanelColor = true;
        }
    }

    // Use this for initialization
    private void Awake()
    {
        // Awake runs before any Update, so every list, mesh and child object that Update relies on
        // is created here.
        this.legendMesh = new Mesh();
        this.legendTickMesh = new Mesh();
        this.distanceLegendPoints = new List<Vector3>();
        this.heightLegendPoints = new List<Vector3>();
        this.distanceLegendLabels = new List<string>();
        this.heightLegendLabels = new List<string>();
        this.distanceTextGameObjects = new List<GameObject>();
        this.heightTextGameObjects = new List<GameObject>();
        this.legendOrigin = Vector3.zero;
        this.legendExt = Vector3.zero;
        this.legendMaxDimension = Vector3.zero;
        this.showExistingMslProfilePanel = true;
        this.panelStatus = PanelStatus.Normal;
        this.cursorOffset = Vector3.zero;
        this.trackTouchIndex = -1;
        
        // Root at the world origin; the templates, panelGo and its children hang beneath it.
        transform.position = Vector3.zero;

        // -1 marks the distances as not yet computed.
        planeDistanceToLastPhoto = -1f;
        planeDistanceToFirstPhoto = -1f;
        pbases_in_front = 40;
        pbases_in_back = 10;

        // Default data-area centre: a quarter of the way across and 70% up the screen.
        onScreenCoordinate_internal.x = 0.25f;
        onScreenCoordinate_internal.y = 0.70f;
        onScreenCoordinate_internal.z = 0f;
        newOnScreenCoordinate = new Vector3();
        newScreenHeightPercentage = 0f;
        newScreenWidthPercentage = 0f;
        hasNewOnScreenCoordinate = false;
        hasNewScreenWidthPercentage = false;
        hasNewScreenHeightPercentage = false;
        // Overwritten by updateLineWidth on the first rebuild.
        borderWidth = 0.01f;
        zOffsetFromBackground = -0.01f;
        panelOffsetFromNguiPlane = 1.0f;

        plane_pos = new Vector3();
        screenWidthPercentage_internal = 0.4f;
        screenHeightPercentage_internal = 0.1167f;
        // Empty until the first rebuild fills one point per photo. updateHeightProfileMesh treats
        // fewer than two points as nothing to draw.
        heightLinePoints = new Vector3[0];
        panelDataBorderOnscreenPoints = new Vector3[4];
        panelDataBorderWorldPoints = new Vector3[4];
        panelBorderOnscreenPoints = new Vector3[4];
        panelBorderWorldPoints = new Vector3[4];
        borderPixelWidth = 4f;
        circlePixelSize = 8f;
        heightLinePixelWidth = 4f;
        circleBorderPixelSize = 2f;
        // Editor runs use smaller text: 7 instead of 10 pixels here, and a character size of 0.7
        // instead of 1 on the templates below.
        if (Application.isEditor)
        {
            this.textPixelHeight = 7.0f;
        } else
        {
            this.textPixelHeight = 10.0f;
        }
        textPixelOffsetFromLegend = 5f;
        needToUpdatePanelMesh = true;

        int whichLayer = LayerMask.NameToLayer("Mobile GUI");

        // One CombineInstance per part mesh; updatePanelMesh fills them on each rebuild.
        panelCombine = new CombineInstance[5];
        this.panelGo = new GameObject();
        this.panelGo.AddComponent<MeshFilter>();
        this.panelGo.AddComponent<MeshRenderer>();
        this.panelGo.name = "Side Profile Panel";
        this.panelGo.transform.position = Vector3.zero;
        this.panelGo.transform.parent = transform;
        this.panelColor_internal = new Color32(255, 255, 206, 255);
        // The background mesh samples this texture at UV (0,0), and every line, bar and tick mesh
        // samples it at (0.9, 0.9).
        this.panelGo.setColors(panelColor_internal, Color.black);
        this.panelTexture = this.panelGo.GetComponent<Renderer>().material.mainTexture;
        this.panelGo.layer = whichLayer;
        // Both meshes start as placeholders; their vertices are replaced on every rebuild.
        this.initializeBackgroundMesh();
        this.initializeBorderMesh();

        // Create GO
        this.airplaneDotGo = new GameObject();
        this.airplaneDotGo.AddComponent<MeshFilter>();
        this.airplaneDotGo.AddComponent<MeshRenderer>();
        this.airplaneColor = Color.blue;
        this.airplaneDotGo.setColor(airplaneColor);
        this.airplaneDotGo.SetActive(false);
        this.airplaneDotGo.name = "Side Profile - Airplane";
        this.airplaneDotGo.transform.parent = panelGo.transform;
        this.airplaneDotGo.layer = whichLayer;
        this.initializeAirplaneDotGoMesh();
        // Found by hierarchy path; the object and its Camera component must exist when Awake runs.
        this.panelCamera = GameObject.Find("UI Root (2D) Main/Camera").GetComponent<Camera>();

        Font arial = null;
        // Loaded from a Resources folder; arial.material below requires it to be non-null.
        arial = (Font)Resources.Load("Fonts/arial");
        
        // Template for height labels. It is anchored middle-right, so its position marks where the
        // text ends, just left of a tick.
        heightTextPrefab = new GameObject();
        heightTextPrefab.AddComponent<MeshRenderer>();
        heightTextPrefab.AddComponent<TextMesh>();
        TextMesh tm = heightTextPrefab.GetComponent<TextMesh>();
        tm.font = arial;
        Material mt = arial.material;
        tm.GetComponent<Renderer>().material = mt;
        tm.alignment = TextAlignment.Left;
        tm.color = Color.black;
        tm.anchor = TextAnchor.MiddleRight;
        tm.fontStyle = FontStyle.Normal;
        // Large font size combined with characterSize, then scaled down per label by textScale,
        // which updateLineWidth sets to a tenth of the label height in world units.
        tm.fontSize = 256;
        tm.lineSpacing = 0.85f;
        if (!Application.isEditor)
        {
            tm.characterSize = 1f;
        } else
        {
            tm.characterSize = 0.7f;
        }
        tm.text = "99K FT ";
        tm.richText = true;
        heightTextPrefab.name = "Height Legend Text Prefab";
        heightTextPrefab.layer = whichLayer;
        heightTextPrefab.transform.parent = this.transform;
        heightTextPrefab.transform.localPosition = Vector3.zero;
        // The template stays inactive; only its clones are shown.
        heightTextPrefab.SetActive(false);

        // Create second GO to use for dimensioning only
        heightTextDimensionGo = this.instantiateTextPrefab("Height Dimensioning Text", "h");
        this.setTextOfTextGameObject(" 999K FT ", heightTextDimensionGo);
        heightTextDimensionGo.SetActive(false);

        // Create GO
        distanceTextPrefab = new GameObject();
        distanceTextPrefab.AddComponent<MeshRenderer>();
        distanceTextPrefab.AddComponent<TextMesh>();
        tm = distanceTextPrefab.GetComponent<TextMesh>();
        tm.font = arial;
        mt = arial.material;
        tm.GetComponent<Renderer>().material = mt;
        tm.alignment = TextAlignment.Center;
        tm.color = Color.black;
        tm.anchor = TextAnchor.UpperCenter;
        tm.fontStyle = FontStyle.Normal;
        tm.fontSize = 256;
        tm.lineSpacing = 0.85f;

        if (!Application.isEditor)
        {
            tm.characterSize = 1f;
        } else
        {
            tm.characterSize = 0.7f;
        }
        


        tm.text = "900\nNM";
        tm.richText = true;
        distanceTextPrefab.name = "Distance Legend Text Prefab";
        distanceTextPrefab.layer = whichLayer;
        distanceTextPrefab.transform.parent = this.transform;
        distanceTextPrefab.transform.localPosition = Vector3.zero;
        distanceTextPrefab.SetActive(false);

        // Create second GO to use for dimensioning only
        distanceTextDimensionGo = this.instantiateTextPrefab("Distance Dimensioning Text", "d");
        distanceTextDimensionGo.SetActive(false);
        this.setTextOfTextGameObject("100\nNM\nNM", distanceTextDimensionGo);

    }

    // Use this for initialization
    private void Start()
    {
        
    }
    /// <summary>
    /// Clones the height ("h") or distance ("d") template, matched case-insensitively, and parents
    /// the clone to panelGo. The clone then moves with the panel and takes local positions relative
    /// to panelBorderWorldPoints[0]. Any other key returns null. panelGo must already exist, which
    /// Awake ensures by creating it first.
    /// </summary>
    private GameObject instantiateTextPrefab(string name, string which)
    {
        GameObject newGo;
        switch (which.ToLower())
        {
            case "h":
                newGo = GameObject.Instantiate(heightTextPrefab) as GameObject;
                newGo.transform.parent = panelGo.transform;
                newGo.name = name;
                break;
            case "d":
                newGo = GameObject.Instantiate(distanceTextPrefab) as GameObject;
                newGo.transform.parent = panelGo.transform;
                newGo.name = name;
                break;
            default:
                newGo = null;
                break;
        }
        return newGo;
    }
    /// <summary>
    /// Requires a TextMesh component, which both templates and their clones carry.
    /// </summary>
    private void setTextOfTextGameObject(string text, GameObject textGo)
    {
        TextMesh tm = textGo.GetComponent<TextMesh>();
        tm.text = text;
    }
    private void debugTextGameObject(string callingProcedure, GameObject textGo)
    {
    }


    #region Helper routines

    /// <summary>
    /// Deactivates a VectorLine only if it is present and active; null is ignored.
    /// </summary>
    private void hideVectorLine(VectorLine vl)
    {
        if (vl == null)
        {
            return;
        }
        if (vl.active)
        {
            vl.active = false;
        }
    }

    /// <summary>
    /// Tests activeInHierarchy, so an object already hidden through an inactive parent is left
    /// untouched.
    /// </summary>
    private void hideGo(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        if (go.activeInHierarchy)
        {
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Because the test is activeInHierarchy, a child of an inactive parent still gets
    /// SetActive(true). Nothing shows until the parent is activated, which is why Update shows
    /// panelGo after the dot.
    /// </summary>
    private void showGo(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        if (!go.activeInHierarchy)
        {
            go.SetActive(true);
        }
    }


    //Check line widths against camera orthographic height
    private void updateLineWidth()
    {
        // Converts each pixel size to world units for the orthographic panelCamera. orhHeigth_px
        // is the view's world width, so world units per pixel is that width over Screen.width.
        // Example: orthographicSize 1 and aspect 16/9 give 3.556 world units across; at
        // Screen.width 1600, a 4-pixel border becomes 4 / 1600 * 3.556 = 0.0089.
        float orthHeight = panelCamera.orthographicSize * 2f;
        float orhHeigth_px = panelCamera.orthographicSize * 2f * panelCamera.aspect;
        borderWidth = borderPixelWidth / Screen.width * orhHeigth_px;
        heightLineWidth = heightLinePixelWidth / Screen.width * orhHeigth_px;
        circleSize = circlePixelSize / Screen.width * orhHeigth_px;
        circleBorderSize = circleBorderPixelSize / Screen.width * orhHeigth_px;
        // Text height is further divided by 10 and used as both the x and y scale of every label.
        // With the numbers above, 10 pixels gives 0.0222 and a scale of 0.00222.
        textHeight = textPixelHeight / Screen.width * orhHeigth_px;
        textHeight = textHeight / 10.0f;
        textScale = new Vector3(textHeight, textHeight, 0f);
        textOffsetFromLegend = textPixelOffsetFromLegend / Screen.width * orhHeigth_px;
        // The dimension objects take the new scale here, so the bounds Update reads right after
        // this call match the labels about to be drawn.
        this.heightTextDimensionGo.transform.localScale = this.textScale;
        this.distanceTextDimensionGo.transform.localScale = this.textScale;
    }

    //*********************************
    //* initializeBackgroundMesh
    //*********************************
    private void initializeBackgroundMesh()
    {
        // Unit quad whose corners follow the same order as the border point arrays: bottom-left,
        // top-left, top-right, bottom-right.
        Mesh mesh = new Mesh();
        Vector3[] vertices = new Vector3[4];
        Vector2[] uv = new Vector2[4];
        int[] triangles = new int[12];

        vertices[0] = new Vector3(0f, 0f, 0f);
        vertices[1] = new Vector3(0f, 1f, 0f);
        vertices[2] = new Vector3(1f, 1f, 0f);
        vertices[3] = new Vector3(1f, 0f, 0f);

        // All UVs are (0,0), so the whole background takes the texture's colour at that spot.
        uv[0] = new Vector2(0f, 0f);
        uv[1] = new Vector2(0f, 0f);
        uv[2] = new Vector2(0f, 0f);
        uv[3] = new Vector2(0f, 0f);

        // Each triangle is listed in both windings, so the quad shows whichever way it faces the
        // camera. The other meshes in this class use the same pattern.
        triangles[0] = 3;
        triangles[1] = 1;
        triangles[2] = 0;
        triangles[3] = 0;
        triangles[4] = 1;
        triangles[5] = 3;
        triangles[6] = 3;
        triangles[7] = 2;
        triangles[8] = 1;
        triangles[9] = 1;
        triangles[10] = 2;
        triangles[11] = 3;

        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.uv = uv;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();

        backgroundMesh = mesh;
        
    }
    /// <summary>
    /// Moves the quad onto the outer border corners, expressed relative to corner 0, so vertex 0
    /// always sits at the local origin where panelGo is placed.
    /// </summary>
    private void updateBackgroundMesh()
    {
        Mesh mesh = backgroundMesh;
        Vector3[] vertices = mesh.vertices;
        vertices[0] = panelBorderWorldPoints[0] - panelBorderWorldPoints[0];
        vertices[1] = panelBorderWorldPoints[1] - panelBorderWorldPoints[0];
        vertices[2] = panelBorderWorldPoints[2] - panelBorderWorldPoints[0];
        vertices[3] = panelBorderWorldPoints[3] - panelBorderWorldPoints[0];
        
        mesh.vertices = vertices;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        backgroundMesh = mesh;
        
    }

    //*********************************
    //* initializeBorderMesh
    //*********************************
    private void initializeBorderMesh()
    {
        // Sixteen vertices form four bars of four vertices each: left edge 0-3, top 4-7, right
        // 8-11 and bottom 12-15. updateBorderMesh sets their positions.
        Mesh mesh = new Mesh();
        Vector3[] vertices = new Vector3[16];
        Vector2[] uv = new Vector2[16];
        int[] triangles;

        for (int i = 0; i < 16; i++)
        {
            vertices[i] = Vector3.zero;
            uv[i] = new Vector2(0.9f, 0.9f);
        }

        // Two triangles per bar, each in both windings. The bottom bar's second pair uses vertex
        // 10, which updateBorderMesh places at the same spot as vertex 14.
        triangles = new int[] { 
            3, 1, 0,   0, 1, 3,
            3, 2, 1,   1, 2, 3,

            6,4,7,     7,4,6,
            6,5,4,     4,5,6,
            10,8,11,   11,8,10,
            10,9,8,    8,9,10,

            14,12,15,  15,12,14,
            10,13,12,  12,13,10
        };
        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.uv = uv;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();

        borderMesh = mesh;
    }
    /// <summary>
    /// Each bar is borderWidth thick and centred on the outer border line. Each bar extends half a
    /// width past its corners, so the corner squares are covered.
    /// </summary>
    private void updateBorderMesh()
    {
        Mesh mesh = borderMesh;
        Vector3[] vertices = mesh.vertices;
        // Example: borderWidth 0.0089 gives bars reaching 0.00445 to either side of each edge.
        float halfBorderWidth = borderWidth/2.0f;

        vertices[0] = panelBorderWorldPoints[0] + new Vector3(-halfBorderWidth, -halfBorderWidth, 0);
        // Coinciding bar corners are copied from one another, so they stay exactly together.
        vertices[15] = vertices[0];
        vertices[3] = panelBorderWorldPoints[0] + new Vector3(halfBorderWidth, -halfBorderWidth, 0);
        vertices[12] = panelBorderWorldPoints[0] + new Vector3(-halfBorderWidth, halfBorderWidth, 0);

        vertices[7] = panelBorderWorldPoints[1] + new Vector3(-halfBorderWidth, -halfBorderWidth, 0);
        vertices[1] = panelBorderWorldPoints[1] + new Vector3(-halfBorderWidth, halfBorderWidth, 0);
        vertices[4] = vertices[1];
        vertices[2] = panelBorderWorldPoints[1] + new Vector3(halfBorderWidth, halfBorderWidth, 0);

        vertices[6] = panelBorderWorldPoints[2] + new Vector3(halfBorderWidth, -halfBorderWidth, 0);
        vertices[8] = panelBorderWorldPoints[2] + new Vector3(-halfBorderWidth, halfBorderWidth, 0);
        vertices[5] = panelBorderWorldPoints[2] + new Vector3(halfBorderWidth, halfBorderWidth, 0);
        vertices[9] = vertices[5];

        vertices[11] = panelBorderWorldPoints[3] + new Vector3(-halfBorderWidth, -halfBorderWidth, 0);
        vertices[13] = panelBorderWorldPoints[3] + new Vector3(halfBorderWidth, halfBorderWidth, 0);
        vertices[10] = panelBorderWorldPoints[3] + new Vector3(halfBorderWidth, -halfBorderWidth, 0);
        vertices[14] = vertices[10];

        // All vertices are shifted so that vertex 0, the outer bottom-left of the left bar, lands
        // at the local origin.
        Vector3 originPos = vertices[0];
        for (int i = 0; i < 16; i++)
        {
            vertices[i] = vertices[i] - originPos;
        }
        mesh.vertices = vertices;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        borderMesh = mesh;
    }

    //*********************************
    //* updatePanelMesh
    //*********************************
    private void updatePanelMesh()
    {
        // Must run after the five part meshes are rebuilt. It merges them into panelGo's own mesh,
        // then moves panelGo to the outer bottom-left corner so the relative vertex coordinates
        // land in place.
        panelCombine[0].mesh = backgroundMesh;
        panelCombine[1].mesh = borderMesh;
        panelCombine[2].mesh = lineMesh;
        panelCombine[3].mesh = legendMesh;
        panelCombine[4].mesh = legendTickMesh;

        // CombineMeshes is called with useMatrices false, so these transforms are not applied and
        // the part vertices are used as they are.
        panelCombine[0].transform = Matrix4x4.zero;
        panelCombine[1].transform = Matrix4x4.zero;
        panelCombine[2].transform = Matrix4x4.zero;
        panelCombine[3].transform = Matrix4x4.zero;
        panelCombine[4].transform = Matrix4x4.zero;

        // mergeSubMeshes true yields a single submesh, drawn with panelGo's one material.
        panelGo.GetComponent<MeshFilter>().mesh.CombineMeshes(panelCombine, true, false);

        panelGo.transform.position = panelBorderWorldPoints[0];

    }

    /// <summary>
    /// Builds a unit-radius disc in the XY plane on the given mesh. Vertex 0 is the centre, and
    /// vertices 1 to sides lie on the rim at angles i*2pi/sides, the last one back at angle 0. For
    /// 12 sides that gives 13 vertices and 72 triangle indices. Below three sides the mesh is left
    /// unchanged.
    /// </summary>
    private void createCircleMesh(int sides, Mesh mesh)
    {
        Vector3[] vertices;
        Vector2[] uv;
        int[] triangles;

        // Check that we have enough sides
        if (sides < 3)
        {
            vertices = new Vector3[0];
            uv = new Vector2[0];
            triangles = new int[0];
            return;
        }

        // Variables
        float step = 0f;
        int i = 0;
        int t = 0;

        // Create arrays
        vertices = new Vector3[sides + 1];
        uv = new Vector2[sides + 1];
        triangles = new int[(sides * 2) * 3];

        // Populate the UV map with zeros
        for (i = 0; i < uv.Length; i += 1)
        {
            uv[i] = new Vector2(0, 0);
        }

        // The first vertice is the pivot point position
        vertices[0] = Vector3.zero;
        // Setup a step
        step = (Mathf.PI * 2) / sides;

        // Loop to setup our vertices
        for (i = 1; i < vertices.Length; i += 1)
        {
            // Current current step
            float cstep = i * step;
            // Setup our new 3D vertice
            vertices[i].y = Mathf.Sin(cstep);
            vertices[i].x = Mathf.Cos(cstep);
            vertices[i].z = 0f;

            // Which triangle of the circle we're creating
            t = (i - 1) * 6;
            // The first point of the triangle is always the center of the circle
            triangles[t + 0] = 0;
            // The second point is the current vertice
            triangles[t + 1] = i;
            // The third point is either the next vertice OR the first vertice to go back to the beginning of the circle
            triangles[t + 2] = (i != vertices.Length - 1) ? i + 1 : 1;
            // The fourth point of the triangle is either the next vertice OR the first vertice (cause they are both the same place)
            triangles[t + 3] = (i != vertices.Length - 1) ? i + 1 : 1;
            // The fifth point of the triangle is the current vertice
            triangles[t + 4] = i;
            // The sixth and final point of the triangle is always the center of the circle
            triangles[t + 5] = 0;

            // This creates two triangles, one on each side of the circle face
            // This allows us to see the circle when culling is set
            }
            
        // Set everything after we're done
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
    }

    //*********************************
    //* initializeAirplaneMesh
    //*********************************
    private void initializeAirplaneDotGoMesh()
    {
        // MeshFilter.mesh is the mesh the dot renders, so the circle is written straight into it.
        Mesh mesh = airplaneDotGo.GetComponent<MeshFilter>().mesh;

        this.createCircleMesh(12, mesh);

        planeVertices = mesh.vertices;
        planeUvs = mesh.uv;
        planeTriangles = mesh.triangles;

        airplaneMesh = mesh;
    }

    /// <summary>
    /// Places the dot in world space at plane_pos and scales the unit disc by circleSize, giving a
    /// radius of circleSize world units (8 pixels by default).
    /// </summary>
    private void updateAirplaneDotGo()
    {
        this.airplaneDotGo.transform.position = this.plane_pos;
        this.airplaneDotGo.transform.localScale = new Vector3(this.circleSize, this.circleSize, this.circleSize);
    }

    /// <summary>
    /// Wraps by whole turns into the closed range 0 to 2pi, where 2pi itself is kept rather than
    /// mapped to 0. Example: -pi/2 becomes 3pi/2, and 7 becomes about 0.717.
    /// </summary>
    private float getAngleBetweenZeroAndTwoPi(float angle)
    {
        float angleFull = (Mathf.PI * 2.0f);
        while (angle < 0f)
        {
            angle += angleFull;
        }
        while (angle > angleFull)
        {
            angle -= angleFull;
        }
        return angle;
    }
    /// <summary>
    /// Classifies the turn from direction angle1 to direction angle2. The result is Right when
    /// angle2 lies strictly within pi clockwise of angle1, and Left when it lies strictly within pi
    /// counterclockwise. Example: angle1 0.5 with angle2 0.2 gives Right, and with angle2 0.8 gives
    /// Left.
    /// </summary>
    private void relationBetweenTwoAngles(float angle1, float angle2, out AngleRelation relation)
    {
        // First angle to which angles will be compared

        float angle1Opposite = angle1 + Mathf.PI;
        angle1Opposite = this.getAngleBetweenZeroAndTwoPi(angle1Opposite);

        angle1 = getAngleBetweenZeroAndTwoPi(angle1);
        angle2 = getAngleBetweenZeroAndTwoPi(angle2);

        relation = AngleRelation.Unknown;

        // Exact float equality, so only identical directions count as Same or Opposite; near-equal
        // ones fall to Left or Right.
        if (angle2 == angle1)
        {
            relation = AngleRelation.Same;
        } else if (angle2 == angle1Opposite)
        {
            relation = AngleRelation.Opposite;
        } else if (angle1 == 0f)
        {
            if (angle2 > angle1Opposite)
            {
                relation = AngleRelation.Right;
            } else if (angle2 < angle1Opposite)
            {
                relation = AngleRelation.Left;
            } else
            {
                relation = AngleRelation.Unknown;
            }
        } else if (angle1 == Mathf.PI)
        {
            if (angle2 < angle1)
            {
                relation = AngleRelation.Right;
            } else if (angle2 > angle1)
            {
                relation = AngleRelation.Left;
            } else
            {
                relation = AngleRelation.Unknown;
            }
        } else if (angle1 < Mathf.PI)
        {
            if (angle2 < angle1 || angle2 > angle1Opposite)
            {
                relation = AngleRelation.Right;
            } else if (angle2 > angle1 && angle2 < angle1Opposite)
            {
                relation = AngleRelation.Left;
            } else
            {
                relation = AngleRelation.Unknown;
            }
        } else if (angle1 > Mathf.PI)
        {
            if (angle2 > angle1Opposite && angle2 < angle1)
            {
                relation = AngleRelation.Right;
            } else if (angle2 > angle1 || angle2 < angle1Opposite)
            {
                relation = AngleRelation.Left;
            } else
            {
                relation = AngleRelation.Unknown;
            }
        } else
        {
            relation = AngleRelation.Unknown;
        }
    }
    #endregion




    /// <summary>
    /// Turns heightLinePoints into a thick polyline heightLineWidth wide. Each segment is a quad of
    /// four vertices and each inner joint a triangle of three, interleaved so segment i uses
    /// vertices 7i to 7i+3 and the joint after it 7i+4 to 7i+6. The joint vertices are filled while
    /// segment i+1 is processed. For 3 points that is 2*4 + 1*3 = 11 vertices and 2*12 + 1*6 = 30
    /// indices. The new mesh replaces lineMesh, and the previous one is destroyed.
    /// </summary>
    private void updateHeightProfileMesh()
    {
        Mesh mesh = new Mesh();
        Vector3[] vertices;
        Vector2[] uv;
        int[] triangles;
        int i = 0;
        int vertIndex = 0;
        int trigIndex = 0;
        float currentAngle = 0f;
        float previousAngle = 0f;
        float oppositeAngle;
        float perpAngle = Mathf.PI / 2.0f;
        AngleRelation angleRel;
        float halfHeightLineWidth = heightLineWidth / 2.0f;
        float zOffset = 0.001f;   //small offset to keep line over all other meshes
        // Fewer than two points give no segment: the profile arrays are emptied, the temporary
        // mesh is destroyed and lineMesh is not replaced.
        if (heightLinePoints.Length < 2)
        {
            mesh.vertices = new Vector3[0];
            mesh.uv = new Vector2[0];
            mesh.triangles = new int[0];
            mesh.RecalculateNormals();
            mesh.RecalculateBounds();
            this.profileVertices = mesh.vertices;
            this.profileUvs = mesh.uv;
            this.profileTriangles = mesh.triangles;
            Destroy(mesh);
            return;
        }

        vertices = new Vector3[(heightLinePoints.Length - 1) * 4 + (heightLinePoints.Length - 2) * 3];
        uv = new Vector2[(heightLinePoints.Length - 1) * 4 + (heightLinePoints.Length - 2) * 3];
        triangles = new int[(heightLinePoints.Length - 1) * 2 * 2 * 3 + (heightLinePoints.Length - 2) * 2 * 3];

        for (i = 0; i < uv.Length; i += 1)
        {
            uv[i] = new Vector2(0.90f, 0.90f);
        }

        for (i = 0; i < heightLinePoints.Length - 1; i += 1)
        {
            vertIndex = i * 7;  //7th vertices is to round the corners
            if (i > 0)
            {
                previousAngle = currentAngle;
            }
            // Segment direction in radians, moved from Atan2's (-pi, pi] into 0 to 2pi so
            // relationBetweenTwoAngles can compare consecutive segments.
            currentAngle = Mathf.Atan2((heightLinePoints[i + 1].y - heightLinePoints[i].y), (heightLinePoints[i + 1].x - heightLinePoints[i].x));
            if (currentAngle < 0f)
            {
                currentAngle = currentAngle + 2f * Mathf.PI;
            }

            oppositeAngle = currentAngle + Mathf.PI;

            // Vertices 0 and 1 are offset a quarter turn clockwise from the direction, and 2 and 3
            // a quarter turn counterclockwise, each by half the line width. For a flat segment, 0
            // and 1 lie below the points and 2 and 3 above.
            vertices[vertIndex].x = heightLinePoints[i].x + Mathf.Cos(currentAngle - perpAngle) * halfHeightLineWidth;
            vertices[vertIndex].y = heightLinePoints[i].y + Mathf.Sin(currentAngle - perpAngle) * halfHeightLineWidth;
            vertices[vertIndex].z = heightLinePoints[i].z;

            vertices[vertIndex + 1].x = heightLinePoints[i + 1].x + Mathf.Cos(currentAngle - perpAngle) * halfHeightLineWidth;
            vertices[vertIndex + 1].y = heightLinePoints[i + 1].y + Mathf.Sin(currentAngle - perpAngle) * halfHeightLineWidth;
            vertices[vertIndex + 1].z = heightLinePoints[i].z;

            vertices[vertIndex + 2].x = heightLinePoints[i + 1].x + Mathf.Cos(currentAngle + perpAngle) * halfHeightLineWidth;
            vertices[vertIndex + 2].y = heightLinePoints[i + 1].y + Mathf.Sin(currentAngle + perpAngle) * halfHeightLineWidth;
            vertices[vertIndex + 2].z = heightLinePoints[i + 1].z;

            vertices[vertIndex + 3].x = heightLinePoints[i].x + Mathf.Cos(currentAngle + perpAngle) * halfHeightLineWidth;
            vertices[vertIndex + 3].y = heightLinePoints[i].y + Mathf.Sin(currentAngle + perpAngle) * halfHeightLineWidth;
            vertices[vertIndex + 3].z = heightLinePoints[i].z;

            // A turn opens a wedge-shaped gap on the outer side between this quad and the previous
            // one. The joint triangle fans from the shared point across that gap.
            if (i > 0)
            {
                this.relationBetweenTwoAngles(previousAngle, currentAngle, out angleRel);
                // Right turn: the gap is on the counterclockwise side, between the previous
                // segment's end vertex 2 (vertIndex - 5) and this segment's start vertex 3.
                if (angleRel == AngleRelation.Right)
                {
                    vertices[vertIndex - 3] = heightLinePoints[i];
                    vertices[vertIndex - 2] = vertices[vertIndex + 3];
                    vertices[vertIndex - 1] = vertices[vertIndex - 3 - 2];
                } else if (angleRel == AngleRelation.Left)
                {
                    vertices[vertIndex - 3] = heightLinePoints[i];
                    vertices[vertIndex - 2] = vertices[vertIndex - 3 - 3];
                    vertices[vertIndex - 1] = vertices[vertIndex];
                } else if (angleRel == AngleRelation.Same || angleRel == AngleRelation.Opposite)
                {
                    vertices[vertIndex - 3] = heightLinePoints[i];
                    vertices[vertIndex - 2] = heightLinePoints[i];
                    vertices[vertIndex - 1] = heightLinePoints[i];

                } else
                {
                    vertices[vertIndex - 3] = heightLinePoints[i];
                    vertices[vertIndex - 2] = heightLinePoints[i];
                    vertices[vertIndex - 1] = heightLinePoints[i];
                }
            }

            // Each iteration owns 18 indices: 12 for its quad (two triangles in both windings),
            // plus, for i > 0, the 6 just before trigIndex for the previous joint.
            trigIndex = i * 6 * 2 + i * 6;
            triangles[trigIndex] = vertIndex;
            triangles[trigIndex + 1] = vertIndex + 1;
            triangles[trigIndex + 2] = vertIndex + 2;
            triangles[trigIndex + 3] = vertIndex;
            triangles[trigIndex + 4] = vertIndex + 2;
            triangles[trigIndex + 5] = vertIndex + 3;
            triangles[trigIndex + 6] = vertIndex + 2;
            triangles[trigIndex + 7] = vertIndex + 1;
            triangles[trigIndex + 8] = vertIndex;
            triangles[trigIndex + 9] = vertIndex + 3;
            triangles[trigIndex + 10] = vertIndex + 2;
            triangles[trigIndex + 11] = vertIndex;
            if (i > 0)
            {
                triangles[trigIndex - 6] = vertIndex - 3;
                triangles[trigIndex - 5] = vertIndex - 2;
                triangles[trigIndex - 4] = vertIndex - 1;

                triangles[trigIndex - 3] = vertIndex - 1;
                triangles[trigIndex - 2] = vertIndex - 2;
                triangles[trigIndex - 1] = vertIndex - 3;

            }
        }

        // Vertices are made relative to the outer bottom-left corner, where updatePanelMesh places
        // panelGo.
        Vector3 origin = panelBorderWorldPoints[0];
        for (i = 0; i < vertices.Length; i += 1)
        {
            vertices[i] = vertices[i] - origin;
        }
        this.profileVertices = vertices;
        this.profileUvs = uv;
        this.profileTriangles = triangles;

        mesh.Clear();
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();

        if (lineMesh != null)
        {
            Destroy(lineMesh);
        }
        lineMesh = mesh;
    }

    /// <summary>
    /// Rebuilds the two axis bars into legendMesh in place, each heightLineWidth thick. Vertices
    /// 0-3 form a horizontal bar along legendOrigin.y, from just left of the origin to legendExt.x.
    /// Vertices 4-7 form a vertical bar along legendOrigin.x, from just below the origin up to
    /// legendExt.y.
    /// </summary>
    private void updateLegendMesh()
    {
        Mesh mesh = legendMesh;
        Vector3[] vertices;
        Vector2[] uv;
        int[] triangles;
        int i = 0;

        float halfHeightLineWidth = heightLineWidth / 2.0f;
        vertices = new Vector3[8];
        uv = new Vector2[8];
        triangles = new int[24];

        vertices[0].x = legendOrigin.x - halfHeightLineWidth;
        vertices[0].y = legendOrigin.y - halfHeightLineWidth;
        vertices[1].x = legendOrigin.x - halfHeightLineWidth;
        vertices[1].y = legendOrigin.y + halfHeightLineWidth;
        vertices[2].x = legendExt.x;
        vertices[2].y = legendOrigin.y + halfHeightLineWidth;
        vertices[3].x = legendExt.x;
        vertices[3].y = legendOrigin.y - halfHeightLineWidth;


        vertices[4].x = legendOrigin.x - halfHeightLineWidth;
        vertices[4].y = legendOrigin.y - halfHeightLineWidth;
        vertices[5].x = legendOrigin.x + halfHeightLineWidth;
        vertices[5].y = legendOrigin.y - halfHeightLineWidth;
        vertices[6].x = legendOrigin.x + halfHeightLineWidth;
        vertices[6].y = legendExt.y;
        vertices[7].x = legendOrigin.x - halfHeightLineWidth;
        vertices[7].y = legendExt.y;

        // z is set to the data plane's depth, and positions are made relative to the outer
        // bottom-left corner like the other parts.
        Vector3 origin = panelBorderWorldPoints[0];
        for (i = 0; i < vertices.Length; i += 1)
        {
            uv[i] = new Vector2(0.90f, 0.90f);
            vertices[i].z = this.legendOrigin.z;
            vertices[i] = vertices[i] - origin;
        }
        triangles[0] = 0;
        triangles[1] = 1;
        triangles[2] = 2;
        triangles[3] = 2;
        triangles[4] = 1;
        triangles[5] = 0;
        triangles[6] = 2;
        triangles[7] = 3;
        triangles[8] = 0;
        triangles[9] = 0;
        triangles[10] = 3;
        triangles[11] = 2;
        triangles[12] = 4;
        triangles[13] = 5;
        triangles[14] = 6;
        triangles[15] = 6;
        triangles[16] = 5;
        triangles[17] = 4;
        triangles[18] = 6;
        triangles[19] = 7;
        triangles[20] = 4;
        triangles[21] = 4;
        triangles[22] = 7;
        triangles[23] = 6;

        mesh.Clear();
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
    }
    /// <summary>
    /// Builds one small rectangle per tick, with four vertices and 12 indices each: distance ticks
    /// first, then height ticks. One label is placed per tick. Label objects are pooled: all are
    /// deactivated first, existing ones are reused by index, and new clones are made only when
    /// there are more ticks than before. None are destroyed. Update must fill each point list first
    /// and keep each label list at least as long as its point list.
    /// </summary>
    private void updateLegendTickMeshAndLegendLabels()
    {
        Mesh mesh = legendTickMesh;
        Vector3[] vertices;
        Vector2[] uv;
        int[] triangles;
        int i;
        int vertIndex;
        int triangleIndex;
        Vector3 tickPoint;
        Vector3 tickCornerStartTop = Vector3.zero;
        Vector3 tickCornerStartBottom = Vector3.zero;
        Vector3 tickCornerEndTop = Vector3.zero;
        Vector3 tickCornerEndBottom = Vector3.zero;
        float halfHeightLineWidth = heightLineWidth / 2.0f;
        // Each tick is 2 * circleSize long across its axis and heightLineWidth thick.
        float halfTickHeight = circleSize;
        GameObject textGo = null;
        Vector3 textPos = Vector3.zero;
        Vector3 textSize = Vector3.zero;
        vertices = new Vector3[(distanceLegendPoints.Count + heightLegendPoints.Count) * 4];
        uv = new Vector2[vertices.Length];
        triangles = new int[vertices.Length * 3];

        for (i = 0; i < distanceTextGameObjects.Count; i++)
        {
            distanceTextGameObjects[i].SetActive(false);
        }
        for (i = 0; i < heightTextGameObjects.Count; i++)
        {
            heightTextGameObjects[i].SetActive(false);
        }

        legendMaxDimension = Vector3.zero;

        triangleIndex = 0;
        vertIndex = 0;
        for (i = 0; i < distanceLegendPoints.Count; i++)
        {
            tickPoint = distanceLegendPoints[i];
            tickCornerStartTop.x = tickPoint.x - halfHeightLineWidth;
            tickCornerEndTop.x = tickPoint.x + halfHeightLineWidth;
            tickCornerEndBottom.x = tickCornerEndTop.x;
            tickCornerStartBottom.x = tickCornerStartTop.x;

            // Distance ticks are vertical: the "Top" corners actually lie circleSize below the
            // point, and the "Bottom" ones circleSize above it.
            tickCornerStartTop.y = tickPoint.y - halfTickHeight;
            tickCornerEndTop.y = tickCornerStartTop.y;
            tickCornerEndBottom.y = tickPoint.y + halfTickHeight;
            tickCornerStartBottom.y = tickCornerEndBottom.y;

            vertices[vertIndex] = tickCornerStartTop;
            vertices[vertIndex + 1] = tickCornerEndTop;
            vertices[vertIndex + 2] = tickCornerEndBottom;
            vertices[vertIndex + 3] = tickCornerStartBottom;
            triangles[triangleIndex++] = vertIndex;
            triangles[triangleIndex++] = vertIndex + 1;
            triangles[triangleIndex++] = vertIndex + 2;
            triangles[triangleIndex++] = vertIndex + 2;
            triangles[triangleIndex++] = vertIndex + 1;
            triangles[triangleIndex++] = vertIndex;
            triangles[triangleIndex++] = vertIndex + 2;
            triangles[triangleIndex++] = vertIndex + 3;
            triangles[triangleIndex++] = vertIndex;
            triangles[triangleIndex++] = vertIndex;
            triangles[triangleIndex++] = vertIndex + 3;
            triangles[triangleIndex++] = vertIndex + 2;

            if (i < distanceTextGameObjects.Count)
            {
                textGo = distanceTextGameObjects[i];
            } else
            {
                textGo = instantiateTextPrefab("Distance Legend " + i.ToString(), "d");
                distanceTextGameObjects.Add(textGo);
            }
            this.setTextOfTextGameObject(distanceLegendLabels[i], textGo);

            // The label hangs textOffsetFromLegend below the tick's lower end; because it is
            // anchored upper-centre, its top edge sits there.
            textPos.x = tickPoint.x;
            textPos.y = tickCornerStartTop.y - textOffsetFromLegend;
            textPos.z = panelDataBorderWorldPoints[0].z + zOffsetFromBackground;
            // Local to panelGo, which updatePanelMesh then moves to panelBorderWorldPoints[0], so
            // the label ends up at this world position.
            textPos = textPos - panelBorderWorldPoints[0];
            textGo.transform.localScale = this.textScale;
            textGo.transform.localPosition = textPos;
            textGo.SetActive(true);
            // Bounds are read after activation; the widest distance label is kept in
            // legendMaxDimension.x.
            Bounds b = textGo.GetComponent<Renderer>().bounds;
            textSize.x = b.max.x - b.min.x;
            if (textSize.x > legendMaxDimension.x)
            {
                legendMaxDimension.x = textSize.x;
            }

            vertIndex += 4;

        }

        for (i = 0; i < heightLegendPoints.Count; i++)
        {
            tickPoint = heightLegendPoints[i];
            // Height ticks are horizontal, spanning circleSize to either side of the vertical
            // axis.
            tickCornerStartTop.x = tickPoint.x - halfTickHeight;
            tickCornerEndTop.x = tickPoint.x + halfTickHeight;
            tickCornerEndBottom.x = tickCornerEndTop.x;
            tickCornerStartBottom.x = tickCornerStartTop.x;

            tickCornerStartTop.y = tickPoint.y - halfHeightLineWidth;
            tickCornerEndTop.y = tickCornerStartTop.y;
            tickCornerEndBottom.y = tickPoint.y + halfHeightLineWidth;
            tickCornerStartBottom.y = tickCornerEndBottom.y;

            vertices[vertIndex] = tickCornerStartTop;
            vertices[vertIndex + 1] = tickCornerEndTop;
            vertices[vertIndex + 2] = tickCornerEndBottom;
            vertices[vertIndex + 3] = tickCornerStartBottom;
            triangles[triangleIndex++] = vertIndex;
            triangles[triangleIndex++] = vertIndex + 1;
            triangles[triangleIndex++] = vertIndex + 2;
            triangles[triangleIndex++] = vertIndex + 2;
            triangles[triangleIndex++] = vertIndex + 1;
            triangles[triangleIndex++] = vertIndex;
            triangles[triangleIndex++] = vertIndex + 2;
            triangles[triangleIndex++] = vertIndex + 3;
            triangles[triangleIndex++] = vertIndex;
            triangles[triangleIndex++] = vertIndex;
            triangles[triangleIndex++] = vertIndex + 3;
            triangles[triangleIndex++] = vertIndex + 2;

            if (i < heightTextGameObjects.Count)
            {
                textGo = heightTextGameObjects[i];
            } else
            {
                textGo = instantiateTextPrefab("Height Legend " + i.ToString(), "h");
                heightTextGameObjects.Add(textGo);
            }
            this.setTextOfTextGameObject(heightLegendLabels[i], textGo);
            // The right-anchored label ends textOffsetFromLegend left of the tick and is centred
            // on the tick's height.
            textPos.x = tickCornerStartTop.x - textOffsetFromLegend;
            textPos.y = tickPoint.y;
            textPos.z = panelDataBorderWorldPoints[0].z + zOffsetFromBackground;
            textPos = textPos - panelBorderWorldPoints[0];
            textGo.transform.localScale = this.textScale;
            textGo.transform.localPosition = textPos;
            textGo.SetActive(true);
            Bounds b =  textGo.GetComponent<Renderer>().bounds;
            textSize.y = b.max.y - b.min.y;
            if (textSize.y > legendMaxDimension.y)
            {
                legendMaxDimension.y = textSize.y;
            }

            vertIndex += 4;
        }

        // Same relative placement as the other meshes.
        Vector3 origin = panelBorderWorldPoints[0];
        for (i = 0; i < vertices.Length; i += 1)
        {
            uv[i] = new Vector2(0.90f, 0.90f);
            vertices[i].z = this.legendOrigin.z;
            vertices[i] = vertices[i] - (origin);
        }
        mesh.Clear();
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();

        legendTickMesh = mesh;
    }






    #region Manage touch & mouse interaction

    /// <summary>
    /// Inclusive test against the outer rectangle in screen pixels, label margins included, using
    /// corners 0 and 2. Until the first rebuild all corners are zero, so only the point (0,0)
    /// counts as inside.
    /// </summary>
    private bool insidePanel(Vector3 onScreenPosition)
    {

        return (this.panelBorderOnscreenPoints[0].x <= onScreenPosition.x &&
            onScreenPosition.x <= this.panelBorderOnscreenPoints[2].x &&
            this.panelBorderOnscreenPoints[0].y <= onScreenPosition.y &&
            onScreenPosition.y <= this.panelBorderOnscreenPoints[2].y);
    }

    /// <summary>
    /// Reads one pointer per frame, either a tracked touch or mouse button 0, and drives the drag.
    /// A press inside the panel records the offset from the data area's centre and enters Drag.
    /// While dragging, every move or end frame stages a new OnScreenCoordinate, and an end also
    /// returns to Normal and releases the touch. Update applies the staged position right after
    /// this call, in the same frame.
    /// </summary>
    private void movePanelInResponseToUserInput()
    {

        Vector3 inputPosition = Vector3.zero;
        Vector3 panelCenter;
        bool inputBegan = false;
        bool inputMoved = false;
        bool inputEnded = false;
        bool inputCanceled = false;
        if (Input.touchSupported)
        {
            var touches = Input.touches;

            if (Input.touchCount > 0)
            {
                // Once a touch is being followed, the same index in Input.touches is read each
                // frame. If touches are added or removed, the index can point at a different touch
                // or run past the end of the array, in which case the touch is dropped.
                if (trackTouchIndex >= touches.Length)
                {
                    trackTouchIndex = -1;
                }
                if (trackTouchIndex > -1)
                {
                    inputPosition = touches[trackTouchIndex].position;
                    inputBegan = (touches[trackTouchIndex].phase == TouchPhase.Began);
                    // A stationary touch counts as moved, so the panel is set to the same spot
                    // again on each frame it is held still.
                    inputMoved = (touches[trackTouchIndex].phase == TouchPhase.Moved || touches[trackTouchIndex].phase == TouchPhase.Stationary);
                    inputEnded = (touches[trackTouchIndex].phase == TouchPhase.Ended || touches[trackTouchIndex].phase == TouchPhase.Canceled);
                    inputCanceled = (touches[trackTouchIndex].phase == TouchPhase.Canceled);
                } else
                {

                    // Among touches that began this frame inside the panel, the one nearest the
                    // outer rectangle's centre is picked. Its phase is Began, so the drag starts
                    // in this same frame.
                    panelCenter = (panelBorderOnscreenPoints[0] + panelBorderOnscreenPoints[2]) / 2.0f;
                    //No touch index was saved yet, look for a touch on that panel

                    float dist = Single.MaxValue;
                    for (int i = 0; i < touches.Length; i++)
                    {
                        if (touches[i].phase == TouchPhase.Began && this.insidePanel(touches[i].position))
                        {
                            float testDist = Vector3.Distance(touches[i].position, panelCenter);
                            if (testDist < dist)
                            {
                                dist = testDist;
                                trackTouchIndex = i;
                                inputPosition = touches[trackTouchIndex].position;
                                inputBegan = (touches[trackTouchIndex].phase == TouchPhase.Began);
                                inputMoved = (touches[trackTouchIndex].phase == TouchPhase.Moved || touches[trackTouchIndex].phase == TouchPhase.Stationary);
                                inputEnded = (touches[trackTouchIndex].phase == TouchPhase.Ended || touches[trackTouchIndex].phase == TouchPhase.Canceled);
                                inputCanceled = (touches[trackTouchIndex].phase == TouchPhase.Canceled);
                            }
                        }
                    }
                }
            }
        } else
        {
            // GetMouseButton is also true on the press frame, but inputBegan is tested first, so
            // that frame only starts the drag.
            inputPosition = Input.mousePosition;
            inputBegan = Input.GetMouseButtonDown(0);
            inputMoved = Input.GetMouseButton(0);
            inputEnded = Input.GetMouseButtonUp(0);
        }

        if (inputBegan)
        {
            if ((0 < inputPosition.x && inputPosition.x < Screen.width) &&
                (0 < inputPosition.y && inputPosition.y < Screen.height))
            {   //Cursor is inside panels bounding box (screen box), now check for exact hit point
                if (insidePanel(inputPosition))
                {
                    // The offset is taken from the data area's centre, not the outer rectangle's,
                    // because OnScreenCoordinate names the data centre. Example: a 1000x600 screen
                    // with the data centre at (250, 420) and a press at (300, 430) gives an offset
                    // of (50, 10).
                    panelCenter = (panelDataBorderOnscreenPoints[0] + panelDataBorderOnscreenPoints[2]) / 2.0f;
                    cursorOffset.x = inputPosition.x - panelCenter.x;
                    cursorOffset.y = inputPosition.y - panelCenter.y;
                    panelStatus = PanelStatus.Drag;
                }
            }
        } else if (inputMoved && panelStatus == PanelStatus.Drag)
        {
            // Continuing the example, moving to (500, 300) stages ((500 - 50) / 1000, (300 - 10) /
            // 600) = (0.45, 0.483).
            this.OnScreenCoordinate = new Vector3((inputPosition.x - cursorOffset.x) / Screen.width, (inputPosition.y - cursorOffset.y) / Screen.height, 0f);
        } else if (inputEnded && panelStatus == PanelStatus.Drag)
        {
            this.OnScreenCoordinate = new Vector3((inputPosition.x - cursorOffset.x) / Screen.width, (inputPosition.y - cursorOffset.y) / Screen.height, 0f);
            panelStatus = PanelStatus.Normal;
            trackTouchIndex = -1;
        }
    }

    #endregion

    // Update is called once per frame
    private void Update()
    {

        // Work runs in this order: the gate checks, input, staged values, an optional full
        // rebuild, then the per-frame airplane dot. Within a rebuild, the layout and tick lists
        // come first, then the background, border, profile, axis and tick meshes, and last the
        // merge that reads them all.
        int i = 0;
        float amslDifference;
        int increment, numIncrements, start;
        Vector3 pos;
        pos = new Vector3();
        string labelText = string.Empty;

        // dont display this panel if it is not enabled
        if (!this.showExistingMslProfilePanel)
        {
            hideGo(panelGo);
            return;
        }
        // if the ACC has not created profile information, dont display panel
        if (!ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.hasMslData)
        {
            hideGo(panelGo);
            return;
        }
        // if the photos on the current selected run have no msl values, dont display panel
        if (!ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.validPhotoMslData)
        {
            planeDistanceToLastPhoto = -1f;
            planeDistanceToFirstPhoto = -1f;
            hideGo(panelGo);
            // A rebuild is requested, so once valid data returns the layout is recomputed before
            // the dot is placed.
            this.needToUpdatePanelMesh = true;
            return;
        }

        // panel not displayed in overview
        if (ConfigurationFilesLoader.CameraController_Instance.CurrentView.Equals(camera_views.OVERVIEW))
        {
            // The overview view hides the panel but does not request a rebuild.
            hideGo(panelGo);
            // Any drag in progress is dropped while the overview is shown, and the tracked touch
            // is released.
            panelStatus = PanelStatus.Normal;
            trackTouchIndex = -1;
            return;
        }

        // Runs before the staged values are copied, so a drag moves the panel in the same frame.
        this.movePanelInResponseToUserInput();

        if (this.hasNewOnScreenCoordinate)
        {
            this.onScreenCoordinate_internal = newOnScreenCoordinate;
            this.hasNewOnScreenCoordinate = false;
            this.needToUpdatePanelMesh = true;
        }

        if (this.hasNewScreenWidthPercentage)
        {
            screenWidthPercentage_internal = newScreenWidthPercentage;
            this.hasNewScreenWidthPercentage = false;
            this.needToUpdatePanelMesh = true;
        }
        if (this.hasNewScreenHeightPercentage)
        {
            screenHeightPercentage_internal = newScreenHeightPercentage;
            this.hasNewScreenHeightPercentage = false;
            this.needToUpdatePanelMesh = true;
        }

        if (this.hasNewPanelColor)
        {
            // Colour changes do not request a rebuild.
            panelGo.setColors(newPanelColor, Color.black);
            panelColor_internal = newPanelColor;
            panelTexture = panelGo.GetComponent<Renderer>().material.mainTexture;
            hasNewPanelColor = false;
        }

        if (this.needToUpdatePanelMesh)
        {
            // update the related calculation only in the update
            this.selrun = ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun;

            // Span of the run from the approaching to the exiting photo position, square-rooted
            // from the squared X/Z distance; the per-frame dot placement divides by it.
            this.distanceBetweenFirstAndLastPhoto = this.selrun.approachingPhotoPosition.squaredDistanceToInXandZ(this.selrun.exitingPhotoPosition);
            this.distanceBetweenFirstAndLastPhoto = Mathf.Sqrt(this.distanceBetweenFirstAndLastPhoto);

            plane_pos = new Vector3();
            // One point per photo. photo_msl must hold at least total_photos values, since it is
            // indexed up to total_photos - 1 below.
            this.heightLinePoints = new Vector3[selrun.total_photos];

            // Must run before the text bounds are read, because it sets the dimension objects'
            // scale.
            updateLineWidth();

            float panelDataWidth;
            // Calculate the screen points of the border box
            float panelDataHeight;


            // The data area is screenWidthPercentage of the screen wide and a third as tall,
            // centred on onScreenCoordinate. Example: a 1000x600 screen with 0.4 and (0.25, 0.70)
            // gives 400 x 133.2 pixels, from (50, 353.4) to (450, 486.6).
            panelDataWidth = (Screen.width * this.screenWidthPercentage_internal);
            // bottom left
            panelDataHeight = panelDataWidth * 0.333f;
            panelDataBorderOnscreenPoints[0].x = (Screen.width * this.onScreenCoordinate_internal.x) - panelDataWidth / 2.0f;
            panelDataBorderOnscreenPoints[0].y = (Screen.height * this.onScreenCoordinate_internal.y) - panelDataHeight / 2.0f;
            // top right
            panelDataBorderOnscreenPoints[2].x = (Screen.width * this.onScreenCoordinate_internal.x) + panelDataWidth / 2.0f;
            panelDataBorderOnscreenPoints[2].y = (Screen.height * this.onScreenCoordinate_internal.y) + panelDataHeight / 2.0f;

            panelDataBorderOnscreenPoints[0].z = this.onScreenCoordinate_internal.z;
            panelDataBorderOnscreenPoints[2].z = this.onScreenCoordinate_internal.z;
            // top left
            panelDataBorderOnscreenPoints[1].x = panelDataBorderOnscreenPoints[0].x;
            panelDataBorderOnscreenPoints[1].y = panelDataBorderOnscreenPoints[2].y;
            panelDataBorderOnscreenPoints[1].z = this.onScreenCoordinate_internal.z;
            // bottom right
            panelDataBorderOnscreenPoints[3].x = panelDataBorderOnscreenPoints[2].x;
            panelDataBorderOnscreenPoints[3].y = panelDataBorderOnscreenPoints[0].y;
            panelDataBorderOnscreenPoints[3].z = this.onScreenCoordinate_internal.z;


            for (i = 0; i < panelDataBorderWorldPoints.Length; i += 1)
            {
                // The screen z is onScreenCoordinate.z; the resulting world z is then increased by
                // panelOffsetFromNguiPlane.
                panelDataBorderWorldPoints[i] = panelCamera.ScreenToWorldPoint(panelDataBorderOnscreenPoints[i]);
                panelDataBorderWorldPoints[i].z = panelDataBorderWorldPoints[i].z + panelOffsetFromNguiPlane;
            }

            // Add text width and height to onscreen border points
            Bounds textBoundsHeight;
            Bounds textBoundsDistance;

            Vector3 textHeightSize = Vector3.zero;
            // panelGo is shown so the dimension objects beneath it are active in the hierarchy
            // while their renderer bounds are read; they are hidden again at once.
            this.showGo(this.panelGo);
            this.heightTextDimensionGo.SetActive(true);
            this.distanceTextDimensionGo.SetActive(true);
            textBoundsHeight = this.heightTextDimensionGo.GetComponent<Renderer>().bounds;
            textBoundsDistance = this.distanceTextDimensionGo.GetComponent<Renderer>().bounds;
            this.heightTextDimensionGo.SetActive(false);
            this.distanceTextDimensionGo.SetActive(false);

            // Margins: the left margin is the wide height text's width, and the bottom margin is
            // the three-line distance text's height. The right margin is half the distance text's
            // width, because distance labels are centred on their ticks.
            textHeightSize.x = textBoundsHeight.max.x - textBoundsHeight.min.x;
            textHeightSize.y = textBoundsDistance.max.y - textBoundsDistance.min.y;

            Vector3 textDistanceSize = Vector3.zero;
            textDistanceSize.x = (textBoundsDistance.max.x - textBoundsDistance.min.x) / 2.0f;

            for (i = 0; i < panelDataBorderWorldPoints.Length; i += 1)
            {
                panelBorderWorldPoints[i] = panelDataBorderWorldPoints[i];
            }
            // Left bottom is taken by height text
            panelBorderWorldPoints[0].x -= textHeightSize.x;
            panelBorderWorldPoints[0].y -= textHeightSize.y;

            // Left top is taken by height text
            panelBorderWorldPoints[1].x -= textHeightSize.x;

            // Right top 
            panelBorderWorldPoints[2].x += textDistanceSize.x;

            // Right bottom is taken by distance text
            panelBorderWorldPoints[3].x += textDistanceSize.x;
            panelBorderWorldPoints[3].y -= textHeightSize.y;

            for (i = 0; i < panelDataBorderWorldPoints.Length; i += 1)
            {
                // The outer corners go back into screen pixels for insidePanel's hit test.
                panelBorderOnscreenPoints[i] = panelCamera.WorldToScreenPoint(panelBorderWorldPoints[i]);
            }

            // Layout uses only the data area, so the labels fall into the margins.
            this.panelWidth = Mathf.Abs(panelDataBorderWorldPoints[2].x - panelDataBorderWorldPoints[0].x);
            this.panelHeight = Mathf.Abs(panelDataBorderWorldPoints[2].y - panelDataBorderWorldPoints[0].y);
            // Example: panelWidth 4 and 50 photos give 4 / (50 + 40 + 10) = 0.04 per slot. The
            // first photo then sits 1.6 in from the data left edge, and the last at 1.6 + 49 *
            // 0.04 = 3.56.
            this.per_pbase_distance = this.panelWidth / (this.selrun.total_photos + this.pbases_in_front + this.pbases_in_back);
            // The height range is stretched over 1/1.5 of the panel height, leaving headroom. If
            // photo_msl_max equals photo_msl_min the scaling is zero and the profile is drawn
            // flat.
            this.scalingY = (this.selrun.photo_msl_max > this.selrun.photo_msl_min) ? this.panelHeight / ((this.selrun.photo_msl_max - this.selrun.photo_msl_min) * 1.5f) : 0f;
            // photo_msl_min is drawn at 0.2 of the height above the data bottom, and photo_msl_max
            // at 0.2 + 1/1.5, about 0.87 of it. Example: height 1.333 with values from 1000 to
            // 1600 gives scalingY = 1.333 / 900 = 0.00148, with the minimum at 0.267 and the
            // maximum at 1.156.
            this.centerY = this.panelHeight * 0.2f;

            this.startPos = panelDataBorderWorldPoints[0];
            this.startPos.x += this.pbases_in_front * this.per_pbase_distance;

            // The axes meet halfway into the leading empty slots and halfway up the lift below
            // photo_msl_min. The horizontal axis ends one slot past the last photo, and the
            // vertical axis at photo_msl_max's height.
            this.legendOrigin.x = panelDataBorderWorldPoints[0].x + this.pbases_in_front * this.per_pbase_distance / 2;
            this.legendOrigin.y = panelDataBorderWorldPoints[0].y + this.centerY / 2;
            this.legendOrigin.z = panelDataBorderWorldPoints[0].z;

            this.legendExt.x = panelDataBorderWorldPoints[0].x + (this.selrun.total_photos + this.pbases_in_front) * this.per_pbase_distance;
            this.legendExt.y = panelDataBorderWorldPoints[0].y + this.centerY + (this.selrun.photo_msl_max - this.selrun.photo_msl_min) * this.scalingY;
            this.legendExt.z = panelDataBorderWorldPoints[0].z;

            amslDifference = (this.selrun.photo_msl_max - this.selrun.photo_msl_min);
            // The tick step is picked by power-of-ten range bracket. Above 100000 the step is -1,
            // and the increment > 0 check below then draws no height ticks.
            if (amslDifference <= 10.0f)      //10
            {
                increment = 1;
            } else if (amslDifference <= 100.0f)      //100
            {
                increment = 10;
            } else if (amslDifference <= 1000.0f)      //1000
            {
                increment = 100;
            } else if (amslDifference <= 10000.0f)      //10000
            {
                increment = 1000;
            } else if (amslDifference <= 100000.0f)      //100000
            {
                increment = 10000;
            } else
            {
                increment = -1;
            }

            this.heightLegendPoints.Clear();
            this.heightLegendLabels.Clear();
            numIncrements = Mathf.FloorToInt((amslDifference / (float)increment));
            // More than five steps doubles the step. Example: a range of 600 gives step 100 and
            // six steps, so the step becomes 200.
            if (numIncrements > 5)
            {
                increment = increment * 2;
            }
            if (increment > 0)
            {
                // The start is photo_msl_min rounded down to a multiple of the step, minus one
                // more step, and the loop runs to one step past the max. The window test then
                // drops ticks outside the axis. Example: min 1000, max 1600 and step 200 try 800
                // to 1600; 800 falls below legendOrigin.y and is dropped, while 1600 sits at
                // legendExt.y.
                start = Mathf.FloorToInt(this.selrun.photo_msl_min - (this.selrun.photo_msl_min % increment) - increment);
                for (i = start; i < this.selrun.photo_msl_max + increment; i += increment)
                {
                    pos.x = this.legendOrigin.x;
                    pos.y = panelDataBorderWorldPoints[0].y + this.centerY + ((i - this.selrun.photo_msl_min) * this.scalingY);
                    if (this.legendOrigin.y <= pos.y && pos.y <= this.legendExt.y)
                    {
                        heightLegendPoints.Add(pos);
                        // With steps of 1000 or more, labels show whole thousands by integer
                        // division; for example 4000 reads " 4K FT ".
                        if (increment >= 1000)
                        {
                            labelText = (i / 1000).ToString();
                            labelText = " " + labelText + "K FT ";
                        } else
                        {
                            labelText = " " + i.ToString() + " FT ";
                        }
                        this.heightLegendLabels.Add(labelText);
                    }
                }
            }

            // The variable is reused here for the straight-line x/y distance between the two Mm
            // photo positions, divided by 1852 for the distance labels.
            amslDifference = (float)Mathf.Sqrt(Mathf.Pow((float)(selrun.exitingMmPhotoPosition.x - selrun.approachingMmPhotoPosition.x), 2)
                + Mathf.Pow((float)(selrun.exitingMmPhotoPosition.y - selrun.approachingMmPhotoPosition.y), 2));
            amslDifference = amslDifference / 1852.0f;
            // Same bracketing as for height, on the floored distance, with 1000 as the step for
            // anything above 1000. Example: 46300 / 1852 = 25 gives step 10 and two steps, so
            // ticks at 0, 10 and 20.
            if (Mathf.FloorToInt(amslDifference) <= 10.0f)      //10
            {
                increment = 1;
            } else if (Mathf.FloorToInt(amslDifference) <= 100.0f)      //100
            {
                increment = 10;
            } else if (Mathf.FloorToInt(amslDifference) <= 1000.0f)      //1000
            {
                increment = 100;
            } else if (Mathf.FloorToInt(amslDifference) > 1000.0f)      //10000
            {
                increment = 1000;
            } else
            {
                increment = -1;
            }

            this.distanceLegendPoints.Clear();
            this.distanceLegendLabels.Clear();
            numIncrements = Mathf.FloorToInt((amslDifference / (float)increment));
            if (numIncrements > 5)
            {
                increment = increment * 2;
            }
            // Scale chosen so the full distance spans the total_photos slots from startPos.x; in
            // the example, each unit is per_pbase_distance * total_photos / 25. A zero distance
            // leaves the tick loop empty, because 0 < 0 fails.
            float relativeLengthOfDistanceLine = (this.per_pbase_distance * this.selrun.total_photos) / amslDifference;
            if (increment > 0)
            {
                for (i = 0; i < amslDifference; i += increment)
                {
                    pos.x = panelDataBorderWorldPoints[0].x + this.pbases_in_front * this.per_pbase_distance + i * relativeLengthOfDistanceLine;
                    pos.y = this.legendOrigin.y; //not really used as y position is predefined by ticks - is just set in case
                    labelText = i.ToString() + "\nNM";
                    distanceLegendPoints.Add(pos);
                    distanceLegendLabels.Add(labelText);
                }
            }

            // Calculate the height line points in world coordinate space
            for (i = 0; i < heightLinePoints.Length; i += 1)
            {
                // Photo i sits i slots right of startPos.x, at its photo_msl height above the
                // lift; all points share the data plane's z.
                heightLinePoints[i].x = startPos.x + (i * this.per_pbase_distance);
                heightLinePoints[i].y = startPos.y + this.centerY + (this.selrun.photo_msl[i] - this.selrun.photo_msl_min) * this.scalingY;
                heightLinePoints[i].z = panelDataBorderWorldPoints[0].z;
            }

            this.updateBackgroundMesh();
            this.updateBorderMesh();
            this.updateHeightProfileMesh();
            this.updateLegendMesh();
            this.updateLegendTickMeshAndLegendLabels();
            this.updatePanelMesh();
            needToUpdatePanelMesh = false;
        }

        // Runs every frame, even without a rebuild, using the layout and selrun from the last
        // rebuild.
        this.planeDistanceToLastPhoto = ConfigurationFilesLoader.AirplaneController_Instance.receivedPosition.squaredDistanceToInXandZ(selrun.exitingPhotoPosition);
        this.planeDistanceToLastPhoto = Mathf.Sqrt(this.planeDistanceToLastPhoto);
        // Maps the distance to the exiting photo linearly onto the profile. At that photo the dot
        // is at startPos.x plus total_photos slots, and at the full run distance it is at
        // startPos.x. Example: 50 photos, 0.04 per slot and a quarter of the run left give
        // startPos.x + 2 - 0.5 = startPos.x + 1.5.
        this.plane_pos.x = this.startPos.x + this.selrun.total_photos * per_pbase_distance - (this.planeDistanceToLastPhoto / distanceBetweenFirstAndLastPhoto) * this.selrun.total_photos * per_pbase_distance;
        // Height uses the same scale and lift as the profile, so the dot lines up with photo_msl
        // values at the same altitude.
        this.plane_pos.y = this.startPos.y + this.centerY + (ConfigurationFilesLoader.AirplaneController_Instance.gpsAltitude - this.selrun.photo_msl_min) * this.scalingY;
        this.plane_pos.z = this.panelDataBorderWorldPoints[2].z + zOffsetFromBackground;
        this.updateAirplaneDotGo();
        // The dot is shown before panelGo; as a child it appears only once panelGo is active,
        // which the next line ensures.
        this.showGo(airplaneDotGo);
        this.showGo(this.panelGo);


    }

}
