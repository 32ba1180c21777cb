using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
	/// <summary>
	/// 3D geometry helpers: points on lines and line intersections.
	/// </summary>
	public static class Math3d
	{
		/// <summary>
		/// The point of the segment from linePoint1 to linePoint2 nearest to point: its projection
		/// on the line, clamped to the segment's ends.
		/// </summary>
		public static Vector3 ProjectPointOnLineSegment(Vector3 linePoint1, Vector3 linePoint2, Vector3 point)
		{
			Vector3 lineVec = linePoint2 - linePoint1;
			float lengthSquared = Vector3.Dot(lineVec, lineVec);
			if (lengthSquared == 0f)
			{
				return linePoint1;
			}
			float t = Mathf.Clamp01(Vector3.Dot(point - linePoint1, lineVec) / lengthSquared);
			return linePoint1 + lineVec * t;
		}

		/// <summary>
		/// The dot product of vectorB with vectorA turned a quarter turn about normal
		/// (normal x vectorA): positive when vectorB lies on one side of vectorA, negative on the
		/// other.
		/// </summary>
		public static float SignedDotProduct(Vector3 vectorA, Vector3 vectorB, Vector3 normal)
		{
			return Vector3.Dot(Vector3.Cross(normal, vectorA), vectorB);
		}

		/// <summary>
		/// Intersects the line through linePoint1 along lineVec1 with the line through linePoint2
		/// along lineVec2. False, with intersection zero, when the lines are parallel or do not
		/// lie in one plane.
		/// </summary>
		public static bool LineLineIntersection(out Vector3 intersection, Vector3 linePoint1, Vector3 lineVec1, Vector3 linePoint2, Vector3 lineVec2)
		{
			Vector3 lineVec3 = linePoint2 - linePoint1;
			Vector3 cross12 = Vector3.Cross(lineVec1, lineVec2);
			Vector3 cross32 = Vector3.Cross(lineVec3, lineVec2);
			float crossSquared = Vector3.Dot(cross12, cross12);
			float planarFactor = Vector3.Dot(lineVec3, cross12);

			if (Mathf.Abs(planarFactor) < 0.0001f && crossSquared > 0.0001f)
			{
				float s = Vector3.Dot(cross32, cross12) / crossSquared;
				intersection = linePoint1 + lineVec1 * s;
				return true;
			}
			intersection = Vector3.zero;
			return false;
		}
	}
}
