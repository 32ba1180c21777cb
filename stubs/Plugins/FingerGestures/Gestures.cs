// Stand-in for the FingerGestures plug-in: the gesture objects a handler receives (OnDragGesture, OnPinch, OnTap, OnSwipe); the host fills and sends them.
using UnityEngine;

public enum ContinuousGesturePhase { Started, Updated, Ended }

public struct ScreenRaycastData
{
    public RaycastHit Hit3D;
}

public abstract class Gesture
{
    public Vector2 Position { get; set; }
    public ScreenRaycastData Raycast { get; set; }
    public GameObject Selection { get; set; }
}

public abstract class ContinuousGesture : Gesture
{
    public ContinuousGesturePhase Phase { get; set; }
}

public abstract class DiscreteGesture : Gesture
{
}

public class DragGesture : ContinuousGesture
{
    public Vector2 DeltaMove { get; set; }
    public Vector2 TotalMove { get; set; }
}

public class PinchGesture : ContinuousGesture
{
    public float Delta { get; set; }
}

public class TapGesture : DiscreteGesture
{
}

public class SwipeGesture : DiscreteGesture
{
    public Vector2 Move { get; set; }
    public float Velocity { get; set; }
    public FingerGestures.SwipeDirection Direction { get; set; }
}
