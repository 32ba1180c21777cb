/*
 * Drives the configuration menu: it sizes the config button, places it at the bottom of the
 * screen, opens and closes the options group through GroupManager, and keeps a set of display
 * panels in step with their on-screen toggles. Each ConfigPanel's IsEnabled flag is the source of
 * truth. The Set...ToggleButton helpers copy that flag onto a checkmark and toggle, the
 * Toggle...Panel commands flip it and show or hide the panel, and LateUpdate re-syncs any toggle
 * that has drifted from its flag. While a run is started the button shrinks to three quarters size
 * and takes the button's disabled color. The mount panel's state is also stored in PlayerPrefs
 * under "mountPanel" and is restored in Start through StatusPanelScript.mountPanel.
 */
using UnityEngine;


namespace EvdaVan.MobileSnapSHOT
{
	public class UIConfigCommands : MonoBehaviour
	{
		#region Static Members
		/// <summary>
		/// Set only by the first instance to wake; any later instance leaves it pointing at the
		/// first one.
		/// </summary>
		public static UIConfigCommands Instance;
		#endregion
		
		#region Public Members
		public GameObject ConfigTopPanel;
		public GameObject ConfigButton;
		#endregion

		#region Private Members
		/// <summary>
		/// Cached from ConfigButton in Start; LateUpdate reads its width and color every frame, so
		/// Start must run before the first LateUpdate.
		/// </summary>
		private UISprite _configButtonSprite;
		private UIButton _configButton;
		private Vector3 _configButtonSize;
		/// <summary>
		/// Private and changed only by ToggleConfigPanel, so it records whether the last toggle
		/// opened or closed the options panel.
		/// </summary>
		private bool _isShowConfigPanel;

		/// <summary>
		/// Each Member names a GroupManager group and a member within it; OptionsPanel's group is
		/// the one hidden by DisableAllPanels.
		/// </summary>
		public Member OptionsPanel;
		public Member UIPanel;

		/// <summary>
		/// Each ConfigPanel pairs an IsEnabled flag with a Panel GameObject; the toggles below are
		/// synced from the flag, not from the object's active state.
		/// </summary>
		public ConfigPanel ConfigOptionsPanel;
		public ConfigPanel ConfigPhotoPanel;
		public ConfigPanel ConfigNavigationPanel;
		public ConfigPanel ConfigHeadingPanel;
		public ConfigPanel ConfigCrossTrackPanel;
		public ConfigPanel ConfigCrossCoursePanel;
		public ConfigPanel ConfigCourseDeviationPanel;
		public ConfigPanel ConfigAltitudeDeviationPanel;
		public ConfigPanel ConfigMountPanel;

		/// <summary>
		/// Toggle and checkmark pairs, one per panel. UpdateToggleButtons skips a pair when either
		/// is null, but the Set and Toggle methods use them directly, so they must be assigned
		/// before those run.
		/// </summary>
		public UIToggle PhotoPanelToggle;
		public UISprite PhotoPanelCheckmark;

		public UIToggle NavigationPanelToggle;
		public UISprite NavigationPanelCheckmark;

		public UIToggle HeadingPanelToggle;
		public UISprite HeadingPanelCheckmark;

		public UIToggle CrossTrackPanelToggle;
		public UISprite CrossTrackPanelCheckmark;

		public UIToggle CrossCoursePanelToggle;
		public UISprite CrossCoursePanelCheckmark;

		public UIToggle CourseDeviationPanelToggle;
		public UISprite CourseDeviationPanelCheckmark;

		public UIToggle AltitudeDeviationPanelToggle;
		public UISprite AltitudeDeviationPanelCheckmark;

		public UIToggle MountPanelToggle;
		public UISprite MountPanelCheckmark;

        public UIToggle screenOrientation;

		#endregion

		#region Properties
		public bool IsShow { get { return _isShowConfigPanel; } }
		#endregion

		#region Public Methods
		#endregion

		#region Private Methods
		/// <summary>
		/// Singleton registration happens in Awake so other scripts can reach Instance from their
		/// own Start.
		/// </summary>
		void Awake()
		{
			if (Instance == null) {
				Instance = this;
			}
		}

