namespace EvdaVan.MobileSnapSHOT
{
	/// <summary>
	/// Which of the two overview cameras an OverviewCameraScript drives.
	/// </summary>
	public enum camera_layers
	{
		LAYER_1,
		LAYER_2
	}

	/// <summary>
	/// The simulator button a SimulatorControlButtonScript stands for. NONE is 0, the value the
	/// current control is reset to.
	/// </summary>
	public enum simulator_controls
	{
		NONE = 0,
		TOGGLE_SIMULATOR,
		TOGGLE_AUTO_PILOT,
		TOGGLE_TURN_SIMULATOR,
		LEFT_BANK,
		LEVEL,
		RIGHT_BANK,
		LEFT_RATE,
		RIGHT_RATE,
		LEFT_ONE,
		RIGHT_ONE,
		LEFT_BANK_ONE,
		RIGHT_BANK_ONE,
		EXIT
	}

	/// <summary>
	/// Which colour the custom panel's colour picker edits.
	/// </summary>
	public enum custom_color_modes
	{
		BACKGROUND,
		ACCENT,
		LABEL
	}

	/// <summary>
	/// Chooses the settings resource: MobileSnapSHOTSettings_PILOT, _SIM or _MASTER.
	/// </summary>
	public enum mobile_display_modes
	{
		PILOT,
		PILOT_SIM_CTRLS,
		PILOT_MASTER_CTRLS
	}

	/// <summary>
	/// The device size class picked from the resolution lists.
	/// </summary>
	public enum ScreenSettings
	{
		SMALL,
		MEDIUM,
		LARGE
	}

	/// <summary>
	/// The button panel along the top (horizontal grid) or down the left side (vertical grid).
	/// </summary>
	public enum snapshot_button_settings
	{
		TOP,
		LEFT_SIDE
	}

	/// <summary>
	/// The kind of object a FlightPlanTrigger belongs to.
	/// </summary>
	public enum fp_trigger_types
	{
		AIRSPACE
	}
}
