/*
 * Models one flight-plan strip: a straight run between two photos, given as an inclusive index
 * range into the photo position list of the flight plan loader singleton, together with the Unity
 * objects that draw it and let the user pick it. The Init methods build a Vectrosity line, a
 * shadow line, a hidden trigger box, a sequence-number label and, for single-photo strips, a
 * single-shot visual. The Display, Update, Scale and Enable methods then move, resize and toggle
 * those objects as the displayed index range, leg order, view mode and global interaction flags
 * change. The flat getters read the static Height, and the GetFlatCurrent getters also overwrite
 * startPosition and endPosition, so calling them refreshes the stored ends that centerPosition,
 * GetDirection and getFourCornersOfStrip read. The two static collider flags are shared by every
 * strip, so a call on one strip affects how EnableStripCollider decides for the others.
 */
namespace EvdaVan.MobileSnapSHOT
{
    using UnityEngine;
    using System.Collections.Generic;
    using Vectrosity;
    using System.Linq;
    using System;
    /// <summary>
    /// Unity serializes the public fields of this class; auto-properties such as FlyLine and the
    /// private render objects are not serialized, so those exist only after the Init methods have
    /// run.
    /// </summary>
    [System.Serializable]
    public class FlyPlanStrip
    {
        /// <summary>
        /// Layer assigned to the invisible strip collider in InitStripCollider, so raycasts can
        /// filter strip hits by layer.
        /// </summary>
        private const int _STRIP_LAYER = 11;
        private const int _STRIP_ENDPOINT_LAYER = 12;

        public long id;
        public long userId;
        public long sectionId;
        public long legId;
        public string displayString;
        public Vector3 startPosition;
        public Vector3 endPosition;
        /// <summary>
        /// firstPhotoIndex and lastPhotoIndex form an inclusive range of positions in the loader's
        /// photoPositions list, and both photo lookups reject any index outside it.
        /// </summary>
        public int firstPhotoIndex;
        public int lastPhotoIndex;
        /// <summary>
        /// The displayed pair is the sub-range currently drawn and used for current lengths and end
        /// markers; InitStrip resets it to the full range, and lookups outside the full range give
        /// null or the zero vector.
        /// </summary>
        public int displayedFirstPhotoIndex;
        public int displayedLastPhotoIndex;
        public bool displayedPhotoIndicesChangedByUdpate = false;
        public string dictionaryKey;
        public const int nullSequenceNumber = 0;
        public bool sequenceNumberChangedByUdpate;

        //extra fields
        public bool isSinglePhotoStrip = false;
        public bool alreadyAccepted = false;
        public bool rejectedSingleStrip = false;
        public bool alreadyFlown = false;
        public RunSpecification specification = null;
        public Vector3[] stripCorners;
        public float altitude;
        public int legOrder;
        public bool legShown;
        public bool legInfoChangedByUpdate;
        /// <summary>
        /// Vertical shift added to most drawn positions; InitStrip takes it from the loader by
        /// legId, and UpdateLegOrder replaces it by legOrder whenever legOrder is 1, 2 or 3.
        /// </summary>
        public Vector3 LegOffset = Vector3.zero;
        public int legsSuspendOnIndex;
        public int legsSuspendOffIndex;
        public int legsSkipHalfOnIndex;
        public int legsSkipHalfOffIndex;
        /// <summary>
        /// Collider width; InitStripCollider and DisplayStrip make the height 3.1 times this value,
        /// while ScaleCollider stores a new value and uses it for both width and height.
        /// </summary>
        public float colliderScaler;
        public bool legRefly;

        /// <summary>
        /// All four end colors start as the invalid-leg palette and stay that way until
        /// setOverviewColorFormat runs.
        /// </summary>
        public Color32 displayedFirstPhotoFillColorInOverview = StripColorsInOverview.legInvalidFillOff;
        public Color32 displayedFirstPhotoBorderColorInOverview = StripColorsInOverview.legInvalidBorder;
        public Color32 displayedLastPhotoFillColorInOverview = StripColorsInOverview.legInvalidFillOff;
        public Color32 displayedLastPhotoBorderColorInOverview = StripColorsInOverview.legInvalidBorder;
        /// <summary>
        /// Converts the Color32 byte channels to the 0 to 1 range of Color, so a channel of 255
        /// becomes 1.0 and 51 becomes 0.2.
        /// </summary>
        public Color lineColorInOverview = new Color(StripColorsInOverview.legInvalidLine.r / 255f, StripColorsInOverview.legInvalidLine.g / 255f, StripColorsInOverview.legInvalidLine.b / 255f, StripColorsInOverview.legInvalidLine.a / 255f);
        public Color32 lineColorInTrackup = new Color32(0, 0, 255, 255);
        public int sequenceNumber = -1;
        /// <summary>
        /// -1 marks that no end has been chosen; photoOnIndexPosition returns the zero vector for
        /// any negative value.
        /// </summary>
        public int photoOnIndex = -1;
        public bool required = true;
        public bool legRequired = true;
        /// <summary>
        /// Lift added to the end markers while preselect is active, and always added in
        /// EnableSeqEndPoint and DisableSeqEndPoints.
        /// </summary>
        public Vector3 preselectOffset = new Vector3(0, 0.25f, 0);

        /// <summary>
        /// Both containers exist from construction, but their GameObjects are only filled in by
        /// InitStartEndPoints and InitStripNumbers, which must run before any method that touches
        /// them.
        /// </summary>
        public LinePoints StartEndPoints = new LinePoints();
        public StripNumber StripNumbers = new StripNumber();
        private bool isInit = true;

        
        public List<FlightPlanPhotoPosition> Photos = new List<FlightPlanPhotoPosition>();
        /// <summary>
        /// Polyline of the trackup background; InitTrackupLine and DisplayTrackupBackground index
        /// its first and last elements, so it must hold at least one point before either is called.
        /// </summary>
        public List<Vector3> trackupBackgroundPoints = new List<Vector3>();
        public Color32 trackupBackgroundColor = Color.clear;

        public FlyPlanStrip()
        {
        }
        /// <summary>
        /// Position of the first photo of the full range, read from the loader each time rather
        /// than cached.
        /// </summary>
        public Vector3 firstPhotoPosition
        {
            get
            {
                return getPhotoPositionAtIndex(firstPhotoIndex);
            }
            
        }

        public Vector3 lastPhotoPosition
        {
            get
            {
                return getPhotoPositionAtIndex(lastPhotoIndex );
            }
           
        }
        public Vector3 displayedFirstPhotoPosition
        {
            get
            {
                return getPhotoPositionAtIndex(displayedFirstPhotoIndex);
            }
            
        }

        public Vector3 displayedLastPhotoPosition
        {
            get
            {
                return getPhotoPositionAtIndex(displayedLastPhotoIndex);
            }
            
        }

