/*
 * Data-only component storing a start point, an end point and a color for a line segment.
 */
using UnityEngine;

public class Line : MonoBehaviour {
	public Vector3 Start;
	public Vector3 End;
	public Color LineColor = Color.white;
}
