// Stand-in for the FingerGestures plug-in: the global touch filter and the swipe directions; there is no touch device, the host sends the gestures.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
    public delegate bool GlobalTouchFilterDelegate(int fingerIndex, Vector2 position);

    public enum SwipeDirection { Right, Left, UpperRight, UpperLeft, LowerRight, LowerLeft }

    public static GlobalTouchFilterDelegate GlobalTouchFilter;
}

public static class FingerGesturesExtensions
{
    const float DefaultDpi = 96f;

    // A distance in pixels in inches at the screen's dpi (a screen that reports 0 counts as 96 dpi).
    public static float Inches(this float pixels)
    {
        float dpi = Screen.dpi > 0 ? Screen.dpi : DefaultDpi;
        return pixels / dpi;
    }
}