        /// <summary>
        /// The index is a position in the global photo list, not an offset within the strip, and it
        /// is checked against the full range rather than the displayed one: with firstPhotoIndex 40
        /// and lastPhotoIndex 52, index 45 returns that photo and index 53 returns null.
        /// </summary>
        public FlightPlanPhotoPosition getPhotoAtIndex(int index)
        {
            if (index >= firstPhotoIndex && index <= lastPhotoIndex)
            {
                return ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[index];
            }else
            {
                return null;
            }
           
        }

        /// <summary>
        /// Same range test as getPhotoAtIndex, but an out-of-range index yields the zero vector,
        /// which callers cannot tell apart from a photo that actually sits at the origin.
        /// </summary>
        private Vector3 getPhotoPositionAtIndex(int index)
        {
            if (index >= firstPhotoIndex && index <= lastPhotoIndex)
            {
                return ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[index].position;
            }else
            {
                return new Vector3(0, 0, 0);
            }

           
        }


        /// <summary>
        /// Picks a border, line and fill palette from legId, where legIds 1, 2 and 3 each have
        /// their own colors and any other legId keeps the invalid fills. A refly strip replaces
        /// only the fills. The "on" fill then goes to whichever displayed end equals photoOnIndex,
        /// and the other end gets the "off" fill; when photoOnIndex matches neither end, both get
        /// "off". If both displayed indices are equal and match, the first-end branch wins.
        /// </summary>
        public void setOverviewColorFormat()
        {
            Color32 firstFillColor = StripColorsInOverview.legInvalidFillOn;
            Color32 secondFillColor = StripColorsInOverview.legInvalidFillOff;
            if (this.legId == 1)
            {
                displayedFirstPhotoBorderColorInOverview = StripColorsInOverview.legOneBorder;
                displayedLastPhotoBorderColorInOverview = StripColorsInOverview.legOneBorder;
                lineColorInOverview = StripColorsInOverview.legOneLine;
                firstFillColor = StripColorsInOverview.legOneFillOn;
                secondFillColor = StripColorsInOverview.legOneFillOff;
            }
            else if (this.legId == 2)
            {
                displayedFirstPhotoBorderColorInOverview = StripColorsInOverview.legTwoBorder;
                displayedLastPhotoBorderColorInOverview = StripColorsInOverview.legTwoBorder;
                lineColorInOverview = StripColorsInOverview.legTwoLine;
                firstFillColor = StripColorsInOverview.legTwoFillOn;
                 secondFillColor = StripColorsInOverview.legTwoFillOff;
            }
            else if (this.legId == 3)
            {
                displayedFirstPhotoBorderColorInOverview = StripColorsInOverview.legThreeBorder;
                displayedLastPhotoBorderColorInOverview = StripColorsInOverview.legThreeBorder;
                lineColorInOverview = StripColorsInOverview.legThreeLine;
                firstFillColor = StripColorsInOverview.legThreeFillOn;
                 secondFillColor = StripColorsInOverview.legThreeFillOff;
            }else
            {
                 displayedFirstPhotoBorderColorInOverview = StripColorsInOverview.legInvalidBorder;
                 displayedLastPhotoBorderColorInOverview = StripColorsInOverview.legInvalidBorder;
                 lineColorInOverview = StripColorsInOverview.legInvalidLine;
            }

            if (legRefly)
            {
                firstFillColor = StripColorsInOverview.reflyFillOn;
                secondFillColor = StripColorsInOverview.reflyFillOff;
            }

            if (photoOnIndex == displayedFirstPhotoIndex)
            {
                 displayedFirstPhotoFillColorInOverview = firstFillColor;
                 displayedLastPhotoFillColorInOverview = secondFillColor;
            }else if (photoOnIndex == displayedLastPhotoIndex)
            {
                 displayedFirstPhotoFillColorInOverview = secondFillColor;
                 displayedLastPhotoFillColorInOverview = firstFillColor;
            }else
            {
                 displayedFirstPhotoFillColorInOverview = secondFillColor;
                 displayedLastPhotoFillColorInOverview = secondFillColor;
            }
        }

        /// <summary>
        /// Midpoint of the stored ends; it halves each vector before adding, so the result matches
        /// (start + end) / 2.
        /// </summary>
        public Vector3 centerPosition
        {
            get
            { 
                return startPosition/2 + endPosition/2;
            }
        }

        /// <summary>
        /// Position of the chosen camera-on photo, or the zero vector when no side has been chosen.
        /// </summary>
        public Vector3 photoOnIndexPosition
        {
            get
            {
                if (this.photoOnIndex < 0)
                {
                    return new Vector3(0, 0, 0);
                }
                else
                {
                    return getPhotoPositionAtIndex(photoOnIndex);
                }
            }
        }


        /// <summary>
        /// camOnSide 1 selects the displayed first photo and 2 the displayed last; any other value
        /// resets the field to -1. The local variable hides the field until the final assignment.
        /// </summary>
        public void setPhotoOnIndex(int camOnSide)
        {
            int photoOnIndex = -1;
            if (camOnSide == 1)
            {
                photoOnIndex = displayedFirstPhotoIndex;
            }
            else if (camOnSide == 2)
            {
                photoOnIndex = displayedLastPhotoIndex;
            }
            this.photoOnIndex = photoOnIndex;
        }

        /// <summary>
        /// Builds a rectangle of total width stripWidth around the stored ends, offsetting each end
        /// by half the width perpendicular to the strip in the XZ plane. For start (0,0,0), end
        /// (10,0,0) and width 4, xOffset is 2 and zOffset is 0, which gives corners (0,-2), (0,2),
        /// (10,2) and (10,-2) in x,z. All corners take the start's y. With no specification or a
        /// zero-length strip, it returns four zero vectors.
        /// </summary>
        public Vector3[] getFourCornersOfStrip()
        {
            if (specification == null)
            {
                return new Vector3[4];
            }
            float delta_x = endPosition.x - startPosition.x;
            float delta_z = endPosition.z - startPosition.z;
            float stripLength = (float)Math.Sqrt(delta_x * delta_x + delta_z * delta_z);
            Vector3[] v = new Vector3[4];
            if (stripLength == 0)
            {
                return new Vector3[4];
            }
            float zOffset = delta_z / stripLength * specification.stripWidth / 2;
            float xOffset = delta_x / stripLength * specification.stripWidth / 2;

            v[0].x = startPosition.x + zOffset;
            v[0].z = startPosition.z - xOffset;

            v[1].x = startPosition.x - zOffset;
            v[1].z = startPosition.z + xOffset;

            v[2].x = endPosition.x - zOffset;
            v[2].z = endPosition.z + xOffset;

            v[3].x = endPosition.x + zOffset;
            v[3].z = endPosition.z - xOffset;

            v[0].y = startPosition.y;
            v[1].y = startPosition.y;
            v[2].y = startPosition.y;
            v[3].y = startPosition.y;
            
            return v;
        }

        /// <summary>
        /// A strip counts as visible only when both its leg is required and its leg is shown; most
        /// Enable methods force their argument to false when this is false.
        /// </summary>
        public bool show
        {
             get{
                return (legRequired && legShown);
            }
        }
        /// <summary>
        /// Created once in InitStrip and reused afterwards, because InitStrip skips creation when a
        /// line already exists.
        /// </summary>
        public VectorLine FlyLine
        {
            get;
            set;
        }

