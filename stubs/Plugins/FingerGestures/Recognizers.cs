// Stand-in for the FingerGestures plug-in: the recognisers' flags the scripts read and the screen raycaster (its cameras, what is under a finger); the host sets isTapExecuted for the frame of a tap.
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

    // What a finger at a screen point is over: the nearest collider on the ray of the first active camera that meets one.
    public bool Raycast(Vector2 screenPos, out ScreenRaycastData hit)
    {
        hit = new ScreenRaycastData();
        foreach (Camera camera in Cameras)
        {
            if (camera == null || !camera.enabled || !camera.gameObject.activeInHierarchy) continue;
            RaycastHit hit3D;
            if (!Physics.Raycast(camera.ScreenPointToRay(screenPos), out hit3D)) continue;
            hit.Hit3D = hit3D;
            return true;
        }
        return false;
    }
}
