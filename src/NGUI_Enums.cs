/// <summary>
/// Which NGUI tweener an NGUI extension or effect works on, e.g. ALPHA for TweenAlpha.
/// </summary>
public enum tween_types
{
	ALPHA,
	COLOR,
	POSITION,
	ROTATION,
	SCALE,
	WIDTH,
	HEIGHT,
	TRANSFORM,
	VOLUME,
	FOV,
	ORTHO_SIZE
}

/// <summary>
/// Which NGUI widget component gets a size, colour, pivot or depth.
/// </summary>
public enum ngui_types
{
	WIDGET,
	SPRITE,
	LABEL,
	TEXTURE,
	SPRITE_2D
}

/// <summary>
/// The slide chosen in the inspector for NGUI_Effects_Slide.
/// </summary>
public enum slide_effects
{
	IN_FROM_LEFT,
	IN_FROM_RIGHT,
	IN_FROM_TOP,
	IN_FROM_BOTTOM,
	OUT_TO_LEFT,
	OUT_TO_RIGHT,
	OUT_TO_TOP,
	OUT_TO_BOTTOM,
	IN_OUT
}

/// <summary>
/// The fade chosen in the inspector for NGUI_Effects_Fade.
/// </summary>
public enum fade_effects
{
	IN,
	OUT,
	IN_OUT,
	LOOP,
	PING_PONG
}

/// <summary>
/// The scaling chosen in the inspector for NGUI_Effects_Scale.
/// </summary>
public enum scale_effects
{
	SCALE_UP,
	SCALE_DOWN,
	SCALE_WIDTH_UP,
	SCALE_WIDTH_DOWN,
	SCALE_HEIGHT_UP,
	SCALE_HEIGHT_DOWN
}
