/*
 * Has empty lifecycle methods and a private cubic Bezier evaluator which, unlike Bezier.GetPoint,
 * does not clamp t.
 */
using UnityEngine;

public class DotTweenTest : MonoBehaviour {

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	Vector3 CalculateBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
	{
		float u = 1-t;
		float tt = t * t;
		float uu = u * u;
		float uuu = uu * u;
		float ttt = tt * t;

		Vector3 p = uuu * p0;
		p += 3 * uu * t * p1;
		p += 3 * u * tt * p2;
		p += ttt * p3;

		return p;
	}

}
