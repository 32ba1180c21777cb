/*
 * Draws a waypoint triangle with two labels on the map, one with the text about the nearest VOR
 * and one about the selected VOR. Sizes are given in millimetres of physical screen, so the
 * markers keep the same on-screen size at any zoom. Other code sets position and the texts, then
 * raises dataChanged. Each frame, Update hides everything when show is off, position is zero,
 * track-up is on, or the camera is not orthographic. Otherwise it applies new data, and when
 * ZoomChanged reports a change, ResizeBasedOnZoom converts mm to pixels with Screen.dpi and pixels
 * to world units with the camera's horizontal extent. Tunables keep _prev copies that ZoomChanged
 * compares, and the show flag is saved in PlayerPrefs.
 */
using System.Linq;
using System.Text;
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
	{
	//-------------------------------------------------------------------
	public class VorWaypointTextsDisplayer : MonoBehaviour
		{
		/// <summary>
		/// Millimetres per inch, used to turn Screen.dpi into pixels per millimetre.
		/// </summary>
		private const float inch2mm = 25.4f;
		public      bool                 positionChanged;
		/// <summary>
		/// World position of the waypoint. The zero vector means there is no waypoint and hides the
		/// whole display.
		/// </summary>
		public      Vector3              position                             = Vector3.zero;
		public      string               textToNearestVor                     = string.Empty;
		public      string               textToSelectedVor                    = string.Empty;
		public      string               infobar_msg                          = string.Empty;
		/// <summary>
		/// Public switch. _show keeps the value seen last frame so Update can notice a change and
		/// save it.
		/// </summary>
		public      bool                 show;
		private     bool                 _show;
		public      bool                 showNearest;
		public      bool                 showSelected;
		/// <summary>
		/// Values from the last frame in which ZoomChanged reported the show flags. A difference
		/// from the current flags triggers a resize.
		/// </summary>
		private     bool                 showNearest_prev;
		private     bool                 showSelected_prev;
		//--- triangle ------------------
		public      float                triangleBorderMmWidth;                   // [mm]
		public      float                triangleMmSize;                          // [mm]
		private     float                triangleBorderMmWidth_prev;
		private     float                triangleMmSize_prev;
		private     Triangle_ms          triangle;
		private     float                triangleBorderPixelWidth             = 0; // Triangle_ms Border Width in pixels
		private     float                trianglePixelSize                    = 0; // Triangle_ms size in pixels
		private     float                triangleLastPixelSize                = 0; // to compare with current size to see if resize is needed
		private     float                triangleBorderLastPixelWidth         = 0; // to compare with Curent to see if resize is needed
		/// <summary>
		/// Results of the mm-to-world conversion, passed to the triangle in ResizeBasedOnZoom.
		/// </summary>
		private     float                triangleBorderWidth                  = 0;  // Triangle_ms Border Width in world units
		private     float                triangleSize                         = 0;  // Triangle_ms size in world coordinates
		//--- texts ---------------------
		private     GameObject           textPrefab;
		private     GameObject           textToNearestVorGo;
		private     GameObject           textToSelectedVorGo;
		private     TextMesh             textToNearestVorMesh;
		private     TextMesh             textToSelectedVorMesh;
		/// <summary>
		/// Offsets in mm from the triangle to each label along Z. ResizeBasedOnZoom overwrites them
		/// on every resize according to showNearest.
		/// </summary>
		public      float                textToNearestVorGoMmDistanceToTriangle;
		public      float                textToSelectedVorGoMmDistanceToTriangle;
		private     float                textToNearestVorGoMmDistanceToTriangle_prev;
		private     float                textToSelectedVorGoMmDistanceToTriangle_prev;
		/// <summary>
		/// Label heights in mm, converted into a uniform world scale in ResizeBasedOnZoom.
		/// </summary>
		public      float                textToNearestVorGoMmFontSize;
		public      float                textToSelectedVorGoMmFontSize;
		private     float                textToNearestVorGoMmFontSize_prev;
		private     float                textToSelectedVorGoMmFontSize_prev;
		private     float                textToNearestVorGoPixelDistanceToTriangle = 0;
		private     float                textToSelectedVorGoPixelDistanceToTriangle = 0;
		private     float                textToNearestVorGoPixelDistanceToTriangle_prev = 0;
		private     float                textToSelectedVorGoPixelDistanceToTriangle_prev = 0;
		private     float                textToNearestVorGoPixelFontSize = 0;
		private     float                textToSelectedVorGoPixelFontSize = 0;
		private     float                textToNearestVorGoPixelFontSize_prev = 0;
		private     float                textToSelectedVorGoPixelFontSize_prev = 0;
		/// <summary>
		/// The world size derived from the mm font size is divided by this factor before it becomes
		/// the label's uniform scale.
		/// </summary>
		public      float                textToNearestVorGoFontSizeScaleDownFactor;
		public      float                textToSelectedVorGoFontSizeScaleDownFactor;
		private     float                textToNearestVorGoFontSizeScaleDownFactor_prev;
		private     float                textToSelectedVorGoFontSizeScaleDownFactor_prev;
		public      Color32              textColor;
		private     Color32              textColor_prev;
		//-------------------------------
		public      bool                 dataChanged;
		//-------------------------------
		private     Camera               currentCamera;
		private     Camera               lastCameraUsed                            = null; // to detect change from normal flight camera to satellite map camera and to flag repaint
		private     float                lastCameraHeightDifference                = 0;   // to compare with current height to see if resize is needed
		private     float                lastCameraOrthographicSize                = 0;   // to compare with current orthographicSize to see if resize is needed
		/// <summary>
		/// Y used for the triangle and both labels, read from HeightManager when dataChanged is
		/// handled.
		/// </summary>
		private     float                height;
		//-------------------------------
		private     bool                 isWaypointMarkerMade;
		//-------------------------------
		private void
		initTextsGo ( )
			{
			// Builds one template TextMesh and clones it twice, so both labels get identical
			// settings without repeating the setup.
			textPrefab            = new GameObject();
			//
			textPrefab.AddComponent<MeshRenderer>();
			textPrefab.AddComponent<TextMesh>();
			var textMesh_           = textPrefab.GetComponent<TextMesh>();
			// The font must exist under Resources/Fonts. Its material is reused for the renderer,
			// so reading font_.material fails if the load returns null.
			var font_               = Resources.Load("Fonts/arialbd") as Font;
			textMesh_.font        = font_;
			var material_           = font_.material;
			textMesh_.GetComponent<Renderer>().material = material_;
			textMesh_.alignment   = TextAlignment.Center;
			textMesh_.color       = Color.gray;
			textMesh_.anchor      = TextAnchor.UpperCenter;
			textMesh_.fontStyle   = FontStyle.Bold;
			textMesh_.fontSize    = 512;
			textMesh_.lineSpacing = 2.0f;
			textMesh_.characterSize = 1.0f; //Characther size is a multiplier of the TextMesh’s font size to change the final font size.
			textMesh_.text        = "123";
			textMesh_.richText    = false;
			//-----------------------
			textPrefab.GetComponent<Renderer>().material.shader = Shader.Find("GUI/3D Text Shader");
			textPrefab.GetComponent<Renderer>().material.color  = textColor;
			textPrefab.name = "Text Prefab";
			textPrefab.transform.parent   = transform;
			textPrefab.transform.localPosition = Vector3.zero;
			// A 90 degree turn about X lays the text flat in the X-Z plane, where a camera above
			// can read it.
			textPrefab.transform.Rotate(new Vector3(90f, 0.0f, 0f));
			// The template stays inactive. The clones made next copy that state and remain hidden
			// until showTexts turns them on.
			textPrefab.SetActive(false);
			//-----------------------
			textToNearestVorGo = (GameObject)Instantiate(textPrefab);
			textToNearestVorGo.transform.parent   = transform;
			textToNearestVorGo.name = "Text to Nearest VOR";
			textToNearestVorMesh  = textToNearestVorGo.GetComponent<TextMesh>();
			//
			textToSelectedVorGo  = (GameObject)Instantiate(textPrefab);
			textToSelectedVorGo.transform.parent   = transform;
			textToSelectedVorGo.name = "Text to Selected VOR";
			textToSelectedVorMesh  = textToSelectedVorGo.GetComponent<TextMesh>();
			//
			}
		//-------------------------------
		void
		Awake ( )
			{
			Vector3 point = Vector3.zero;
			positionChanged = false;
			//--- waypoint marker -----------
			show        = bool.Parse(PlayerPrefs.GetString("VorWaypointTextsDisplayer.show","False"));
			_show       = show;
			showNearest = false;
			showSelected= false;
			showNearest_prev = showNearest;
			showSelected_prev= showSelected;
			textToNearestVor     = string.Empty;
			textToSelectedVor    = string.Empty;
			triangle = new Triangle_ms("Waypoint",Color.yellow,Color.black);
			triangle.attachTo(transform);
			//-------------
			triangleBorderMmWidth = 0.3f;
			triangleMmSize        = 1.1f;
			triangleBorderMmWidth_prev = triangleBorderMmWidth;
			triangleMmSize_prev        = triangleMmSize;
			triangleBorderPixelWidth  = 0; // Triangle_ms Border Width in pixels
			trianglePixelSize         = 0; // Triangle_ms size in pixels
			triangleLastPixelSize     = trianglePixelSize; // to compare with current size to see if resize is needed
			triangleBorderLastPixelWidth = triangleBorderPixelWidth; // to compare with Curent to see if resize is needed
			triangleBorderWidth       = 0; // Triangle_ms Border Width in world units
			triangleSize              = 0; // Triangle_ms size in world coordinates
			//--- texts -----------
			initTextsGo();
			//-------------
			textToNearestVorGoMmDistanceToTriangle        = 3.33f;
			textToSelectedVorGoMmDistanceToTriangle       = 8.89f;
			textToNearestVorGoMmDistanceToTriangle_prev   = textToNearestVorGoMmDistanceToTriangle;
			textToSelectedVorGoMmDistanceToTriangle_prev  = textToSelectedVorGoMmDistanceToTriangle;
			//
			textToNearestVorGoMmFontSize            = 2.54f;
			textToSelectedVorGoMmFontSize           = 2.54f;
			textToNearestVorGoMmFontSize_prev       = textToNearestVorGoMmFontSize;
			textToSelectedVorGoMmFontSize_prev      = textToSelectedVorGoMmFontSize;
			textToNearestVorGoFontSizeScaleDownFactor       = 30f;
			textToSelectedVorGoFontSizeScaleDownFactor      = 30f;
			textToNearestVorGoFontSizeScaleDownFactor_prev  = textToNearestVorGoFontSizeScaleDownFactor;
			textToSelectedVorGoFontSizeScaleDownFactor_prev = textToSelectedVorGoFontSizeScaleDownFactor;
			//
			textColor = new Color32(192, 192, 192, 255);  
			textColor_prev = textColor;
			//
			//-------------
			positionChanged                   = false;
			dataChanged                       = false;
			currentCamera                     = null;
			lastCameraUsed                    = null;
			lastCameraHeightDifference        = 0;
			lastCameraOrthographicSize        = 0;
			}
		//-------------------------------
		private bool
		ZoomChanged ( Camera currentCamera )
			{
			bool res = false;
			// This branch is always taken on the first call after Awake, and after track-up clears
			// lastCameraUsed, because the stored camera is then null.
			if (!ReferenceEquals(lastCameraUsed, currentCamera))  // camera was switched
				{
				res = true;
				lastCameraUsed = currentCamera;
				return res;
				}
			// Height of the camera above the airplane model. It needs
			// ConfigurationFilesLoader.AirplaneController_Instance to be set.
			float hd = currentCamera.transform.position.y - ConfigurationFilesLoader.AirplaneController_Instance.AirplaneModelTransform.position.y;
			if (hd != lastCameraHeightDifference) {res = true; lastCameraHeightDifference = hd; return res;}
			if (lastCameraOrthographicSize != currentCamera.orthographicSize) {res = true; lastCameraOrthographicSize = currentCamera.orthographicSize; return res;}
			if (triangleMmSize_prev != triangleMmSize || triangleBorderMmWidth_prev != triangleBorderMmWidth)
				{
				res = true;
				triangleMmSize_prev        = triangleMmSize;
				triangleBorderMmWidth_prev = triangleBorderMmWidth;
				return res;
				}
			if (textToNearestVorGoMmDistanceToTriangle_prev != textToNearestVorGoMmDistanceToTriangle || textToSelectedVorGoMmDistanceToTriangle_prev != textToSelectedVorGoMmDistanceToTriangle)
				{
				res = true;
				textToNearestVorGoMmDistanceToTriangle_prev  = textToNearestVorGoMmDistanceToTriangle;
				textToSelectedVorGoMmDistanceToTriangle_prev = textToSelectedVorGoMmDistanceToTriangle;
				return res;
				}
			//
			if (textToNearestVorGoMmFontSize_prev != textToNearestVorGoMmFontSize || textToSelectedVorGoMmFontSize_prev != textToSelectedVorGoMmFontSize)
				{
				res = true;
				textToNearestVorGoMmFontSize_prev       = textToNearestVorGoMmFontSize;
				textToSelectedVorGoMmFontSize_prev      = textToSelectedVorGoMmFontSize;
				return res;
				}
			if (textToNearestVorGoFontSizeScaleDownFactor_prev != textToNearestVorGoFontSizeScaleDownFactor || textToSelectedVorGoFontSizeScaleDownFactor_prev != textToSelectedVorGoFontSizeScaleDownFactor)
				{
				res = true;
				textToNearestVorGoFontSizeScaleDownFactor_prev  = textToNearestVorGoFontSizeScaleDownFactor;
				textToSelectedVorGoFontSizeScaleDownFactor_prev = textToSelectedVorGoFontSizeScaleDownFactor;
				return res;
				}
			if (showNearest_prev != showNearest || showSelected_prev != showSelected)
				{
				res = true;
				showNearest_prev  = showNearest;
				showSelected_prev = showSelected;
				return res;
				}
			if (textColor.r != textColor_prev.r || textColor.g != textColor_prev.g || textColor.b != textColor_prev.b || textColor.a != textColor_prev.a)
				{
				textColor_prev = textColor;
				res            = true;
				return res;
				}
			return res;
			}
		//-------------------------------
		private void
		ResizeBasedOnZoom ( )
			{
			//---- sizes -----------------------
			float displayVerticalWorldSize   = currentCamera.orthographicSize * 2.0f;            //assuming object is at camera's y position
			// Horizontal world width = 2 × orthographicSize × aspect. For example, size 50 with
			// aspect 1.6 gives 160 world units spread across Screen.width pixels.
			float displayHorizontalWsorldSize = currentCamera.orthographicSize * 2.0f * currentCamera.aspect;
			// conversion from mm to pixels and to world coordinates
			// 25.4 mm in 1 inch
			triangleBorderPixelWidth = Screen.dpi/inch2mm*triangleBorderMmWidth;
			trianglePixelSize        = Screen.dpi/inch2mm*triangleMmSize;
			//-------------
			triangleBorderWidth   = triangleBorderPixelWidth/Screen.width*displayHorizontalWsorldSize;
			triangleSize          = trianglePixelSize/Screen.width*displayHorizontalWsorldSize;
			triangle.SetSizeAndWdith(triangleSize,triangleBorderWidth);
			//--------------------------
			if (showNearest)
				{
				// With the nearest label shown, it sits 3.33 mm away and the selected label 8.89
				// mm. Otherwise the nearest offset becomes 0 and the selected label moves up to
				// 3.33 mm, taking the freed slot.
				textToNearestVorGoMmDistanceToTriangle = 3.33f;
				textToSelectedVorGoMmDistanceToTriangle = 8.89f;
				//-------------
				textToNearestVorGoPixelDistanceToTriangle = Screen.dpi/inch2mm*textToNearestVorGoMmDistanceToTriangle;
				textToSelectedVorGoPixelDistanceToTriangle = Screen.dpi/inch2mm*textToSelectedVorGoMmDistanceToTriangle;
				}
			else
				{
				textToNearestVorGoMmDistanceToTriangle  = 0f;
				textToSelectedVorGoMmDistanceToTriangle = 3.33f;
				textToNearestVorGoPixelDistanceToTriangle = Screen.dpi/inch2mm*textToNearestVorGoMmDistanceToTriangle;
				textToSelectedVorGoPixelDistanceToTriangle = Screen.dpi/inch2mm*textToSelectedVorGoMmDistanceToTriangle;
				}
			//--- text to Nearest VOR ----------
			float dim, fontSize;
			//--------
			Vector3 p = position;
			// Labels share the triangle's X and height and are shifted only along Z, by their
			// offset converted to world units.
			p.y = height;
			dim = textToNearestVorGoPixelDistanceToTriangle/Screen.width*displayHorizontalWsorldSize; 
			p.z = position.z - dim;
			textToNearestVorGo.transform.position = p;
			textToNearestVorGoPixelFontSize = Screen.dpi/inch2mm*textToNearestVorGoMmFontSize;
			fontSize = (textToNearestVorGoPixelFontSize/Screen.width)*displayHorizontalWsorldSize;
			// Example: 2.54 mm at 254 dpi is 25.4 px. On a 1100 px wide screen showing 160 units
			// that is about 3.69 units, and dividing by 30 gives a scale near 0.123.
			fontSize = fontSize/textToNearestVorGoFontSizeScaleDownFactor;
			Vector3 scale = new Vector3(fontSize, fontSize, fontSize);
			textToNearestVorGo.transform.localScale = scale;
			//--- text to Selected VOR----------
			//--------
			p = position;
			// The selected label is placed and scaled the same way, using its own offset, font
			// size and factor.
			p.y = height;
			dim = textToSelectedVorGoPixelDistanceToTriangle/Screen.width*displayHorizontalWsorldSize; 
			p.z = position.z - dim;
			textToSelectedVorGo.transform.position = p;
			textToSelectedVorGoPixelFontSize = Screen.dpi/inch2mm*textToSelectedVorGoMmFontSize;
			fontSize = (textToSelectedVorGoPixelFontSize/Screen.width)*displayHorizontalWsorldSize;
			fontSize = fontSize/textToSelectedVorGoFontSizeScaleDownFactor;
			scale = new Vector3(fontSize, fontSize, fontSize);
			textToSelectedVorGo.transform.localScale = scale;
			}
		//-------------------------------
		private void
		showTexts ( bool shown )
			{
			// Hiding deactivates both labels. Each label is touched only if it is currently active
			// in the hierarchy.
			if (!shown)
				{
				if (textToNearestVorGo.activeInHierarchy)  textToNearestVorGo.SetActive(false);
				if (textToSelectedVorGo.activeInHierarchy) textToSelectedVorGo.SetActive(false);
				return;
				}
			// Copies textColor into the template material only when a channel differs, so the
			// material is not rewritten on every refresh.
			Color32   color32 = textPrefab.GetComponent<Renderer>().material.color;
			Color32 color32_ = textColor;
			if (color32_.r != color32.r || color32_.g != color32.g || color32_.b != color32.b || color32_.a != color32.a)
				{
				textPrefab.GetComponent<Renderer>().material.color = textColor;
				}
			//-------------
			if (showNearest) {textToNearestVorGo.SetActive(true);}
			else             {textToNearestVorGo.SetActive(false);}
			// Each label is active only while its own flag is set. The selected label follows
			// showSelected just as the nearest label above follows showNearest.
			if (showSelected) {textToSelectedVorGo.SetActive(true);}
			else              {textToSelectedVorGo.SetActive(false);}
			}
		//-------------------------------
		void
		Update ( )
			{
			//-------------------------------
			bool needRefresh = false;
			//
			if (ConfigurationFilesLoader.SnapShotInteraction_Instance.cursor.activeInHierarchy)
				{
				// Hides the SnapShotInteraction cursor on every frame in which this component
				// updates.
				ConfigurationFilesLoader.SnapShotInteraction_Instance.cursor.SetActive(false);
				}
			// A change of show is saved to PlayerPrefs. Turning it on forces a refresh, so the
			// markers reappear without waiting for another change.
			if (_show != show)
				{
		        _show = show;
				PlayerPrefs.SetString("VorWaypointTextsDisplayer.show",show.ToString());
				if (show) needRefresh = true;
				}
			if (!show)
				{
			    // Each early exit hides the triangle and both labels, so nothing from an earlier
			    // frame stays on screen.
			    triangle.shown  = false;
			    triangle.updateDisplay();
				showTexts(false);
			    return;
				}
			//
			if (position == Vector3.zero)
			    {
			    // A zero position means there is no waypoint, so the display is hidden in the same
			    // way.
			    triangle.shown  = false;
			    triangle.updateDisplay();
				showTexts(false);
			    return;
			    }
			//
			if (ConfigurationFilesLoader.SnapShotButtonPanel_Instance.TrackupButton.IsTrackup)
				{
				// no data when trackup is on
				lastCameraUsed  = null; // force a resize and redisplay when trackup is turned off
			    triangle.shown  = false;
			    triangle.updateDisplay();
				showTexts(false);
			    return;
				}
			//--------SOME INITIAL INITIALIZATIONS OF DATA ------------
			currentCamera = ConfigurationFilesLoader.CameraController_Instance.GetCurrentViewingCamera();
			if (!currentCamera.orthographic)
				{
			    triangle.shown  = false;
			    triangle.updateDisplay();
				showTexts(false);
			    return;
				}
			//--- position and height ------------
			if (dataChanged)
			    {
			    // New position and texts are applied only when dataChanged is set. Clearing the
			    // flag stops the next frame from reapplying them.
			    Vector3 p = position;
			    // All marker parts take their Y from HeightManager under the key "waypoint text".
			    height    = HeightManager.getHeight("waypoint text");
			    p.y       = height;
			    triangle.SetPosition(p);
				TextMesh textMesh_;
				//------------
				textMesh_      = textToNearestVorGo.GetComponent<TextMesh>();
				textMesh_.text = textToNearestVor;
				//------------
				textMesh_         = textToSelectedVorGo.GetComponent<TextMesh>();
				textMesh_.text    = textToSelectedVor;
				//-------------
				needRefresh = true;
				dataChanged = false;
			    }
			//
			if (ZoomChanged(currentCamera) || needRefresh)
				{
				// Any refresh resizes, and any resize counts as a refresh, so the layout matches
				// the current zoom before the markers are shown.
				ResizeBasedOnZoom();
				needRefresh = true;
				}
			//-------------
			if (needRefresh)
				{
			    // On frames with no change nothing is redrawn, and the triangle and labels keep
			    // their last state.
			    triangle.shown  = true;
			    triangle.updateDisplay();
				showTexts(true);
				}
			}
		//-------------------------------
		public override string
		ToString ( )
			{
			// Builds a one-line summary of position, flags, texts and infobar_msg. The position
			// part uses the toStringExt extension.
			string res = string.Empty;
			//
			res = res + "Position: " + position.toStringExt();
			res = res + " show_nearest_text: " + showNearest;
			res = res + " show_selected_text: " + showSelected;
			res = res + " text_to_nearest_VOR: " + textToNearestVor;
			res = res + " text_to_selected_VOR: " + textToSelectedVor;
			res = res + " infobar_msg: " + infobar_msg;
			//
			return res;
			}
		} //class VorWaypointTextsDisplayer
	} // namespace EvdaVan.MobileSnapSHOT