        public FlightPlanPhotoPosition GetFirstPhoto()
        {
            return getPhotoAtIndex(displayedFirstPhotoIndex);
        }

        public FlightPlanPhotoPosition GetLastPhoto()
        {
            return getPhotoAtIndex(displayedLastPhotoIndex);
        }

        /// <summary>
        /// Reads a global loader flag, so every strip gives the same answer.
        /// </summary>
        public bool showBackgroundInTrackup
        {
            get{
                return (FlyPlanLoader.boolRecord.StripSegmentPlan==true);
            }
        }
        public VectorLine TrackupLine
        {
            get
            {
                return trackupLine;
            }
            set
            {
                trackupLine = value;
            }
        }
        /// <summary>
        /// Uses the stored ends, which change only when a GetFlatCurrent getter runs, so the result
        /// reflects the last such call.
        /// </summary>
        public Vector3 GetDirection()
        {
            return endPosition - startPosition;
        }
        public Vector3 GetFlatDirection()
        {
            Vector3 dir = endPosition - startPosition;
             return new Vector3(dir.x, 0.0f, dir.z);
        }

        /// <summary>
        /// Keeps the full 3D vector: it points from start to end when the interaction reports the
        /// start point as selected, and from end to start otherwise.
        /// </summary>
        public Vector3 GetFlatSelectedDirection()
        {
            if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsStartPointSelected)
            {
                return (endPosition - startPosition);
            }
            else{
                return (startPosition - endPosition);
            }

        }
        /// <summary>
        /// Takes x and z from the first photo of the full range and replaces y with the shared
        /// static Height plus the leg's vertical offset. For example, Height 1 and LegOffset.y -0.2
        /// give y 0.8, so all strips of one leg lie in one plane.
        /// </summary>
        public Vector3 GetFlatOriginalStartPosition()
        {
            Vector3 pos = getPhotoPositionAtIndex(firstPhotoIndex);
            return new Vector3(pos.x, Height + LegOffset.y, pos.z);
        }
        public Vector3 GetFlatOriginalEndPosition()
        {
            Vector3 pos = getPhotoPositionAtIndex(lastPhotoIndex);
            return new Vector3(pos.x, Height + LegOffset.y, pos.z);
        }
        public Vector3 GetFlatOriginalMidPoint()
        {
            return (GetFlatOriginalStartPosition() + GetFlatOriginalEndPosition()) * 0.5f;
        }
        public float GetFlatOriginalLength()
        {
            return Vector3.Distance(GetFlatOriginalStartPosition(), GetFlatOriginalEndPosition());
        }
        /// <summary>
        /// Inclusive photo count: first 40 and last 52 give |52 - 39| = 13. When last is first
        /// minus one, the count is 0, and GetOriginalPhotoSpacing's float division then yields
        /// infinity or NaN instead of throwing.
        /// </summary>
        public int GetOriginalPhotoCount()
        {
            return Mathf.Abs((lastPhotoIndex - (firstPhotoIndex - 1)));
        }
        public float GetOriginalPhotoSpacing()
        {
            return GetFlatOriginalLength() / (float)GetOriginalPhotoCount();
        }

        /// <summary>
        /// Besides returning the flattened position, this stores the unflattened photo position in
        /// startPosition; DisplayStrip, SetNormalView and the midpoint and length getters refresh
        /// the stored ends this way.
        /// </summary>
        public Vector3 GetFlatCurrentStartPosition()
        {
            Vector3 pos = getPhotoPositionAtIndex(displayedFirstPhotoIndex);
            startPosition = pos;
            return new Vector3(pos.x, Height + LegOffset.y, pos.z);
        }
        public Vector3 GetFlatCurrentEndPosition()
        {
            Vector3 pos = getPhotoPositionAtIndex(displayedLastPhotoIndex);
            endPosition = pos;
            return new Vector3(pos.x, Height + LegOffset.y, pos.z);
        }

        /// <summary>
        /// Unlike the flat version, this keeps the photo's own y and leaves startPosition
        /// untouched.
        /// </summary>
        public Vector3 GetCurrentStartPosition()
        {
            Vector3 pos = getPhotoPositionAtIndex(displayedFirstPhotoIndex);
            return new Vector3(pos.x, pos.y, pos.z);
        }
        public Vector3 GetCurrentEndPosition()
        {
            Vector3 pos = getPhotoPositionAtIndex(displayedLastPhotoIndex);
            return new Vector3(pos.x, pos.y, pos.z);
        }
        /// <summary>
        /// Calling this also refreshes both startPosition and endPosition through the two getters.
        /// </summary>
        public Vector3 GetFlatCurrentMidPoint()
        {
            return (GetFlatCurrentStartPosition() + GetFlatCurrentEndPosition()) * 0.5f;
        }
        public float GetFlatCurrentLength()
        {
            return Vector3.Distance(GetFlatCurrentStartPosition(), GetFlatCurrentEndPosition());
        }
        /// <summary>
        /// Same inclusive count as GetOriginalPhotoCount, taken over the displayed range.
        /// </summary>
        public int GetCurrentPhotoCount()
        {
            return Mathf.Abs((displayedLastPhotoIndex - (displayedFirstPhotoIndex - 1)));
        }
        public float GetCurrentPhotoSpacing()
        {
            return GetFlatCurrentLength() / (float)GetCurrentPhotoCount();
        }
        /// <summary>
        /// Offsets the start marker along the negative of its own local up axis, by a distance
        /// taken from the object scaler. It returns zero when the marker has not been created yet,
        /// so callers can add it unconditionally.
        /// </summary>
        public Vector3 GetStartOffset()
        {
            if (StartEndPoints.StartPoint == null)
            {
                return Vector3.zero;
            }

			var k = -Vector3.Normalize(StartEndPoints.StartPoint.transform.up);
			return k * ConfigurationFilesLoader.ObjectScaler_Instance.GetStartEndOffset();

        }

        public Vector3 GetEndOffset()
        {
            if (StartEndPoints.EndPoint == null)
            {
                return Vector3.zero;
            }
			
			var k = -Vector3.Normalize(StartEndPoints.EndPoint.transform.up);
			return k * ConfigurationFilesLoader.ObjectScaler_Instance.GetStartEndOffset();
			
        }

