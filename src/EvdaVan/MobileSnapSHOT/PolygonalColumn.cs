/*
 * Builds a translucent prism mesh from a polygon outline in the XZ plane, running from minHeight
 * to maxHeight. createNewPolygonalCylinder calls createCylinderMesh, which turns the outline into
 * Triangle.NET input and triangulates it twice, once for the top cap and once for the bottom. It
 * then adds one wall quad per edge and merges all the pieces into one mesh. Each piece holds every
 * face twice with opposite winding, so it shows from both sides.
 */
using UnityEngine;
using System.Collections;
using TriangleNet.Geometry;
using System.Collections.Generic;  

namespace EvdaVan.MobileSnapSHOT {

	public class PolygonalColumn : MonoBehaviour {

		public GameObject columnGameObject;
		// Use this for initialization
		void Start () {
			
		}

		/// <summary>
		/// Only x and z go to the triangulator, so y is dropped; segments link each point to the
		/// next and the last back to the first, e.g. four points give 0-1, 1-2, 2-3, 3-0.
		/// </summary>
		private static InputGeometry initializeGeometryInput(List<Vector3> positions) {
			InputGeometry geometry = new InputGeometry(0);
			
			for (int index=0; index < positions.Count; ++index) {
				
				Vector3 position = positions[index];
				
				// Add a point to underlying Triangle format
				geometry.AddPoint(position.x, position.z);
				
				// Add a segment between the previous point and the current point
				if (index > 0) {
					geometry.AddSegment(index - 1, index, 0);
				}
			}
			
			// Add a final segment to close the loop
			geometry.AddSegment(positions.Count - 1, 0, 0);
			
			return geometry;
		}
		
		/// <summary>
		/// Each triangle becomes its own six-vertex mesh at the given height: indices 0,1,2 and
		/// 5,4,3 are the same triangle in opposite windings on separate vertex copies, so
		/// RecalculateNormals gives each side its own normal instead of averaging them.
		/// </summary>
		private static CombineInstance[] createTwoSideHorizontalPolygon(InputGeometry geometry, float height) {
			
			// Do the triangulation for this particular input
			TriangleNet.Mesh triangulatedMesh = new TriangleNet.Mesh();
			triangulatedMesh.Triangulate(geometry);
			
			IEnumerable<TriangleNet.Data.Triangle> triangles = triangulatedMesh.Triangles;
			Mesh mesh;
			TriangleNet.Data.Vertex v0, v1, v2;
			Vector3 c0, c1, c2;
			int index = 0;
			CombineInstance[] combine = new CombineInstance[triangulatedMesh.Triangles.Count];
			foreach (TriangleNet.Data.Triangle tri in triangles) {
				mesh = new Mesh();
				v0 = tri.GetVertex(0);
				v1 = tri.GetVertex(1);
				v2 = tri.GetVertex(2);
				// The triangulator's Y holds the original z, so it maps back onto the z axis here.
				c0 = new Vector3((float)v0.X, height, (float)v0.Y);
				c1 = new Vector3((float)v1.X, height, (float)v1.Y);
				c2 = new Vector3((float)v2.X, height, (float)v2.Y);
				mesh.vertices = new Vector3[] {
					c0,
					c1,
					c2,
					c0,
					c1,
					c2,
				};
				mesh.uv = new Vector2[]{
					new Vector2(0,0),
					new Vector2(0,0),
					new Vector2(0,0),
					new Vector2(0,0),
					new Vector2(0,0),
					new Vector2(0,0),
				};
				mesh.triangles = new int[]{0,1,2,5,4,3};
				mesh.RecalculateNormals();
				mesh.RecalculateBounds(); 
				
				combine[index++].mesh = mesh;
			}
			return combine;
		}
		