		/// <summary>
		/// The sprite and button must be cached before SetConfigButton touches _configButtonSprite.
		/// DisableAllPanels runs first so the options group starts hidden.
		/// </summary>
		void Start()
		{
			_configButtonSprite = ConfigButton.GetComponent<UISprite>();
			_configButton = ConfigButton.GetComponent<UIButton>();

			DisableAllPanels();

			// Full size at start; LateUpdate shrinks the button once a run begins.
			SetConfigButton(SnapShotStaticPanelScript.TopButtonRectSize);
			
			SetPhotoToggleButton();
			SetNavigationToggleButton();
			SetHeadingToggleButton();
			SetCrossTrackToggleButton();
			SetCrossCourseToggleButton();
			SetCourseDeviationToggleButton();
			SetAltitudeToggleButton();
			// In demo mode the mount toggle is not synced here, and the config button is hidden
			// entirely.
			if(!ConfigurationFilesLoader.IsDemoMode)
			{
				SetMountToggleButton();
			}
			
			if(ConfigurationFilesLoader.IsDemoMode)
			{
				DisableConfigButton();
			}
			
			// A stored mountPanel of 1 restores the mount panel: the toggle is synced from the
			// current flag, then the flag is flipped and the panel forced active. Example: the
			// flag is false at load, so the checkmark is hidden, the flag becomes true and the
			// panel shows; on the next LateUpdate the toggle (false) differs from the flag (true),
			// so the checkmark is brought up to match.
			if(StatusPanelScript.mountPanel == 1)
			{
				SetMountToggleButton();
				ConfigMountPanel.IsEnabled = !ConfigMountPanel.IsEnabled;
				
				NGUITools.SetActive(ConfigMountPanel.Panel,true);
			}
		}

		/// <summary>
		/// Each frame it resizes the button if its width is off, re-syncs every toggle, then
		/// applies the run-dependent color.
		/// </summary>
		void LateUpdate()
		{
			// Example: with TopButtonRectSize 100, a started run expects (int)75.0f = 75, and
			// otherwise 100. The cast truncates, so a size of 99 gives 74.
			int expectedButtonSize = ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted ? (int)(SnapShotStaticPanelScript.TopButtonRectSize * 0.75f) : SnapShotStaticPanelScript.TopButtonRectSize;
			if(_configButtonSprite.width != expectedButtonSize)
			{
				SetConfigButton(expectedButtonSize);
			}

			UpdateToggleButtons();

			if(ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted)
			{
				// The color comparison works as a change detector, so the resize and recolor
				// happen once per start or stop of a run rather than every frame.
				if(_configButtonSprite.color != _configButton.disabledColor)
				{
					SetConfigButton((int)(SnapShotStaticPanelScript.TopButtonRectSize * 0.75f));
					_configButtonSprite.color = _configButton.disabledColor;
				}
			}
			else if(!ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted)
			{
				if(_configButtonSprite.color != _configButton.defaultColor)
				{
					SetConfigButton(SnapShotStaticPanelScript.TopButtonRectSize);
					_configButtonSprite.color = _configButton.defaultColor;
				}
			}
		}

