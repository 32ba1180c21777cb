/*
 * Drives an NGUI status overlay. Each frame, Update writes the ground-speed and trigger-interval
 * labels, applies panel visibility codes held in static fields loaded from PlayerPrefs, and raises
 * or clears a lost-connection banner from packet flags and a static timeout counter. LateUpdate
 * then copies string fields that other code sets into the camera, camera mount, trackup,
 * end-of-run and POS labels, and redraws the altitude deviation gauge. Start must run first,
 * because it caches the sprites and transforms the update methods use, builds eleven altitude
 * number labels and resets the gauge.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace EvdaVan.MobileSnapSHOT
{
	/// <summary>
	/// This class represents the top level GUI panel.
	/// </summary>
	public class StatusPanelScript : MonoBehaviour
	{
		#region Properties

		/// <summary>
		/// Calls GetComponent on every access; the result is not cached.
		/// </summary>
		public PhotoPanelScript PhotoPanelScpt {
			get{ return PhotoStatusPanel.GetComponent<PhotoPanelScript> (); }
		}

		/// <summary>
		/// Like PhotoPanelScpt, this looks the component up on every access.
		/// </summary>
		public NavigationPanelScript NavigationPanelScpt {
			get{ return NavigationStatusPanel.GetComponent<NavigationPanelScript> (); }
		}

		#endregion

		#region Photo/Grid/Info Panel Status Field

		public int TopDepth = 200;
		public string[] naviagationPanelAbbreviations;
		public string [] photoPanelAbbreviations;
		/// <summary>
		/// Searched by findAnEntry, which matches on panel name and entry name.
		/// </summary>
		public List<DisplayStatusEntry> PanelEntries = new List<DisplayStatusEntry> ();
		public int BackgroundPadding = 3;

		#endregion

		#region Alt Panel Fields

		//Alt Panel References
		public GameObject AltitudeNumberPrefab;
		public GameObject PhotoStatusPanel;
		public GameObject NavigationStatusPanel;
		public GameObject AlitudeDeviationPanel;

		public GameObject AltitudePlanPanel;
		/// <summary>
		/// Cached in Start. The online updates then move it each frame, either following the slider
		/// thumb or pinned at y 0.
		/// </summary>
		private Transform _altPlanPanelTransform;

		public GameObject AltitudeNumberPanel;

		public UISlider AltitudeSlider;
		/// <summary>
		/// The local y of the thumb drives the deviation bar height and the position of whichever
		/// value panel follows the gauge.
		/// </summary>
		private Transform _altitudeSliderThumbTransform;

		public UILabel AltitudeIncrementLabel;

		public GameObject AltitudeRunPanel;
		private Transform _altRunPanelTransform;

		public UILabel AltitudeRunLabel;
		public UILabel AltitudePlanLabel;

		public UISprite AltitudeBar;
		private Transform _altitudeBarTransform;
		/// <summary>
		/// Same sprite as AltitudeBar. Its colour is kept equal to AltitudeDeviationPanelArrowColor
		/// while a run is active.
		/// </summary>
		private UISprite _altitudeBarFG;

		public float AltitudeBarOffset;

		public UISprite AltitudeArrow;
		private Transform _altitudeArrowTransform;
		private UISprite _altitudeArrowFG;
		/// <summary>
		/// Child sprite named "Altitude Deviation Arrow Background". It is shown and hidden
		/// together with the arrow.
		/// </summary>
		private UISprite altitudeArrowBackground;

		public float AltitudeArrowOffset;

		public static string AltitudeDeviationPanelMslText = string.Empty;

		/// <summary>
		/// Read in LateUpdate during a run. True selects the layout where the plan panel follows
		/// the thumb; false selects the layout where the run panel follows it.
		/// </summary>
		public static bool movingAirplaneInAltitudeDeviationPanel =  false;

		/// <summary>
		/// Copied onto the bar and the arrow only when their current colour differs, so the colour
		/// is not reassigned every frame.
		/// </summary>
		public static Color32 AltitudeDeviationPanelArrowColor = Color.yellow;

		public static bool mslTextAbovePanel = false;

		public static bool AltitudeDeviationPanelThickLineShown = false;

		public static Color32 AltitudeDeviationPanelThickLineColor = Color.black;

		/// <summary>
		/// Holds the text of the last number label written. Because the loops end on the top
		/// positive label, AltitudeIncrementLabel receives that value, e.g. "500" for a step of
		/// 100.
		/// </summary>
		private string altitudeText = string.Empty;

		/// <summary>
		/// Subtracted from the thumb y when placing the moving value panel. The online updates
		/// force it to 0 in demo mode.
		/// </summary>
		public float AltitudeSliderOffset = 200f;

		/// <summary>
		/// Step between adjacent number labels. The outermost labels show five steps, so a step of
		/// 100 gives labels from 500 down to "000" and back up to 500.
		/// </summary>
		public float AltitudeDeviationIncrement = 100f;

		/// <summary>
		/// Last step written to the labels. A mismatch triggers a relabel, and only the offline
		/// update stores the new value here.
		/// </summary>
		public float AltDevIncrement;

		public string PlanAltitudeSourceText = string.Empty;
		/// <summary>
		/// Shown verbatim in the plan label by both online updates.
		/// </summary>
		public string PlanAltValueSourceText = string.Empty;

		public UISprite AltThumbSprite;
		/// <summary>
		/// Its sign picks the bar direction and slider formula; 0 centres the slider and hides the
		/// bar, arrow and background.
		/// </summary>
		public int PlanAltitudeValue;
		/// <summary>
		/// Written to the run label with ToString on every online update.
		/// </summary>
		public int RunAltitudeValue;

		#endregion

		#region Trackup Panel Fields

		//Trackup Panel 
		public UILabel TrackupLabel1;
		/// <summary>
		/// Both trackup strings are copied to their labels on every LateUpdate, with no change
		/// check.
		/// </summary>
		public string TrackupText1 = string.Empty;
		public UILabel TrackupLabel2;
		public string TrackupText2 = string.Empty;

		#endregion

		#region Camera Panel Fields

		public GameObject CameraPanel;
		public UILabel CameraLabel1;
		/// <summary>
		/// Empty hides the camera panel's children. Text containing "CAMERA NOT CONNECTED" in any
		/// case switches the panel to a red banner layout.
		/// </summary>
		public string CameraText1 = string.Empty;
		public UILabel CameraLabel2;
		public string CameraText2 = string.Empty;
		public UILabel CameraLabel3;
		public string CameraText3 = string.Empty;
		public UILabel CameraLabel4;
		public string CameraText4 = string.Empty;
		public UILabel CameraLabel5;
		public string CameraText5 = string.Empty;
		public UILabel CameraNotConnLabel;
		#endregion

		#region Camera Mount Panel Fields
		public GameObject CameraMountPanel;
		public UILabel CameraMountLabel1;
		/// <summary>
		/// Keywords in this text, compared in upper case, choose the mount background colour in
		/// UpdateCameraMountPanel.
		/// </summary>
		public string CameraMountText1 = string.Empty;
		public UILabel CameraMountLabel2;
		public string CameraMountText2 = string.Empty;
		public UILabel CameraMountLabel3;
		public string CameraMountText3 = string.Empty;
		public UILabel CameraMountLabel4;
		public string CameraMountText4 = string.Empty;

		// Panel Options for GSPD and Mount
		public GameObject GSPDpanel;
		public UILabel GSPDlabel;
		public string GSPDtext = "GroundSPeeD";

		public GameObject IntervalPanel;
		public UILabel IntervalLabel;
		public UISprite IntervalSprite;

		/// <summary>
		/// Loaded from PlayerPrefs key "gspdPanel". Update shows the ground-speed panel for 5,
		/// hides it for 4, and leaves it alone for any other value, including the default 0.
		/// </summary>
		public static int gspdPanel;
		/// <summary>
		/// Update shows the mount panel for 1 and hides it for 0. A missing PlayerPrefs key reads
		/// as 0, so the panel starts hidden.
		/// </summary>
		public static int mountPanel;

		/// <summary>
		/// Update shows the interval panel for 3 and hides it for 2. Other values leave it
		/// unchanged.
		/// </summary>
		public static int intervalPanel;

		public static int vorWaypoint;
		#endregion

		#region End Run Panel Fields

		//End of Run Panel
		public GameObject EndRunPanel;
		/// <summary>
		/// The anchor, drag object and collider are toggled in opposite ways: an interval message
		/// is free and draggable, while an end-of-run message is anchored and fixed.
		/// </summary>
		private UIAnchor _endRunPanelAnchor;
		private UIDragObject _enRunPanelDragObject;
		private BoxCollider _endRunBoxCollider;
		public UILabel EndOfRunLabel;
		public UISprite EndOfRunSprite;
		public int EndRunHeight = 70;
		/// <summary>
		/// Default label font size for non-interval messages. Interval messages switch to
		/// IntervalFontSize.
		/// </summary>
		public int EndRunFontSize = 32;
		public int IntervalHeight = 70;
		public int IntervalFontSize = 16;
		/// <summary>
		/// Seconds an end-of-run message stays up before the timer branch closes it and redraws the
		/// overview photos.
		/// </summary>
		private float endrunshowTime = 20;
		/// <summary>
		/// When true while the message sprite is active, the interval message is hidden.
		/// CloseEndOfRunPanel resets it to false.
		/// </summary>
		public bool IsIntervalMsgClose = false;
		/// <summary>
		/// Set while an interval message is being handled and cleared by CloseEndOfRunPanel.
		/// </summary>
		public bool IsIntervalMsgActive = false;
		public string EndOfRunText1 = string.Empty;
		public string EndOfRunText2 = string.Empty;
		public Color32 EndOfRuntTextColor = new Color32 (0xff, 0xff, 0xff, 0xff);
		public Color32 EndOfRunBGColor = new Color32 (0x0, 0x00, 0x0, 0xff);
		public string RunViewText = string.Empty;
		/// <summary>
		/// Time.time at which an end-of-run message was shown; the 20 second timeout is measured
		/// from here.
		/// </summary>
		private float prevendrunTime = 0;
		/// <summary>
		/// Set when a message is shown and cleared on close, so the timeout branch can only fire
		/// while a message is up.
		/// </summary>
		private bool startendrunTimer = false;
		/// <summary>
		/// Starts true so that the first empty text ends the run once. CloseEndOfRunPanel sets it
		/// false, and the next non-interval text shows the panel and sets it true again.
		/// </summary>
		private bool isResetEndRun = true;
		public bool wasAlreadyShownInterval;
		public bool wasAlreadyShownOffTrack;

		#endregion

		#region Snapshot Panel Fields

		public string PhotoLEDText = string.Empty;
		public Color32 PhotoLEDBGColor = new Color32 (0xff, 0xff, 0xff, 0xff);

		public string TopStatusBarText = string.Empty;
		public Color32 TopStatusBarTextColor = new Color32 (0xff, 0xff, 0xff, 0xff);
		public Color32 TopStatusBarBGColor = new Color32 (0x0, 0x0, 0x0, 0xff);

		#endregion

		#region Heading/Cross Track Panel Fields

		// HPANEL panel
		public string HeadingPanelText1 = string.Empty;
		public string HeadingPanelText2 = string.Empty;

		// CPANEL panel
		public string CrossTrackText1 = string.Empty;
		public string CrossTrackText2 = string.Empty;

		// POSPANEL panel
		public GameObject POSPanel;
		public UILabel POSLabel;
		public UISprite POSSprite;
		public string POSText1 = String.Empty;
		public string POSText2 = String.Empty;
		public string POSText3 = String.Empty;

		public GameObject DriftPanel;
		public UILabel DriftLabel;
		public UISprite DriftSprite;
		public string DriftPanelText1 = string.Empty;
		public string DriftPanelText2 = string.Empty;

		public int TASValue;
		public int BankValue;
		public Vector3 TurnRadiusCenterPoint1;
		public Vector3 TurnRadiusCenterPoint2;
		public Vector3 TurnRadiusEndPoint1;
		public Vector3 TurnRadiusEndPoint2;
		#endregion

		#region Testing Fields
		/// <summary>
		/// When true, the offline update forces a step of 10 and takes PlanAltitudeValue from
		/// TestValue.
		/// </summary>
		public bool IsTesting;
		public int TestValue;
		#endregion

		#region Connection Lost Panel Fields
		public GameObject socketConnection;
		/// <summary>
		/// The connection lost panel, which holds the connection lost message.
		/// </summary>
		public UIPanel connectionLostPanel;
		/// <summary>
		/// The connection lost message, a reference of the UILabel.
		/// </summary>
		public UILabel connectionLostMessage;
		public UILabel socketUILabel;
		/// <summary>
		/// True while actualReconnectionDelay is polling. It stops timeOutReconnecting from
		/// starting a second poller.
		/// </summary>
		private bool coroutineStarted;

		/// <summary>
		/// Static counter read here. The banner appears from 8, a countdown shows from 15, and
		/// WaitingScene loads when it equals 25.
		/// </summary>
		public static int reconnectTimeOut = 0;
		#endregion

		#region Built-in Functions

		/// <summary>
		/// Caches the references the per-frame methods use. Its order matters: the number labels
		/// must exist before ResetAltitudeGage relabels them.
		/// </summary>
		void Start ()
		{
			// In demo mode the connection-lost label is never fetched; Update also skips all
			// connection handling in demo mode.
			if(!ConfigurationFilesLoader.IsDemoMode)
			{
				// Takes the label from child game object 2 of the connection-lost panel.
				connectionLostMessage = (connectionLostPanel.gameObject.GetChildGameObject(2)).GetComponent<UILabel>();
			}
			// Alt Deviation Panel
			if (AltitudeBar != null) {
				// The gauge starts hidden, with a zero-height bar and the arrow at the origin,
				// until a plan value arrives.
				_altitudeBarFG = AltitudeBar.GetComponent<UISprite> ();
				_altitudeArrowFG = AltitudeArrow.GetComponent<UISprite> ();
				_altitudeBarTransform = AltitudeBar.transform;
				_altitudeArrowTransform = AltitudeArrow.transform;
				_altitudeSliderThumbTransform = AltitudeSlider.thumb;
				AltitudeBar.height = 0;
				AltitudeBar.enabled = false;
				AltitudeArrow.transform.localPosition = new Vector3 (0f, 0f, 0f);
				AltitudeArrow.enabled = false;
				altitudeArrowBackground = AltitudeArrow.transform.FindChild ("Altitude Deviation Arrow Background").gameObject.GetComponent<UISprite> ();
				altitudeArrowBackground.enabled = false;
				NGUITools.SetActiveSelf (AltitudeRunPanel, false);
				NGUITools.SetActiveSelf (AltitudePlanPanel, false);
				AltThumbSprite.color = Color.black;
				_altPlanPanelTransform = AltitudePlanPanel.transform;
				_altRunPanelTransform = AltitudeRunPanel.transform;

				// PlayerPrefs.GetInt returns 0 for a missing key, so unset options start at 0 and
				// fall into the "hide" or "no change" cases in Update.
				mountPanel = PlayerPrefs.GetInt ("mountPanel");
				intervalPanel = PlayerPrefs.GetInt ("intervalPanel");
				gspdPanel = PlayerPrefs.GetInt ("gspdPanel");
				vorWaypoint = PlayerPrefs.GetInt ("VorWaypoint");
			}
			// Creates the eleven number labels that ResetAltitudeGage and the update methods later
			// relabel by child index.
			SetAltitudeNumberPanel ();
			ResetAltitudeGage ();

			// End of Run panel
			_endRunPanelAnchor = EndRunPanel.GetComponent<UIAnchor> ();
			// These components are toggled by UpdateEndOfRunPanel and CloseEndOfRunPanel.
			_enRunPanelDragObject = EndRunPanel.GetComponent<UIDragObject> ();
			_endRunBoxCollider = EndRunPanel.GetComponent<BoxCollider> ();
		}

		/// <summary>
		/// Updates the speed and interval readouts, applies the stored panel visibility codes, and
		/// handles connection loss, every frame.
		/// </summary>
		void Update ()
		{
			// GSPD panel
			int gspdN = (int)ConfigurationFilesLoader.AirplaneController_Instance.speed;
			// Speed is truncated by the int cast, e.g. 123.9 shows as "GSPD: 123kt".
			string gspdS = gspdN.ToString ();
			GSPDlabel.text = "GSPD: " + gspdS + "kt";
			if (ConfigurationFilesLoader.CameraController_Instance.IsTrackupMode) {
				// Divided by 1000 and shown with two decimals in seconds, e.g. 1250 shows as
				// "INTR: 1.25s".
				float intValue = (ConfigurationFilesLoader.FlyPlanLoader_Instance.triggeringRecord.interval / 1000f);
				string intervalString = intValue.ToString ("F2");
				IntervalLabel.text = "INTR: " + intervalString + "s";
				// Red below the camera minimum, yellow below 1.25 times the minimum, green
				// otherwise. With a minimum of 1000: 900 is red, 1100 is yellow (880 < 1000), 1300
				// is green (1040).
				if (ConfigurationFilesLoader.FlyPlanLoader_Instance.triggeringRecord.interval <
				    ConfigurationFilesLoader.FlyPlanLoader_Instance.confCamRecord.mininterval) {
					IntervalSprite.color = Color.red;
				} else if (ConfigurationFilesLoader.FlyPlanLoader_Instance.triggeringRecord.interval * 0.8f <
					ConfigurationFilesLoader.FlyPlanLoader_Instance.confCamRecord.mininterval) {
					IntervalSprite.color = Color.yellow;
				} else {
					IntervalSprite.color = Color.green;
				}

			} else {
				IntervalLabel.text = "INTR: ---";
				IntervalSprite.color = Color.grey;
			}
			DisplayStatusEntryUpdater.updateDisplayStatusEntries ();

			// Only the values 1 and 0 act; any other value leaves the mount panel as it is.
			if (mountPanel == 1) {
				NGUITools.SetActiveSelf(CameraMountPanel.gameObject, true);
			} else if (mountPanel == 0) {
				NGUITools.SetActiveSelf(CameraMountPanel.gameObject, false);
			}

			// After the panel is switched, the checkmark and toggle are set from the panel's
			// activeSelf so the menu matches it.
			if(intervalPanel == 3)
			{
				NGUITools.SetActive (IntervalPanel.gameObject, true);
				NGUITools.SetActive (DisplayOptionCommands.Instance.DisplayIntervalCheckmark.gameObject, ConfigurationFilesLoader.StatusPanel_Instance.IntervalPanel.activeSelf);
				DisplayOptionCommands.Instance.DisplayIntervalToggle.value =  ConfigurationFilesLoader.StatusPanel_Instance.IntervalPanel.activeSelf;
			}
			else if(intervalPanel == 2)
			{
				NGUITools.SetActive (IntervalPanel.gameObject, false);
				NGUITools.SetActive (DisplayOptionCommands.Instance.DisplayIntervalCheckmark.gameObject, ConfigurationFilesLoader.StatusPanel_Instance.IntervalPanel.activeSelf);
				DisplayOptionCommands.Instance.DisplayIntervalToggle.value =  ConfigurationFilesLoader.StatusPanel_Instance.IntervalPanel.activeSelf;
			}

			// Uses the same pattern as the interval panel, but with codes 5 and 4.
			if(gspdPanel == 5)
			{
				NGUITools.SetActive (GSPDpanel.gameObject, true);
				NGUITools.SetActive (DisplayOptionCommands.Instance.DisplayGroundSpeedCheckmark.gameObject, ConfigurationFilesLoader.StatusPanel_Instance.GSPDpanel.activeSelf);
				DisplayOptionCommands.Instance.DisplayGroundSpeedToggle.value =  ConfigurationFilesLoader.StatusPanel_Instance.GSPDpanel.activeSelf;
			}
			else if(gspdPanel == 4)
			{
				NGUITools.SetActive (GSPDpanel.gameObject, false);
				NGUITools.SetActive (DisplayOptionCommands.Instance.DisplayGroundSpeedCheckmark.gameObject, ConfigurationFilesLoader.StatusPanel_Instance.GSPDpanel.activeSelf);
				DisplayOptionCommands.Instance.DisplayGroundSpeedToggle.value =  ConfigurationFilesLoader.StatusPanel_Instance.GSPDpanel.activeSelf;
			}
			if (!ConfigurationFilesLoader.IsDemoMode) {
				// Runs while packets fail and GPS is active. A new timeOutReconnecting coroutine
				// starts every frame this holds, and each one ends after a single yield.
				if (!UdpPacketProcessor.isSuccessFullPackets && ConfigurationFilesLoader.SnapShotInteraction_Instance.IsGPSActive)
				{
					StartCoroutine (timeOutReconnecting ());
					// Mask 2 limits NGUI events to layer 1 during the outage; the else branch
					// restores mask 256, which is layer 8.
					UICamera.FindCameraForLayer (8).GetComponent<UICamera> ().eventReceiverMask.value = 2;
				}
				else
				{
					connectionLostMessage.enabled = false;
					connectionLostPanel.GetComponentInChildren<UISprite> ().enabled = false;
					connectionLostPanel.GetComponentInChildren<BoxCollider> ().enabled = false;
					UICamera.FindCameraForLayer (8).GetComponent<UICamera> ().eventReceiverMask.value = 256;
				}
			}
			// Equality test: only the exact count 25 loads WaitingScene.
			if (reconnectTimeOut == 25) {
				SceneManager.LoadScene ("WaitingScene");
			}
		}

		/// <summary>
		/// Starts the poller once the counter reaches 2, waits one frame, and then shows or hides
		/// the banner from the counter and the poller flag.
		/// </summary>
		private IEnumerator timeOutReconnecting()
		{
			if (reconnectTimeOut >= 2 && !coroutineStarted){
				StartCoroutine(actualReconnectionDelay());
			}
			// WaitForSeconds(0) still yields, so the banner check runs on a later frame.
			yield return new WaitForSeconds(0f);
			// The banner needs failing packets, a running poller and a counter of at least 8;
			// otherwise it is hidden.
			if (!(UdpPacketProcessor.isSuccessFullPackets) && coroutineStarted && reconnectTimeOut >= 8) {
				connectionLostMessage.enabled = true;
				connectionLostPanel.GetComponentInChildren<UISprite> ().enabled = true;
				connectionLostPanel.GetComponentInChildren<BoxCollider> ().enabled = true;
				if (reconnectTimeOut >= 15) {
					// The countdown is 25 minus the counter, e.g. a counter of 18 shows "timeout
					// in 7...".
					connectionLostMessage.text = "Lost connection to Wi-Fi || Reconnecting... \nPlease check your connection, timeout in " + (25 - reconnectTimeOut) + "...";
				} else {
					connectionLostMessage.text = "Lost connection to Wi-Fi || Reconnecting... \n";
				}
			}
			else {
				connectionLostMessage.enabled = false;
				connectionLostPanel.GetComponentInChildren<UISprite> ().enabled = false;
				connectionLostPanel.GetComponentInChildren<BoxCollider> ().enabled = false;
			}
		}
		//For auto hide  lost connection
		private IEnumerator actualReconnectionDelay()
		{
			// Polls once per second until packets succeed, then clears the flag so a later outage
			// can start a new poller.
			coroutineStarted = true;
			while (true)
			{
				if (UdpPacketProcessor.isSuccessFullPackets)
				{
					coroutineStarted = false;
					yield break;
				}
				yield return new WaitForSeconds (1);
			}
		}
		/// <summary>
		/// Runs after every Update, so the labels reflect text fields written by other scripts
		/// during the frame.
		/// </summary>
		private void LateUpdate ()
		{
			#region Camera Panel

			UpdateCameraPanel ();

			#endregion

			#region Camera Mount Panel

			UpdateCameraMountPanel ();

			#endregion

			#region AltitudeDeviationPanel
			// During a run one of the two online gauge layouts is drawn; otherwise the offline
			// gauge is drawn.
			if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted) {
				if(movingAirplaneInAltitudeDeviationPanel)
				{
					UpdateMovingAirplaneInAltitudeDeviationOnLinePanel ();
				}
				else
				{
					UpdateAltitudeDeviationOnLinePanel ();
				}
			} else {
				UpdateAltitudeDevationOfflinePanel ();
			}
		#endregion

			#region Trackup Panel

			UpdateTrackupPanel ();

			#endregion

			#region End of Run Panel

			// end run panel
			if (!ConfigurationFilesLoader.IsDemoMode) {
				// End-of-run handling is skipped entirely in demo mode.
				UpdateEndOfRunPanel ();
			}
			#endregion

			#region POS/Drift Panel

			UpdatePOSPanel ();

			#endregion
		}
		#endregion

		#region Alt Panel Functions

		/// <summary>
		/// Draws the gauge with no run active. It relabels the numbers and hides both value panels
		/// only when the step changed, then places the slider.
		/// </summary>
		private void UpdateAltitudeDevationOfflinePanel ()
		{
			// Testing overrides the step and plan value before the change check, so a change to
			// TestValue affects the gauge right away.
			if (IsTesting) {
				AltitudeDeviationIncrement = 10f;
				PlanAltitudeValue = TestValue;
			}

			if (AltDevIncrement != AltitudeDeviationIncrement) {
				// Five steps above zero, e.g. a step of 100 gives 500 for the top label.
				var increment = (int)(AltitudeDeviationIncrement * 5);
				// A zero step skips relabelling, so AltitudeIncrementLabel receives whatever
				// altitudeText last held.
				if (AltitudeDeviationIncrement != 0) {
					var runAltValue = AltitudeDeviationIncrement;
					var altNumberPanelValue = (float)increment;
					for (int i = 0; i < AltitudeNumberPanel.transform.childCount; i++) {
						var childGameObject = AltitudeNumberPanel.transform.GetChild (i).gameObject;
						if (i < 5) {
							// Adding 0.5 before the int cast rounds positive fractional values up
							// from .5, e.g. 49.5 becomes 50 and shows "050".
							altitudeText = Get3DigitNumberString ((int)(altNumberPanelValue + 0.5f));
							altNumberPanelValue -= runAltValue;
						} else if (i == 5) {
							altitudeText = "000";
							altNumberPanelValue = runAltValue;
						} else {
							altitudeText = Get3DigitNumberString ((int)(altNumberPanelValue + 0.5f));
							altNumberPanelValue += runAltValue;
						}
						childGameObject.GetComponent<UILabel> ().text = altitudeText;
					}
				}
				AltitudeIncrementLabel.text = altitudeText;

				NGUITools.SetActive (AltitudeRunPanel, false);
				NGUITools.SetActive (AltitudePlanPanel, false);
			}

			// Demo mode pins the slider at y -25 with the thumb at the origin; otherwise the
			// slider sits at y -225.
			if (ConfigurationFilesLoader.IsDemoMode) {
				AltitudeSlider.gameObject.transform.localPosition = new Vector3 (0f, -25f, 0f);
				_altitudeSliderThumbTransform.localPosition = Vector3.zero;	
			}
			if (!ConfigurationFilesLoader.IsDemoMode) {
				AltitudeSlider.transform.SetLocalPositionY (-225f);
			}
			// Stored last, so the next frame relabels only if the step changes again.
			AltDevIncrement = AltitudeDeviationIncrement;
		}

		/// <summary>
		/// Online layout where the plan panel follows the slider thumb and the run panel stays at y
		/// 0; the bar grows from an offset toward the thumb.
		/// </summary>
		private void UpdateMovingAirplaneInAltitudeDeviationOnLinePanel()
		{
			// In demo mode the moving plan panel sits exactly at the thumb y.
			if (ConfigurationFilesLoader.IsDemoMode) {
				AltitudeSliderOffset = 0f;
			}
			AltitudeSlider.transform.SetLocalPositionY(-225f) ;
			var increment = (int)(AltitudeDeviationIncrement * 5);


			if (!AltitudeRunPanel.activeSelf) {
				NGUITools.SetActive (AltitudeRunPanel, true);
			}
			if (!AltitudePlanPanel.activeSelf) {
				NGUITools.SetActive (AltitudePlanPanel, true);
			}
			AltitudeRunLabel.text = RunAltitudeValue.ToString ();
			AltitudePlanLabel.text = PlanAltValueSourceText;

			var startValue = 0f;
			var incrementValue = 0.075f;
			var altDevSliderValue = 0f;
			var altIncrementDifference = 0f;
			var prevAltitudeSliderValue = 0f;
			// With n = GetNormalizeValue(increment, 1, plan), a positive plan sets the value to
			// 0.9 − 0.75 × (0.5 − n). For example, n = 0.5 gives 0.9 and n = 0 gives 0.525.
			if (PlanAltitudeValue > 0) {
				startValue = 0.9f;
				altDevSliderValue = UnityHelper.GetNormalizeValue (increment, 1f, PlanAltitudeValue) + 0.5f;
				altIncrementDifference = (0.5f - UnityHelper.GetNormalizeValue (increment, 1f, PlanAltitudeValue)) * 10f;
				incrementValue *= altIncrementDifference;
				prevAltitudeSliderValue = startValue - incrementValue;
				AltitudeSlider.value = prevAltitudeSliderValue;
			} else if (PlanAltitudeValue < 0) {
				// A negative plan mirrors this as 0.1 + 0.75 × (0.5 − n) using the absolute value,
				// so n = 0 gives 0.475.
				startValue = 0.5f;
				altDevSliderValue = UnityHelper.GetNormalizeValue (increment , 1f, Math.Abs (PlanAltitudeValue));
				altIncrementDifference = (startValue - altDevSliderValue) * 10f;
				incrementValue *= altIncrementDifference;
				prevAltitudeSliderValue = incrementValue + 0.1f;
				AltitudeSlider.value = prevAltitudeSliderValue;
			} else if (PlanAltitudeValue == 0) {
				// A zero plan centres the slider at 0.5.
				AltitudeSlider.value = 0.5f;
			}

			//Plan value gage
			_altPlanPanelTransform.localPosition = new Vector3 (_altPlanPanelTransform.localPosition.x, _altitudeSliderThumbTransform.localPosition.y - AltitudeSliderOffset, 0f);

			//Run value gage
			_altRunPanelTransform.localPosition = new Vector3 (_altRunPanelTransform.localPosition.x, 0f, 0f);

			//Altitude Bar
			var altDevBarHeight = 0;
			// The thumb distance beyond this constraint becomes bar length.
			var altDevBarConstraint = 200;

			// Colour is reassigned only on change, keeping bar and arrow the same colour as the
			// shared static.
			if (_altitudeBarFG.color != AltitudeDeviationPanelArrowColor) {
				_altitudeBarFG.color = AltitudeDeviationPanelArrowColor;
				_altitudeArrowFG.color = AltitudeDeviationPanelArrowColor;
			}

			// A positive plan grows the bar upward from +AltitudeBarOffset and points the arrow
			// down at −AltitudeArrowOffset.
			if (PlanAltitudeValue > 0) {						
				AltitudeBar.enabled = true;
				AltitudeBar.pivot = UIWidget.Pivot.Bottom;
				_altitudeBarTransform.localPosition = new Vector3(0f, AltitudeBarOffset, 0f);
				AltitudeArrow.enabled = true;
				AltitudeArrow.pivot = UIWidget.Pivot.Center;
				_altitudeArrowTransform.localEulerAngles = new Vector3(0f, 0f, -90f);
				_altitudeArrowTransform.localPosition = new Vector3 (0f, -AltitudeArrowOffset, 0f);
				altitudeArrowBackground.enabled = true;
				// Bar height is |thumb y| − 200 − offset, e.g. thumb y −320 and offset 20 give
				// 100.
				altDevBarHeight = Math.Abs((int)_altitudeSliderThumbTransform.localPosition.y) - altDevBarConstraint - (int)AltitudeBarOffset;
			}						 
			else if (PlanAltitudeValue < 0) {						
				AltitudeBar.enabled = true;
				AltitudeBar.pivot = UIWidget.Pivot.Top;
				_altitudeBarTransform.localPosition = new Vector3(0f, -AltitudeBarOffset, 0f);
				AltitudeArrow.enabled = true;
				AltitudeArrow.pivot = UIWidget.Pivot.Center;
				_altitudeArrowTransform.localEulerAngles = new Vector3(0f, 0f, 90f);
				_altitudeArrowTransform.localPosition = new Vector3 (0f, AltitudeArrowOffset, 0f);
				altitudeArrowBackground.enabled = true;
				// A negative plan uses 200 − |thumb y| − offset, with the bar pivoted at its top
				// and the arrow turned the other way.
				altDevBarHeight = altDevBarConstraint - Math.Abs((int)_altitudeSliderThumbTransform.localPosition.y)- (int)AltitudeBarOffset;
			}
			// Game objects are switched only when the plan changes between zero and non-zero,
			// which avoids activating them every frame.
			if(PlanAltitudeValue != 0 && !AltitudeBar.gameObject.activeSelf){
				NGUITools.SetActiveSelf (AltitudeBar.gameObject, true);
				NGUITools.SetActiveSelf (AltitudeArrow.gameObject, true);
				NGUITools.SetActiveSelf (altitudeArrowBackground.gameObject, true);
			}else if(PlanAltitudeValue == 0 && AltitudeBar.gameObject.activeSelf){
				NGUITools.SetActiveSelf (AltitudeBar.gameObject, false);
				NGUITools.SetActiveSelf (AltitudeArrow.gameObject, false);
				NGUITools.SetActiveSelf (altitudeArrowBackground.gameObject, false);
			}
			// Applies 0 when the plan is zero, because neither sign branch ran.
			AltitudeBar.height = altDevBarHeight;
			//Altitude Number Panel
			if (AltDevIncrement != AltitudeDeviationIncrement) {
				// Same relabelling as the offline update. AltDevIncrement is not updated here, so
				// this repeats each frame until the offline path stores the new step.
				if (AltitudeDeviationIncrement != 0) {
					var runAltValue = AltitudeDeviationIncrement;
					var altNumberPanelValue = (float)increment;
					for (int i = 0; i < AltitudeNumberPanel.transform.childCount; i++) {
						var childGameObject = AltitudeNumberPanel.transform.GetChild (i).gameObject;
						if (i < 5) {
							altitudeText = Get3DigitNumberString ((int)(altNumberPanelValue + 0.5f));
							altNumberPanelValue -= runAltValue;
						} else if (i == 5) {
							altitudeText = "000";
							altNumberPanelValue = runAltValue;
						} else {
							altitudeText = Get3DigitNumberString ((int)(altNumberPanelValue + 0.5f));
							altNumberPanelValue += runAltValue;
						}
						childGameObject.GetComponent<UILabel> ().text = altitudeText;
					}
				}
				AltitudeIncrementLabel.text = altitudeText;
			}
		}

		/// <summary>
		/// Online layout where the run panel follows the thumb and the plan panel stays at y 0. The
		/// sign mapping is mirrored relative to the moving-airplane layout.
		/// </summary>
		private void UpdateAltitudeDeviationOnLinePanel()
		{
			// In demo mode the run panel tracks the thumb with no offset.
			if (ConfigurationFilesLoader.IsDemoMode) {
				AltitudeSliderOffset = 0f;
			}
			var increment = (int)(AltitudeDeviationIncrement * 5);


			if (!AltitudeRunPanel.activeSelf) {
				NGUITools.SetActive (AltitudeRunPanel, true);
			}
			if (!AltitudePlanPanel.activeSelf) {
				NGUITools.SetActive (AltitudePlanPanel, true);
			}
			AltitudeRunLabel.text = RunAltitudeValue.ToString ();
			AltitudePlanLabel.text = PlanAltValueSourceText;

			var startValue = 0f;
			var incrementValue = 0.075f;
			var altDevSliderValue = 0f;
			var altIncrementDifference = 0f;
			var prevAltitudeSliderValue = 0f;
			// A negative plan uses the 0.9-based formula with −PlanAltitudeValue, so the slider
			// goes to the upper range for a negative plan.
			if (PlanAltitudeValue < 0) {
				startValue = 0.9f;
				altDevSliderValue = UnityHelper.GetNormalizeValue (increment, 1f, -PlanAltitudeValue) + 0.5f;
				altIncrementDifference = (0.5f - UnityHelper.GetNormalizeValue (increment, 1f, -PlanAltitudeValue)) * 10f;
				incrementValue *= altIncrementDifference;
				prevAltitudeSliderValue = startValue - incrementValue;
				AltitudeSlider.value = prevAltitudeSliderValue;
				// Because thumb.y − 2 × thumb.y is −thumb.y, the slider y becomes −thumb.y − 25,
				// e.g. a thumb at 80 puts the slider at −105.
				AltitudeSlider.transform.SetLocalPositionY(AltitudeSlider.thumb.localPosition.y - (AltitudeSlider.thumb.localPosition.y * 2f) - 25f);
			} else if (PlanAltitudeValue > 0) {
				// A positive plan uses the 0.1-based formula, e.g. n = 0 gives 0.475.
				startValue = 0.5f;
				altDevSliderValue = UnityHelper.GetNormalizeValue (increment, 1f, Math.Abs (PlanAltitudeValue));
				altIncrementDifference = (startValue - altDevSliderValue) * 10f;
				incrementValue *= altIncrementDifference;
				prevAltitudeSliderValue = incrementValue + 0.1f;
				AltitudeSlider.value = prevAltitudeSliderValue;
				AltitudeSlider.transform.SetLocalPositionY(AltitudeSlider.thumb.localPosition.y - (AltitudeSlider.thumb.localPosition.y * 2f) - 25f);
			} else if (PlanAltitudeValue == 0) {
				AltitudeSlider.value = 0.5f;
			}

			//Plan value gage
			_altPlanPanelTransform.localPosition = new Vector3 (_altPlanPanelTransform.localPosition.x, 0f, 0f);

			//Run value gage
			_altRunPanelTransform.localPosition = new Vector3 (_altRunPanelTransform.localPosition.x, _altitudeSliderThumbTransform.localPosition.y - AltitudeSliderOffset, 0f);

			//Altitude Bar
			var altDevBarHeight = 0;
			// Same 200 constraint as the moving-airplane layout, but here the arrow offset is
			// subtracted instead of the bar offset.
			var altDevBarConstraint = 200;

			if (_altitudeBarFG.color != AltitudeDeviationPanelArrowColor) {
				_altitudeBarFG.color = AltitudeDeviationPanelArrowColor;
				_altitudeArrowFG.color = AltitudeDeviationPanelArrowColor;
			}

			// The bar is pivoted at its top at the origin, and the arrow is placed at the computed
			// height, so the arrow marks the bar's far end.
			if (PlanAltitudeValue > 0) {
				AltitudeBar.enabled = true;
				AltitudeBar.pivot = UIWidget.Pivot.Top;
				_altitudeBarTransform.localPosition = Vector3.zero;

				AltitudeArrow.enabled = true;
				AltitudeArrow.pivot = UIWidget.Pivot.Center;
				_altitudeArrowTransform.localEulerAngles = new Vector3 (0f, 0f, -90f);
				altDevBarHeight = Math.Abs ((int)_altitudeSliderThumbTransform.localPosition.y) - altDevBarConstraint - (int)AltitudeArrowOffset;
				_altitudeArrowTransform.localPosition = new Vector3 (0f, altDevBarHeight, 0f);
				altitudeArrowBackground.enabled = true;
			} else if (PlanAltitudeValue < 0) {						
				AltitudeBar.enabled = true;
				AltitudeBar.pivot = UIWidget.Pivot.Bottom;
				_altitudeBarTransform.localPosition = Vector3.zero;
				AltitudeArrow.enabled = true;
				AltitudeArrow.pivot = UIWidget.Pivot.Center;
				_altitudeArrowTransform.localEulerAngles = new Vector3(0f, 0f, 90f);
				// For a negative plan the height is 200 − |thumb y| − arrow offset, and the arrow
				// goes to the negated height.
				altDevBarHeight = altDevBarConstraint - Math.Abs((int)_altitudeSliderThumbTransform.localPosition.y)- (int)AltitudeArrowOffset;
				_altitudeArrowTransform.localPosition = new Vector3 (0f, -altDevBarHeight, 0f);
				altitudeArrowBackground.enabled = true;
			}
			if(PlanAltitudeValue != 0 && !AltitudeBar.gameObject.activeSelf){
				NGUITools.SetActiveSelf (AltitudeBar.gameObject, true);
				NGUITools.SetActiveSelf (AltitudeArrow.gameObject, true);
				NGUITools.SetActiveSelf (altitudeArrowBackground.gameObject, true);
			}else if(PlanAltitudeValue == 0 && AltitudeBar.gameObject.activeSelf){
				NGUITools.SetActiveSelf (AltitudeBar.gameObject, false);
				NGUITools.SetActiveSelf (AltitudeArrow.gameObject, false);
				NGUITools.SetActiveSelf (altitudeArrowBackground.gameObject, false);
			}
			// Adds 18 and takes the absolute value, so a computed −50 gives a bar of 32 and −10
			// gives 8.
			AltitudeBar.height = Math.Abs (altDevBarHeight+18);
			//Altitude Number Panel
			if (AltDevIncrement != AltitudeDeviationIncrement) {
				// Relabels from the current step exactly as the other gauge updates do.
				if (AltitudeDeviationIncrement != 0) {
					var runAltValue = AltitudeDeviationIncrement;
					var altNumberPanelValue = (float)increment;
					for (int i = 0; i < AltitudeNumberPanel.transform.childCount; i++) {
						var childGameObject = AltitudeNumberPanel.transform.GetChild (i).gameObject;
						if (i < 5) {
							altitudeText = Get3DigitNumberString ((int)(altNumberPanelValue + 0.5f));
							altNumberPanelValue -= runAltValue;
						} else if (i == 5) {
							altitudeText = "000";
							altNumberPanelValue = runAltValue;
						} else {
							altitudeText = Get3DigitNumberString ((int)(altNumberPanelValue + 0.5f));
							altNumberPanelValue += runAltValue;
						}
						childGameObject.GetComponent<UILabel> ().text = altitudeText;
					}
				}
				AltitudeIncrementLabel.text = altitudeText;
			}
		}

		/// <summary>
		/// Instantiates the eleven number labels under AltitudeNumberPanel. Positive values are
		/// placed above zero and again below it, and child order is the index the relabel loops
		/// rely on.
		/// </summary>
		private void SetAltitudeNumberPanel ()
		{
			var increment = (int)(AltitudeDeviationIncrement * 5);
			var runAltValue = (int)AltitudeDeviationIncrement;
			var altNumberPanelValue = increment;
			// Labels are 30 units apart with a 40-unit gap around zero: y = 160, 130, 100, 70, 40,
			// 0, −40, −70, −100, −130, −160.
			var offset = 30f;
			var panelValue = 160f;
			// Integer arithmetic throughout: a step of 100 yields "500", "400", "300", "200",
			// "100", "000", "100", "200", "300", "400", "500".
			for (int i = 0; i < 11; i++) {
				GameObject go = Instantiate (AltitudeNumberPrefab) as GameObject;
				// Parented before scaling, so the unit scale is local to the panel.
				go.transform.parent = AltitudeNumberPanel.transform;
				go.transform.localScale = Vector3.one;
				if (i == 5) {
					panelValue = 0f;
				}
				go.transform.localPosition = new Vector3 (0f, panelValue, 0f);

				if (i < 5) {
					altitudeText = Get3DigitNumberString (altNumberPanelValue);
					altNumberPanelValue -= runAltValue;
					panelValue -= offset;
				} else if (i == 5) {
					altitudeText = "000";
					altNumberPanelValue = runAltValue;
					panelValue = -(offset + 10f);
				} else {
					altitudeText = Get3DigitNumberString (altNumberPanelValue);
					altNumberPanelValue += runAltValue;
					panelValue -= offset;
				}
				go.GetComponent<UILabel> ().text = altitudeText;
			}
		}

		/// <summary>
		/// Resets the AltitudeDeviation to the original values.
		/// </summary>
		public void ResetAltitudeGage ()
		{
			// Clears the plan value, centres the slider, hides the bar and value panels, and
			// relabels from the current step; AltDevIncrement is left as it is.
			PlanAltitudeValue = 0;
			AltitudeSlider.value = 0.5f;
			AltitudeBar.enabled = false;
			AltitudeArrow.enabled = false;
			altitudeArrowBackground.enabled = false;
			NGUITools.SetActiveSelf (AltitudeRunPanel, false);
			NGUITools.SetActiveSelf (AltitudePlanPanel, false);

			var increment = (int)(AltitudeDeviationIncrement * 5);
			// Same labelling loop and rounding as the update methods, so a reset shows the same
			// numbers as a relabel.
			if (AltitudeDeviationIncrement != 0) {
				var runAltValue = AltitudeDeviationIncrement;
				var altNumberPanelValue = (float)increment;
				for (int i = 0; i < AltitudeNumberPanel.transform.childCount; i++) {
					var childGameObject = AltitudeNumberPanel.transform.GetChild (i).gameObject;
					if (i < 5) {
						altitudeText = Get3DigitNumberString ((int)(altNumberPanelValue + 0.5f));
						altNumberPanelValue -= runAltValue;
					} else if (i == 5) {
						altitudeText = "000";
						altNumberPanelValue = runAltValue;
					} else {
						altitudeText = Get3DigitNumberString ((int)(altNumberPanelValue + 0.5f));
						altNumberPanelValue += runAltValue;
					}
					childGameObject.GetComponent<UILabel> ().text = altitudeText;
				}
			}
			AltitudeIncrementLabel.text = altitudeText;
			NGUITools.SetActive (AltitudeRunPanel, false);
			NGUITools.SetActive (AltitudePlanPanel, false);
		}

		#endregion

		#region Utility Function

		/// <summary>
		/// Left-pads with zeros to three characters, e.g. 7 gives "007" and 42 gives "042". Values
		/// of 100 or more are unchanged, so 1500 gives "1500", and a negative value such as −5
		/// gives "00-5".
		/// </summary>
		public static string Get3DigitNumberString (int number)
		{
			// Number formatted to given leading zero number of characters
			var relativeAltLabelValue = string.Empty;
			if (number < 10) {
				relativeAltLabelValue = "00" + number.ToString (); 
			} else if (number >= 10 && number < 100) {
				relativeAltLabelValue = "0" + number.ToString ();
			} else {
				relativeAltLabelValue = number.ToString ();
			}
			return relativeAltLabelValue;
		}

		/// <summary>
		/// Pads to two characters, e.g. 3 gives "03"; 12 and larger are returned unchanged.
		/// </summary>
		public static string Get2DigitNumberString (int number)
		{
			// Number formatted to given leading zero number of characters
			var relativeAltLabelValue = string.Empty;
			if (number < 10) {
				relativeAltLabelValue = "0" + number.ToString (); 
			} else {
				relativeAltLabelValue = number.ToString ();
			}
			return relativeAltLabelValue;
		}
		#endregion

		#region Camera Panel Function
		private void UpdateCameraPanel ()
		{
			
			// Layout runs only when the text is non-empty and differs from the label, so it runs
			// once per change rather than every frame.
			if (CameraText1 != string.Empty && CameraLabel1.text != CameraText1) {
				// Offset x is half the screen width minus the photo panel and background widths,
				// e.g. 1920 wide with 300 and 100 gives 560.
				var panelAdjustment = ConfigurationFilesLoader.PhotoPanel_Instance.PanelWidth + CameraPanel.transform.FindChild ("Camera Background").GetComponent<UISprite> ().width;
				var screenWithAdjustment = (Screen.width * 0.5f) - (panelAdjustment);


				CameraPanel.GetComponent<UIAnchor> ().pixelOffset = new Vector2(screenWithAdjustment, ConfigurationFilesLoader.SnapShotStaticPanel_Instance.SnapShotPanelBottom - (CameraPanel.transform.FindChild ("Camera Background").GetComponent<UISprite> ().height) * 0.5f);
				// Shows a red 270×25 banner and updates only the first label; the other children
				// keep their current state.
				if (CameraText1.ToUpper().Contains("CAMERA NOT CONNECTED"))
				{
					CameraPanel.FindChildUISprite ("Camera Background").color = Color.red;
					CameraPanel.FindChildUISprite ("Camera Background").width = 270;
					CameraPanel.FindChildUISprite ("Camera Background").height = 25;
					CameraLabel1.text = CameraText1;
					CameraLabel1.width = 270;
				}
				else 
				{
					// Reactivates every child, because the empty-text branch hides them all.
					NGUITools.SetActiveChildren (CameraPanel, true);
					CameraPanel.FindChildUISprite ("Camera Background").color = Color.green;
					CameraPanel.FindChildUISprite ("Camera Background").width = 100;
					CameraPanel.FindChildUISprite ("Camera Background").height = 100;
					CameraLabel1.text = CameraText1;
					CameraLabel1.width = 100;	
					CameraLabel2.text = CameraText2;
					CameraLabel3.text = CameraText3;
					CameraLabel4.text = CameraText4;
					CameraLabel5.text = CameraText5;
				}

			} else if (CameraText1 == string.Empty) {
				// Text equal to the label text, or already hidden, falls through with no work.
				NGUITools.SetActiveChildren (CameraPanel, false);
			}
		}
		#endregion

		#region Camera Mount Function
		private void UpdateCameraMountPanel ()
		{
			// Like the camera panel, this runs only when the first mount text changes and is
			// non-empty. Empty text does not hide this panel.
			if (CameraMountText1 != string.Empty && CameraMountLabel1.text != CameraMountText1) {
				// Uses 0.425 of the screen width and negates the result, so the mount panel is
				// offset to the opposite side from the camera panel.
				var panelAdjustment = ConfigurationFilesLoader.NavigationPanel_Instance.PanelWidth + CameraMountPanel.transform.FindChild ("Camera Mount Background").GetComponent<UISprite> ().width;
				var screenWithAdjustment = (Screen.width * 0.425f) - (panelAdjustment);

				CameraMountPanel.GetComponent<UIAnchor> ().pixelOffset = new Vector2(-screenWithAdjustment, ConfigurationFilesLoader.SnapShotStaticPanel_Instance.SnapShotPanelBottom + 
					(-(CameraMountPanel.transform.FindChild ("Camera Mount Background").GetComponent<UISprite> ().height) * 0.5f));
				CameraMountLabel1.text = CameraMountText1;
				CameraMountLabel2.text = CameraMountText2;
				CameraMountLabel3.text = CameraMountText3;
				CameraMountLabel4.text = CameraMountText4;

				// The first keyword that matches wins, in this order. Text with none of the
				// keywords keeps the previous background colour.
				if (CameraMountText1.ToUpper().Contains ("NO CONNECTION")) {
					CameraMountPanel.FindChildUISprite ("Camera Mount Background").color = Color.red;
				} else if (CameraMountText1.ToUpper().Contains ("FROZEN")) {
					CameraMountPanel.FindChildUISprite ("Camera Mount Background").color = Color.cyan;
				} else if (CameraMountText1.ToUpper().Contains ("ACTIVATED")) {
					CameraMountPanel.FindChildUISprite ("Camera Mount Background").color = Color.green;
				} else if (CameraMountText1.ToUpper().Contains ("AT MAX") || CameraMountText1.ToUpper().Contains ("WARNING")) {
					CameraMountPanel.FindChildUISprite ("Camera Mount Background").color = Color.yellow;
				} 
			}
		}
		#endregion

		#region Trackup Panel Function

		/// <summary>
		/// Updates the trackup panel.
		/// </summary>
		private void UpdateTrackupPanel ()
		{
			TrackupLabel1.text = TrackupText1;
			TrackupLabel2.text = TrackupText2;
		}
		#endregion

		#region End Of Run Panel Functions

		/// <summary>
		/// Updates the end of run panel.
		/// </summary>
		private void UpdateEndOfRunPanel ()
		{			
			// Default sizing. Only the interval branch overrides the font size, and the height
			// comes from IntervalHeight in every case.
			var fontSize = EndRunFontSize;
			var height = IntervalHeight;
			// Empty text while armed and with no run started ends the run once. Contains on an
			// empty string is false, so the inner test always passes when this branch is reached.
			if (string.IsNullOrEmpty (EndOfRunText1) && isResetEndRun
				&&!EndOfRunText1.Contains("Camera will keep firing")
				&& !ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted
			)
			{
				if (isResetEndRun
					&&!EndOfRunText1.Contains("Camera will keep firing")
					&& !ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted
				)
					ConfigurationFilesLoader.SnapShotInteraction_Instance.ExitRun ();

				// Redraws the run overview, and closing disarms isResetEndRun so this branch
				// cannot repeat until a message arrives.
				StartCoroutine (ConfigurationFilesLoader.FlyPlanLoader_Instance.DrawOverviewRunPhotos ());
				CloseEndOfRunPanel ();
				this.wasAlreadyShownOffTrack = true;
				ConfigurationFilesLoader.SnapShotInteraction_Instance.IsChainingAbort = false;
			} else if (string.IsNullOrEmpty (EndOfRunText1)) {
				// Later empty frames just keep the panel closed.
				CloseEndOfRunPanel ();
			} else if (EndOfRunText1.Contains ("Interval")) { 					
				//show only once
				if (this.EndOfRunSprite.gameObject.activeSelf && IsIntervalMsgClose) {
					// Shown once: closing hides an active message and records it; a message that
					// is inactive and not closed is shown again.
					NGUITools.SetActiveChildren (EndRunPanel, false);
					this.wasAlreadyShownInterval = true;
				} else if(!this.EndOfRunSprite.gameObject.activeSelf && !IsIntervalMsgClose){
					NGUITools.SetActiveChildren (EndRunPanel, true);
					this.wasAlreadyShownInterval = false;
				}

				//disable anchor if interval
				if (_endRunPanelAnchor.enabled) {
					_endRunPanelAnchor.enabled = false;
				}
				if (!_enRunPanelDragObject.enabled) {
					_enRunPanelDragObject.enabled = true;
				}
				if (!_endRunBoxCollider.enabled) {
					_endRunBoxCollider.enabled = true;
				}
				// Interval messages use the smaller font and stay draggable instead of anchored.
				fontSize = IntervalFontSize;
				height = IntervalHeight;
				IsIntervalMsgActive = true; 
			} else if (!string.IsNullOrEmpty (EndOfRunText1) && !isResetEndRun) {
				//enable anchor
				if (!_endRunPanelAnchor.enabled) {
					// A non-interval message while disarmed is anchored, made non-interactive,
					// shown, re-armed, and timed from now.
					_endRunPanelAnchor.enabled = true;
				}
				if (_enRunPanelDragObject.enabled) {
					_enRunPanelDragObject.enabled = false;
				}
				if (_endRunBoxCollider.enabled) {
					_endRunBoxCollider.enabled = false;
				}
				NGUITools.SetActiveChildren (EndRunPanel, true);
				// Re-arming sends later frames with the same text to the timeout branch.
				isResetEndRun = true;
				startendrunTimer = true;
				prevendrunTime = Time.time;
			}
			else if (startendrunTimer && ((Time.time - prevendrunTime) > endrunshowTime)) {
				// After 20 seconds the overview is redrawn and the panel closed, which also clears
				// EndOfRunText1.
				StartCoroutine (ConfigurationFilesLoader.FlyPlanLoader_Instance.DrawOverviewRunPhotos ());
				CloseEndOfRunPanel ();
				ConfigurationFilesLoader.SnapShotInteraction_Instance.IsChainingAbort = false;
			}

			// Runs on every branch, so the label and sprite are resized even while hidden. The
			// background width follows the label.
			EndOfRunLabel.text = EndOfRunText1 + EndOfRunText2;
			EndOfRunLabel.color = EndOfRuntTextColor;
			EndOfRunLabel.fontSize = fontSize;

			EndOfRunSprite.color = EndOfRunBGColor;
			EndOfRunSprite.width = EndOfRunLabel.width;
			EndOfRunSprite.height = height;
			// Keeps the panel inside its bounds, which matters after a drag or resize.
			NGUIPanelHelper.CheckPanelBounds (EndRunPanel.transform);
		}

		//close end of run panel
		public void CloseEndOfRunPanel ()
		{
			// Clears the text and timer and disarms isResetEndRun, so the next non-interval text
			// shows the panel again.
			NGUITools.SetActiveChildren (EndRunPanel, false);
			isResetEndRun = false;
			EndOfRunText1 = string.Empty;
			startendrunTimer = false;
			_endRunBoxCollider.enabled = false;
			IsIntervalMsgClose = false;
			IsIntervalMsgActive = false;
		}
		#endregion
		
		#region POS Panel Function

		/// <summary>
		/// Updates the POS panel.
		/// </summary>
		private void UpdatePOSPanel ()
		{ 
			// The three texts are joined with no separator, and the background is sized to the
			// resulting label.
			POSLabel.text = POSText1 + POSText2 + POSText3;
			POSSprite.width = POSLabel.width;
			POSSprite.height = POSLabel.height;
		}
		#endregion

		#region Display Status Functions

		/// <summary>
		/// Linear search that returns the first entry whose trimmed panel and entry names both
		/// match, or null if none do. string.Compare is case-sensitive and uses the current
		/// culture.
		/// </summary>
		private DisplayStatusEntry findAnEntry (string panelName, string entryName)
		{
			for (var i = 0; i < this.PanelEntries.Count; i++) {
				if (string.Compare (this.PanelEntries [i].panelName.Trim (), panelName.Trim ()) == 0 &&
				    string.Compare (this.PanelEntries [i].entryName.Trim (), entryName.Trim ()) == 0) {
					return this.PanelEntries [i];
				}
			}
			return null;
		}
		#endregion
	}

}