		/// <summary>
		/// Builds one wall per outline edge, with p0 and p1 at maxHeight and p2 and p3 below them
		/// at minHeight; triangles 0,1,3 and 3,2,0 form one face, and 7,5,4 and 4,6,7 form the
		/// reverse face on the copied vertices.
		/// </summary>
		private static CombineInstance[] createTwoSidedVerticalQuad(List<Vector3> positions, float minHeight, float maxHeight) {

			Mesh mesh = new Mesh();
			CombineInstance[] combine = new CombineInstance[positions.Count];
			int index = 0;

			if (positions.Count == 0) {
				return combine;

			}
			int count;
			// When the outline repeats its first point at the end, the zero-length last edge is
			// skipped; otherwise the final edge wraps from the last point back to the first.
			if (positions[0] == positions[positions.Count - 1]) {
				count = positions.Count - 1;
			}
			else {
				count = positions.Count;
			}
			for (int i = 0; i < count; i++) {
				Vector3 p0, p1, p2, p3;
				if (i < positions.Count - 1) {
					p0 = positions[i];
					p1 = positions[i+1];
					p2 = positions[i];
					p3 = positions[i+1];
				}
				else {
					p0 = positions[i];
					p1 = positions[0];
					p2 = positions[i];
					p3 = positions[0];
				}
				p0.y = maxHeight;
				p1.y = maxHeight;
				p2.y = minHeight;
				p3.y = minHeight;
				mesh = new Mesh();
				mesh.vertices = new Vector3[] {
					p0,
					p1,
					p2,
					p3,
					p0,
					p1,
					p2,
					p3
				};
				mesh.uv = new Vector2[]{
					new Vector2(0,0),
					new Vector2(0,0),
					new Vector2(0,0),
					new Vector2(0,0),
					new Vector2(0,0),
					new Vector2(0,0),
					new Vector2(0,0),
					new Vector2(0,0)
				};
				mesh.triangles = new int[]{
					0, 1, 3, 
					7, 5, 4, 
					3, 2, 0, 
					4, 6, 7
				};
				mesh.RecalculateNormals();
				mesh.RecalculateBounds();
				combine[i].mesh = mesh;
			}
			return combine;
		
		}
		
		private static Mesh createCylinderMesh(List<Vector3> positions, float minHeight, float maxHeight) {
			InputGeometry geometry = initializeGeometryInput(positions);
			
			Mesh combinedMesh = new Mesh();
			CombineInstance[] combineTop = createTwoSideHorizontalPolygon(geometry, maxHeight);
			CombineInstance[] combineBottom = createTwoSideHorizontalPolygon(geometry, minHeight);
			CombineInstance[] combineLateralSides = createTwoSidedVerticalQuad(positions, minHeight, maxHeight);

			CombineInstance[] combineAll = new CombineInstance[combineTop.Length + combineBottom.Length + combineLateralSides.Length];
			System.Array.Copy(combineTop, 0, combineAll, 0, combineTop.Length);
			System.Array.Copy(combineBottom, 0, combineAll, combineTop.Length, combineBottom.Length);
			System.Array.Copy(combineLateralSides, 0, combineAll, combineTop.Length + combineBottom.Length, combineLateralSides.Length);
			// mergeSubMeshes true gives one submesh for the single material, and useMatrices false
			// ignores the unset CombineInstance transforms, so the vertices keep their given
			// coordinates.
			combinedMesh.CombineMeshes(combineAll, true, false);
			return combinedMesh;
		}
		
		/// <summary>
		/// The mesh is built in world coordinates and the object is placed at the origin, so the
		/// two line up.
		/// </summary>
		public static PolygonalColumn createNewPolygonalCylinder(List<Vector3> positions, float minHeight, float maxHeight, Color color) {
			
			PolygonalColumn column = new PolygonalColumn();
			/* Create a polygonal column */
			GameObject columnGameObject = new GameObject();
			Mesh meshObtained = createCylinderMesh(positions, minHeight, maxHeight);
			columnGameObject.AddComponent<MeshFilter>().mesh = meshObtained;
			Mesh mesh = columnGameObject.GetComponent<MeshFilter>().mesh;
			columnGameObject.name = "PolygonalColumn";
			columnGameObject.transform.position = Vector3.zero;
			
			/* Use transparent texture */
			columnGameObject.AddComponent<MeshRenderer>();
			columnGameObject.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
			// Overrides the caller's alpha, so the column is drawn at 0.1 opacity with the
			// transparent shader.
			color.a = 0.1f;
			columnGameObject.GetComponent<Renderer>().material.color = color;
			column.columnGameObject = columnGameObject;
			return column;
			
		}
	}
}
