/*
 * Helpers for intersecting lines and segments in the XZ plane. Only x and z are read, and the y of
 * a result is 0. getSegmentIntersection finds the infinite-line crossing first, then checks that
 * the point lies inside both segments' bounding rectangles.
 */
using System;
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
	class Utility
	{
		public Utility ()
		{

		}

		/// <summary>
		/// Solves in double precision using the two-line determinant form. Example: (0,0)–(2,2)
		/// against (0,2)–(2,0) gives a denominator of −8 and the point (1,0,1).
		/// </summary>
		public static bool getLineIntersection (
			Vector3 p1, Vector3 p2, 
			Vector3 p3, Vector3 p4,
			out Vector3 intersection)
		{			
			Vector3 result;

			result = new Vector3 ();
			//http://en.wikipedia.org/wiki/Line-line_intersection

			double denominator = (p1.x - p2.x) * (p3.z - p4.z) - (p1.z - p2.z) * (p3.x - p4.x);
			// A zero denominator means the lines are parallel or the same line, so there is no
			// single crossing. The out value becomes (MinValue, 0, MinValue).
			if (denominator == 0.0) {
				intersection.y = 0;
				intersection.x = float.MinValue;
				intersection.z = float.MinValue;

				return false;
			} 

			double part1 = p1.x * p2.z - p1.z * p2.x;
			double part2 = p3.x * p4.z - p3.z * p4.x;
			result.x = (float)((part1 * (p3.x - p4.x) - (p1.x - p2.x) * part2) / denominator);
			result.z = (float)((part1 * (p3.z - p4.z) - (p1.z - p2.z) * part2) / denominator);

			intersection = result;

			return true;
		}

		public static bool getSegmentIntersection (
			Vector3 p1, Vector3 p2, 
			Vector3 p3, Vector3 p4,
			out Vector3 intersection)
		{			
			if (getLineIntersection (p1, p2, p3, p4, out intersection)) {
				// The point is already on both lines, so being inside both bounding rectangles,
				// edges included, is enough to put it on both segments.
				if (insideSegmentBoundingRectangle (p1, p2, intersection) &&
				    insideSegmentBoundingRectangle (p3, p4, intersection)) {  
					return true;
				}

				intersection.x = float.MinValue;
				intersection.z = float.MinValue;

				return false;
			}

			return false;
		}

		public static bool insideSegmentBoundingRectangle (Vector3 p1, Vector3 p2, Vector3 p)
		{		
			//Check if the intersection belongs to the line segment.
			if (p.x >= System.Math.Min (p1.x, p2.x) && p.x <= System.Math.Max (p1.x, p2.x) && p.z >= System.Math.Min (p1.z, p2.z) && p.z <= System.Math.Max (p1.z, p2.z)) {
				return true;
			}
			return false;
		}


		public static bool getLinePlaneIntersection_debug ()
		{
			return false;
		}
	}
}
