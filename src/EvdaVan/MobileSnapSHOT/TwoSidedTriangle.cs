/*
 * Wraps a plane primitive whose mesh is swapped for a unit double-sided triangle, then fits it to
 * an apex and two base points. Its properties go straight to the GameObject's transform and
 * material and keep cached private copies. Width and height each rebuild the scale from the cached
 * value of the other. Instances come only from createTwoSidedTriangle, which sets triangle before
 * any property can use it.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT {
	public class TwoSidedTriangle {
		
		/* Mesh data member for constructing a two sided mesh */
		private Vector3[] newVertices;
		private Vector2[] newUV;
		private int[] newTriangles;
		
		public GameObject triangle;
		private float triangleWidth;
		private float triangleHeight;
		private Color triangleColor;
		private Vector3 trianglePosition;
		
		/* Default ctor */
		private TwoSidedTriangle() {
		}
		
		public float width {
			get {
				triangleWidth = triangle.transform.localScale.x;
				return triangleWidth;
			}
			// Uses the cached height, not the current scale, so height should be set through this
			// class too; z scale is 0 for the flat mesh.
			set {
				triangleWidth = value;
				triangle.transform.localScale = new Vector3(triangleWidth, triangleHeight, 0);
			}
		}
		
		public float height {
			get {
				triangleHeight = triangle.transform.localScale.y;
				return triangleHeight;
			}
			set {
				triangleHeight = value;
				triangle.transform.localScale = new Vector3(triangleWidth, triangleHeight, 0);
			}
		}
		
		public Color color {
			get {
				triangleColor = triangle.GetComponent<Renderer>().material.color;
				return triangleColor;
			}
			set {
				triangleColor = value;
				triangle.GetComponent<Renderer>().material.color = triangleColor;
			}
		}
		
		public Vector3 position {
			get {
				trianglePosition = triangle.transform.position;
				return trianglePosition;
			}
			set {
				trianglePosition = value;
				triangle.transform.position = trianglePosition;
			}
		}
		
		// parent of this triangle
		public Transform parent {
			get { 
				return triangle.transform.parent;
			}
			set {
				triangle.transform.parent = value;
			}
		}
		
		/// <summary>
		/// The base runs from (-0.5,-0.5) to (0.5,-0.5) and the apex sits at (0,0.5), so the origin
		/// lies halfway between the base midpoint and the apex, and scale x and y give base width
		/// and apex height; the one triangle is listed in both windings.
		/// </summary>
		private static Mesh createVerticalDoubleSidedMesh() {

			Mesh mesh = new Mesh();
			
			/* Position of vertices */
			Vector3[] vertices = new Vector3[] {
				new Vector3(-1 * 0.5F, -1 * 0.5F, 0), 
				new Vector3(0, 1 * 0.5F, 0),
				new Vector3(1 * 0.5F, -1 * 0.5F, 0),
			};
			
			Vector2[] uv = new Vector2[] {
				new Vector2(0,0),
				new Vector2(0,0),
				new Vector2(0,0)
			};
			
			/* Triangles for building the two-sided mesh */
			int[] triangles = new int[] {
				// Two sided triangle
				0, 1, 2, 
				2, 1, 0,
			};
			
			mesh.vertices = vertices;
			mesh.uv = uv;
			mesh.triangles = triangles;
			mesh.RecalculateNormals();
			return mesh;
		}		
		
		/* Given three points, create a two sided triangle on memory */
		public void setTriangle(Vector3 heightPoint, Vector3 basePoint1, Vector3 basePoint2) {
			
			// width is the distance between two end points of the base
			// set triangle position
			Vector3 midpoint = (basePoint1 + basePoint2) / 2.0f;
			
			/* Position corresponds to the the center of mass */
			position = (midpoint + heightPoint) / 2.0F ;
			
			// set width
			width = Vector3.Distance(basePoint1, basePoint2);
			
			// set height
			height = Vector3.Distance(midpoint , heightPoint);
			
			// set rotate eulers
			float angle = Vector3.Angle( new Vector3(heightPoint.x - midpoint.x, 0, heightPoint.z - midpoint.z) , new Vector3(0,0,1));
			
			Vector3 directionAlong = (heightPoint - midpoint).normalized;
			// Vector3.Angle gives 0 to 180 from +Z, so an apex with non-positive x takes 360 minus
			// that angle. With workingSample's apex (-40,10,-5) and base midpoint (-10,10,-5):
			// position (-25,10,-5), width 10, height 30, and an angle of 90 that becomes 270,
			// pointing the apex along -X.
			if (directionAlong.x <= 0) {
				angle = 360 - angle;
			}
			
			float angle1 = Vector3.Angle( new Vector3(basePoint2.x - basePoint1.x, 0, basePoint2.z - basePoint1.z) , Vector3.up);
			
			triangle.transform.eulerAngles = new Vector3(90 , angle, 0);
		}

		public static TwoSidedTriangle createTwoSidedTriangle() {
			TwoSidedTriangle twoSidedTriangle = new TwoSidedTriangle();
			GameObject go = GameObject.CreatePrimitive(PrimitiveType.Plane);
			
			Mesh mesh = createVerticalDoubleSidedMesh();
			
			go.GetComponent<MeshCollider>().enabled = false;
			go.GetComponent<MeshFilter>().mesh = mesh;
			go.name = "Two Sided Triangle";
			// The tag must exist in the project's tag list, or Unity throws when it is assigned.
			go.tag = "TwoSidedTriangle";
			go.transform.position = Vector3.zero;
			go.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
			go.GetComponent<Renderer>().material.color = new Color(0,1,1,0.2f);		
			twoSidedTriangle.triangle = go;
			return twoSidedTriangle;
		}
		
		/// <summary>
		/// Demo with three marker cubes, where p3 is the apex and p2 and p1 form the base;
		/// setTriangle replaces the first 5x5 size.
		/// </summary>
		public static void workingSample() {
			
			// Create a two sided triangle
			TwoSidedTriangle twoSideTriangle = TwoSidedTriangle.createTwoSidedTriangle();
			
			twoSideTriangle.width = 5;
			twoSideTriangle.height = 5;
			twoSideTriangle.color = new Color(1,1,0,0.2f);
			
			// Create three sample corners
			
			// Initialize the dummy sample point to update the verticies
			GameObject p1 = GameObject.CreatePrimitive(PrimitiveType.Cube);
			p1.name = "P1";
			p1.tag = "Corner";
			p1.GetComponent<BoxCollider>().enabled = false;
			p1.transform.position = new Vector3(-10, 10, 0);
			p1.GetComponent<Renderer>().material.color = Color.red;
			p1.transform.localScale = new Vector3(1, 1, 1);
		
			GameObject p2 = GameObject.CreatePrimitive(PrimitiveType.Cube);
			p2.name = "P2";
			p2.tag = "Corner";
			p2.GetComponent<BoxCollider>().enabled = false;
			p2.transform.position = new Vector3(-10, 10, -10);;
			p2.GetComponent<Renderer>().material.color = Color.red;
			p2.transform.localScale = new Vector3(1, 1, 1);
		
			GameObject p3 = GameObject.CreatePrimitive(PrimitiveType.Cube);
			p3.name = "P3";
			p3.tag = "Corner";
			p3.GetComponent<BoxCollider>().enabled = false;
			p3.transform.position = new Vector3(-40, 10, -5);
			p3.GetComponent<Renderer>().material.color = Color.blue;
			p3.transform.localScale = new Vector3(1, 1, 1);
		
			twoSideTriangle.setTriangle(p3.transform.position, p2.transform.position, p1.transform.position);
		}
	}
}
