/*
 * Draws an altitude-deviation indicator over a photo-flight run as two flat mesh bands, one along
 * each side of the strip, plus a thin guide line across the strip at the upcoming photo. A run
 * must be loaded first through updateBasedOnRunSelected, which fixes the run's ends, direction and
 * half-width vector. Each airplane fix then goes through updateBasedOnAirplanePosition, which
 * projects the plane onto the run, picks the next photo and raises planePositionUpdated. Update
 * polls that flag every frame and, while the track-up conditions hold, rebuilds the meshes with
 * updateMesh, where the clamped altitude difference moves each band's deviation edge inside or
 * outside the strip edge and picks its UV factor. Colours persist in PlayerPrefs as
 * space-separated byte strings and are reapplied whenever the public colour fields change.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using EvdaVan.MobileSnapSHOT;
using System.Linq;

[Serializable]
public class AltitudeDeviationDisplayer : MonoBehaviour
{

    public bool colorsSetByServer = true;
    /// <summary>
    /// If outsideColor or insideColor is still Color.clear when initialization runs, all three
    /// colours are loaded from PlayerPrefs instead of these serialized values.
    /// </summary>
    public Color32 outsideColor = Color.clear;
    public Color32 insideColor = Color.clear;

    //from run
    private Vector3 runStartPos;
    private Vector3 runEndPos;
    private float runDistance;
    /// <summary>
    /// Squared XZ length of the run and the divisor of the projection in updateIntersections, so
    /// the run's start and end must differ in X or Z.
    /// </summary>
    private float runDistanceSquared;
    /// <summary>
    /// Only x and z are set; y stays zero.
    /// </summary>
    private Vector3 runDistanceXZ;
    /// <summary>
    /// Half the strip width, perpendicular to the run in XZ: (dz, -dx) divided by the run length,
    /// times stripWidth / 2.
    /// </summary>
    private Vector3 halfPhotoWidthXZ;
    private float runAltitude;
    /// <summary>
    /// Set once a run has been loaded; Update repositions the meshes only after that, and nothing
    /// here sets it back to false.
    /// </summary>
    private bool runUpdated = false;

    //from plane
    private Vector3 planePosition;
    private float planeAltitude;
    private Vector3 progress;
    /// <summary>
    /// Raised by updateBasedOnAirplanePosition and cleared by Update after one rebuild, so the
    /// meshes change on new plane fixes rather than every frame.
    /// </summary>
    private bool planePositionUpdated = false;

    //intersection
    private Vector3 intersectionAirplane;
    /// <summary>
    /// Vector from the run start to the plane's perpendicular foot on the run line, x and z only;
    /// its length and x sign place the plane along the run.
    /// </summary>
    private Vector3 IntersectionAirplaneToRunStart;

    /// <summary>
    /// Photo index of the next photo ahead: -1 with no photos, 0 with one photo or when the plane's
    /// foot is before the start, otherwise the first photo beyond the foot. updateMesh draws the
    /// guide line at this photo.
    /// </summary>
    int nextPhotoIndex;

    Camera currentCamera;

    GameObject leftGo;
    GameObject rightGo;
    GameObject lineGo;
    /// <summary>
    /// True only after the per-photo MSL branch of updateMesh has run; ShowDisplay hides the guide
    /// line otherwise.
    /// </summary>
    bool showLineGo;

    /// <summary>
    /// Guide-line width in screen pixels; getLineWidth converts it into halfLineWorldWdith, half
    /// that width in world units.
    /// </summary>
    float linePixelWidth;
    float halfLineWorldWdith;

    Vector3[] leftMeshVertices;
    Vector2[] leftMeshUv;
    int[] leftMeshTriangles;
    /// <summary>
    /// Per-segment part meshes gathered during one updateMesh pass and merged into leftGo's mesh;
    /// the parts are destroyed after merging.
    /// </summary>
    List<CombineInstance> leftCombined;

    Vector3[] rightMeshVertices;
    Vector2[] rightMeshUv;
    int[] rightMeshTriangles;
    List<CombineInstance> rightCombined;

    Vector3[] lineMeshVertices;
    Vector2[] lineMeshUv;
    int[] lineMeshTriangles;

    /// <summary>
    /// Snapshot of the colours last pushed to the GameObjects; Update compares these with the
    /// public fields to detect a change.
    /// </summary>
    private Color32 _outsideColor;
    private Color32 _insideColor;
    private Color32 _lineColor;
    private Color32 lineColor;

    string outsideColorKey;
    string insideColorKey;
    string lineColorKey;

    /// <summary>
    /// Integer from the configuration; multiplied by 0.1 it scales how far a full deviation moves
    /// the band edge, so 10 moves it by one whole half-width.
    /// </summary>
    private int exaggerationFactor;

    /// <summary>
    /// Removes the three saved colour strings, so the next getColorSettings call falls back to its
    /// default values.
    /// </summary>
    void deleteColorSettings()
    {
        PlayerPrefs.DeleteKey(this.outsideColorKey);
        PlayerPrefs.DeleteKey(this.insideColorKey);
        PlayerPrefs.DeleteKey(this.lineColorKey);
    }

    /// <summary>
    /// Restores red inside and orange outside and line colours, then saves them; Update notices the
    /// changed fields on its next tracked frame and recolours the meshes.
    /// </summary>
    public void resetColorSaved()
    {
        this.insideColor = Color.red;
        this.outsideColor = new Color32(0xFF, 128, 0, 0xFF);
        this.lineColor = new Color32(0xFF, 128, 0, 0xFF);
        this.saveColorSettings();
    }

    public void saveColorSettings()
    {
        // Each colour is stored as its four byte components separated by spaces, e.g. red becomes
        // "255 0 0 255", the format getColorSettings parses back with the same separator.
        PlayerPrefs.SetString(this.outsideColorKey, string.Empty + this.outsideColor.r + " " + this.outsideColor.g + " " + this.outsideColor.b + " " + this.outsideColor.a);
        PlayerPrefs.SetString(this.insideColorKey, string.Empty + this.insideColor.r + " " + this.insideColor.g + " " + this.insideColor.b + " " + this.insideColor.a);
        PlayerPrefs.SetString(this.lineColorKey, string.Empty + this.lineColor.r + " " + this.lineColor.g + " " + this.lineColor.b + " " + this.lineColor.a);
    }

    public void getColorSettings()
    {
        // A missing key falls back to the same colours that resetColorSaved writes: red inside,
        // orange outside and line.
        var insideColorStr = PlayerPrefs.GetString(this.insideColorKey, "255 0 0 255");
        this.insideColor = ColorParser.ParseColor32Strings(insideColorStr, ' ');

        var outsideColorStr = PlayerPrefs.GetString(this.outsideColorKey, "255 128 0 255");
        this.outsideColor = ColorParser.ParseColor32Strings(outsideColorStr, ' ');

        var lineColorStr = PlayerPrefs.GetString(this.lineColorKey, "255 128 0 255");
        this.lineColor = ColorParser.ParseColor32Strings(lineColorStr, ' ');
    }

    /// <summary>
    /// Awake calls this before anything else uses the displayer. It picks the colours, snapshots
    /// them for change detection in Update, creates the three hidden child objects and allocates
    /// the mesh buffers.
    /// </summary>
    public void initialization()
    {
        this.insideColorKey = "AltitudeDeviationInsideColor";
        this.outsideColorKey = "AltitudeDeviationOutsideColor";
        this.lineColorKey = "AltitudeDeviationLineColor";
        
        // Either colour left at its transparent default loads all three from PlayerPrefs;
        // otherwise the serialized inside and outside colours are kept and the line gets a fixed
        // orange.
        if(this.insideColor == Color.clear || this.outsideColor == Color.clear)
        {
            this.getColorSettings();
        }
        else
        {
            this.lineColor = new Color32(0xFF, 128, 0, 0xFF);
            this._lineColor = this.lineColor;
        }

        _insideColor = this.insideColor;
        _outsideColor = this.outsideColor;
        _lineColor = this.lineColor;

        // Each band gets its own GameObject parented to this transform, hidden until ShowDisplay
        // activates it.
        leftGo = new GameObject();
        leftGo.AddComponent<MeshFilter>();
        leftGo.AddComponent<MeshRenderer>();
        leftGo.setColors(this.insideColor, this.outsideColor);
        leftGo.name = "Left Altitude Deviation";
        leftGo.SetActive(false);
        leftGo.transform.parent = transform;

        rightGo = new GameObject();
        rightGo.AddComponent<MeshFilter>();
        rightGo.AddComponent<MeshRenderer>();
        rightGo.setColors(this.insideColor, this.outsideColor);
        rightGo.name = "Right Altitude Deviation";
        rightGo.SetActive(false);
        rightGo.transform.parent = transform;

        lineGo = new GameObject();
        lineGo.AddComponent<MeshFilter>();
        lineGo.AddComponent<MeshRenderer>();
        lineGo.setColor(this.lineColor);
        lineGo.name = "Upcoming Photo Guide";
        lineGo.SetActive(false);
        lineGo.transform.parent = transform;
        
        // Four screen pixels; getLineWidth turns this into world units from the orthographic
        // camera's size.
        linePixelWidth = 4;

        leftMeshVertices = new Vector3[4];
        rightMeshVertices = new Vector3[4];

        leftMeshUv = new Vector2[4];
        rightMeshUv = new Vector2[4];

        // Twelve indices hold two triangles, each listed once in each winding order.
        leftMeshTriangles = new int[12];
        rightMeshTriangles = new int[12];

        lineMeshVertices = new Vector3[4];
        lineMeshUv = new Vector2[]
        {
            new Vector2(0, 0),
            new Vector2(0, 0),
            new Vector2(0, 0),
            new Vector2(0, 0),
        };
        // The guide quad is built from triangles 0-1-2 and 2-3-0, each also listed in reverse
        // order so the quad is visible from either side; all of its UVs are (0, 0).
        lineMeshTriangles = new int[12]
        {
            0, 1, 2,
            2, 1, 0,
            2, 3, 0,
            0, 3, 2
        };
    }

    /// <summary>
    /// Runs initialization when the component loads, so the child objects and buffers exist before
    /// Update first uses them.
    /// </summary>
    void Awake()
    {
        initialization();
    }

    /// <summary>
    /// Updates the run start pos, run end pos, run distance, run distance square, run distance xz, half photo width xz and run altitude
    /// from the selected run.
    /// </summary>
    public void updateBasedOnRunSelected()
    {
        // The run's ends are its approaching and exiting photos; both are flattened to one display
        // height so all further geometry lives in the XZ plane.
        this.runStartPos = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.approachingPhotoIndex].position;
        this.runEndPos = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.exitingPhotoIndex].position;
        
        this.runStartPos.y = HeightManager.getHeight("altitude deviation");
        this.runEndPos.y = this.runStartPos.y;

        // The guide line's four vertices share their own display height, set once here; updateMesh
        // only fills in their x and z.
        lineMeshVertices[0].y = HeightManager.getHeight("altitude deviation - next photo");
        lineMeshVertices[1].y = lineMeshVertices[0].y;
        lineMeshVertices[2].y = lineMeshVertices[0].y;
        lineMeshVertices[3].y = lineMeshVertices[0].y;

        // Reference altitude compared with the plane in the run-wide branch of updateMesh.
        runAltitude = ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.selectedStrip.altitude;

        // Must follow the position updates above, because the direction, length and half-width are
        // derived from them.
        updateRunFields();
        
        this.runUpdated = true;
    }

    /// <summary>
    /// Derives the run's XZ direction, length and perpendicular half-width. Example: start (0,0,0),
    /// end (100,0,0) and stripWidth 40 give runDistanceXZ (100,0,0), runDistance 100 and
    /// halfPhotoWidthXZ (0,0,-20). Both half-width components divide by runDistance, so start and
    /// end must differ in XZ.
    /// </summary>
    void updateRunFields()
    {
        this.runDistanceXZ.x = this.runEndPos.x - this.runStartPos.x;
        this.runDistanceXZ.z = this.runEndPos.z - this.runStartPos.z;
        
        this.runDistanceSquared = Mathf.Pow(this.runDistanceXZ.x, 2) + Mathf.Pow(this.runDistanceXZ.z, 2);
        
        this.runDistance = Mathf.Sqrt(this.runDistanceSquared);

        this.halfPhotoWidthXZ.x = (this.runDistanceXZ.z / this.runDistance) * ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.selectedStrip.specification.stripWidth / 2f;
        this.halfPhotoWidthXZ.z = (-this.runDistanceXZ.x / this.runDistance) * ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.selectedStrip.specification.stripWidth / 2f;
    }
    
    /// <summary>
    /// Call after updateBasedOnRunSelected, because the projection uses its run fields and display
    /// height. Every path ends by raising planePositionUpdated, so Update rebuilds the meshes on
    /// its next tracked frame.
    /// </summary>
    public void updateBasedOnAirplanePosition()
    {
        // The plane is flattened to the run's display height; only its XZ position matters for the
        // projection.
        this.planePosition = ConfigurationFilesLoader.AirplaneController_Instance.receivedPosition;
        this.planePosition.y = this.runStartPos.y;

        // This GPS altitude is what updateMesh compares against the strip or per-photo reference
        // altitudes.
        this.planeAltitude = ConfigurationFilesLoader.AirplaneController_Instance.gpsAltitude;

        updateIntersections();

        // With no photos there is no next photo; -1 never matches a photo index in updateMesh, so
        // no guide line is built.
        if (ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.total_photos == 0)
        {
            this.nextPhotoIndex = -1;
            this.planePositionUpdated = true;
            return;
        }
        if (ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.total_photos == 1)
        {
            //just 1 photo that is the end photo, not show deviation
            this.nextPhotoIndex = 0;
            this.planePositionUpdated = true;
            return;
        }

        int i;

        Vector3 vec;

        // Photo 1's offset from the run start fixes the run's x direction; this entry is read only
        // after the checks above have ensured at least two photos.
        vec = ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.photo_x_z_distance_to_run_start[1];

        // An x sign unlike photo 1's puts the plane's foot on the far side of the run start, so
        // photo 0 is next. Mathf.Sign returns 1 for zero, so a foot exactly at the start counts as
        // ahead of it.
        if (Mathf.Sign(vec.x) != Mathf.Sign(IntersectionAirplaneToRunStart.x))
        {
            this.nextPhotoIndex = 0;

            this.planePositionUpdated = true;

            return;
        }

        for (i = 0; i < ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.total_photos; i++)
        {
            vec = ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.photo_x_z_distance_to_run_start[i];

            // The next photo is the first one farther from the run start than the projected plane
            // in the x-z plane and on the same x side. If none matches, nextPhotoIndex keeps its
            // previous value.
            if ((vec.x * vec.x + vec.z * vec.z) > (IntersectionAirplaneToRunStart.x * IntersectionAirplaneToRunStart.x + IntersectionAirplaneToRunStart.z * IntersectionAirplaneToRunStart.z)
                && Mathf.Sign(vec.x) == Mathf.Sign(IntersectionAirplaneToRunStart.x))
            {
                this.nextPhotoIndex = i;

                break;
            }
        }
        
        this.planePositionUpdated = true;
    }

    /// <summary>
    /// Projects the plane onto the infinite run line: center is t = dot(plane - start, d) / |d|²,
    /// with 0 at the run start and 1 at the run end. Example: start (0,0), end (100,0) and plane
    /// (30,50) give t 0.3, foot (30,0) and offset (30,0); a plane before the start gives a negative
    /// t and offset.
    /// </summary>
    private void updateIntersections()
    {
        float center = ((this.planePosition.x - this.runStartPos.x) * this.runDistanceXZ.x + (this.planePosition.z - this.runStartPos.z) * this.runDistanceXZ.z) / this.runDistanceSquared;
        
        this.intersectionAirplane.x = this.runStartPos.x + (center * this.runDistanceXZ.x);
        this.intersectionAirplane.z = this.runStartPos.z + (center * this.runDistanceXZ.z);

        this.IntersectionAirplaneToRunStart.x = this.intersectionAirplane.x - this.runStartPos.x;
        this.IntersectionAirplaneToRunStart.z = this.intersectionAirplane.z - this.runStartPos.z;
    }

    /// <summary>
    /// Converts linePixelWidth to half a width in world units for an orthographic camera, whose
    /// view spans orthographicSize * 2 * aspect units across Screen.width pixels. Example: size
    /// 500, aspect 2 and width 1000 give 2000 units, so 4 pixels are 8 units and the half-width is
    /// 4. A perspective camera yields zero, which collapses the guide line.
    /// </summary>
    void getLineWidth()
    {
        if(!currentCamera.orthographic)
        {
            halfLineWorldWdith = 0;
        }
        else
        {
            var screenWorldWidth = currentCamera.orthographicSize * 2 * currentCamera.aspect;
            halfLineWorldWdith = linePixelWidth / Screen.width * screenWorldWidth / 2;
        }
    }

    /// <summary>
    /// Rebuilds the band meshes from the latest plane altitude. With per-photo MSL data it walks
    /// the photos in view and builds one segment per consecutive pair, split where the band crosses
    /// the strip edge; otherwise it builds one quad per side along the whole run. Any exception is
    /// logged and the meshes keep whatever was last assigned.
    /// </summary>
    void updateMesh()
    {
        try
        {
            float last = 0;
            float current = 0;

            int i;
            // Stays true until the first accepted photo has filled previousVertices; that photo
            // opens the band and gets no segment of its own.
            bool firstAltitudeDeviation = true;
            //first photo is always set as firstAltitudeDeviation, so if the last altitude 
            //deviation isn't the first, but the current one is to be drawn.
            bool firstToDraw = false;
            // Index of the photo just before the first accepted one, revisited so that the first
            // segment starts from that earlier photo; -1 until set.
            int oldPointsUsedStart = -1;
            Vector3 newPoint1;
            Vector3 newPoint2 = new Vector3();
            Vector3 cameraVec;
            Vector3[] previousVertices = new Vector3[4];
            Vector3[] currentVertices = new Vector3[4];
            Vector3[] segmentIntersections = new Vector3[2];
            Vector2 newUvFactor = new Vector2();
            Vector2 lastUvFactor = new Vector2();
            CombineInstance combineInstance = new CombineInstance();

            // Maximum vertical deviation that is shown.
            double ADIL_displacement = 0;
            // The limit raised to power_factor; the clamped magnitude raised to the same power and
            // divided by this gives a ratio from 0 to 1 for a positive limit.
            double ADIL_width_denominator = 0;
            double ADIL_value = 0;
            
            // altitude difference between the aircraft and the reference altitude.
            double temp_ADLI = 0;
            // integer value of the ADIL displacement factor direction (-1, 0 or 1).
            int temp_sign = 0;

            // Exaggeration factor from Configuration File. Used to increase visibility of deviation.
            exaggerationFactor = ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.exaggeration_factor;

            // In distance mode the limit is fixed for the whole call as ils_dots times five;
            // otherwise it is recomputed per photo or per run as ils_percent of a reference
            // altitude.
            if (ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.ils_use_distance)
            {
                ADIL_value = ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.ils_dots * 5;
                
                ADIL_displacement = ADIL_value;
                
                // Apply power factor 
                ADIL_width_denominator = Math.Pow(ADIL_value, ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.power_factor);
            }
            

            // Per-photo mode needs both the run's MSL data and the use_photo_msl setting; it is
            // also the only mode that shows the guide line.
            if (ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.hasMslData && ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.use_photo_msl)
            {
                showLineGo = true;
                
                // New lists on each call; the part meshes they hold are destroyed once merged
                // below.
                leftCombined = new List<CombineInstance>();
                rightCombined = new List<CombineInstance>();

                for (i = 0; i < ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.total_photos; i++)
                {
                    // Each photo is flattened to the display height before being tested against
                    // the camera's viewport.
                    newPoint1 = ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.photo_positions[i];
                    newPoint1.y = this.runStartPos.y;
                    cameraVec = currentCamera.WorldToViewportPoint(newPoint1);

                    // A photo is accepted when it lies inside the viewport, when it is the
                    // revisited predecessor, or when it lies above the top edge before firstToDraw
                    // is set; the loop keeps scanning all photos either way.
                    if ((0 <= cameraVec.x && cameraVec.x <= 1 && 0 <= cameraVec.y && cameraVec.y <= 1)
                        || oldPointsUsedStart == i
                        || (cameraVec.y > 1 && !firstToDraw))
                    {
                        // On the first accepted photo past index 0 the loop steps back:
                        // oldPointsUsedStart marks i - 1, and i -= 2 plus the loop's i++ revisits
                        // it. Example: if photo 4 is the first in view, photo 3 is processed next
                        // as the opening point, and photo 4 then gets a segment starting from 3.
                        if (firstAltitudeDeviation && oldPointsUsedStart != i)
                        {
                            if (i > 0)
                            {
                                oldPointsUsedStart = i - 1;
                                i -= 2;

                                continue;
                            }
                        }
                        else
                        {
                            // Once a photo above the top edge passes through here, firstToDraw
                            // stops any later photo above the top from being accepted.
                            if (cameraVec.y > 1)
                            {
                                firstToDraw = true;
                            }
                        }
                        
                        if (!ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.ils_use_distance)
                        {
                            // Example: ils_percent 10 and a photo MSL of 2000 give a limit of 200
                            // for this photo.
                            ADIL_value = (float)ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.ils_percent / 100 * ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.photo_msl[i];
                            ADIL_displacement = ADIL_value;
                            ADIL_width_denominator = Math.Pow(ADIL_value, ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.power_factor);
                        }
                        // Difference between current plane altitude and the altitude at this particular point
                        temp_ADLI = this.planeAltitude - ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.photo_msl[i];

                        // Check we are within limits, return max deviation otherwise
                        if (temp_ADLI < -ADIL_displacement)
                        {
                            temp_ADLI = -ADIL_displacement;
                        }
                        else if (temp_ADLI > ADIL_displacement)
                        {
                            temp_ADLI = ADIL_displacement;
                        }

                        // check our sign and keep the magnitude in ADIL_value
                        temp_sign = Math.Sign(temp_ADLI);
                        ADIL_value = Math.Abs(temp_ADLI);
                        
                        // offset of the deviation edge from the strip centre.
                        newPoint2.x = (float)(halfPhotoWidthXZ.x + (temp_sign * ((Math.Pow(ADIL_value, ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.power_factor) / ADIL_width_denominator) * (halfPhotoWidthXZ.x * exaggerationFactor * 0.1))));
                        newPoint2.z = (float)(halfPhotoWidthXZ.z + (temp_sign * ((Math.Pow(ADIL_value, ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.power_factor) / ADIL_width_denominator) * (halfPhotoWidthXZ.z * exaggerationFactor * 0.1))));
                        
                        
                        // Set factor to colour index where we are on gradient
                        if (Math.Abs(halfPhotoWidthXZ.x) > Math.Abs(halfPhotoWidthXZ.z))
                        {
                            // Dividing by the larger-magnitude half-width component recovers the
                            // scale factor while avoiding a near-zero divisor; in the example
                            // above current is 1.25.
                            current = newPoint2.x / halfPhotoWidthXZ.x;
                        }
                        else
                        {
                            current = newPoint2.z / halfPhotoWidthXZ.z;
                        }

                        // With a positive exaggeration factor, a scale below 1 means the plane is
                        // below the reference and selects UV 0.2; 1 or more, including exactly
                        // level, selects 0.9.
                        if (current < 1)
                        {
                            newUvFactor = new Vector2(0.2f, 0.2f);
                        }
                        else
                        {
                            newUvFactor = new Vector2(0.9f, 0.9f);
                        }

                        // Vertices 0 and 2 sit on the strip edges either side of the photo and 1
                        // and 3 on the deviation edges, so the left band spans 0-1 and the right
                        // band spans 2-3.
                        currentVertices[0].x = newPoint1.x - halfPhotoWidthXZ.x;
                        currentVertices[0].z = newPoint1.z - halfPhotoWidthXZ.z;
                        
                        currentVertices[1].x = newPoint1.x - newPoint2.x;
                        currentVertices[1].z = newPoint1.z - newPoint2.z;

                        currentVertices[2].x = newPoint1.x + halfPhotoWidthXZ.x;
                        currentVertices[2].z = newPoint1.z + halfPhotoWidthXZ.z;
                        
                        currentVertices[3].x = newPoint1.x + newPoint2.x;
                        currentVertices[3].z = newPoint1.z + newPoint2.z;

                        // Draws consecutive meshes
                        if (!firstAltitudeDeviation)
                        {
                            // When last and current lie on opposite sides of 1 (either may equal
                            // 1), the band crosses the strip edge between the two photos, so the
                            // segment is split at that crossing into two triangles that carry
                            // different UV factors.
                            if ((last <= 1 && current >= 1) || (current <= 1 && last >= 1))
                            {
                                this.leftMeshVertices = new Vector3[6];
                                this.rightMeshVertices = new Vector3[6];

                                this.leftMeshUv = new Vector2[6];
                                this.rightMeshUv = new Vector2[6];

                                // The point Utility.getSegmentIntersection writes for each side's
                                // edge and deviation-edge segments becomes the shared apex of both
                                // triangles; it is stored twice, as vertices 2 and 3, so it can
                                // carry the old and the new UV factor.
                                Utility.getSegmentIntersection(previousVertices[0], currentVertices[0], previousVertices[1], currentVertices[1], out segmentIntersections[0]);
                                Utility.getSegmentIntersection(previousVertices[2], currentVertices[2], previousVertices[3], currentVertices[3], out segmentIntersections[1]);

                                leftMeshVertices[0] = previousVertices[0];
                                leftMeshVertices[1] = previousVertices[1];
                                leftMeshVertices[2] = segmentIntersections[0];
                                leftMeshVertices[3] = segmentIntersections[0];
                                leftMeshVertices[4] = currentVertices[0];
                                leftMeshVertices[5] = currentVertices[1];
                                

                                rightMeshVertices[0] = previousVertices[2];
                                rightMeshVertices[1] = previousVertices[3];
                                rightMeshVertices[2] = segmentIntersections[1];
                                rightMeshVertices[3] = segmentIntersections[1];
                                rightMeshVertices[4] = currentVertices[2];
                                rightMeshVertices[5] = currentVertices[3];

                                leftMeshUv[0] = lastUvFactor;
                                leftMeshUv[1] = lastUvFactor;
                                leftMeshUv[2] = lastUvFactor;
                                leftMeshUv[3] = newUvFactor;
                                leftMeshUv[4] = newUvFactor;
                                leftMeshUv[5] = newUvFactor;

                                rightMeshUv[0] = lastUvFactor;
                                rightMeshUv[1] = lastUvFactor;
                                rightMeshUv[2] = lastUvFactor;
                                rightMeshUv[3] = newUvFactor;
                                rightMeshUv[4] = newUvFactor;
                                rightMeshUv[5] = newUvFactor;


                                // Triangles 0-1-2 and 3-4-5, each repeated in reverse winding so
                                // the flat band is visible from either side.
                                leftMeshTriangles[0] = 0;
                                leftMeshTriangles[1] = 1;
                                leftMeshTriangles[2] = 2;
                                leftMeshTriangles[3] = 2;
                                leftMeshTriangles[4] = 1;
                                leftMeshTriangles[5] = 0;
                                leftMeshTriangles[6] = 3;
                                leftMeshTriangles[7] = 4;
                                leftMeshTriangles[8] = 5;
                                leftMeshTriangles[9] = 5;
                                leftMeshTriangles[10] = 4;
                                leftMeshTriangles[11] = 3;

                                rightMeshTriangles[0] = 0;
                                rightMeshTriangles[1] = 1;
                                rightMeshTriangles[2] = 2;
                                rightMeshTriangles[3] = 2;
                                rightMeshTriangles[4] = 1;
                                rightMeshTriangles[5] = 0;
                                rightMeshTriangles[6] = 3;
                                rightMeshTriangles[7] = 4;
                                rightMeshTriangles[8] = 5;
                                rightMeshTriangles[9] = 5;
                                rightMeshTriangles[10] = 4;
                                rightMeshTriangles[11] = 3;
                            }
                            else
                            {
                                // No crossing: one quad per side with diagonal 0-3, every vertex
                                // using the current photo's UV factor.
                                this.leftMeshVertices = new Vector3[4];
                                this.rightMeshVertices = new Vector3[4];

                                this.leftMeshUv = new Vector2[4];
                                this.rightMeshUv = new Vector2[4];

                                leftMeshVertices[0] = previousVertices[0];
                                leftMeshVertices[1] = previousVertices[1];
                                leftMeshVertices[2] = currentVertices[0];
                                leftMeshVertices[3] = currentVertices[1];

                                rightMeshVertices[0] = previousVertices[2];
                                rightMeshVertices[1] = previousVertices[3];
                                rightMeshVertices[2] = currentVertices[2];
                                rightMeshVertices[3] = currentVertices[3];

                                for (int k = 0; k < 4; k++)
                                {
                                    leftMeshUv[k] = newUvFactor;
                                    rightMeshUv[k] = newUvFactor;
                                }

                                leftMeshTriangles[0] = 0;
                                leftMeshTriangles[1] = 3;
                                leftMeshTriangles[2] = 1;
                                leftMeshTriangles[3] = 1;
                                leftMeshTriangles[4] = 3;
                                leftMeshTriangles[5] = 0;
                                leftMeshTriangles[6] = 0;
                                leftMeshTriangles[7] = 3;
                                leftMeshTriangles[8] = 2;
                                leftMeshTriangles[9] = 2;
                                leftMeshTriangles[10] = 3;
                                leftMeshTriangles[11] = 0;

                                rightMeshTriangles[0] = 0;
                                rightMeshTriangles[1] = 3;
                                rightMeshTriangles[2] = 1;
                                rightMeshTriangles[3] = 1;
                                rightMeshTriangles[4] = 3;
                                rightMeshTriangles[5] = 0;
                                rightMeshTriangles[6] = 0;
                                rightMeshTriangles[7] = 3;
                                rightMeshTriangles[8] = 2;
                                rightMeshTriangles[9] = 2;
                                rightMeshTriangles[10] = 3;
                                rightMeshTriangles[11] = 0;
                            }

                            // Each segment becomes its own temporary mesh, collected in the lists
                            // for merging after the loop.
                            Mesh leftPartMesh = new Mesh();
                            Mesh rightPartMesh = new Mesh();

                            leftPartMesh.vertices = leftMeshVertices;
                            leftPartMesh.triangles = leftMeshTriangles;
                            leftPartMesh.uv = leftMeshUv;

                            leftPartMesh.RecalculateNormals();
                            leftPartMesh.RecalculateBounds();

                            combineInstance.mesh = leftPartMesh;
                            // The transform is ignored because CombineMeshes below runs with
                            // useMatrices false; the vertices carry world x and z directly,
                            // matching Update placing the objects at x = z = 0.
                            combineInstance.transform = Matrix4x4.zero;
                            leftCombined.Add(combineInstance);

                            rightPartMesh.vertices = rightMeshVertices;
                            rightPartMesh.triangles = rightMeshTriangles;
                            rightPartMesh.uv = rightMeshUv;

                            rightPartMesh.RecalculateNormals();
                            rightPartMesh.RecalculateBounds();

                            combineInstance.mesh = rightPartMesh;
                            combineInstance.transform = Matrix4x4.zero;
                            rightCombined.Add(combineInstance);

                            // The guide line is rebuilt only when the next photo closes a segment;
                            // otherwise it keeps its previous vertices.
                            if (i == this.nextPhotoIndex)
                            {
                                Mesh lineMesh = lineGo.GetComponent<MeshFilter>().mesh;

                                if (lineMesh != null)
                                {
                                    getLineWidth();
                                    // newPoint2 is reused here as an offset along the run
                                    // direction of half the line width, giving the cross-strip
                                    // line its thickness.
                                    newPoint2.x = (runDistanceXZ.x / runDistance) * halfLineWorldWdith;
                                    newPoint2.z = (runDistanceXZ.z / runDistance) * halfLineWorldWdith;

                                    // The quad runs across the strip from edge vertex 0 to edge
                                    // vertex 2, thickened by plus and minus that offset along the
                                    // run.
                                    lineMeshVertices[0].x = currentVertices[0].x - newPoint2.x;
                                    lineMeshVertices[0].z = currentVertices[0].z - newPoint2.z;
                                    lineMeshVertices[1].x = currentVertices[0].x + newPoint2.x;
                                    lineMeshVertices[1].z = currentVertices[0].z + newPoint2.z;
                                    lineMeshVertices[2].x = currentVertices[2].x + newPoint2.x;
                                    lineMeshVertices[2].z = currentVertices[2].z + newPoint2.z;
                                    lineMeshVertices[3].x = currentVertices[2].x - newPoint2.x;
                                    lineMeshVertices[3].z = currentVertices[2].z - newPoint2.z;
                                    
                                    lineMesh.vertices = lineMeshVertices;
                                    lineMesh.triangles = lineMeshTriangles;
                                    lineMesh.uv = lineMeshUv;

                                    lineMesh.RecalculateNormals();
                                    lineMesh.RecalculateBounds();
                                }
                            }
                        }

                        // The current photo's vertices become the start of the next segment.
                        for (int k = 0; k < 4; k++)
                        {
                            previousVertices[k] = currentVertices[k];
                        }

                        last = current;

                        lastUvFactor = newUvFactor;

                        firstAltitudeDeviation = false;
                    }
                }

                // All parts merge into each object's own mesh as a single submesh, replacing its
                // previous contents.
                leftGo.GetComponent<MeshFilter>().mesh.CombineMeshes(leftCombined.ToArray(), true, false);
                rightGo.GetComponent<MeshFilter>().mesh.CombineMeshes(rightCombined.ToArray(), true, false);

                // Destroying the merged parts on every rebuild keeps the temporary meshes from
                // piling up.
                foreach (CombineInstance part in leftCombined)
                {
                    Destroy(part.mesh);
                }
                foreach (CombineInstance part in rightCombined)
                {
                    Destroy(part.mesh);
                }
            }
            else
            {
                // Run-wide mode: one quad per side along the whole run, compared with the strip
                // altitude and drawn without the guide line.
                showLineGo = false;

                // Set when the buffers are regrown to four entries after per-photo mode left six;
                // the reused meshes are then cleared before new data goes in.
                bool allocateNewVertices = false;

                if (!ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.ils_use_distance)
                {
                    // Same percent rule as per-photo mode, but measured against the selected
                    // strip's altitude.
                    ADIL_value = (float)ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.ils_percent / 100 * ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.selectedStrip.altitude;
                    ADIL_displacement = ADIL_value;
                    ADIL_width_denominator = Math.Pow(ADIL_value, ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.power_factor);
                }

                // Difference between Aircraft and Run altitude 
                temp_ADLI = this.planeAltitude - this.runAltitude;
                
                // Check we are within limits, return max deviation otherwise
                if (temp_ADLI < -ADIL_displacement)
                {
                    temp_ADLI = -ADIL_displacement;
                }
                else if (temp_ADLI > ADIL_displacement)
                {
                    temp_ADLI = ADIL_displacement;
                }

                temp_sign = Math.Sign(temp_ADLI);
                ADIL_value = Math.Abs(temp_ADLI);
                                
                // ILS Distance calculation
                newPoint2.x = (float)(halfPhotoWidthXZ.x + (temp_sign * ((Math.Pow(ADIL_value, ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.power_factor) / ADIL_width_denominator) * (halfPhotoWidthXZ.x * exaggerationFactor * 0.1))));
                newPoint2.z = (float)(halfPhotoWidthXZ.z + (temp_sign * ((Math.Pow(ADIL_value, ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.power_factor) / ADIL_width_denominator) * (halfPhotoWidthXZ.z * exaggerationFactor * 0.1))));
                
                // Set colour intensity in factor - based on where we are on the gradient
                if (Math.Abs(halfPhotoWidthXZ.x) > Math.Abs(halfPhotoWidthXZ.z))
                {
                    current = newPoint2.x / halfPhotoWidthXZ.x;
                }
                else
                {
                    current = newPoint2.z / halfPhotoWidthXZ.z;
                }

                if (current < 1)
                {
                    newUvFactor = new Vector2(0.2f, 0.2f);
                }
                else
                {
                    newUvFactor = new Vector2(0.9f, 0.9f);
                }

                // A split segment in per-photo mode leaves six-entry arrays behind; the
                // four-vertex layout below needs four-entry arrays again.
                if (leftMeshVertices.Length != 4)
                {
                    leftMeshVertices = new Vector3[4];
                    rightMeshVertices = new Vector3[4];

                    leftMeshUv = new Vector2[4];
                    rightMeshUv = new Vector2[4];

                    leftMeshTriangles = new int[12];
                    rightMeshTriangles = new int[12];

                    allocateNewVertices = true;
                }

                // Same vertex layout as an unsplit per-photo segment, with the run start and end
                // in place of two photos: 0 and 2 on the strip edge, 1 and 3 on the deviation
                // edge.
                leftMeshVertices[0].x = this.runStartPos.x - halfPhotoWidthXZ.x;
                leftMeshVertices[0].z = this.runStartPos.z - halfPhotoWidthXZ.z;

                rightMeshVertices[0].x = this.runStartPos.x + halfPhotoWidthXZ.x;
                rightMeshVertices[0].z = this.runStartPos.z + halfPhotoWidthXZ.z;

                leftMeshVertices[1].x = this.runStartPos.x - newPoint2.x;
                leftMeshVertices[1].z = this.runStartPos.z - newPoint2.z;

                rightMeshVertices[1].x = this.runStartPos.x + newPoint2.x;
                rightMeshVertices[1].z = this.runStartPos.z + newPoint2.z;

                leftMeshVertices[2].x = this.runEndPos.x - halfPhotoWidthXZ.x;
                leftMeshVertices[2].z = this.runEndPos.z - halfPhotoWidthXZ.z;

                rightMeshVertices[2].x = this.runEndPos.x + halfPhotoWidthXZ.x;
                rightMeshVertices[2].z = this.runEndPos.z + halfPhotoWidthXZ.z;

                leftMeshVertices[3].x = this.runEndPos.x - newPoint2.x;
                leftMeshVertices[3].z = this.runEndPos.z - newPoint2.z;

                rightMeshVertices[3].x = this.runEndPos.x + newPoint2.x;
                rightMeshVertices[3].z = this.runEndPos.z + newPoint2.z;
                
                for (int k = 0; k < 4; k++)
                {
                    this.leftMeshUv[k] = newUvFactor;
                    this.rightMeshUv[k] = newUvFactor;
                }

                // Triangles 0-3-1 and 0-3-2 in both windings, as in the unsplit per-photo segment.
                this.leftMeshTriangles[0] = 0;
                this.leftMeshTriangles[1] = 3;
                this.leftMeshTriangles[2] = 1;
                this.leftMeshTriangles[3] = 1;
                this.leftMeshTriangles[4] = 3;
                this.leftMeshTriangles[5] = 0;
                this.leftMeshTriangles[6] = 0;
                this.leftMeshTriangles[7] = 3;
                this.leftMeshTriangles[8] = 2;
                this.leftMeshTriangles[9] = 2;
                this.leftMeshTriangles[10] = 3;
                this.leftMeshTriangles[11] = 0;

                this.rightMeshTriangles[0] = 0;
                this.rightMeshTriangles[1] = 3;
                this.rightMeshTriangles[2] = 1;
                this.rightMeshTriangles[3] = 1;
                this.rightMeshTriangles[4] = 3;
                this.rightMeshTriangles[5] = 0;
                this.rightMeshTriangles[6] = 0;
                this.rightMeshTriangles[7] = 3;
                this.rightMeshTriangles[8] = 2;
                this.rightMeshTriangles[9] = 2;
                this.rightMeshTriangles[10] = 3;
                this.rightMeshTriangles[11] = 0;

                // These are the objects' own meshes, reused across calls rather than merged from
                // temporary parts.
                var leftMesh = this.leftGo.GetComponent<MeshFilter>().mesh;
                var rightMesh = this.rightGo.GetComponent<MeshFilter>().mesh;

                if (leftMesh == null || rightMesh == null)
                {
                    return;
                }

                // Clearing drops the earlier merged data and its triangle indices before the
                // four-vertex quad is assigned.
                if (allocateNewVertices)
                {
                    leftMesh.Clear();
                    rightMesh.Clear();
                }

                leftMesh.vertices = leftMeshVertices;
                leftMesh.triangles = leftMeshTriangles;
                leftMesh.uv = leftMeshUv;

                leftMesh.RecalculateNormals();
                leftMesh.RecalculateBounds();

                rightMesh.vertices = rightMeshVertices;
                rightMesh.triangles = rightMeshTriangles;
                rightMesh.uv = rightMeshUv;

                rightMesh.RecalculateNormals();
                rightMesh.RecalculateBounds();
            }
        }
		catch (Exception ex)
		{
			Debug.LogError(ex);
		}
    }

    void Start ()
    {
        
    }
    
    /// <summary>
    /// Deactivates all three objects, touching each one only if it is currently active in the
    /// hierarchy.
    /// </summary>
    void HideDisplay()
    {
        if (leftGo.activeInHierarchy)
        {
            leftGo.SetActive(false);
        }
        if (rightGo.activeInHierarchy)
        {
            rightGo.SetActive(false);
        }
        if (lineGo.activeInHierarchy)
        {
            lineGo.SetActive(false);
        }
    }

    /// <summary>
    /// Both bands are always shown; the guide line appears only when per-photo mode built it and
    /// FlyPlanLoader.boolRecord.established is true, and is hidden otherwise.
    /// </summary>
    void ShowDisplay()
    {
        if (!leftGo.activeInHierarchy)
        {
            leftGo.SetActive(true);
        }
        if (!rightGo.activeInHierarchy)
        {
            rightGo.SetActive(true);
        }
        if (showLineGo && FlyPlanLoader.boolRecord.established)
        {
            if (!lineGo.activeInHierarchy)
            {
                lineGo.SetActive(true);
            }
        }
        else
        {
            if (lineGo.activeInHierarchy)
                lineGo.SetActive(false);
        }
    }
    
    /// <summary>
    /// Each frame checks whether the display applies, then syncs colours, positions and meshes in
    /// that order; errors are logged rather than rethrown.
    /// </summary>
    void Update ()
    {
        try
        {
            // The viewing camera is fetched every frame; updateMesh and getLineWidth read this
            // field.
            currentCamera = ConfigurationFilesLoader.CameraController_Instance.GetCurrentViewingCamera();

            // The display applies only in track-up mode with an orthographic camera, with the
            // outline not hidden by the meta record and with a strip selected; in every other case
            // all three objects are hidden.
            if (ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode && currentCamera.orthographic && !ConfigurationFilesLoader.FlyPlanLoader_Instance.metaRecord.trackup_alt_dev_outline_hide &&
                ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.selectedStrip != null)
            {
                // A change to any public colour field, for example from resetColorSaved or
                // getColorSettings, recolours all three objects, refreshes the snapshots and saves
                // the colours to PlayerPrefs.
                if (!ExtensionMethods.EqualsToThisColor(_insideColor, this.insideColor) ||
                    !ExtensionMethods.EqualsToThisColor(_outsideColor, this.outsideColor) ||
                    !ExtensionMethods.EqualsToThisColor(_lineColor, this.lineColor))
                {
                    leftGo.setColors(this.insideColor, this.outsideColor);
                    rightGo.setColors(this.insideColor, this.outsideColor);
                    lineGo.setColor(this.lineColor);

                    _insideColor = this.insideColor;
                    _outsideColor = this.outsideColor;
                    _lineColor = this.lineColor;
                    this.saveColorSettings();
                }

                // Once a run is loaded the objects are placed every frame at x = z = 0 and the
                // display height, so their vertex x and z read as world positions.
                if (runUpdated)
                {
                    leftGo.transform.position = new Vector3(0, this.runStartPos.y, 0);
                    rightGo.transform.position = new Vector3(0, this.runStartPos.y, 0);
                    lineGo.transform.position = new Vector3(0, this.runStartPos.y, 0);
                }

                // The mesh is rebuilt once per new plane fix, and the flag is cleared after the
                // rebuild.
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
        catch(Exception ex)
        {
            Debug.LogError(ex);
        }
    }
}
