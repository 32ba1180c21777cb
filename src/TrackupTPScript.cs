/*
 * Keeps a chase camera behind and above its Target. SetToDistance clamps the requested distance,
 * and LateUpdate moves the camera toward it and aims it ahead of the target.
 */
using UnityEngine;

/// <summary>
/// Moves camera in relation to airplane.
/// Attached to camera that displays trackup.
/// </summary>
public class TrackupTPScript : MonoBehaviour
{
    public Transform Target;

    private float _distance = 10.0f;
    private float _toDistance;

    public float ZoomMin;
    public static float ZoomMinCopyTP = 2;
    public float ZoomMax;
    public float Height = 5.0f;
    public float HeightRatio = 0.5f;
    public float ZoomDamping = 2.0f;

    public float Distance
    {
        get
        {
            return _distance;
        }
    }

    void LateUpdate()
    {

        if (!Target)
            return;

        if (ZoomMin != ZoomMinCopyTP)
            ZoomMin = ZoomMinCopyTP;
        // Lerp clamps its factor to 0–1, so once Time.fixedTime reaches 1 the distance jumps
        // straight to _toDistance, which stays 0 until SetToDistance is called.
        _distance = Mathf.Lerp(_distance, _toDistance, Time.fixedTime);
        Height = Distance * HeightRatio;
        transform.localPosition = new Vector3(0f, Height, -Distance);
        transform.LookAt(Target.position + Target.forward * Distance);
    }

    public void SetToDistance(float dist)
    {
        _toDistance = Mathf.Clamp(dist, ZoomMin, ZoomMax);

    }
}
