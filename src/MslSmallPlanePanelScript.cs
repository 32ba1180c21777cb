/*
 * Draws a small IMGUI label, topText above bottomText, beside the airplane's propeller in track-up
 * mode and keeps it following the plane on screen. Awake sets default texts and colors, a margin
 * of 2.5% of the screen, and finds the two propeller anchors by scene path. OnGUI picks the anchor
 * that matches the current camera, converts it to GUI coordinates and holds the label still for
 * small movements. Drawing happens only when deprecated is false and showExistingSmallPlanePanel
 * is true.
 */
using UnityEngine;
using EvdaVan.MobileSnapSHOT;

public class MslSmallPlanePanelScript : MonoBehaviour
{
    public bool showExistingSmallPlanePanel = false;
    public string topText;
    public string bottomText;  
    public Color32 defaultColor;
    public Color32 flashingColor;
    public Color32 currentColor;
    public GameObject AnchorOrginInTopDownMode;
    public GameObject AnchorOrginInThirdPersonMode;

    public Vector3 onScreenPosition;
    public Vector3 previousPosition;

    private Vector3 margin;
    
    private bool deprecated = true;
    public bool Deprecated
    {
        get { return deprecated; }
    }

    // Awake is called when the script instance is being loaded.

    void Awake()
    {
     showExistingSmallPlanePanel = true;
        this.transform.position = Vector3.zero;
        topText = " 00:00 ";
        bottomText = " 0 ";
        defaultColor = new Color32(255, 255, 206, 255);
        flashingColor = new Color32(255, 128, 0, 255);
        currentColor = defaultColor;

        // Movement threshold used by OnGUI: on a 1920x1080 screen, this is 48 by 27 pixels.
        margin.x = Screen.width * 0.025f;
        margin.y = Screen.height * 0.025f;

        // GameObject.Find returns null when no object exists at the full hierarchy path at Awake
        // time.
        AnchorOrginInTopDownMode = GameObject.Find("Airplane Controller/Airplane Model/Top Down Airplane/propeller");
        AnchorOrginInThirdPersonMode = GameObject.Find("Airplane Controller/Airplane Model/3rd Person Airplane/propeller");

    }

	// Use this for initialization
	void Start ()
    {
        initialize();
	
	}

    public void initialize()
    {

    
    }

    // Update is called once per frame
    void Update ()
    {
      
     
    }

  void OnGUI ()
  {
      if (deprecated)
      {
          return; 
      }

      if (showExistingSmallPlanePanel == false) // Should be present for control but we want to avoid doing the original MobileSnapSHOT version of this panel.
      {
          return;
      }
      
      // A new style is copied from the Button style on every OnGUI call, so the label keeps the
      // button background.
      GUIStyle centeredLabelStyle_small = new GUIStyle(GUI.skin.GetStyle("Button"));
      centeredLabelStyle_small.fontSize = 24;
      centeredLabelStyle_small.wordWrap = true;

      int gravitationalOffsetHeight = 80;

      if (topText.Length == 0)
      {
          return;
      }

      if (ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode == false)
      {
          return;
      }

      Vector3 worldPosition, screenPosition;

      var currentCamera = ConfigurationFilesLoader.CameraController_Instance.GetCurrentViewingCamera();
      Vector3 anchor;

      // An orthographic camera means the top-down view, so the top-down propeller is followed;
      // otherwise the third-person propeller is used.
      if (currentCamera.orthographic)
      {
          anchor = AnchorOrginInTopDownMode.transform.position;
      }
      else
      {
          anchor = AnchorOrginInThirdPersonMode.transform.position;     
      }
            
      // WorldToScreenPoint puts the origin at the bottom left while GUI puts it at the top left,
      // hence the y flip below; x is shifted 20 pixels to the right of the anchor.
      screenPosition = currentCamera.WorldToScreenPoint(anchor);
      worldPosition = screenPosition;

      int offsetScreenLabel = 20; // This is with respect to the screen

      worldPosition.x += offsetScreenLabel;
      worldPosition.y = Screen.height - worldPosition.y;

      onScreenPosition = worldPosition;

      // A movement smaller than the margin on both axes keeps the old position. With a 48 by 27
      // margin, moving from (500, 300) to (530, 310) stays at (500, 300), while (560, 300) moves
      // the label and becomes the new reference.
      if(Mathf.Abs(onScreenPosition.x - previousPosition.x) < margin.x && Mathf.Abs(onScreenPosition.y - previousPosition.y) < margin.y)
      {
          onScreenPosition = previousPosition;
      }
      else
      {
          previousPosition = onScreenPosition;
      }

      // The label is a quarter of the screen wide and 80 pixels tall.
      Rect labelPosition = new Rect(onScreenPosition.x, onScreenPosition.y, Screen.width * 0.25f, gravitationalOffsetHeight);

      centeredLabelStyle_small.alignment = TextAnchor.UpperLeft;
      centeredLabelStyle_small.fontSize = 20;
      centeredLabelStyle_small.normal.textColor = currentColor;
      GUI.Label(labelPosition, topText + "\n" + bottomText, centeredLabelStyle_small);

  }
}