		void UpdateToggleButtons()
		{
			// A toggle whose value differs from its panel's IsEnabled is rewritten from the flag.
			// The flag wins in each case, so a click that changes a toggle without calling the
			// matching Toggle command is undone on the next frame.
			if(PhotoPanelCheckmark != null && PhotoPanelToggle != null && PhotoPanelToggle.value != ConfigPhotoPanel.IsEnabled)
			{
				SetPhotoToggleButton();
			}
			
			if(NavigationPanelCheckmark != null && NavigationPanelToggle != null && NavigationPanelToggle.value != ConfigNavigationPanel.IsEnabled)
			{
				SetNavigationToggleButton();
			}
			
			if(HeadingPanelCheckmark != null && HeadingPanelToggle != null && HeadingPanelToggle.value != ConfigHeadingPanel.IsEnabled)
			{
				SetHeadingToggleButton();
			}
			
			if(CrossTrackPanelCheckmark != null && CrossTrackPanelToggle != null && CrossTrackPanelToggle.value != ConfigCrossTrackPanel.IsEnabled)
			{
				SetCrossTrackToggleButton();
			}
			
			if(CrossCoursePanelCheckmark != null && CrossCoursePanelToggle != null && CrossCoursePanelToggle.value != ConfigCrossCoursePanel.IsEnabled)
			{
				SetCrossCourseToggleButton();
			}
			
			if(CourseDeviationPanelCheckmark != null && CourseDeviationPanelToggle != null && CourseDeviationPanelToggle.value != ConfigCourseDeviationPanel.IsEnabled)
			{
				SetCourseDeviationToggleButton();
			}
			
			if(AltitudeDeviationPanelCheckmark != null && AltitudeDeviationPanelToggle != null && AltitudeDeviationPanelToggle.value != ConfigAltitudeDeviationPanel.IsEnabled)
			{
				SetAltitudeToggleButton();
			}
			
			if(MountPanelCheckmark != null && MountPanelToggle != null && MountPanelToggle.value != ConfigMountPanel.IsEnabled)
			{
				SetMountToggleButton();
			}
		}

		/// <summary>
		/// Makes the sprite square and sets its local y to -Screen.height/2 + size/2 using integer
		/// division. Example: a height of 1080 and a size of 75 give -540 + 37 = -503.
		/// </summary>
		void SetConfigButton(int size)
		{
			_configButtonSprite.width = size;
			_configButtonSprite.height = size;
			ConfigButton.transform.localPosition = new Vector3(0f, -Screen.height / 2 + size / 2, 0f);
		}

		/// <summary>
		/// Copies the panel flag to the checkmark's visibility and the toggle's value; the seven
		/// helpers below do the same for their own panels.
		/// </summary>
		void SetPhotoToggleButton()
		{
			NGUITools.SetActive(PhotoPanelCheckmark.gameObject, ConfigPhotoPanel.IsEnabled);
			PhotoPanelToggle.value = ConfigPhotoPanel.IsEnabled;
		}
		void SetNavigationToggleButton()
		{
			NGUITools.SetActive(NavigationPanelCheckmark.gameObject, ConfigNavigationPanel.IsEnabled);
			NavigationPanelToggle.value = ConfigNavigationPanel.IsEnabled;
		}
		void SetHeadingToggleButton()
		{
			NGUITools.SetActive(HeadingPanelCheckmark.gameObject, ConfigHeadingPanel.IsEnabled);
			HeadingPanelToggle.value = ConfigHeadingPanel.IsEnabled;
		}
		void SetCrossTrackToggleButton()
		{
			NGUITools.SetActive(CrossTrackPanelCheckmark.gameObject, ConfigCrossTrackPanel.IsEnabled);
			CrossTrackPanelToggle.value = ConfigCrossTrackPanel.IsEnabled;
		}
		void SetCrossCourseToggleButton()
		{
			NGUITools.SetActive(CrossCoursePanelCheckmark.gameObject, ConfigCrossCoursePanel.IsEnabled);
			CrossCoursePanelToggle.value = ConfigCrossCoursePanel.IsEnabled;
		}
		void SetCourseDeviationToggleButton()
		{
			NGUITools.SetActive(CourseDeviationPanelCheckmark.gameObject, ConfigCourseDeviationPanel.IsEnabled);
			CourseDeviationPanelToggle.value = ConfigCourseDeviationPanel.IsEnabled;
		}
		void SetAltitudeToggleButton()
		{
			NGUITools.SetActive(AltitudeDeviationPanelCheckmark.gameObject, ConfigAltitudeDeviationPanel.IsEnabled);
			AltitudeDeviationPanelToggle.value = ConfigAltitudeDeviationPanel.IsEnabled;
		}
		
		void SetMountToggleButton()
		{
			NGUITools.SetActive(MountPanelCheckmark.gameObject, ConfigMountPanel.IsEnabled);
			MountPanelToggle.value = ConfigMountPanel.IsEnabled;
		}

