using UnityEngine;

/// <summary>
/// Has no behavior; both Unity callbacks are empty.
/// </summary>
public class zTestingSamplePositions : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
