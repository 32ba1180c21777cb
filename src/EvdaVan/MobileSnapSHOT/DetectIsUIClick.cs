using UnityEngine;

namespace EvdaVan.MobileSnapshot{
public class DetectIsUIClick : MonoBehaviour {

	// UI layer to test. This should be the layer used by your buttons.
	
	public LayerMask NGUILayer;
	
	private Camera NGUICamera;
	
	/// <summary>
	/// Returning false drops the touch for FingerGestures, so taps on a collider in the UI layer
	/// reach the buttons and not the map.
	/// </summary>
	bool ShouldProcessTouch( int fingerIndex, Vector2 position )
	{
		Ray ray = NGUICamera.ScreenPointToRay( position );
		
		// Casting from the NGUI camera matches the rays to where the buttons are drawn.
		return !Physics.Raycast( ray, Mathf.Infinity, ( int )NGUILayer );
	}
	// Use this for initialization
	void Start () {
		// We assume your UI layer has the NGUI camera (UICamera) as the camera of the lowest depth
		// Be sure to store a reference to your NGUI camera when overriding this script.
		
		NGUICamera = UICamera.FindCameraForLayer( 8 ).cachedCamera;
		
		// Hook into FingerGestures global touch filter
		
		FingerGestures.GlobalTouchFilter = ShouldProcessTouch;
	}
}
}
