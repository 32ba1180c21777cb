/*
 * Draws a triangle outline with a fill as a 9-vertex mesh on its own GameObject, lying flat in the
 * XZ plane. The constructor creates the object hidden. SetSizeAndWdith and SetPosition only set
 * flags, and nothing changes on screen until updateDisplay runs. When shown is true and a redraw
 * is pending, updateDisplay moves the object, rebuilds the vertices if the size or width changed,
 * and reactivates it. Vertices 3–5 make the inner triangle and 6–8 the outer one, and vertices 0–2
 * copy 3–5 for the fill.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
	[System.Serializable]
	public class Triangle_ms
	{
		// attribute
		private string name;
		private Color32 fillColor;
		private Color32 borderColor;
		private GameObject triangleGo;
		private float size = 1f;
		private float lineWidth = 0.1f;
		private Vector3[] meshVertices = new Vector3[11];
		private Vector2[] meshUvs;
		private int[] meshTriangles;
		private Vector3 pos = Vector3.zero;
		private Vector3[] meshBorderVertices;
		/// <summary>
		/// Starts true so the first shown updateDisplay builds the vertices.
		/// </summary>
		private bool meshNeedRegenerated = true;
		private bool redraw;
		public bool shown;
		private Vector3[] referencePoints = new Vector3[3];
		private Vector3[] outerPoints = new Vector3[3];
		private Vector3[] innerPoints = new Vector3[3];
		private Vector3[] auxPoints = new Vector3[6];
		private Mesh mesh;

		public Triangle_ms (string name, Color32 fillColor, Color32 borderColor)
		{
			this.name = name;
			this.fillColor = fillColor;
			this.borderColor = borderColor;
			this.shown = false;
			createTriangleGo ();
		}

		private void createTriangleGo ()
		{
			this.triangleGo = new GameObject ();
			this.triangleGo.name = name;			
			this.triangleGo.transform.position = Vector3.zero;
			this.triangleGo.AddComponent<MeshFilter> ();
			this.triangleGo.AddComponent<MeshRenderer> ();

			this.triangleGo.setColors (fillColor, borderColor);

			initializeUvAndTriangles ();

			this.mesh = this.triangleGo.GetComponent<MeshFilter> ().mesh;
			this.mesh.vertices = meshVertices;
			this.mesh.triangles = meshTriangles;
			this.mesh.uv = meshUvs;

			this.triangleGo.SetActive (false);
		}

		private void initializeUvAndTriangles ()
		{		

			Mesh tmpMesh = new Mesh ();
			meshBorderVertices = new Vector3[3];
			meshVertices = new Vector3[9];

			meshUvs = new Vector2[9];
			// The fill vertices (0–2) and border vertices (3–8) get different UVs, so the two
			// areas sample different points of the material.
			for (int x = 0; x < 3; x++) {
				meshUvs [x] = new Vector2 (.2f, .2f);
			}

			for (int x = 3; x < meshUvs.Length; x++) {
				meshUvs [x] = new Vector2 (.9f, .9f);
			}

			// Each face is listed once in each winding order, so it can be seen from above and
			// from below.
			meshTriangles = new int[] {
				//face0
				0, 1, 2, 2, 1, 0, 
				//face 1
				6, 3, 5, 5, 3, 6,
				//face 2
				6,5,8,8,5,6,
			 	//face 3
				6,4,3,3,4,6,
				//face 4
				6,7,4,4,7,6,
				//face 5
				4,8,5,5,8,4, 
				//face 6
				4,7,8,8,7,4
			};

			tmpMesh.vertices = meshVertices;
			tmpMesh.uv = meshUvs;
			tmpMesh.triangles = meshTriangles;

		}

		public void attachTo (Transform parent)
		{
			this.triangleGo.transform.parent = parent;
		}

		private void offsetFromTriangle (Vector3 p1, Vector3 p2, Vector3 p3, ref Vector3 p4, ref Vector3 p5, ref Vector3 p6, float offsetWidth)
		{
			

		}
			
		private void updateMeshVertices (Mesh mesh)
		{

			Vector3 inPoint1, inPoint2, inPoint3;
			float distance1to2, distance2to3, distance1to3;

			// Each border edge is offset by half the line width on either side of the base
			// triangle's edges.
			float halfLineWidth = lineWidth / 2f;
			float offsetx;

			// The base triangle has its apex at (0, size·1.41) and base corners at (±2·size,
			// −size·1.41). With size 1 these are (0,1.41), (−2,−1.41) and (2,−1.41).
			inPoint1.x = Vector3.zero.x; inPoint1.z = Vector3.zero.z + size * 1.41f;
			inPoint2.x = Vector3.zero.x - size * 2;	inPoint2.z = Vector3.zero.z - size * 1.41f;
			inPoint3.x = Vector3.zero.x + size * 2;	inPoint3.z = Vector3.zero.z - size * 1.41f;

			offsetx = 1.41f;
			inPoint1.y = 0;
			inPoint2.y = 0;
			inPoint3.y = 0;
			meshVertices[3] = inPoint1;
			meshVertices[4] = inPoint2;
			meshVertices[5] = inPoint3;
			meshVertices[6] = inPoint1;
			meshVertices[7] = inPoint2;
			meshVertices[8] = inPoint3;
			// The base corners move half a width in z, inward for the inner copies (4 and 5) and
			// outward for the outer copies (7 and 8), which makes the two parallel bottom edges.
			meshVertices[4].z += halfLineWidth;
			meshVertices[5].z += halfLineWidth;
			meshVertices[7].z -= halfLineWidth;
			meshVertices[8].z -= halfLineWidth;
		
			distance1to2 = Mathf.Sqrt(inPoint1.squaredDistanceToInXandZ(inPoint2));	
			float B, I;
			Vector3 addedOnPoint, newPoint;

			Vector3 lineVec = inPoint3 - inPoint1;
			Vector3 addedVec = new Vector3();
			// This vector is perpendicular to the side and has length halfLineWidth. Dividing by
			// the side length does the scaling, and the one length serves both slanted sides
			// because they are the same length.
			addedVec.x = halfLineWidth / distance1to2 * Mathf.Abs(lineVec.z);
			addedVec.z = halfLineWidth / distance1to2 * Mathf.Abs(lineVec.x);
			// AB		
			addedOnPoint.x = inPoint1.x + addedVec.x;
			addedOnPoint.z = inPoint1.z + addedVec.z;
			addedOnPoint.y = 0;
			newPoint.x = inPoint3.x + addedVec.x;
			newPoint.z = inPoint3.z + addedVec.z;
			newPoint.y = 0;
			B = lineVec.z / lineVec.x;
			I = addedOnPoint.z - B * addedOnPoint.x;
			meshVertices[6].z = I;
			meshVertices[8].x = (meshVertices[8].z - I) / B; 
			//AC
			addedOnPoint.x = inPoint1.x - addedVec.x;
			addedOnPoint.z = inPoint1.z - addedVec.z;
			addedOnPoint.y = 0;
			newPoint.x = inPoint3.x - addedVec.x;
			newPoint.z = inPoint3.z - addedVec.z;
			newPoint.y = 0;
			B = lineVec.z / lineVec.x;
			I = addedOnPoint.z - B * addedOnPoint.x;
			meshVertices[3].z = I;
			meshVertices[5].x = (meshVertices[5].z - I) / B; 
			//CB
			lineVec = inPoint2 - inPoint1;
			addedVec.x = halfLineWidth / distance1to2 * Mathf.Abs(lineVec.z);
			addedVec.z = halfLineWidth / distance1to2 * Mathf.Abs(lineVec.x);
			addedOnPoint.x = inPoint1.x - addedVec.x;
			addedOnPoint.z = inPoint1.z + addedVec.z;
			addedOnPoint.y = 0;
			newPoint.x = inPoint2.x - addedVec.x;
			newPoint.z = inPoint2.z + addedVec.z;
			newPoint.y = 0;
			B = lineVec.z / lineVec.x;
			I = addedOnPoint.z - B * addedOnPoint.x;
			meshVertices[7].x = (meshVertices[7].z - I) / B; 
			//BC
			addedOnPoint.x = inPoint1.x + addedVec.x;
			addedOnPoint.z = inPoint1.z - addedVec.z;
			addedOnPoint.y = 0;
			newPoint.x = inPoint2.x + addedVec.x;
			newPoint.z = inPoint2.z - addedVec.z;
			newPoint.y = 0;
			B = lineVec.z / lineVec.x;
			I = addedOnPoint.z - B * addedOnPoint.x;
			meshVertices[4].x = (meshVertices[4].z - I) / B; 

			// The fill triangle copies the inner border corners, so the fill meets the border
			// exactly.
			meshVertices[0] = meshVertices[3];
			meshVertices[1] = meshVertices[4];
			meshVertices[2] = meshVertices[5];

			this.mesh.vertices = meshVertices;
			this.mesh.RecalculateNormals ();
			this.mesh.RecalculateBounds ();
		}

		private void updateMesh ()
		{
			// Returns without change unless a size or width change has flagged a rebuild. The flag
			// is cleared only after a rebuild succeeds.
			if (!this.meshNeedRegenerated) {
				return;
			}

			Mesh mesh = this.triangleGo.GetComponent<MeshFilter> ().mesh;
			if (mesh == null) {
				return;			
			}

			updateMeshVertices ( mesh);
			this.meshNeedRegenerated = false;		

		}			

		/// <summary>
		/// Leaves shown as it is, so the next updateDisplay with shown true turns the object back
		/// on because it is inactive.
		/// </summary>
		public void hideDisplay()
		{
			if (this.triangleGo.activeInHierarchy) {
				this.triangleGo.SetActive (false);
			}
		}

		public void updateDisplay ()
		{
			if (!this.shown) {
				if (this.triangleGo.activeInHierarchy) {
					this.triangleGo.SetActive (false);
				}
				return;
			} 
			// The object is turned off while it is moved and rebuilt, then turned back on.
			if (this.redraw || !this.triangleGo.activeSelf) {
				this.triangleGo.SetActive (false);
				this.triangleGo.transform.position = this.pos;


				if (meshNeedRegenerated)
					updateMesh ();

				this.triangleGo.SetActive (true);
				this.redraw = false;

				return;
			}
		}

		/// <summary>
		/// The mesh is flagged for a rebuild only if the size or width actually changed, but a
		/// redraw is always requested.
		/// </summary>
		public void SetSizeAndWdith (float size, float lineWidth)
		{
			if (this.lineWidth != lineWidth || this.size != size)
				this.meshNeedRegenerated = true;
			this.size = size;
			this.lineWidth = lineWidth;			
			this.redraw = true;
		}

		public void SetPosition (Vector3 pos)
		{
			this.pos = pos;			
			this.redraw = true;
		}
	}
}