		/// <summary>
		/// Called from Start and when ToggleConfigPanel closes the menu. It reaches GroupManager,
		/// SubFlightPlanCommands and UserManualCommands through their Instance fields, so those
		/// must already be set when this Start runs.
		/// </summary>
		public void DisableAllPanels()
		{
			GroupManager.Instance.EnableGroup(OptionsPanel.GroupName, false);
			SubFlightPlanCommands.Instance.DisableAllPanels();
			UserManualCommands.Instance.DisableHighlights();
			
			ConfigurationFilesLoader.CameraController_Instance.OnPanel = false;
		}

		/// <summary>
		/// Opening shows only the OptionsPanel member of its group and closes the status options
		/// menu. Closing goes through DisableAllPanels.
		/// </summary>
		public void ToggleConfigPanel()
		{
			_isShowConfigPanel = !_isShowConfigPanel;
			if(_isShowConfigPanel)
			{
				GroupManager.Instance.EnableOnlyMember(OptionsPanel.GroupName, OptionsPanel.Name);
				StatusOptionButtonScript.Instance.CloseOptionsMenu();
			}
			else
			{
				DisableAllPanels();
			}
		}

		/// <summary>
		/// Passes the member's group and name to GroupManager.EnableOnlyMember; ShowOptionsPanel
		/// and ShowUIPanel both route through here.
		/// </summary>
		void EnablePanel(Member panel)
		{
			GroupManager.Instance.EnableOnlyMember(panel.GroupName, panel.Name);
		}

		public void ShowOptionsPanel()
		{
			EnablePanel(OptionsPanel);
		}
		public void ShowUIPanel()
		{
			EnablePanel(UIPanel);
		}
		/// <summary>
		/// Any orientation other than Portrait switches to Portrait. The choice is written under
		/// "Orientation", but this method does not call PlayerPrefs.Save.
		/// </summary>
		public void ToggleOrientation()
		{
			if(Screen.orientation == ScreenOrientation.Portrait)
			{
				Screen.orientation = ScreenOrientation.LandscapeLeft;
                PlayerPrefs.SetString("Orientation","Landscape");

            }
			else
			{
				Screen.orientation = ScreenOrientation.Portrait;
                PlayerPrefs.SetString("Orientation","Portrait");
			}
		}