        /// <summary>
        /// Treats this strip as a point plus direction and the given segment as another point plus
        /// direction; both the boolean result and intersectPos come straight from
        /// Math3d.LineLineIntersection.
        /// </summary>
        public bool DoesIntersectStrip(Vector3 start, Vector3 end, out Vector3 intersectPos)
        {
            Debug.Log("DOES INTERSECT");
            return Math3d.LineLineIntersection(out intersectPos,
                this.startPosition, this.endPosition - this.startPosition,
                start, end - start);
        }
        /// <summary>
        /// The stored startPosition and endPosition must be set before this runs, because they seed
        /// the first line points. Only legIds 1, 2 and 3 choose a color and a loader LegOffset; any
        /// other legId leaves stripColor at its default and LegOffset unchanged.
        /// </summary>
        public void InitStrip()
        {
            Vector3[] linePoints = new Vector3[2] { startPosition,endPosition};
            if (FlyLine == null)
            {
                FlyLine  = new VectorLine("Strip id:" + id + ",sectionId:" + sectionId + ",legId:" + legId + ",userId:" + userId, linePoints, ConfigurationFilesLoader.FlyPlanLoader_Instance.LineMaterial, 1f, LineType.Continuous, Joins.Weld);

                switch (legId)
                {
                    case 1:
                        stripColor = Color.blue;
                        LegOffset = ConfigurationFilesLoader.FlyPlanLoader_Instance.LegBottomOffset;
                        break;
                    case 2:
                        stripColor = Color.red;
                        LegOffset = ConfigurationFilesLoader.FlyPlanLoader_Instance.LegMidOffset;
                        break;
                    case 3:
                        stripColor = Color.black;
                        LegOffset = ConfigurationFilesLoader.FlyPlanLoader_Instance.LegTopOffset;
                        break;
                }
                // Renderer.material gives this renderer its own material instance, so the color
                // change does not spread to other lines that share LineMaterial.
                FlyLine.vectorObject.GetComponent<Renderer>().material.color = stripColor;

                FlyLine.vectorObject.transform.SetParent(ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanStripsParent(legId));
                // The line points are expressed in the parent's space, so the object itself sits
                // at the parent origin.
                FlyLine.vectorObject.transform.localPosition = Vector3.zero;
                FlyLine.vectorObject.tag = "FlyPlanStrip";
                FlyLine.Draw3D();
            }
            InitPreselectNumber();
            InitStripShadow();
            if (isSinglePhotoStrip)
            {
                InitSingleshot();
            }
            // The displayed range is reset after the helpers above run; those helpers only read
            // the full range, so after init the whole strip is shown.
            displayedFirstPhotoIndex = firstPhotoIndex;
            displayedLastPhotoIndex = lastPhotoIndex;
        }
        public void InitStartEndPoints()
        {
            StartEndPoints.InitStartEndPoints(this);
        }
        public void InitStripNumbers(float offsetY)
        {
            StripNumbers.InitStripNumbers(this, offsetY);
        }
        /// <summary>
        /// The box is as long as the full original strip along its local z axis, colliderScaler
        /// wide and 3.1 times that high. It is centered on the original midpoint plus LegOffset and
        /// turned by LookAt toward the original end, so local z follows the strip. The renderer is
        /// hidden, leaving only a trigger volume, and Height, LegOffset and colliderScaler must
        /// already be set.
        /// </summary>
        public void InitStripCollider()
        {
            float len = GetFlatOriginalLength();
            colliderObject = (GameObject)UnityEngine.Object.Instantiate(GameObject.CreatePrimitive(PrimitiveType.Cube), Vector3.zero, Quaternion.identity);
            colliderObject.transform.SetParent(ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanStripsCollidersParent(legId));
            colliderObject.name = "Strip Collider id:" + id + ",sectionId:" + sectionId + ",legId:" + legId + ",userId:" + userId;
            colliderObject.transform.ResetTransform();
            colliderObject.SetLocalScale(new Vector3(colliderScaler, colliderScaler * 3.1f, len));
            colliderObject.SetPosition(GetFlatOriginalMidPoint() + LegOffset);
            colliderObject.transform.LookAt(GetFlatOriginalEndPosition());
            colliderObject.GetComponent<Renderer>().enabled = false;
            colliderObject.layer = _STRIP_LAYER;
            colliderBox = colliderObject.GetComponent<BoxCollider>();
            colliderBox.isTrigger = true;

        }

        GameObject preselectNumberObject = null;
        private GameObject preselectNumberBG;

        private float initPreselectBGWidth;
        /// <summary>
        /// Built only once per strip and left hidden until EnableSeqNumber shows it. It is laid
        /// flat by a 90-degree turn about x, placed 0.05 above the original midpoint, and its
        /// background width is the starting width times the text length: for example, base 0.3 with
        /// text "12" gives 0.6.
        /// </summary>
        private void InitPreselectNumber()
        {
            if (preselectNumberObject == null)
            {
                preselectNumberObject = (GameObject)UnityEngine.Object.Instantiate(ConfigurationFilesLoader.FlyPlanLoader_Instance.Preselect_SeqNumberPrefab);
                preselectNumberObject.transform.SetParent(ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanStripsSeqNumbersParent(legId));
                preselectNumberObject.name = "Strip id:" + id + ",sectionId:" + sectionId + ",legId:" + legId + ",userId:" + userId + "-Seq Number";
                preselectNumberObject.SetLocalPosition(GetFlatOriginalMidPoint() + new Vector3(0,0.05f,0));
                preselectNumberObject.SetRotation(Quaternion.Euler(new Vector3(90, 0, 0)));

                preselectNumberObject.GetComponent<TextMesh>().color = Color.red;

                preselectNumberBG = GameObjectExtensions.FindChildTransform(preselectNumberObject,"Background").gameObject;
                preselectNumberBG.GetComponent<Renderer>().material.color = Color.white;
                initPreselectBGWidth = preselectNumberBG.transform.localScale.x;
                preselectNumberBG.SetLocalScaleX(preselectNumberObject.GetComponent<TextMesh>().text.Length*initPreselectBGWidth);

                preselectNumberObject.SetActive(false);
            }
        }

        private VectorLine flyLineShadow = null;
        /// <summary>
        /// Draws the full original extent 0.001 below the main line so it shows underneath it.
        /// Setting sharedMaterial changes the LineMaterial asset itself, so any renderer still
        /// using that material without its own instance also turns black.
        /// </summary>
        private void InitStripShadow()
        {
            Vector3[] linePoints = new Vector3[2] { GetFlatOriginalStartPosition() + new Vector3(0, -0.001f, 0), GetFlatOriginalEndPosition() + new Vector3(0, -0.001f, 0) };

            flyLineShadow = new VectorLine("Strip Shadow id:" + id + ",sectionId:" + sectionId + ",legId:" + legId + ",userId:" + userId, linePoints, ConfigurationFilesLoader.FlyPlanLoader_Instance.LineMaterial, 1f, LineType.Continuous, Joins.Weld);
            flyLineShadow.vectorObject.GetComponent<Renderer>().sharedMaterial.color = Color.black;
            flyLineShadow.vectorObject.transform.SetParent(ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanStripsShadowParent(legId));
            flyLineShadow.Draw3D();
        }
        
        SingleShotRenderer singleShot;
        /// <summary>
        /// Called only for single-photo strips, so singleShot stays null on every other strip.
        /// </summary>
        private void InitSingleshot()
        {
            singleShot = new SingleShotRenderer();
            singleShot.CreateSingleShot(ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanStripsSingleShotParent(legId), this, GetFlatOriginalMidPoint() + new Vector3(0, 0.025f, 0), GetFlatOriginalLength());        
        }


