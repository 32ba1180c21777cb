/*
 * Drives an NGUI display-options panel. Each Toggle method negates a state that lives elsewhere
 * (loader-owned objects or static fields), then mirrors the new value onto both a checkmark sprite
 * and a UIToggle so the two never disagree. The ground-speed, interval and VOR-waypoint toggles
 * also store a number in a StatusPanelScript static field and save it to PlayerPrefs. Start aligns
 * the panel with the current scene state, and Instance gives other code a shared handle.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT{
public class DisplayOptionCommands : MonoBehaviour {
	/// <summary>
	/// Awake sets this only when it is empty, so the first instance to wake keeps it and later ones
	/// never replace it.
	/// </summary>
	public static DisplayOptionCommands Instance;
	public Member DisplayPanel;
	public UIToggle DisplayAirspaceToggle;
	public UISprite DisplayAirspaceCheckmark;
	public UIToggle DisplayBackgroundToggle;
	public UISprite DisplayBackgroundCheckmark;
	public UIToggle DisplayPhotoPosToggle;
	public UISprite DisplayPhotoPosCheckmark;
	public UIToggle DisplayDriftArrowsToggle;
	public UISprite DisplayDriftArrowsCheckmark;
	public UIToggle DisplayGroundSpeedToggle;
	public UISprite DisplayGroundSpeedCheckmark;
	public UIToggle DisplayIntervalToggle;
	public UISprite DisplayIntervalCheckmark;
	/// <summary>
	/// This is static and shared by all instances; it starts false, so the first
	/// ToggleDisplayPhotoPos call sets it to true.
	/// </summary>
	public static bool isPhotoTickEnabled = false;

	public UIToggle GpsBlinkToggle;
	public UISprite GpsBlinkCheckmark;
	/// <summary>
	/// This is static; only ToggleGpsBlink changes it here, and its initial true matches the
	/// checked state that Start shows.
	/// </summary>
	public static bool GpsBlink = true;

	public UIToggle VorWaypointToggle;
	public UISprite VorWaypointCheckmark;

	/// <summary>
	/// This starts as an empty array rather than null, so the null checks in ToggleDisplayPhotoPos
	/// pass. Each loop there swaps it for the current sub flight plan's array.
	/// </summary>
	MeshRenderer[] plannedPhotosRenderer = new MeshRenderer[0];

	// Use this for initialization
	void Awake () 
	{
		if(Instance == null)
		{
			Instance = this;
		}
	}
	
	/// <summary>
	/// Airspace, drift arrows, ground speed and VOR waypoints copy their current state from the
	/// loader instances. Background is forced unchecked, and photo position, interval and GPS blink
	/// are forced checked without reading any state.
	/// </summary>
	void Start () 
	{
		NGUITools.SetActive( DisplayAirspaceCheckmark.gameObject , ConfigurationFilesLoader.AirspaceLoader_Instance.Line2DParent.activeSelf );
		DisplayAirspaceToggle.value = ConfigurationFilesLoader.AirspaceLoader_Instance.Line2DParent.activeSelf;

		NGUITools.SetActive( DisplayBackgroundCheckmark.gameObject , false );
		DisplayBackgroundToggle.value = false;

		NGUITools.SetActive( DisplayPhotoPosCheckmark.gameObject , true );
		DisplayPhotoPosToggle.value = true;

		NGUITools.SetActive( DisplayDriftArrowsCheckmark.gameObject , ConfigurationFilesLoader.DriftAngleDisplayer_Instance.showDriftAngle );
		DisplayDriftArrowsToggle.value = ConfigurationFilesLoader.DriftAngleDisplayer_Instance.showDriftAngle;

		NGUITools.SetActive( DisplayGroundSpeedCheckmark.gameObject , ConfigurationFilesLoader.StatusPanel_Instance.GSPDpanel.activeSelf );
		DisplayGroundSpeedToggle.value = ConfigurationFilesLoader.StatusPanel_Instance.GSPDpanel.activeSelf;

		NGUITools.SetActive( DisplayIntervalCheckmark.gameObject , true );
		DisplayIntervalToggle.value = true;

		NGUITools.SetActive( GpsBlinkCheckmark.gameObject , true );
		GpsBlinkToggle.value = true;

		NGUITools.SetActive( VorWaypointCheckmark.gameObject , ConfigurationFilesLoader.VorWaypointTexts_Instance.show );
		VorWaypointToggle.value = ConfigurationFilesLoader.VorWaypointTexts_Instance.show;
	}

	/// <summary>
	/// Passes the member's group and name to GroupManager.EnableOnlyMember.
	/// </summary>
	void EnablePanel( Member panel )
	{
		GroupManager.Instance.EnableOnlyMember( panel.GroupName , panel.Name );
	}
	public void ShowDisplayOptionsPanel()
	{
		EnablePanel( this.DisplayPanel );
	}

	public void ToggleVorWaypoint()
	{

		// The new value is the negation of the stored show flag, not of the toggle, so the UI
		// follows the real state even if the two had drifted apart.
		bool vorWaypoints = !ConfigurationFilesLoader.VorWaypointTexts_Instance.show;
		NGUITools.SetActive( VorWaypointCheckmark.gameObject , vorWaypoints );
		VorWaypointToggle.value = vorWaypoints;
		ConfigurationFilesLoader.VorWaypointTexts_Instance.show = vorWaypoints;
		// The two branches cover both values of the flag; the saved number is 7 when texts are
		// shown and 6 when hidden, under the key "VorWaypoint".
		if(ConfigurationFilesLoader.VorWaypointTexts_Instance.show == true)
		{
			StatusPanelScript.vorWaypoint = 7;
			PlayerPrefs.SetInt("VorWaypoint",StatusPanelScript.vorWaypoint);
			PlayerPrefs.Save();
		}
		else if(ConfigurationFilesLoader.VorWaypointTexts_Instance.show == false)
		{
			StatusPanelScript.vorWaypoint = 6;
			PlayerPrefs.SetInt("VorWaypoint",StatusPanelScript.vorWaypoint);
			PlayerPrefs.Save();
		}
	}

	public void ToggleInterval()
	{

		// The new value comes from the panel object's own active flag. That flag updates as soon
		// as SetActive runs, so the branch below follows intervalOn.
		bool intervalOn = !ConfigurationFilesLoader.StatusPanel_Instance.IntervalPanel.activeSelf;
		NGUITools.SetActive( DisplayIntervalCheckmark.gameObject , intervalOn );
		DisplayIntervalToggle.value = intervalOn;
		ConfigurationFilesLoader.StatusPanel_Instance.IntervalPanel.SetActive( intervalOn );

		// The code saves 3 when the panel is on and 2 when it is off, under the key
		// "intervalPanel".
		if(ConfigurationFilesLoader.StatusPanel_Instance.IntervalPanel.activeSelf == true)
		{
			StatusPanelScript.intervalPanel = 3;
			PlayerPrefs.SetInt("intervalPanel",StatusPanelScript.intervalPanel);
			PlayerPrefs.Save();
		}
		else if(ConfigurationFilesLoader.StatusPanel_Instance.IntervalPanel.activeSelf == false)
		{
			StatusPanelScript.intervalPanel = 2;
			PlayerPrefs.SetInt("intervalPanel",StatusPanelScript.intervalPanel);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Only the static flag and the UI change here; nothing is saved to PlayerPrefs.
	/// </summary>
	public void ToggleGpsBlink()
	{
		bool GpsOn = !GpsBlink;
		NGUITools.SetActive( GpsBlinkCheckmark.gameObject , GpsOn );
		GpsBlinkToggle.value = GpsOn;
		GpsBlink = GpsOn;
	}

	public void ToggleGSPD()
	{

		bool gspd = !ConfigurationFilesLoader.StatusPanel_Instance.GSPDpanel.activeSelf;
		NGUITools.SetActive( DisplayGroundSpeedCheckmark.gameObject , gspd );
		DisplayGroundSpeedToggle.value = gspd;
		ConfigurationFilesLoader.StatusPanel_Instance.GSPDpanel.SetActive( gspd );

		// The code saves 5 when the ground-speed panel is on and 4 when it is off, under the key
		// "gspdPanel".
		if(ConfigurationFilesLoader.StatusPanel_Instance.GSPDpanel.activeSelf == true)
		{
			StatusPanelScript.gspdPanel = 5;
			PlayerPrefs.SetInt("gspdPanel",StatusPanelScript.gspdPanel);
			PlayerPrefs.Save();
		}
		else if(ConfigurationFilesLoader.StatusPanel_Instance.GSPDpanel.activeSelf == false)
		{
			StatusPanelScript.gspdPanel = 4;
			PlayerPrefs.SetInt("gspdPanel",StatusPanelScript.gspdPanel);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// The new value goes straight onto the drift-angle displayer's flag and is not saved.
	/// </summary>
	public void ToggleDriftArrows()
	{
		bool showArrows = !ConfigurationFilesLoader.DriftAngleDisplayer_Instance.showDriftAngle;
		NGUITools.SetActive( DisplayDriftArrowsCheckmark.gameObject , showArrows  );
		DisplayDriftArrowsToggle.value = showArrows;
		ConfigurationFilesLoader.DriftAngleDisplayer_Instance.showDriftAngle = showArrows;
	}

	/// <summary>
	/// Activating or deactivating the parent object shows or hides all airspace lines under it; the
	/// change is not saved.
	/// </summary>
	public void ToggleAirspace()
	{
		bool ariSpace = !ConfigurationFilesLoader.AirspaceLoader_Instance.Line2DParent.activeSelf;
		NGUITools.SetActive( DisplayAirspaceCheckmark.gameObject , ariSpace );
		DisplayAirspaceToggle.value = ariSpace;
		ConfigurationFilesLoader.AirspaceLoader_Instance.Line2DParent.SetActive( ariSpace  );
	}
	
	/// <summary>
	/// The background line parent is toggled the same way. Start forces this checkmark off without
	/// reading the parent's state, so the first call negates whatever the parent's state is at that
	/// time.
	/// </summary>
	public void ToggleBackground()
	{
		bool bckGroundOn = !ConfigurationFilesLoader.BackgroundLoader_Instance.LineParent.activeSelf;
		NGUITools.SetActive( DisplayBackgroundCheckmark.gameObject , bckGroundOn );
		DisplayBackgroundToggle.value = bckGroundOn;
		ConfigurationFilesLoader.BackgroundLoader_Instance.LineParent.SetActive( bckGroundOn );
	}

	/// <summary>
	/// For each of the three sub flight plans, every planned-photo renderer is set to the new
	/// visibility, then that plan's photos are rescaled.
	/// </summary>
	public void ToggleDisplayPhotoPos()
	{
		bool photoPos = !isPhotoTickEnabled;
		isPhotoTickEnabled = photoPos;
		NGUITools.SetActive( DisplayPhotoPosCheckmark.gameObject , isPhotoTickEnabled );
		DisplayPhotoPosToggle.value = isPhotoTickEnabled;
		
		print(plannedPhotosRenderer == null);
		if(isPhotoTickEnabled == false)
		{
			if(plannedPhotosRenderer != null)
			{
				print("yes NO");
				// The loop bound is the child count of the plan's photo parent, and that count
				// indexes the plan's renderer array, so the array needs at least that many entries
				// or indexing throws.
				for(int i = 0; i < GameObjectExtensions.GetChildCount(ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.parentPlannedPhotosGameObject); ++i)
				{
					plannedPhotosRenderer = ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.plannedPhotosRenderer;
					plannedPhotosRenderer[i].enabled = isPhotoTickEnabled;
				}
				// After the renderers change, ScalePhotos gets the current photo scale from
				// ObjectScaler and the line-width scale from TrackupView.
				ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.ScalePhotos( ConfigurationFilesLoader.ObjectScaler_Instance.PhotoScale , ConfigurationFilesLoader.TrackupView_Instance.PhotoLineWidthScale);

				for(int i = 0; i < GameObjectExtensions.GetChildCount(ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan2.parentPlannedPhotosGameObject); ++i)
				{
					plannedPhotosRenderer = ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan2.plannedPhotosRenderer;
					plannedPhotosRenderer[i].enabled = isPhotoTickEnabled;
				}
				ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan2.ScalePhotos( ConfigurationFilesLoader.ObjectScaler_Instance.PhotoScale , ConfigurationFilesLoader.TrackupView_Instance.PhotoLineWidthScale);

				for(int i = 0; i < GameObjectExtensions.GetChildCount(ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan3.parentPlannedPhotosGameObject); ++i)
				{
					plannedPhotosRenderer = ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan3.plannedPhotosRenderer;
					plannedPhotosRenderer[i].enabled = isPhotoTickEnabled;
				}
				ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan3.ScalePhotos( ConfigurationFilesLoader.ObjectScaler_Instance.PhotoScale , ConfigurationFilesLoader.TrackupView_Instance.PhotoLineWidthScale);
			}
		}
		else if(isPhotoTickEnabled == true)
		{
			if(plannedPhotosRenderer != null)
			{
				print("NO YES");
				for(int i = 0; i < GameObjectExtensions.GetChildCount(ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.parentPlannedPhotosGameObject); ++i)
				{
					plannedPhotosRenderer = ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.plannedPhotosRenderer;
					plannedPhotosRenderer[i].enabled = isPhotoTickEnabled;
				}
				ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.ScalePhotos( ConfigurationFilesLoader.ObjectScaler_Instance.PhotoScale , ConfigurationFilesLoader.TrackupView_Instance.PhotoLineWidthScale);
				
				for(int i = 0; i < GameObjectExtensions.GetChildCount(ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan2.parentPlannedPhotosGameObject); ++i)
				{
					plannedPhotosRenderer = ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan2.plannedPhotosRenderer;
					plannedPhotosRenderer[i].enabled = isPhotoTickEnabled;
				}
				ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan2.ScalePhotos( ConfigurationFilesLoader.ObjectScaler_Instance.PhotoScale , ConfigurationFilesLoader.TrackupView_Instance.PhotoLineWidthScale);
				
				for(int i = 0; i < GameObjectExtensions.GetChildCount(ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan3.parentPlannedPhotosGameObject); ++i)
				{
					plannedPhotosRenderer = ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan3.plannedPhotosRenderer;
					plannedPhotosRenderer[i].enabled = isPhotoTickEnabled;
				}
				ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan3.ScalePhotos( ConfigurationFilesLoader.ObjectScaler_Instance.PhotoScale , ConfigurationFilesLoader.TrackupView_Instance.PhotoLineWidthScale);
			}
		}
		
	}
	
}
}