		/// <summary>
		/// The toggle is synced from the old flag before the flip, so the checkmark and the flag
		/// disagree until the next LateUpdate copies the new flag over. Example: the flag goes from
		/// false to true, the toggle is left false, and then it is set true one frame later. The
		/// other Toggle...Panel commands follow the same order.
		/// </summary>
		public void TogglePhotoPanel()
		{
			SetPhotoToggleButton();
			
			ConfigPhotoPanel.IsEnabled = !ConfigPhotoPanel.IsEnabled;
			NGUITools.SetActive(ConfigPhotoPanel.Panel, ConfigPhotoPanel.IsEnabled);
		}
		public void ToggleNavigationPanel()
		{
			SetNavigationToggleButton();
			
			ConfigNavigationPanel.IsEnabled = !ConfigNavigationPanel.IsEnabled;
			NGUITools.SetActive(ConfigNavigationPanel.Panel, ConfigNavigationPanel.IsEnabled);
		}
		public void ToggleHeadingPanel()
		{
			SetHeadingToggleButton();
			
			ConfigHeadingPanel.IsEnabled = !ConfigHeadingPanel.IsEnabled;
			NGUITools.SetActive(ConfigHeadingPanel.Panel, ConfigHeadingPanel.IsEnabled);
		}
		public void ToggleCrossTrackPanel()
		{
			SetCrossTrackToggleButton();
			
			ConfigCrossTrackPanel.IsEnabled = !ConfigCrossTrackPanel.IsEnabled;
			NGUITools.SetActive(ConfigCrossTrackPanel.Panel, ConfigCrossTrackPanel.IsEnabled);
		}
		public void ToggleCrossCoursePanel()
		{
			SetCrossCourseToggleButton();
			
			ConfigCrossCoursePanel.IsEnabled = !ConfigCrossCoursePanel.IsEnabled;
			NGUITools.SetActive(ConfigCrossCoursePanel.Panel, ConfigCrossCoursePanel.IsEnabled);
		}
		public void ToggleCourseDeviationPanel()
		{
			SetCourseDeviationToggleButton();
			
			ConfigCourseDeviationPanel.IsEnabled = !ConfigCourseDeviationPanel.IsEnabled;
			NGUITools.SetActive(ConfigCourseDeviationPanel.Panel, ConfigCourseDeviationPanel.IsEnabled);
		}
		public void ToggleAltitudeDeviationPanel()
		{
			SetAltitudeToggleButton();
			
			ConfigAltitudeDeviationPanel.IsEnabled = !ConfigAltitudeDeviationPanel.IsEnabled;
			NGUITools.SetActive(ConfigAltitudeDeviationPanel.Panel, ConfigAltitudeDeviationPanel.IsEnabled);
		}
		/// <summary>
		/// Besides the shared toggle pattern, this persists the new state. mountPanel goes from 0
		/// to 1 when the panel opens and from 1 to 0 when it closes, and it is saved at once. Any
		/// other combination leaves the stored value unchanged.
		/// </summary>
		public void ToggleMountPanel()
		{
			NGUITools.SetActive(MountPanelCheckmark.gameObject, ConfigMountPanel.IsEnabled);
			MountPanelToggle.value = ConfigMountPanel.IsEnabled;

			SetMountToggleButton();
			ConfigMountPanel.IsEnabled = !ConfigMountPanel.IsEnabled;
			NGUITools.SetActive(ConfigMountPanel.Panel, ConfigMountPanel.IsEnabled);

			if(ConfigMountPanel.IsEnabled && StatusPanelScript.mountPanel == 0)
			{
				StatusPanelScript.mountPanel = 1;
				PlayerPrefs.SetInt("mountPanel", StatusPanelScript.mountPanel);
				PlayerPrefs.Save();
			}
			else if(!ConfigMountPanel.IsEnabled && StatusPanelScript.mountPanel == 1)
			{
				StatusPanelScript.mountPanel = 0;
				PlayerPrefs.SetInt("mountPanel", StatusPanelScript.mountPanel);
				PlayerPrefs.Save();
			}
		}

		#endregion