        /// <summary>
        /// Builds three hidden lines: the background polyline and two short extension lines. The
        /// polyline is reversed when its first point lies nearer the current start than the current
        /// end. The extension anchored at the first point then runs along the start-to-end flat
        /// direction, and the one at the last point runs the opposite way. The offset is that flat
        /// direction scaled by StartEndLineScale, so a direction of (100,0,0) with scale 0.05 gives
        /// (5,0,0). The getters used here also refresh the stored ends.
        /// </summary>
        public void InitTrackupLine()
        {
                trackupLine = new VectorLine("Trackup Background Line id:" + id + ",sectionId:" + sectionId + ",legId:" + legId + ",userId:" + userId, trackupBackgroundPoints.ToArray(), ConfigurationFilesLoader.FlyPlanLoader_Instance.LineMaterial, 1, LineType.Continuous, Joins.Fill);
                trackupLine.vectorObject.GetComponent<Renderer>().material.color = Color.gray;
                trackupLine.active = false;
                trackupLine.vectorObject.transform.parent = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanStripsTrackupBackgrounParent(legId);
                trackupLine.Draw3D();

                float scalerX = ConfigurationFilesLoader.TrackupView_Instance.StartEndLineScale;
                Vector3 h = GetFlatDirection();


                Vector3 offset = Vector3.Scale(h, new Vector3(scalerX, 1, scalerX));
                if (UnityHelper.Distance(trackupBackgroundPoints[0], GetFlatCurrentStartPosition()) < UnityHelper.Distance(trackupBackgroundPoints[0], GetFlatCurrentEndPosition()))
                {
                    trackupBackgroundPoints.Reverse();
                }
                Vector3 sPoint = trackupBackgroundPoints[0];
                Vector3 ePoint = sPoint + offset;
                trackupStartPoints = new Vector3[2] { sPoint, ePoint };
                trackupStartLine = new VectorLine("Trackup Background Start Line id:" + id + ",sectionId:" + sectionId + ",legId:" + legId + ",userId:" + userId, trackupStartPoints, ConfigurationFilesLoader.FlyPlanLoader_Instance.LineMaterial, 1f, LineType.Continuous, Joins.Fill);

                trackupStartLine.vectorObject.GetComponent<Renderer>().material.color = Color.gray;
                trackupStartLine.active = false;
                trackupStartLine.vectorObject.transform.parent = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanStripsTrackupBackgrounParent(legId);
                trackupStartLine.Draw3D();

                Vector3 sPoint2 = trackupBackgroundPoints[trackupBackgroundPoints.Count - 1];
                Vector3 ePoint2 = sPoint2 - offset;
                trackupEndPoints = new Vector3[2] { sPoint2, ePoint2 };
                trackupEndLine = new VectorLine("Trackup Background End Line id:" + id + ",sectionId:" + sectionId + ",legId:" + legId + ",userId:" + userId, trackupEndPoints, ConfigurationFilesLoader.FlyPlanLoader_Instance.LineMaterial, 1f, LineType.Continuous, Joins.Fill);
                trackupEndLine.vectorObject.GetComponent<Renderer>().material.color = Color.gray;
                trackupEndLine.active = false;
                trackupEndLine.vectorObject.transform.parent = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanStripsTrackupBackgrounParent(legId);
                trackupEndLine.Draw3D();
        }

        private VectorLine trackupStartLine = null;
        private Vector3[] trackupStartPoints;

        private VectorLine trackupEndLine = null;
        private Vector3[] trackupEndPoints;

        private void InitTestPoints()
        {
            Vector3[] linePoints;
            VectorPoints points;
            Vector3 offset;
            Color color;

            linePoints = new Vector3[2] { Vector3.zero, Vector3.zero };
            points = new VectorPoints("Test Start Point " + id, linePoints, null, 1);
            points.vectorObject.transform.SetParent(ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanUpdatedPhotosParent((int)legId));
            offset = new Vector3(0, 0.01f, 0);
            color = Color.white;
            points.material = ConfigurationFilesLoader.FlyPlanLoader_Instance.RedMaterial;
            points.vectorObject.transform.position = GetFlatOriginalStartPosition() + offset;
            points.active = true;

            points.Draw3D();

            linePoints = new Vector3[2] { Vector3.zero, Vector3.zero };
            points = new VectorPoints("Test End Point " + id, linePoints, null, 1);
            points.vectorObject.transform.SetParent(ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanUpdatedPhotosParent((int)legId));
            points.material = ConfigurationFilesLoader.FlyPlanLoader_Instance.RedMaterial;
            points.vectorObject.transform.position = GetFlatOriginalEndPosition() + offset;
            points.active = true;
            points.Draw3D();

            linePoints = new Vector3[2] { Vector3.zero, Vector3.zero };
            points = new VectorPoints("Test BG Start Point " + id, linePoints, null, 1);
            points.vectorObject.transform.SetParent(ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanUpdatedPhotosParent((int)legId));
            points.material = ConfigurationFilesLoader.FlyPlanLoader_Instance.RedMaterial;
            points.vectorObject.transform.position = trackupBackgroundPoints[0] + offset;
            points.active = true;

            points.Draw3D();

            linePoints = new Vector3[2] { Vector3.zero, Vector3.zero };
            points = new VectorPoints("Test BG End Point " + id, linePoints, null, 1);
            points.vectorObject.transform.SetParent(ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanUpdatedPhotosParent((int)legId));
            points.material = ConfigurationFilesLoader.FlyPlanLoader_Instance.RedMaterial;
            points.vectorObject.transform.position = trackupBackgroundPoints[trackupBackgroundPoints.Count - 1] + offset;
            points.active = true;
            points.Draw3D();

        }

        void DisplayPsuSingleStrip()
        {

            if (!(FlyPlanLoader.globBoolRecord.is_PSU_job == true))
            {
                return;
            }
            if ((this.isSinglePhotoStrip == false))
            {
                return;
            }
            int camOnIndex = this.firstPhotoIndex + 1;
            if (FlyPlanLoader.boolRecord.show_flown_PSU==true)
            {
                if (this.alreadyAccepted == true)
                {
                }
                else if (this.alreadyFlown == true)
                {
                }
            }
            else
            {
                if (this.required == true)
                {
                }
                else
                {
                }
            }
        }

        /// <summary>
        /// display strip on runs list
        /// </summary>
        private void DisplayStrip()
        {
            // Runs UpdateLegOrder first so that LegOffset and the end markers are current before
            // any points are computed. If FlyLine has not been created, it stops after moving the
            // markers.
            UpdateLegOrder();
            if(FlyLine == null)
            {
                return;
            }
            // The main line follows the displayed range and the shadow below follows the full
            // range, so a trimmed strip shows its planned extent underneath.
            Vector3[] linePoints = new Vector3[2] { GetFlatCurrentStartPosition() + LegOffset, GetFlatCurrentEndPosition() + LegOffset };
            FlyLine.points3 = linePoints;
            FlyLine.vectorObject.transform.localPosition = Vector3.zero;

            if (!show)
            {
                FlyLine.active = false;
            }
            else
            {
                FlyLine.Draw3D();
            }

            //LINE SHADOW//
            Vector3[] points = new Vector3[2] { GetFlatOriginalStartPosition() + LegOffset + new Vector3(0, -0.001f, 0), GetFlatOriginalEndPosition() + LegOffset + new Vector3(0, -0.001f, 0) };
            flyLineShadow.points3 = points;
            flyLineShadow.Draw3D();

            //COLLIDER//
            colliderObject.SetLocalScale(new Vector3(colliderScaler, colliderScaler * 3.1f, GetFlatCurrentLength()));
            colliderObject.SetPosition(GetFlatCurrentMidPoint() + LegOffset);

        }

