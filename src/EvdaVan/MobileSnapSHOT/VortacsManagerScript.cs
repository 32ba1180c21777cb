using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class Vor

    {
        // the id of the vortac
        public long id;

        // the position of the vortacs
        public Vector3 position;

        // the name of the vortac
        public string name;
    }

    public class VorManagerScript : MonoBehaviour
    {
        private bool hasVor;
        // List of vortacs
        private List<Vor> vorPositions = new List<Vor>();
        private string[] vorFileLines;
        private Camera currentCamera;
        private bool hide;
        /* 
         * vorMmSize: radius size of the vortac in milimeters. The form representing the vortac is a triangle - 6 sided form - equilateral.
         * vorSize: radius size of the vortac in world coordinates.
         * vorMmBorderWidth: the width of the two tangential lines of the 6 sided form, from which the entire form is made out of. in millimeters
         * vorBorderWidth: the width of the two tangential lines of the form in world coordinates
         * vorTextMmOffset: the offset between vortac and vortac text in millimeter
         * vorTextOffset: text offset in world coordinates
         * vorTextMmSize: height of the text in millimeters
         * vorTextSize: height of the text in world coordinates
         * vorTextSizeScaling: factor applied to the text height in world coordinates
         * sizeChanged: is set to true if any of the metric size values are changed
         * fillColor: color of the vortac
         * borderColor: color of trigon triagle border
         * textColor: color of the vortac text
         */
        private float vorMmSize;
        private float vorSize;
        private float vorMmBorderWidth;
        private float vorBorderWidth;
        private float vorTextMmOffset;
        private float vorTextOffset;
        private float vorTextMmSize;
        private float vorTextSize;
        public float vorTextSizeScaling;
        private bool sizeChanged;
        private Color32 fillColor;
        private Color32 borderColor;
        private Color32 textColor;
        // we are using a shared mesh, since it has a lower rendering overhead than a separate mesh for each vortac
        private Mesh sharedMesh;
        private Vector3[] meshVertices;
        private Vector2[] meshUvs;
        private int[] meshTriangles;
        private Vector3[] meshBorderVertices;

        /* 
         * vorParentGo: root transform gameObject
         * templateVorGo: a single vortac GameObject, used as template for the vortac instances.
         * vorGos: list of instances of vortac GameObject
         * templateLabelGo: a single text label GameObject, used as template for the vortac name/label instances.
         * labelGos: list of instances of vorTextLabel GameObejcts
         * vorHeight: the height in Unity units, where the vortac shoud be displayed
         * showDebugGos: tells us to show additional debug Unity GameObejcts or not
         * verticesGo, borderGo, offsetGo: the debug GameObject for the mesh vortex, border and mesh offset
         */
        private GameObject vorParentGo;
        private GameObject templateVorGo;
        private List<GameObject> vorGos;
        private GameObject templateLabelGo;
        private List<GameObject> labelGos;
        private float vorHeight;
        private bool showDebugGos;
        private GameObject[] verticesGo;
        private GameObject[] borderGo;
        private GameObject[] offsetGo;

        /*
         * initSharedMesh (): initializes the shared mesh
         */
        private void initSharedMesh()
        {
            Mesh newMesh = new Mesh();
            meshBorderVertices = new Vector3[3];
            meshVertices = new Vector3[9];

            // UV 0.2 falls in the fill row of the 2x2 texture and 0.9 in the border row. With
            // point filtering no colors blend.
            meshUvs = new Vector2[9]; //UVs for image mapping
            for (int i = 0; i < 3; i++)
            {
                meshUvs[i] = new Vector2(0.2f, 0.2f);
            }

            for (int i = 3; i < meshUvs.Length; i++)
            {
                meshUvs[i] = new Vector2(0.9f, 0.9f);
            }

            // Each triangle is listed in both windings, so the flat mesh shows from either side
            // without a two sided shader. Triangles from 3 to 8 make the border band between the
            // inner and outer corners.
            meshTriangles = new int[] {
                                    0,1,2,
                                    2,1,0,
                                    6,3,5,
                                    5,3,6,
                                    6,5,8,
                                    8,5,6,
                                    6,4,3,
                                    3,4,6,
                                    6,7,4,
                                    4,7,6,
                                    4,8,5,
                                    5,8,4,
                                    4,7,8,
                                    8,7,4
                                   }; // lines connecting each point

            newMesh.vertices = meshVertices;
            newMesh.uv = meshUvs; 
            newMesh.triangles = meshTriangles;
            // The template and every instance cloned from it use this one mesh, so
            // updateSharedMesh resizes all markers at once.
            templateVorGo.GetComponent<MeshFilter>().sharedMesh = newMesh;
            sharedMesh = newMesh;
        }

        /*
         * updateSharedMesh(): on size changes recalculate the trigon triangle mesh
         */
        private void updateSharedMesh()
        {
            Vector3 meshVertex1; // top
            Vector3 meshVertex2; // left back
            Vector3 meshVertex3; // right back
            float newMmSize;
            float borderHalf;
            float factor;
            Vector3 offset0, offset1;
            float yDistance;
            float slope, intercept;

            // Nine vertices: 0-2 are the inner triangle (UV 0.2, fill pixels), 3-5 inner border
            // corners, 6-8 outer border corners (UV 0.9, border pixels). The factor 1.41 gives the
            // apex a height of 1.41 × vorSize, e.g. vorSize 2 puts the apex at z 2.82 and the back
            // corners at x ±4, z -2.82.
            newMmSize = vorSize * 1.41f; //  1 side length = sqrt (2 * radius * radius)
            borderHalf = vorBorderWidth / 2;
            

            meshVertex1.x = Vector3.zero.x;
            meshVertex1.z = Vector3.zero.z + newMmSize;
            meshVertex2.x = Vector3.zero.x - vorSize * 2f;
            meshVertex2.z = Vector3.zero.z - newMmSize;
            meshVertex3.x = Vector3.zero.x + vorSize * 2f;
            meshVertex3.z = Vector3.zero.z - newMmSize;
            factor = 1.41f;
            meshVertex1.y = 0;
            meshVertex2.y = 0;
            meshVertex3.y = 0;
            meshVertices[3] = meshVertex1; //top, left, right
            meshVertices[4] = meshVertex2;
            meshVertices[5] = meshVertex3;
            meshVertices[6] = meshVertex1;//top, left, right
            meshVertices[7] = meshVertex2;
            meshVertices[8] = meshVertex3;

            // Back corners are moved apart in z by the border width, the inner ones up and the
            // outer ones down, so the base edge gets a border of width vorBorderWidth.
            meshVertices[4].z += borderHalf;
            meshVertices[5].z += borderHalf;
            meshVertices[7].z -= borderHalf;
            meshVertices[8].z -= borderHalf;

            // yDistance is the length of the left edge, apex to back left corner. Both sides are
            // symmetric, so it is also used for the right edge when building the unit normal
            // offsets.
            yDistance = Mathf.Sqrt(meshVertex1.squaredDistanceToInXandZ(meshVertex2));

            /*
             * right side, outer border line
             */
            Vector3 centergununtenLine1 = meshVertex3 - meshVertex1;
            Vector3 centergununtenLine1offset = default(Vector3);
            // The x and z components are swapped on purpose: (|dz|, |dx|) scaled by borderHalf /
            // length is the perpendicular of the edge, so the edge line moves outward by half the
            // border width.
            centergununtenLine1offset.x = borderHalf / yDistance * Mathf.Abs(centergununtenLine1.z);
            centergununtenLine1offset.z = borderHalf / yDistance * Mathf.Abs(centergununtenLine1.x);

            offset0.x = meshVertex1.x + centergununtenLine1offset.x;
            offset0.z = meshVertex1.z + centergununtenLine1offset.z;
            offset0.y = 0;
            offset1.x = meshVertex3.x + centergununtenLine1offset.x;
            offset1.z = meshVertex3.z + centergununtenLine1offset.z;
            offset1.y = 0;
            if (showDebugGos == true)
            {
                offsetGo[0].transform.position = offset0;
                offsetGo[1].transform.position = offset1;
            }

            // Line through the shifted apex, z = slope * x + intercept. Its value at x = 0 is the
            // new apex z. Solving for x at the already shifted back corner z gives where the
            // border line meets the base. If vorSize is 0, slope is 0/0 and the vertices become
            // NaN.
            slope = centergununtenLine1.z / centergununtenLine1.x;
            intercept = offset0.z - slope * offset0.x;
            // Vertex 6 keeps x = 0, so the intercept is directly its z. Only the right outer line
            // sets it. The left outer line gives the same value by symmetry, so it only sets
            // vertex 7.
            meshVertices[6].z = intercept;
            meshVertices[8].x = (meshVertices[8].z - intercept) / slope;

            /*
             * right side, inner border line
             */
            offset0.x = meshVertex1.x - centergununtenLine1offset.x;
            offset0.z = meshVertex1.z - centergununtenLine1offset.z;
            offset0.y = 0;
            offset1.x = meshVertex3.x - centergununtenLine1offset.x;
            offset1.z = meshVertex3.z - centergununtenLine1offset.z;
            offset1.y = 0;
            if (showDebugGos == true)
            {
                offsetGo[2].transform.position = offset0;
                offsetGo[3].transform.position = offset1;
            }

            slope = centergununtenLine1.z / centergununtenLine1.x;
            intercept = offset0.z - slope * offset0.x;
            meshVertices[3].z = intercept;
            meshVertices[5].x = (meshVertices[5].z - intercept) / slope;

            /*
             * left side, outer border line
             */
            centergununtenLine1 = meshVertex2 - meshVertex1;
            centergununtenLine1offset.x = borderHalf / yDistance * Mathf.Abs(centergununtenLine1.z);
            centergununtenLine1offset.z = borderHalf / yDistance * Mathf.Abs(centergununtenLine1.x);

            offset0.x = meshVertex1.x - centergununtenLine1offset.x;
            offset0.z = meshVertex1.z + centergununtenLine1offset.z;
            offset0.y = 0;
            offset1.x = meshVertex2.x - centergununtenLine1offset.x;
            offset1.z = meshVertex2.z + centergununtenLine1offset.z;
            offset1.y = 0;
            if (showDebugGos == true)
            {
                offsetGo[4].transform.position = offset0;
                offsetGo[5].transform.position = offset1;
            }

            slope = centergununtenLine1.z / centergununtenLine1.x;
            intercept = offset0.z - slope * offset0.x;
            meshVertices[7].x = (meshVertices[7].z - intercept) / slope;

            /*
             * left side, inner border line
             */
            offset0.x = meshVertex1.x + centergununtenLine1offset.x;
            offset0.z = meshVertex1.z - centergununtenLine1offset.z;
            offset0.y = 0;
            offset1.x = meshVertex2.x + centergununtenLine1offset.x;
            offset1.z = meshVertex2.z - centergununtenLine1offset.z;
            offset1.y = 0;
            if (showDebugGos == true)
            {
                offsetGo[6].transform.position = offset0;
                offsetGo[7].transform.position = offset1;
            }

            slope = centergununtenLine1.z / centergununtenLine1.x;
            intercept = offset0.z - slope * offset0.x;
            meshVertices[4].x = (meshVertices[4].z - intercept) / slope;

            // The fill triangle reuses the inner border corners, so fill and border share edges
            // exactly.
            meshVertices[0] = meshVertices[3];
            meshVertices[1] = meshVertices[4];
            meshVertices[2] = meshVertices[5];


            // Only the vertices change here. Triangles and UVs from initSharedMesh stay valid
            // because the vertex count stays 9. Bounds are recalculated so culling matches the new
            // size.
            sharedMesh.vertices = meshVertices;
            sharedMesh.RecalculateNormals();
            sharedMesh.RecalculateBounds();

            if (showDebugGos == true)
            {
                verticesGo[0].transform.position = meshVertices[3];
                verticesGo[1].transform.position = meshVertices[4];
                verticesGo[2].transform.position = meshVertices[5];
                verticesGo[3].transform.position = meshVertices[6];
                verticesGo[4].transform.position = meshVertices[7];
                verticesGo[5].transform.position = meshVertices[8];
                borderGo[0].transform.position = meshVertex1;
                borderGo[1].transform.position = meshVertex2;
                borderGo[2].transform.position = meshVertex3;
            }
        }

        /*
         * setTemplateVorGoColors (fillColor, borderColor): Set the template vortac color
         */
        private void setTemplateVorGoColors(Color32 fillColor, Color32 borderColor)
        {
            try
            {
                // temporary texture for the vortac
                Texture2D imageTexture;
                // create a new material with the color texture (imagetexture)
                Material tmpMaterial = new Material(Shader.Find("Unlit/Texture"));

                int width = 2;
                int height = 2;
                // Pixels 0-1 make the bottom row (fill) and 2-3 the top row (border). The UVs in
                // initSharedMesh depend on this layout.
                Color32[] colors = new Color32[width * height];
                for (int i = 0; i < 2; i++)
                {
                    colors[i] = fillColor;
                }

                for (int i = 2; i < 4; i++)
                {
                    colors[i] = borderColor;
                }
                imageTexture = new Texture2D(width, height, TextureFormat.RGB24, false, false);
                imageTexture.filterMode = FilterMode.Point;
                imageTexture.SetPixels32(colors, 0);
                imageTexture.Apply();
                tmpMaterial.mainTexture = imageTexture;
                templateVorGo.GetComponent<Renderer>().sharedMaterial = tmpMaterial;
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.Message);
            }
        }

        /*
         * initTemplateVorGo(): initializes the template vortac form
         */
        private void initTemplateVorGo()
        {
            templateVorGo = new GameObject();
            templateVorGo.AddComponent<MeshFilter>();
            templateVorGo.AddComponent<MeshRenderer>();
            setTemplateVorGoColors(fillColor, borderColor);
            templateVorGo.transform.parent = vorParentGo.transform;
            templateVorGo.name = "VOR template";
            templateVorGo.SetActive(false);
            // The mesh must be made after the MeshFilter is added. Its vertices stay all zero
            // until the first size change calls updateSharedMesh.
            initSharedMesh();
        }

        /*
         * initTemplateLabelGo(): initializes the template vortac text label
         */
        private void initTemplateLabelGo()
        {
            TextMesh mesh;
            Font font = null;
            Material fontMaterial = null;

            templateLabelGo = new GameObject();
            templateLabelGo.AddComponent<MeshRenderer>();
            templateLabelGo.AddComponent<TextMesh>();
            mesh = templateLabelGo.GetComponent<TextMesh>();
            font = (Font)Resources.Load("Fonts/arialbd");
            mesh.font = font;
            fontMaterial = font.material;
            mesh.GetComponent<Renderer>().material = fontMaterial;
            mesh.alignment = TextAlignment.Center;
            mesh.color = Color.gray;
            mesh.anchor = TextAnchor.UpperCenter;
            mesh.fontStyle = FontStyle.Bold;
            // A large font size with characterSize 1 gives sharp glyphs. The world size comes only
            // from localScale, which updateLabelGos sets.
            mesh.fontSize = 512;
            mesh.lineSpacing = 2f;
            mesh.characterSize = 1f;
            mesh.text = "123";
            mesh.richText = false;
            templateLabelGo.GetComponent<Renderer>().material.shader = Shader.Find("GUI/3D Text Shader");
            templateLabelGo.GetComponent<Renderer>().material.color = textColor;
            templateLabelGo.name = "VOR label template";
            templateLabelGo.transform.parent = vorParentGo.transform;
            templateLabelGo.transform.localPosition = Vector3.zero;
            // Turned 90 degrees about x, the text lies flat on the map plane, facing the overview
            // camera from above.
            templateLabelGo.transform.Rotate(new Vector3(90, 0, 0));
            templateLabelGo.SetActive(false);            
        }

        /*
         *  CreateVorGosAndLabelGos(): creates the vortac form and text label game objects based on the template creation.
         */
        private void CreateVorGosAndLabelGos()
        {
            // vorGos and labelGos are filled in step, one pair per parsed vor, so the same index
            // refers to the same vor in updateLabelGos.
            vorGos = new List<GameObject>(vorPositions.Count);
            labelGos = new List<GameObject>(vorPositions.Count);
            for (int i = 0; i < vorPositions.Count; i++)
            {
                GameObject tmp;
                tmp = Instantiate(templateVorGo, transform);
                tmp.name = "VOR " + vorPositions[i].name;
                tmp.transform.parent = vorParentGo.transform;
                tmp.transform.position = vorPositions[i].position;
                tmp.SetActive(true);
                vorGos.Add(tmp);
                tmp = Instantiate(templateLabelGo, transform);
                tmp.name = "VOR Label " + vorPositions[i].name;
                tmp.transform.parent = vorParentGo.transform;
                tmp.transform.position = vorPositions[i].position;
                TextMesh textMesh = tmp.GetComponent<TextMesh>();
                textMesh.text = vorPositions[i].name;
                tmp.SetActive(true);
                labelGos.Add(tmp);
            }
        }
        
        /*
         * Start(): called by the Unity Framework once, before the first frame update
         */
        private void Start()
        {
            // vorFileLines has to be filled by LoadVorPositions before Start runs. Otherwise
            // hasVor stays false and Update does nothing for the whole lifetime.
            hasVor = false;
            // position is set to 0,0,0 and the scale is set to 1,1,1
            transform.localScale = Vector3.one;
            transform.position = Vector3.zero;
            vorHeight = HeightManager.getHeight("vors");
            Debug.Log("VorManagerScript.Start (): vorHeight: " + vorHeight);
            currentCamera = ConfigurationFilesLoader.CameraController_Instance.OverviewCamera;
            vorMmSize = 0.75f;
            vorMmBorderWidth = 0.3f;
            vorTextMmOffset = 2;
            vorTextMmSize = 2;
            vorTextSizeScaling = 0.04f;
            fillColor = new Color32(0, 0, 255, 255); //blue
            borderColor = Color.black;
            textColor = new Color32(192, 192, 192, 255); //silver
            vorParentGo = new GameObject();
            vorParentGo.transform.parent = transform;
            vorParentGo.transform.position = Vector3.zero;
            vorParentGo.transform.localScale = Vector3.one;
            vorParentGo.name = "VOR parent";
            initTemplateVorGo();
            initTemplateLabelGo();
            hasVor = false;
            if (vorFileLines != null)
            {
                hasVor = true;
                CreateVors();
                CreateVorGosAndLabelGos();
            }
            // Debug spheres only exist in the editor. updateSharedMesh reads showDebugGos before
            // it touches the arrays built here.
            if (!Application.isEditor)
            {
                showDebugGos = false;
            }
            if (showDebugGos == true)
            {
                templateVorGo.SetActive(true);
                verticesGo = new GameObject[6];
                borderGo = new GameObject[3];
                offsetGo = new GameObject[8];
                for (int i = 0; i < verticesGo.Length; i++)
                {
                    verticesGo[i] = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                    verticesGo[i].transform.localScale = new Vector3(.5f, .5f, .5f);
                    verticesGo[i].SetActive(true);
                    verticesGo[i].name = "Vertices " + i.ToString();
                    verticesGo[i].transform.parent = transform;
                }
                for (int i = 0; i < borderGo.Length; i++)
                {
                    borderGo[i] = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                    borderGo[i].transform.localScale = new Vector3(.5f, .5f, .5f);
                    borderGo[i].SetActive(true);
                    borderGo[i].name = "Border " + i.ToString();
                    borderGo[i].transform.parent = transform;
                }
                for (int i = 0; i < offsetGo.Length; i++)
                {
                    offsetGo[i] = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                    offsetGo[i].transform.localScale = new Vector3(.5f, .5f, .5f);
                    offsetGo[i].SetActive(true);
                    offsetGo[i].name = "Offset " + i.ToString();
                    offsetGo[i].transform.parent = transform;
                }

                verticesGo[0].setColor(Color.red);
                verticesGo[1].setColor(Color.green);
                verticesGo[2].setColor(Color.blue);
                verticesGo[3].setColor(Color.magenta);
                verticesGo[4].setColor(new Color32(128, 255, 0, 255));
                verticesGo[5].setColor(Color.cyan);
                borderGo[0].setColor(new Color32(247, 120, 107, 255));
                borderGo[1].setColor(new Color32(214, 255, 70, 255));
                borderGo[2].setColor(new Color32(135, 189, 216, 255));
                offsetGo[0].setColor(Color.red);
                offsetGo[1].setColor(Color.green);
                offsetGo[2].setColor(Color.blue);
                offsetGo[3].setColor(Color.magenta);
                offsetGo[4].setColor(Color.red);
                offsetGo[5].setColor(Color.green);
                offsetGo[6].setColor(Color.blue);
                offsetGo[7].setColor(Color.magenta);
            }
            // The first Update after Start sees a vorSize different from 0 and sets sizeChanged
            // again, which builds the mesh.
            sizeChanged = false;
            hide = false;
        }

        /*
         * hideVors(): hide the vortacs and their labels.
         */
        private void hideVors()
        {
            if (hide == true)
            {
                return;
            }
            // The hide flag stops SetActive from being called every frame while the view stays
            // track-up or perspective.
            if (vorParentGo.activeInHierarchy == true)
            {
                vorParentGo.SetActive(false);
            }
            hide = true;
        }

        /*
         * showVors(): show the vortacs. 
         */
        private void showVors()
        {
            if (hide == false)
            {
                return;
            }
            if (vorParentGo.activeInHierarchy == false)
            {
                vorParentGo.SetActive(true);
            }
            hide = false;
        }

        /*
         * updateLabelGos(): update the vortac text label game objects on any changes
         */
        private void updateLabelGos()
        {
            for (int i = 0; i < labelGos.Count; i++)
            {
                // Labels sit below their marker along -z by the text offset, so they follow the
                // marker's position.
                Vector3 tempPosition = vorGos[i].transform.position;
                tempPosition.z -= vorTextOffset;
                labelGos[i].transform.position = tempPosition;
                labelGos[i].transform.localScale = new Vector3(vorTextSize, vorTextSize, vorTextSize);
            }
        }

        /*
         * updateBasedOnCameraZoom(): update vortac and vortac text sizes based on the watched camera
         */
        private void updateBasedOnCameraZoom()
        {
            float tempVorSize = vorSize;
            vorSize = currentCamera.ConvertMilliMeterToWorldUnits(vorMmSize);
            // Comparing for exact equality skips all the other conversions and the mesh rebuild
            // while the zoom is unchanged. Any change in scale, however small, rebuilds it.
            if (vorSize == tempVorSize)
            {
                return;
            }
            vorBorderWidth = currentCamera.ConvertMilliMeterToWorldUnits(vorMmBorderWidth);
            vorTextOffset = currentCamera.ConvertMilliMeterToWorldUnits(vorTextMmOffset);
            vorTextSize = currentCamera.ConvertMilliMeterToWorldUnits(vorTextMmSize);
            // Text height in world units is scaled down because a TextMesh at fontSize 512 is far
            // larger than one world unit per unit of scale.
            vorTextSize *= vorTextSizeScaling;
            sizeChanged = true;
        }

        /*
         * Update is called once per frame if this script is activated yet
         */
        void Update()
        {
            if (!hasVor)
            {
                return;
            }
            currentCamera = ConfigurationFilesLoader.CameraController_Instance.GetCurrentViewingCamera();
            // Markers are kept only for a top-down orthographic view. In the other views they are
            // hidden and no size updates happen.
            if (ConfigurationFilesLoader.SnapShotButtonPanel_Instance.TrackupButton.IsTrackup == true || currentCamera.orthographic == false)
            {
                hideVors();
                return;
            }
            updateBasedOnCameraZoom();
            if (sizeChanged == true)
            {
                updateSharedMesh();
                updateLabelGos();
                sizeChanged = false;
            }
            showVors();
        }

        /*
         * LateUpdate(): This function is called every frame, if the Behaviour is enabled.
         * LateUpdate is called after all Update functions have been called.
         */
        void LateUpdate()
        {
        }

        private void ScaleVors()
        {            
        }
    
        /*
         * LoadVorPositions(): load vortac from configuration file.
         */
        public void LoadVorPositions()
        {
            vorPositions = new List<Vor>();
            if (ConfigurationFilesLoader.TcpFileRequester_Instance.VORMemoryStream == null)
            {
                return;
            }
            MemoryStream memoryStream = ConfigurationFilesLoader.TcpFileRequester_Instance.VORMemoryStream;
            // The stream may already have been read, so it is rewound to read the whole
            // configuration again.
            memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
            StreamReader sr = new System.IO.StreamReader(memoryStream);
            string atsPositionsString = "";
            atsPositionsString = sr.ReadToEnd();
            if (string.IsNullOrEmpty(atsPositionsString))
            {
                Debug.Log("VOR MemoryStream is Empty!");
                return;
            }            
            // Lines are split on "\r\n", "\n" and "\r", so data with any of these line endings is
            // read line by line.
            vorFileLines = atsPositionsString.Split(new string[] { "\r\n", "\n", "\r" }, System.StringSplitOptions.None);            
        }       

        /*
         * CreateVor(): parses one configuration line and adds the vortac to the list
         */
        private void CreateVor(string inputString)
        {
            //Parse line
            char[] delimiterChars = new char[] { ',' };
            string[] returnString;
            Vor vor;
            vor = new Vor();
            // Fields are id, two normalized coordinates and the name. Empty fields are dropped, so
            // ",," does not shift the columns. Lines with fewer than four fields are skipped
            // quietly.
            returnString = inputString.Split(delimiterChars, System.StringSplitOptions.RemoveEmptyEntries);
            if (returnString.Length < 4)
            {
                return;
            }
            // A line whose id is not numeric or is beyond the long range is skipped quietly.
            if (!long.TryParse(returnString[0], out vor.id))
            {
                return;
            }
            vor.position = Position.NormlizedToVector3(returnString[1], returnString[2]);
            // The height from the parsed position is replaced so that all markers lie on the same
            // vor layer.
            vor.position.y = vorHeight;
            vor.name = returnString[3];
            vorPositions.Add(vor);
        }

        private void CreateVors()
        {
            for (int i = 0; i < vorFileLines.Length; i++)
            {
                // Empty lines, such as the one after a trailing newline, are skipped before they
                // are parsed.
                if (vorFileLines[i].Length > 0)
                {
                    CreateVor(vorFileLines[i]);
                }
            }
            // The list is shared by reference, so GlobalVariables sees the same objects that this
            // script holds.
            GlobalVariables.vorPositions = vorPositions;
        }
    }
}