		/// <summary>
		/// After ConfigurationFilesLoader resets the panels, the checkmark, toggle and Panel object
		/// of the altitude deviation, cross course, course deviation, heading, cross track and
		/// mount panels are each set straight from the panel's flag. Their UI then matches without
		/// waiting for LateUpdate.
		/// </summary>
		public void ResetPanels()
		{
			ConfigurationFilesLoader.Instance.ResetPanels();
			if(ConfigAltitudeDeviationPanel.IsEnabled)
			{
				NGUITools.SetActive(AltitudeDeviationPanelCheckmark.gameObject, ConfigAltitudeDeviationPanel.IsEnabled);
				AltitudeDeviationPanelToggle.value = ConfigAltitudeDeviationPanel.IsEnabled;
				NGUITools.SetActive(ConfigAltitudeDeviationPanel.Panel, ConfigAltitudeDeviationPanel.IsEnabled);
			}
			else if(!ConfigAltitudeDeviationPanel.IsEnabled)
			{
				NGUITools.SetActive(AltitudeDeviationPanelCheckmark.gameObject, ConfigAltitudeDeviationPanel.IsEnabled);
				AltitudeDeviationPanelToggle.value = ConfigAltitudeDeviationPanel.IsEnabled;
				NGUITools.SetActive(ConfigAltitudeDeviationPanel.Panel, ConfigAltitudeDeviationPanel.IsEnabled);
			}
			
			if(ConfigCrossCoursePanel.IsEnabled)
			{
				NGUITools.SetActive(CrossCoursePanelCheckmark.gameObject, ConfigCrossCoursePanel.IsEnabled);
				CrossCoursePanelToggle.value = ConfigCrossCoursePanel.IsEnabled;
				NGUITools.SetActive(ConfigCrossCoursePanel.Panel, ConfigCrossCoursePanel.IsEnabled);
			}
			else if(!ConfigCrossCoursePanel.IsEnabled)
			{
				NGUITools.SetActive(CrossCoursePanelCheckmark.gameObject, ConfigCrossCoursePanel.IsEnabled);
				CrossCoursePanelToggle.value = ConfigCrossCoursePanel.IsEnabled;
				NGUITools.SetActive(ConfigCrossCoursePanel.Panel, ConfigCrossCoursePanel.IsEnabled);
			}
			
			if(ConfigCourseDeviationPanel.IsEnabled)
			{
				NGUITools.SetActive(CourseDeviationPanelCheckmark.gameObject, ConfigCourseDeviationPanel.IsEnabled);
				CourseDeviationPanelToggle.value = ConfigCourseDeviationPanel.IsEnabled;
				NGUITools.SetActive(ConfigCourseDeviationPanel.Panel, ConfigCourseDeviationPanel.IsEnabled);
			}
			else if(!ConfigCourseDeviationPanel.IsEnabled)
			{
				NGUITools.SetActive(CourseDeviationPanelCheckmark.gameObject, ConfigCourseDeviationPanel.IsEnabled);
				CourseDeviationPanelToggle.value = ConfigCourseDeviationPanel.IsEnabled;
				NGUITools.SetActive(ConfigCourseDeviationPanel.Panel, ConfigCourseDeviationPanel.IsEnabled);
			}
			
			if(ConfigHeadingPanel.IsEnabled)
			{
				NGUITools.SetActive(HeadingPanelCheckmark.gameObject, ConfigHeadingPanel.IsEnabled);
				HeadingPanelToggle.value = ConfigHeadingPanel.IsEnabled;
				NGUITools.SetActive(ConfigHeadingPanel.Panel, ConfigHeadingPanel.IsEnabled);
			}
			else if(!ConfigHeadingPanel.IsEnabled)
			{
				NGUITools.SetActive(HeadingPanelCheckmark.gameObject, ConfigHeadingPanel.IsEnabled);
				HeadingPanelToggle.value = ConfigHeadingPanel.IsEnabled;
				NGUITools.SetActive(ConfigHeadingPanel.Panel, ConfigHeadingPanel.IsEnabled);
			}
			
			if(ConfigCrossTrackPanel.IsEnabled)
			{
				NGUITools.SetActive(CrossTrackPanelCheckmark.gameObject, ConfigCrossTrackPanel.IsEnabled);
				CrossTrackPanelToggle.value = ConfigCrossTrackPanel.IsEnabled;
				NGUITools.SetActive(ConfigCrossTrackPanel.Panel, ConfigCrossTrackPanel.IsEnabled);
			}
			else if(!ConfigCrossTrackPanel.IsEnabled)
			{
				NGUITools.SetActive(CrossTrackPanelCheckmark.gameObject, ConfigCrossTrackPanel.IsEnabled);
				CrossTrackPanelToggle.value = ConfigCrossTrackPanel.IsEnabled;
				NGUITools.SetActive(ConfigCrossTrackPanel.Panel, ConfigCrossTrackPanel.IsEnabled);
			}
			
			if(ConfigMountPanel.IsEnabled)
			{
				NGUITools.SetActive(MountPanelCheckmark.gameObject, ConfigMountPanel.IsEnabled);
				MountPanelToggle.value = ConfigMountPanel.IsEnabled;
				NGUITools.SetActive(ConfigMountPanel.Panel, ConfigMountPanel.IsEnabled);
			}
			else if(!ConfigMountPanel.IsEnabled)
			{
				NGUITools.SetActive(MountPanelCheckmark.gameObject, ConfigMountPanel.IsEnabled);
				MountPanelToggle.value = ConfigMountPanel.IsEnabled;
				NGUITools.SetActive(ConfigMountPanel.Panel, ConfigMountPanel.IsEnabled);
			}
		}
		
		/// <summary>
		/// Deactivates the whole button object; this component's LateUpdate still runs and keeps
		/// resizing and recoloring it.
		/// </summary>
		void DisableConfigButton()
		{
			NGUITools.SetActive(ConfigButton, false);
		}
	}
}