        /// <summary>
        /// Walks the full range and enables a tick only when enabled is true and the photo's id
        /// lies within the displayed range. For example, with range 40–52 displayed as 43–50, the
        /// ticks for ids 40–42 and 51–52 are disabled. Every photo is then redrawn at the given
        /// width.
        /// </summary>
        private void DisplayStripPhotoTicks(bool enabled, float linewidth)
        {
            for (int i = firstPhotoIndex; i <= lastPhotoIndex; i++)
            {
                FlightPlanPhotoPosition photo = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[i];
                if(photo.id >= displayedFirstPhotoIndex && photo.id <= displayedLastPhotoIndex && enabled)
                {
                    photo.IsDisablePhotoTick = false;
                }else
                {
                    photo.IsDisablePhotoTick = true;
                }
                
                 photo.SetNormalView(linewidth);
            }
            
        }
        /// <summary>
        /// Clamps the width to between 0.1 and 0.7, so 1.2 becomes 0.7 and 0.05 becomes 0.1. Only
        /// the extension at the background end nearer the last selection hit point is switched on,
        /// with ties going to the end extension. The other extension keeps whatever active state it
        /// had, and HideTrackupBackground is what turns both off.
        /// </summary>
        public void DisplayTrackupBackground(float linewidth)
        {
            float width = Mathf.Clamp(linewidth, 0.1f, 0.7f);
            trackupLine.active = true;
            trackupLine.lineWidth = width;
            trackupLine.points3 = trackupBackgroundPoints.ToArray();
            trackupLine.Draw3D();


            Vector3 pts0 = trackupBackgroundPoints[0];
            Vector3 pts1 = trackupBackgroundPoints[trackupBackgroundPoints.Count - 1];

            float disBetweenStartPointWithHitPoint = UnityHelper.Distance(pts0, ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectLineHitPoint);
            float disBetweenEndPointWithHitPoint = UnityHelper.Distance(pts1, ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectLineHitPoint);
            if (disBetweenStartPointWithHitPoint < disBetweenEndPointWithHitPoint)
            {
                trackupStartLine.active = true;
                trackupStartLine.lineWidth = width;
                trackupStartLine.points3 = trackupStartPoints;
                trackupStartLine.Draw3D();
            }
            else
            {
                trackupEndLine.active = true;
                trackupEndLine.lineWidth = width;
                trackupEndLine.points3 = trackupEndPoints;
                trackupEndLine.Draw3D();
            }
        }

        public void HideTrackupBackground()
        {
            trackupLine.active = false;
            trackupStartLine.active = false;
            trackupEndLine.active = false;
        }

        /// <summary>
        /// legOrder 1, 2 and 3 stack the legs at y offsets of -0.2, -0.1 and 0; any other value
        /// keeps the current LegOffset, such as the one InitStrip took from the loader.
        /// </summary>
        public void UpdateLegOrder()
        {
            switch (legOrder)
            {
                case 1:
                    LegOffset = new Vector3(0, -0.2f, 0);
                    break;
                case 2:
                    LegOffset = new Vector3(0, -0.1f, 0);
                    break;
                case 3:
                    LegOffset = Vector3.zero;
                    break;
            }
            UpdateEndPoints();
        }

        public void UpdateStrip()
        {
            DisplayStrip();
        }

        /// <summary>
        /// Does nothing until both markers exist. When the strip is hidden, it only deactivates
        /// them; showing them again is left to EnableEndPoints.
        /// </summary>
        public void UpdateEndPoints()
        {
            if (StartEndPoints.StartPoint != null && StartEndPoints.EndPoint != null)
            {
                if (!show)
                {
                    StartEndPoints.StartPoint.SetActive(false);
                    StartEndPoints.EndPoint.SetActive(false);
                }
                else
                {
                    Vector3 pos = GetFlatCurrentStartPosition() + GetStartOffset() + LegOffset;

                    StartEndPoints.StartPoint.transform.position = pos;

                    pos = GetFlatCurrentEndPosition() + GetEndOffset() + LegOffset;
                    StartEndPoints.EndPoint.transform.position = pos;

                    
                }
            }
        }

        /// <summary>
        /// Ticks are refreshed only for the selected strip, or for every strip while no run has
        /// started, and the loader's reset flag turns them all off.
        /// </summary>
        public void UpdateStripAndTicks(float photoWidth)
        {
            DisplayStrip();
            if (ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip == this || !ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted)
            DisplayStripPhotoTicks(!ConfigurationFilesLoader.FlyPlanLoader_Instance.IsResetTicks,photoWidth);
        }

        /// <summary>
        /// FlyLine and the shadow must exist before this is called, and the shadow is drawn at half
        /// the given width by SetLineWidth.
        /// </summary>
        public void ScaleStripLineWidth(float width)
        {
            SetLineWidth(width);
            FlyLine.Draw3D();
            flyLineShadow.Draw3D();
            if (isSinglePhotoStrip)
            {
                singleShot.UpdateSingleShot(width);
            }
        }


        /// <summary>
        /// The scaler is stored even when no collider exists yet, so a later InitStripCollider uses
        /// it; the next DisplayStrip sets the height back to 3.1 times this value.
        /// </summary>
        public void ScaleCollider(float scaler)
        {
            if (colliderObject != null)
            {
                colliderObject.SetLocalScale(new Vector3(scaler, scaler, GetFlatCurrentLength()));
            }
            colliderScaler = scaler;
        }

        /// <summary>
        /// The marker depths are captured once, on the first scale call, so repeated calls do not
        /// pile up the 0.1 added to z: a base depth of 0.5 gives 0.6 on every call.
        /// </summary>
        private float? startPointBaseDepth;
        private float? endPointBaseDepth;

        /// <summary>
        /// Both markers must exist. The y value comes from the flat current end, which already
        /// includes LegOffset.y, plus the marker offset; the method then subtracts offsetY and adds
        /// LegOffset.y again. For Height 1, LegOffset.y -0.2, a flat marker offset and offsetY 0.1,
        /// y is 1 - 0.2 - 0.1 - 0.2 = 0.5. The collider size is given in local units, so its world
        /// size follows the new scale.
        /// </summary>
        public void ScaleStripEndPoints(float scale,float offsetY)
        {
            if (!startPointBaseDepth.HasValue)
            {
                startPointBaseDepth = StartEndPoints.StartPoint.transform.localScale.z;
            }
            if (!endPointBaseDepth.HasValue)
            {
                endPointBaseDepth = StartEndPoints.EndPoint.transform.localScale.z;
            }
            StartEndPoints.StartPoint.transform.position = GetFlatCurrentStartPosition() + GetStartOffset();
            StartEndPoints.StartPoint.transform.SetPositionY(StartEndPoints.StartPoint.transform.position.y - offsetY + LegOffset.y);

            if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsPreselectActive)
            {
                StartEndPoints.StartPoint.transform.position += preselectOffset;
            }

