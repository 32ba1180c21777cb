using UnityEngine;

/// <summary>
/// Snap shot event manager.
/// </summary>
public static class SnapShotEventManager
{
    /// <summary>
    /// The snap shot event.
    /// </summary>
    public delegate void SnapShotEvent();

    /// <summary>
    /// Occurs when run start.
    /// </summary>
    public static event SnapShotEvent RunStart;

    /// <summary>
    /// Occurs when run end.
    /// </summary>
    public static event SnapShotEvent RunEnd;

    /// <summary>
    /// Triggers the run start.
    /// </summary>
    public static void TriggerRunStart()
    {
        // Invoking an event with no subscribers would throw, so the null check is needed.
        // Subscribers stay attached until they unsubscribe.
        if (RunStart != null)
            RunStart();
    }

    /// <summary>
    /// Triggers the run end.
    /// </summary>
    public static void TriggerRunEnd()
    {
        if (RunEnd != null)
            RunEnd();
    }
}
