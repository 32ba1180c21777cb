// Stand-in for the FingerGestures plug-in: the recognisers' flags the scripts read and the screen raycaster's cameras; the host sets the flags when it delivers a tap or a drag.
using UnityEngine;

public static class DragRecognizer
{
    public static bool isCameraDragged;
}

public static class TapRecognizer
{
    public static bool isTapExecuted;
}

public class ScreenRaycaster : MonoBehaviour
{
    // One slot, as the scene sets it up: the scripts replace Cameras[0].
    public Camera[] Cameras = new Camera[1];
}
