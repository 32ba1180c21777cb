/*
 * Lays out and refreshes a fixed top status strip of a NGUI screen: a status label and bar,
 * photo/GPS/WiFi indicator sprites, a chaining panel and a fading loading panel. Awake and
 * LateUpdate derive a square button size from screen height, and every other size and offset is
 * computed from it through the small Indicator helpers. Update mirrors GPS, WiFi and chaining
 * state from shared static loaders into colours and labels. LateUpdate then pushes the shared
 * status-panel text and colours into the widgets, resizing indicators only when the button size
 * changes. The loading panel is driven by cached tweens set up in Start, so Show/Hide must not be
 * called before Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

namespace EvdaVan.MobileSnapSHOT {
	public class SnapShotStaticPanelScript : MonoBehaviour {

		#region Public Data Members 

		/*-----------------------------------------------------------------------------------
		 * OPTIONAL PANELS.
		 * -----------------------------------------------------------------------------------*/
		public GameObject ExitConfirmPanel;

		/*-----------------------------------------------------------------------------------
		 * FIXED SIZE BACKGROUND PANEL.
		 * -----------------------------------------------------------------------------------*/
		public GameObject Background;	
		public GameObject PhotoIndicator;
		public GameObject PhotoLEDLabel;
		public GameObject GPSIndicator;
		public GameObject WiFiIndicator;
		public GameObject TopStatusBar;
		GameObject border2;
		public GameObject TopStatusLabel;
		public GameObject CopyrightPanel;
		public GameObject RunSelectPanel;
		public GameObject ChainingPanel;
		public GameObject LoadingPanel;
		public UILabel LoadingPanelLabel;
		TweenAlpha   _loadingpanelTweenAlpha;
		public UISprite LoadingIcon;
		TweenAlpha _loadingIconTweenAlpha;
		TweenRotation _loadingIconTweenRot;

		// Define the panel size.
		public float SnapShotPanelBottom;

		public float PanelHeight;
		public float TopStatusOffsetX;

		/*-----------------------------------------------------------------------------------
		 * FIXED SIZE TOP ICON TOOLBAR PANEL. Sizes are in % to the screem.
		 *----------------------------------------------------------------------------------- */
		public Button GPSToolbarButton;
		/// <summary>
		/// Static, so every instance and any other class sees the last value written here; each
		/// Awake and LateUpdate overwrites it.
		/// </summary>
		public static int TopButtonRectSize = 20;
		public int TopButtonCount = 9;
		public float TopButtonVertScreenPct = 0.2f;
		public int ButtonSizeMax = 400;   // CAP
		public int ButtonSizeMin = 20;    // CAP
		/// <summary>
		/// Unclamped size returned by the screen-height helper; prevRectSize holds last frame's
		/// clamped size so resizing runs only on change.
		/// </summary>
		int currentRectSize;
		int prevRectSize;
		 
		/* The top panel is separated in 3 panels. First panel with 20% width. 
		 * Second panel with 60% and Third panel with 20%, respectively.
		 * 
		 * E______R______R_____R_____R______R_____R_____R______R
		 * E = Top Status Bar.
		 * R = Button Icons for 1 to N
		 */

		/*------------------------------------------------------------------------------------
		 * FIXED SIZE TOP STATUS BAR. 
		 * ------------------------------------------------------------------------------------*/
		public float TopStatusLabelWidthScaler = 1.25f;     // 1.25f = 25 percent width from 50 percent Middle panel.
		public float TopStatusLabelPadding = 12f;           // Padding to Vertical Bezel from TopStatusBarLabel
		/// <summary>
		/// Captures the inspector padding in Awake, before Start can lower it, so
		/// UpdateTopStatusBar can restore it for short status text.
		/// </summary>
		float initTopStatusLabelPadding = 12f;
		public int TopStatusLabelSizeOffset = -4;           // Changing the biolding font.

		TweenColor gpsTweenColor;
		TweenColor wifiTweenColor;
		Color gpsColor;
		Color wifiColor;
		public Color32 TopStatusTextColor;                  // Default Color of Text
		public Color32 TopStatusBarColor;                   // Default Color of Panel Background
		public Color BorderColor;                           // Default Color of Middle Panel Lines/Border
		bool PhotoColorToggle = false;						// DemoMode toggle for LED Indicator

		#endregion

		void Awake() {

			// Set Button Toolbar Rect Size
			currentRectSize = UnityHelper.GetScreenHeightPercentage(this.TopButtonVertScreenPct);
			// Example: if the helper returns 216, the clamp to the defaults [20, 400] keeps 216; a
			// result of 10 would become 20.
			TopButtonRectSize = Mathf.Clamp(currentRectSize, ButtonSizeMin, ButtonSizeMax);

			initTopStatusLabelPadding = this.TopStatusLabelPadding;
		}
		
		void Start () {

			// Enable GPS Interaction
			if(!ConfigurationFilesLoader.IsDemoMode) {
				WiFiIndicator.GetComponent<UISprite> ().color = wifiColor;
				// The tween is only fetched outside demo mode, and Update only toggles it outside
				// demo mode.
				wifiTweenColor = WiFiIndicator.GetTweenColorComponent ();

				gpsColor = Color.blue;
				wifiColor = Color.green;

				// Show GPS Indicator
				GPSIndicator.GetComponent<UISprite>().color = gpsColor;
			} else {
				gpsTweenColor = GPSIndicator.GetTweenColorComponent ();
			}


			// Grab the component object.
			border2 = TopStatusBar.transform.FindChild ("Border 2").gameObject;

			// Set the size width to 2 pixles wide.
			border2.SetUIComponentSize (ngui_types.SPRITE, border2.GetUISpriteComponent().width, 2);


			// Reduce the status label padding in demo mode.
			if (ConfigurationFilesLoader.IsDemoMode)
				TopStatusLabelPadding = TopStatusLabelPadding - 4f;



			if (ConfigurationFilesLoader.IsDemoMode)
				NGUITools.SetActive (ChainingPanel, false);


			// Panel UI
			LoadingPanel.GetComponent<UISprite> ().alpha = 0f;
			// Tween components are cached once here; the loading panel methods below rely on these
			// references.
			this._loadingpanelTweenAlpha = LoadingPanel.GetComponent<TweenAlpha> ();
			_loadingIconTweenAlpha = LoadingIcon.GetComponent<TweenAlpha> ();
			_loadingIconTweenRot = LoadingIcon.GetComponent<TweenRotation> ();
		}

		void Update() {

			// The toolbar button is looked up by name every frame rather than cached.
			GPSToolbarButton = ConfigurationFilesLoader.ToolBar_Instance.GetButtonByName ("teci");

			if(!ConfigurationFilesLoader.IsDemoMode) {

				ConfigurationFilesLoader.SnapShotInteraction_Instance.IsGPSActive = GPSToolbarButton.toggled;
				// The colour written here is the one chosen by the previous frame, because
				// gpsColor is updated below after this assignment; when GPS is inactive gpsColor
				// keeps its last value.
				GPSIndicator.GetComponent<UISprite>().color = gpsColor;

				if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsGPSActive)
				{
					if(DisplayOptionCommands.GpsBlink) {		// Do I blink?
						if (UdpPacketProcessor.updateChecker)		// Are we getting data?
						{
							gpsColor = Color.green;
						}
						else
						{
							gpsColor = Color.blue;
						}
					}
					else {	// Do not blink GPS.
						gpsColor = Color.blue;
					}
				}
				
				// While packets succeed the blinking tween is stopped and the fixed colour
				// applied; otherwise the tween is re-enabled to animate the sprite.
				if (UdpPacketProcessor.isSuccessFullPackets) {	// Are we getting data?
					wifiTweenColor.enabled = false;
					WiFiIndicator.GetComponent<UISprite> ().color = wifiColor;
				} else
					wifiTweenColor.enabled = true;
				
			
				// The chaining panel is shown with STANDBY until a sequence has run, then ACTIVE;
				// it is hidden again only if it is still active when chaining turns off.
				if (FlyPlanLoader.boolRecord.chaining) {
					NGUITools.SetActive (ChainingPanel, true);
				
					if (!FlyPlanLoader.hasRunSequence)
						ChainingPanel.GetComponentInChildren<UILabel> ().text = "CHAINING STANDBY";
					else if(FlyPlanLoader.hasRunSequence)
						ChainingPanel.GetComponentInChildren<UILabel> ().text = "CHAINING ACTIVE";

					ChainingPanel.transform.CheckPanelBounds ();
				} else if (!FlyPlanLoader.boolRecord.chaining && ChainingPanel.activeSelf)
					NGUITools.SetActive (ChainingPanel, false);
				
				
			}
		}

		/// <summary>
		/// Order matters: the cap is lowered before the clamp that uses it, demo values are written
		/// before the status bar and indicators read them, and sizing runs last so it can override
		/// widths set earlier in this frame.
		/// </summary>
		void LateUpdate() {

			// Do not exceed over the max size
			this.ClampButtonMaxSize();

			// Calculate the Top Button Rect Size
			currentRectSize = UnityHelper.GetScreenHeightPercentage(this.TopButtonVertScreenPct);
			// Example on a 1920-wide screen: 216 × 9 buttons = 1944 > 1920, so ClampButtonMaxSize
			// sets the cap to 1920 / 9 = 213 and this clamp yields 213.
			TopButtonRectSize = Mathf.Clamp(currentRectSize, ButtonSizeMin, ButtonSizeMax);

			if(ConfigurationFilesLoader.IsDemoMode)
				UpdateDemoMode ();

			this.UpdateTopStatusBar();
			this.UpdateIndicators();

			// If the Top Button Rect Size changes (e.g screen resolution), then 
			// update the size of the indicators only.
			if(prevRectSize != TopButtonRectSize)
				this.UpdateIndicatorSize();

			// prevRectSize starts at 0 and the clamped size is at least the default minimum of 20,
			// so the first LateUpdate always runs UpdateIndicatorSize.
			prevRectSize = TopButtonRectSize;
		}

		void UpdateTopStatusBar() {
			// Builds the label text from the shared status text through the helper, passing it the
			// two character codes shown.
			string StatusBarString = UnityHelper.ASCIIReplaceCharacter (
					ConfigurationFilesLoader.StatusPanel_Instance.TopStatusBarText, 
					(char)63, 
					(char)42
				);
			
			TopStatusLabel.SetUILabelText(StatusBarString);
			// X is TopStatusOffsetX plus one indicator width; Y sits below the buttons, e.g. -(216
			// + 12) = -228.
			TopStatusLabel.SetUIAnchorPixelOffset(
				PixelOffset(TopStatusOffsetX,  IndicatorWidth()),
				PixelOffset(0, -(TopButtonRectSize + TopStatusLabelPadding))
			);

			TopStatusLabel.SetUIComponentSize(ngui_types.LABEL, 
				this.TopStatusWidth(),
				IndicatorHeight() + TopStatusLabelSizeOffset
			);

			// Zero out color to add to EvdaVan web interface.
			if (ConfigurationFilesLoader.StatusPanel_Instance.TopStatusBarTextColor.r == 0 && 
				ConfigurationFilesLoader.StatusPanel_Instance.TopStatusBarTextColor.g == 0 && 
				ConfigurationFilesLoader.StatusPanel_Instance.TopStatusBarTextColor.b == 0 && 
				ConfigurationFilesLoader.StatusPanel_Instance.TopStatusBarTextColor.a == 255)
				ConfigurationFilesLoader.StatusPanel_Instance.TopStatusBarTextColor = TopStatusTextColor; // Default Color

			// The label always gets the inspector colour TopStatusTextColor; the block above only
			// rewrites the shared value when it is opaque black.
			TopStatusLabel.SetUIComponentColor(ngui_types.LABEL, TopStatusTextColor);


			TopStatusBar.SetUIAnchorPixelOffsetY(-TopButtonRectSize);
			TopStatusBar.SetUIComponentHeight(ngui_types.SPRITE, IndicatorHeight());

			// Zero out color to add to EvdaVan web interface.
			if (ConfigurationFilesLoader.StatusPanel_Instance.TopStatusBarBGColor.r == 255 && 
				ConfigurationFilesLoader.StatusPanel_Instance.TopStatusBarBGColor.g == 255 &&
				ConfigurationFilesLoader.StatusPanel_Instance.TopStatusBarBGColor.b == 224 &&
				ConfigurationFilesLoader.StatusPanel_Instance.TopStatusBarBGColor.a == 255)
				ConfigurationFilesLoader.StatusPanel_Instance.TopStatusBarBGColor = TopStatusBarColor; // Default Color

			TopStatusBar.SetUIComponentColor (ngui_types.SPRITE, TopStatusBarColor);


			// Middle panel lines/border.
			border2.GetUISpriteComponent ().color = BorderColor;


			// Added padding, with A third of the bezel.
			if(StatusBarString.Length >= 60)
				TopStatusLabelPadding = 4f;
			else
				TopStatusLabelPadding = initTopStatusLabelPadding;	// Originally 12
		}

		void UpdateIndicators() {
			
			// Unlike the others, these writes run every frame, not only when the button size
			// changes.
			Background.SetUIComponentHeight(ngui_types.SPRITE, TopButtonRectSize);

			PhotoLEDLabel.SetUILabelText(
				ConfigurationFilesLoader.StatusPanel_Instance.PhotoLEDText				
			);

			PhotoIndicator.SetUIComponentColor(
				ngui_types.SPRITE, 
				ConfigurationFilesLoader.StatusPanel_Instance.PhotoLEDBGColor
			); 

			// The photo sprite follows the label's width each frame; on frames where
			// UpdateIndicatorSize runs afterwards, its fixed width replaces this one until the
			// next frame.
			PhotoIndicator.SetUIComponentWidth(
				ngui_types.SPRITE,
				PhotoLEDLabel.GetUILabelComponent().width
			);
		}

		/// <summary>
		/// Places the indicators side by side one indicator width apart: photo at 0, GPS at one
		/// width, WiFi at two widths (e.g. 0, 324, 648 for a size of 216).
		/// </summary>
		void UpdateIndicatorSize() {
			
			PhotoIndicator.SetUIComponentSize(ngui_types.SPRITE, 
				IndicatorWidth(),
				IndicatorHeight()
			);
			PhotoIndicator.SetUIAnchorPixelOffset(
				PixelOffset(0, 0),	// x
				PixelOffset(0, -TopButtonRectSize) // y
			);
			PhotoIndicator.SetChildUIComponentSize(ngui_types.LABEL, 
				"Label",
				IndicatorWidth(),
				IndicatorHeight()
			);

			GPSIndicator.SetUIComponentSize(ngui_types.SPRITE, 
				IndicatorWidth(),
				IndicatorHeight()
			);
			GPSIndicator.SetUIAnchorPixelOffset(
				PixelOffset(0, IndicatorWidth()),
				PixelOffset(0, -TopButtonRectSize) 
			);
			GPSIndicator.SetChildUIComponentSize(ngui_types.LABEL, 
				"Label",
				IndicatorWidth(),
				IndicatorHeight()
			);

			// Do not size the WiFi indicator if in demo mode.
			if(!ConfigurationFilesLoader.IsDemoMode) {
				WiFiIndicator.SetUIComponentSize(ngui_types.SPRITE, 
					IndicatorWidth(),
					IndicatorHeight()
				);
				WiFiIndicator.SetUIAnchorPixelOffset(
					PixelOffset(0, IndicatorWidth() * 2),
					PixelOffset(0, -TopButtonRectSize * 1.22f)
				);
				WiFiIndicator.SetChildUIComponentSize(ngui_types.LABEL, 
					"Label",
					IndicatorWidth(),
					IndicatorHeight()
				);
			}
		}

		/// <summary>
		/// Overwrites the shared status values each frame so the normal update path displays demo
		/// text and colours; PhotoColorToggle is never changed here, so the colour stays cyan.
		/// </summary>
		void UpdateDemoMode() {

			ConfigurationFilesLoader.StatusPanel_Instance.PhotoLEDText = "PHOTO";	// Blank out default

			// LED color for Demo Mode.
			if (PhotoColorToggle)
				ConfigurationFilesLoader.StatusPanel_Instance.PhotoLEDBGColor  = Color.yellow;
			else
				ConfigurationFilesLoader.StatusPanel_Instance.PhotoLEDBGColor  = Color.cyan;

			ConfigurationFilesLoader.StatusPanel_Instance.TopStatusBarText = "Demo Mode";

		}

		/// <summary>
		/// Only ever lowers ButtonSizeMax; nothing here raises it again if the screen later widens.
		/// </summary>
		void ClampButtonMaxSize() {
			// If the N*Icons=M pixles is larger than the Device Width.
			if (TopButtonRectSize * this.TopButtonCount > Screen.width)
				// Cap the size of the Top Button
				ButtonSizeMax = Screen.width / this.TopButtonCount;
		}

		float PixelOffset(float pos, float offset) {
			return pos + offset;
		}

		int TopStatusWidth() {
			// Screen width minus two scaled indicator widths, truncated to int; e.g. 1920 -
			// (int)(324 × 2 × 1.25) = 1920 - 810 = 1110.
			return (Screen.width - ((int)(IndicatorWidth() * 2 * TopStatusLabelWidthScaler)));
		}

		int IndicatorWidth() {
			// Truncates toward zero: 216 gives 324, 215 gives 322.
			return (int)((TopButtonRectSize) * 1.5F);
		}

		int IndicatorHeight() { 
			// Integer division drops the remainder, so 215 gives 107.
			return TopButtonRectSize / 2;
		}

		float IndicatorHalfWidth() {
			// Halves as an int before converting to float, so a width of 325 gives 162, not 162.5.
			return IndicatorWidth () / 2;
		}
			
		#region Loading Panel IEnumerator

		public void ShowLoadingPanel(string loadMessage , float delay , float duration )
		{
			// Clears the finish callback so a hide still running cannot switch the panel off after
			// this show starts.
			this._loadingpanelTweenAlpha.SetOnFinished (delegate { });

			this._loadingpanelTweenAlpha.enabled = true;
			this._loadingpanelTweenAlpha.from = 0f;
			this._loadingpanelTweenAlpha.to = 1f;
			this._loadingpanelTweenAlpha.delay = delay;
			this._loadingpanelTweenAlpha.duration = duration;
			// Resetting before Play restarts the fade from 0 even if a previous tween was mid-way.
			this._loadingpanelTweenAlpha.ResetToBeginning ();
			this._loadingpanelTweenAlpha.Play ();
			
			
			// The icon's alpha and rotation tweens restart from their inspector-configured values;
			// only the panel tween is given from, to, delay and duration here.
			LoadingIcon.enabled = true;
			_loadingIconTweenAlpha.enabled = true;
			_loadingIconTweenAlpha.ResetToBeginning ();
			_loadingIconTweenAlpha.Play ();
			
			_loadingIconTweenRot.enabled = true;
			_loadingIconTweenRot.ResetToBeginning ();
			_loadingIconTweenRot.Play ();
	
			LoadingPanelLabel.text = loadMessage;
		}

		public void HideLoadingPanel(string completeMessage, float delay, float duration)
		{
			LoadingPanelLabel.text = completeMessage;

			this._loadingpanelTweenAlpha.enabled = true;
			this._loadingpanelTweenAlpha.from = 1f;
			this._loadingpanelTweenAlpha.to = 0f;
			this._loadingpanelTweenAlpha.delay = delay;
			this._loadingpanelTweenAlpha.duration = duration;
			this._loadingpanelTweenAlpha.ResetToBeginning ();
			this._loadingpanelTweenAlpha.Play ();
			// Attached after Play; the callback disables the tweens and icon once the fade-out
			// finishes.
			this._loadingpanelTweenAlpha.SetOnFinished (delegate { turnOffLoadingPanel(); });

		}

		/// <summary>
		/// Must be run with StartCoroutine; showtime counts from the show call, so it should cover
		/// showdelay plus showduration for the panel to fully appear before hiding.
		/// </summary>
		public IEnumerator ShowThenHideLoadingPanel(float showtime, string loadMessage, float showdelay, float showduration
													, string completeMessage,  float hidedelay, float hideduration)
		{
			ShowLoadingPanel(loadMessage, showdelay, showduration);
			yield return new WaitForSeconds(showtime);
			HideLoadingPanel(completeMessage, hidedelay, hideduration);
		}


		/// <summary>
		/// Leaves the panel at the alpha the fade ended on (0 after a hide), so it stays invisible
		/// until the next ShowLoadingPanel re-enables the tweens.
		/// </summary>
		void turnOffLoadingPanel()
		{
			this._loadingpanelTweenAlpha.enabled = false;
			LoadingIcon.enabled =  false;
			_loadingIconTweenAlpha.enabled = false;
			_loadingIconTweenRot.enabled = false;
		}
		
		
		
		#endregion
	}
}
