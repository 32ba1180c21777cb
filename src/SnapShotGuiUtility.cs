using UnityEngine;

/// <summary>
/// Snap shot GUI utility.
/// </summary>
public class SnapShotGuiUtility : Singleton<SnapShotGuiUtility> {



}