            StartEndPoints.StartPoint.transform.localScale = new Vector3(scale,scale * 0.5f, startPointBaseDepth.Value + 0.1f);
            StartEndPoints.StartCollider.size = new Vector3(2, 2, 0.2f);


            StartEndPoints.EndPoint.transform.position = GetFlatCurrentEndPosition() + GetEndOffset();
            StartEndPoints.EndPoint.transform.SetPositionY(StartEndPoints.EndPoint.transform.position.y - offsetY + LegOffset.y);

            if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsPreselectActive)
            {
                StartEndPoints.EndPoint.transform.position += preselectOffset;
            }

            StartEndPoints.EndPoint.transform.localScale = new Vector3(scale, scale * 0.5f, endPointBaseDepth.Value + 0.1f);
            StartEndPoints.EndCollider.size = new Vector3(2, 2, 0.2f);
        }

        /// <summary>
        /// Each number sits beyond its original end along the flat strip direction, at numberOffset
        /// times scale: a unit direction along x, numberOffset 2 and scale 0.5 put the start number
        /// 1 unit before the start. A zero-length direction normalizes to zero, which leaves the
        /// numbers on the ends.
        /// </summary>
        public void ScaleStripNumbers(float scale,float scaler, float numberOffset, float offsetY)
        {
            StripNumbers.StartNumber.transform.position = (GetFlatOriginalStartPosition() - Vector3.Normalize(GetFlatDirection()) * numberOffset * scale);
            StripNumbers.StartNumber.transform.SetPositionY(StripNumbers.StartNumber.transform.position.y - offsetY + LegOffset.y);
            StripNumbers.StartNumber.transform.localScale = new Vector3(scale * scaler, scale * scaler, StripNumbers.StartNumber.transform.localScale.z );

            StripNumbers.EndNumber.transform.position = GetFlatOriginalEndPosition() + Vector3.Normalize(GetFlatDirection()) * numberOffset * scale;
            StripNumbers.EndNumber.transform.SetPositionY(StripNumbers.EndNumber.transform.position.y - offsetY + LegOffset.y);
            StripNumbers.EndNumber.transform.localScale = new Vector3(scale * scaler, scale * scaler, StripNumbers.EndNumber.transform.localScale.z);
        }

        /// <summary>
        /// The background is a child object, so its width is recomputed from the text length using
        /// the starting base width, and the parent's new scale is applied on top of that.
        /// </summary>
        public void ScalePreselectNumber(float scale)
        {
            preselectNumberObject.SetLocalScale(new Vector3(scale, scale, scale));
            preselectNumberBG.SetLocalScaleX(preselectNumberObject.GetComponent<TextMesh>().text.Length * initPreselectBGWidth);

        }

        /// <summary>
        /// Moves the label to the current midpoint, but the background width is only recomputed
        /// when ScalePreselectNumber runs.
        /// </summary>
        public void SetPreselectNumber(int num)
        {

            preselectNumberObject.GetComponent<TextMesh>().text = num.ToString();
            preselectNumberObject.SetLocalPosition(GetFlatCurrentMidPoint() + new Vector3(0,0.05f,0));
        }

        /// <summary>
        /// Unlike DisplayStrip, these points carry no LegOffset and no Draw3D call is made here.
        /// The shadow is shown only while the displayed range differs from the full range, so it
        /// marks the trimmed-off part.
        /// </summary>
        public void SetNormalView(float linewidth)
        {
            SetLineColor(lineColorInOverview);
            SetLineWidth(linewidth);

            Vector3 p0 = GetFlatCurrentStartPosition();
            Vector3 p1 = GetFlatCurrentEndPosition();
            Vector3[] points = new Vector3[2] { p0, p1};
            FlyLine.points3 = points;
            if (!show)
            {
                FlyLine.active = false;
            }
            else
            {
                FlyLine.active = true;
            }

            if (firstPhotoIndex != displayedFirstPhotoIndex || lastPhotoIndex != displayedLastPhotoIndex)
            {
                flyLineShadow.active = true;
            }
            else
            {
                flyLineShadow.active = false;
            }
        }

        /// <summary>
        /// Always applies lineColorInTrackup and activates the line whether or not the strip is
        /// shown.
        /// </summary>
        public void SetTrackupView(Color color,float linewidth)
        {
            SetLineColor(lineColorInTrackup);
            SetLineWidth(linewidth);
            FlyLine.active = true;
            FlyLine.Draw3D();
        }
        public void SetLineColor(Color color)
        {
            FlyLine.vectorObject.GetComponent<Renderer>().material.color = color;
        }
        public void SetLineOverviewColor()
        {
            FlyLine.vectorObject.GetComponent<Renderer>().material.color = lineColorInOverview;
        }

        /// <summary>
        /// The shadow always gets half the main line's width.
        /// </summary>
        public void SetLineWidth(float width)
        {
            FlyLine.lineWidth = width;
            flyLineShadow.lineWidth = width * 0.5f;
        }
        public void EnableStrip(bool enable) 
        {
            if (!show)
            {
                enable = false;
            }
            FlyLine.active = enable;
        }


        /// <summary>
        /// The requested value is first stored in the static flag shared by all strips. Adjust-line
        /// mode or a hidden strip then forces the collider off. Otherwise, it is forced on during
        /// run sequencing, or during run selection while end point colliders are off, whatever was
        /// requested. That last test reads the static flag that the most recent
        /// EnableEndPointColliders call on any strip left behind.
        /// </summary>
        public void EnableStripCollider(bool enable)
        {
            stripCollidersEnabled = enable;
            if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLine || !show)
            {
                enable = false;
            }
            else if ((!ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLine && !endPointCollidersEnabled && RunSelectButtonScript.Instance.IsRunSelection)||
                SequenceButtonScript.isRunSequence)
            {//Select strip or Run strip
                enable = true;
            }
            if (colliderBox != null)
            {
                colliderBox.enabled = enable;
            }
        }

        /// <summary>
        /// Applies to every photo in the full range, including photos outside the displayed range.
        /// </summary>
        public void EnableStripPhotoTickColliders(bool enable)
        {
			if (!this.show) {
				enable = false;
			}
            for (int i = firstPhotoIndex; i <= lastPhotoIndex; i++)
            {
                FlightPlanPhotoPosition photo = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[i];
                photo.EnablePhotoTickCollider(enable);
            }
        }

        public void EnableEndPoints(bool enable) 
        {
            if (!show)
            {
                enable = false;
            }
			StartEndPoints.StartPoint.SetActive(enable);
			StartEndPoints.EndPoint.SetActive(enable);

        }

        /// <summary>
        /// The null check covers only the container; StartNumber and EndNumber must exist, so
        /// InitStripNumbers must have run. The show flag is not consulted here.
        /// </summary>
        public void EnableStripNumbers(bool enable)
        {
            if (StripNumbers != null)
            {
                StripNumbers.StartNumber.SetActive(enable);
                StripNumbers.EndNumber.SetActive(enable);
            }
        }
        /// <summary>
        /// The request is stored in the shared static flag before the show check, so
        /// EnableStripCollider sees what was asked for rather than what was applied.
        /// </summary>
        public void EnableEndPointColliders(bool enable)
        {
            endPointCollidersEnabled = enable;
            if (!show)
            {
                enable = false;
            }
            StartEndPoints.StartCollider.enabled = enable;
            StartEndPoints.EndCollider.enabled = enable;
        }

        public void EnableStripShadow(bool enable)
        {
            if (flyLineShadow != null)
            {
                flyLineShadow.active = enable;
            }
        }

        public void EnableSeqNumber(bool enable)
        {
            if (!show)
            {
                enable = false;
            }
            preselectNumberObject.SetActive(enable);
        }

        /// <summary>
        /// activeSelf reflects only this object's own flag, not whether its parents are active.
        /// </summary>
        public bool IsSeqNumberEnabled()
        {
            return preselectNumberObject.activeSelf;
        }
        /// <summary>
        /// Only valid on single-photo strips, because singleShot is created only by InitSingleshot.
        /// </summary>
        public void EnableSingleShot(bool enable)
        {
            singleShot.EnableSingleShot(enable);
        }


        /// <summary>
        /// The end whose index equals photoOnIndex gets the bottom material on its sub mesh, and
        /// the other end gets the top material. When neither end matches, the materials stay as
        /// they were. In every case, both markers are moved to the current ends and raised by
        /// preselectOffset.
        /// </summary>
        public void EnableSeqEndPoint()
        {
            if (photoOnIndex == displayedFirstPhotoIndex)
            {
                StartEndPoints.StartSubMesh.GetComponent<Renderer>().sharedMaterial = StartEndPoints.BottomMaterial;
                StartEndPoints.EndSubMesh.GetComponent<Renderer>().sharedMaterial = StartEndPoints.TopMaterial;
            }
            else if (photoOnIndex == displayedLastPhotoIndex)
            {
                StartEndPoints.StartSubMesh.GetComponent<Renderer>().sharedMaterial = StartEndPoints.TopMaterial;
                StartEndPoints.EndSubMesh.GetComponent<Renderer>().sharedMaterial = StartEndPoints.BottomMaterial;

            }
            StartEndPoints.StartPoint.SetLocalPosition(GetFlatCurrentStartPosition() + GetStartOffset() + LegOffset + preselectOffset);
            StartEndPoints.EndPoint.SetLocalPosition(GetFlatCurrentEndPosition() + GetEndOffset() + LegOffset + preselectOffset);
        }
        /// <summary>
        /// Puts both ends back to the same material pair, so neither end stands out, and moves them
        /// exactly as EnableSeqEndPoint does.
        /// </summary>
        public void DisableSeqEndPoints()
        {
                StartEndPoints.StartPoint.GetComponent<Renderer>().sharedMaterial = StartEndPoints.BottomMaterial;
                StartEndPoints.StartSubMesh.GetComponent<Renderer>().sharedMaterial = StartEndPoints.TopMaterial;

                StartEndPoints.EndPoint.GetComponent<Renderer>().sharedMaterial = StartEndPoints.BottomMaterial;
                StartEndPoints.EndSubMesh.GetComponent<Renderer>().sharedMaterial = StartEndPoints.TopMaterial;

            StartEndPoints.StartPoint.SetLocalPosition(GetFlatCurrentStartPosition() + GetStartOffset() + LegOffset + preselectOffset);
            StartEndPoints.EndPoint.SetLocalPosition(GetFlatCurrentEndPosition() + GetEndOffset() + LegOffset + preselectOffset);
        }

        /// <summary>
        /// Prints the stored ends, which reflect the last GetFlatCurrent call rather than a fresh
        /// lookup.
        /// </summary>
        public override string ToString()
        {
            string output = string.Empty;
            output += "Strip " + id+"-"+sectionId+"-"+legId +" ("+sequenceNumber+"): "+"[" + startPosition.x + "," + startPosition.y + "," + startPosition.z + "] --> " + "[" + endPosition.x + "," + endPosition.y + "," + endPosition.z + "] ";
            return output;
        }

        /// <summary>
        /// Each GetFlatCurrent call here also refreshes the stored ends, so calling Details updates
        /// startPosition and endPosition.
        /// </summary>
        public string Details()
        {
            string output = string.Empty;
            output += "Strip id:" + id + "-secid:" + sectionId + "-legid:" + legId + "-seqnum:" + sequenceNumber + ": " + "[" + GetFlatCurrentStartPosition().x + "," + GetFlatCurrentStartPosition().y + "," + GetFlatCurrentStartPosition().z + "] --> " + "[" + GetFlatCurrentEndPosition().x + "," + GetFlatCurrentEndPosition().y + "," + GetFlatCurrentEndPosition().z + "] ";
            return output;
        }

        /// <summary>
        /// Parses names built by InitStripCollider. "Strip Collider
        /// id:7,sectionId:3,legId:2,userId:9" loses its prefix and the lowercase "id:", then the
        /// three labels and the commas, leaving "7:3:2:9". That splits into the id, section, leg
        /// and user in that order. The replacements are case-sensitive, so "Id:" inside the other
        /// labels is not removed by the "id:" step.
        /// </summary>
        public static string[] GetStripColliderInfo(string stripname)
        {
            string allIDs = stripname.Replace("Strip Collider ", string.Empty).Replace("id:", string.Empty).Replace("sectionId", string.Empty).Replace("legId", string.Empty).Replace("userId", string.Empty).Replace(",", string.Empty);
            return allIDs.Split(':');
        }
        /// <summary>
        /// Same approach for labels shaped like "id:7,sId:3,lId:2,uId:9", which also gives the
        /// fields in id, section, leg and user order.
        /// </summary>
        public static string[] GetStripListItemInfo(string labelname)
        {
            string allIDs = labelname.Replace("id:", string.Empty).Replace("sId", string.Empty).Replace("lId", string.Empty).Replace("uId", string.Empty).Replace(",", string.Empty);
            return allIDs.Split(':');
        }

        private GameObject stripNumberStart;
        private GameObject stripNumberEnd;
        private GameObject colliderObject;
        private BoxCollider colliderBox;
        /// <summary>
        /// Both flags are static, so they hold the most recent request made through any strip.
        /// </summary>
        public static bool endPointCollidersEnabled = false;
        public static bool stripCollidersEnabled = false;
        public bool isSelected = false;
        public bool StartSelected = false;
        public bool EndSelected = false;
        public bool IsAdjusted = false;
        private Color stripColor;
        /// <summary>
        /// Shared flat height for all strips; every flat getter uses it as the base y, so it must
        /// be set before any strip is initialised or drawn.
        /// </summary>
        public static float Height;
        private VectorLine trackupLine;
    }
}
