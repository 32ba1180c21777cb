/// <summary>
/// The named colours that RenderHelper.GetColor32 turns into RGB values.
/// </summary>
public enum custom_colors
{
	ORANGE_1,
	ORANGE,
	PINK,
	VIOLETRED_1,
	GREEN_3,
	GREEN_4,
	RED_4,
	BLUE_STARTEND,
	SNAPSHOT_GAGE,
	SNAPSHOT_BUTTON,
	SNAPSHOT_LIDAR,
	SNAPSHOT_CYAN,
	SNAPSHOT_CYAN_DARK,
	SNAPSHOT_EP_LIGHT_BLUE,
	SNAPSHOT_EP_LIGHT_RED,
	SNAPSHOT_EP_LIGHT_GREY
}
