/*
 * Stores four local-space control points and samples the cubic curve they define, converting
 * results to world space through this object's transform. Reset seeds a straight line along x.
 */
using UnityEngine;

public class BezierCurve : MonoBehaviour {
	public Vector3[] Points;
	public Color CurveColor = Color.white;

	public void Reset(){
		Points = new Vector3[] {
			new Vector3 (1f, 0f, 0f),
			new Vector3 (2f, 0f, 0f),
			new Vector3 (3f, 0f, 0f),
			new Vector3 (4f, 0f, 0f)
		};
	}

	public Vector3 GetPoint(float t){
		// Only Points[0] to Points[3] are read, so the array needs at least four entries.
		return transform.TransformPoint (Bezier.GetPoint (Points [0], Points [1], Points [2], Points [3], t));
	}

	public Vector3 GetVelocity(float t){
		// Subtracting transform.position removes the translation that TransformPoint adds, so the
		// velocity is only rotated and scaled.
		return transform.TransformPoint (Bezier.GetFirstDerivative (Points [0], Points [1], Points [2], Points [3], t)) - transform.position;
	}

	public Vector3 GetDirection(float t){
		return GetVelocity (t).normalized;
	}

	void Start () {
	}

	// Update is called once per frame
	void Update () {
	
	}
}
