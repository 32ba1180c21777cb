/// <summary>
/// The camera mode: map overview, track-up, or track-up seen from behind (third person).
/// </summary>
public enum camera_views
{
	OVERVIEW,
	TRACKUP,
	TRACKUP_TP
}
