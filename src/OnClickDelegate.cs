/// <summary>
/// A click handler of an NGUI_Widget.
/// </summary>
public delegate void OnClickDelegate();
