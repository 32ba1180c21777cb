/*
 * Wraps a plane primitive whose mesh is swapped for a unit double-sided square, then sizes, places
 * and turns it from two opposite box corners. The properties read and write the GameObject's
 * transform and material directly and keep cached copies in private fields. Width and height each
 * rebuild the whole scale from the cached value of the other. Instances come only from
 * createTwoSidedRectangle, which sets rectangle before any property uses it.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT {
	public class TwoSidedMesh {
		
		/* Mesh data member for constructing a two sided mesh */
		private Vector3[] newVertices;
		private Vector2[] newUV;
		private int[] newTriangles;
		
		public GameObject rectangle;
		private float rectangleWidth;
		private float rectangleHeight;
		private Color rectangleColor;
		private Vector3 rectanglePosition;
		
		/* Default ctor */
		private TwoSidedMesh() {
		}
		
		public float width {
			get {
				rectangleWidth = rectangle.transform.localScale.x;
				return rectangleWidth;
			}
			// Uses the cached height, not the current scale, so height should be set or read
			// through this class before width is relied on; z scale is 0 because the square is
			// flat.
			set {
				rectangleWidth = value;
				rectangle.transform.localScale = new Vector3(rectangleWidth, rectangleHeight, 0);
			}
		}
		
		public float height {
			get {
				rectangleHeight = rectangle.transform.localScale.y;
				return rectangleHeight;
			}
			set {
				rectangleHeight = value;
				rectangle.transform.localScale = new Vector3(rectangleWidth, rectangleHeight, 0);
			}
		}
		
		public Color color {
			get {
				rectangleColor = rectangle.GetComponent<Renderer>().material.color;
				return rectangleColor;
			}
			set {
				rectangleColor = value;
				rectangle.GetComponent<Renderer>().material.color = rectangleColor;
			}
		}
		
		public Vector3 position {
			get {
				rectanglePosition = rectangle.transform.position;
				return rectanglePosition;
			}
			set {
				rectanglePosition = value;
				rectangle.transform.position = rectanglePosition;
			}
		}
		
		// parent of this rectangle
		public Transform parent {
			get { 
				return rectangle.transform.parent;
			}
			set {
				rectangle.transform.parent = value;
			}
		}
		
		/// <summary>
		/// A 1x1 square in the XY plane, centered on the origin, so scale x and y equal width and
		/// height in world units; each of its two triangles is listed in both windings so it
		/// renders from either side.
		/// </summary>
		private static Mesh createVerticalDoubleSidedMesh() {

			Mesh mesh = new Mesh();
			Vector3[] vertices = new Vector3[] {
				new Vector3(1 * 0.5F, 1 * 0.5F, 0), 
				new Vector3(1 * 0.5F, -1 * 0.5F, 0),
				new Vector3(-1 * 0.5F, 1 * 0.5F, 0),
				new Vector3(-1 * 0.5F, -1 * 0.5F, 0),
			};
			Vector2[] uv = new Vector2[] {
				new Vector2(0,0),
				new Vector2(0,0),
				new Vector2(0,0),
				new Vector2(0,0)				
			};
			int[] triangles = new int[] {
				0, 1, 2, 
				2, 1, 0,
				
				3, 1, 2,
				2, 1, 3
			};
			mesh.vertices = vertices;
			mesh.uv = uv;
			mesh.triangles = triangles;
			mesh.RecalculateNormals();
			return mesh;
		}		

		public static TwoSidedMesh createTwoSidedRectangle() {
			TwoSidedMesh twoSidedMesh = new TwoSidedMesh();
			GameObject go = GameObject.CreatePrimitive(PrimitiveType.Plane);
			
			Mesh mesh = createVerticalDoubleSidedMesh();
			
			// The plane primitive's collider is turned off; the square mesh replaces only the
			// rendered shape.
			go.GetComponent<MeshCollider>().enabled = false;
			go.GetComponent<MeshFilter>().mesh = mesh;
			go.name = "Two Sided Rectangle";
			go.transform.position = Vector3.zero;
			go.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
			go.GetComponent<Renderer>().material.color = new Color(0,1,1,0.2f);		
			twoSidedMesh.rectangle = go;
			return twoSidedMesh;
		}
		
		// these two points are corners of a box		
		public void setRectangle(Vector3 upperCorner, Vector3 lowerCorner) {
			
			// set rectangle position
			/* Position corresponds to the the center of mass */
			position = (upperCorner + lowerCorner) / 2.0F ;
			
			// set height
			height = Mathf.Abs(upperCorner.y - lowerCorner.y);
			
			// set width
			width = Vector3.Distance(new Vector3(upperCorner.x, 0, upperCorner.z), new Vector3(lowerCorner.x , 0 , lowerCorner.z));
			
			// set rotate eulers
			float angle = Vector3.Angle( new Vector3(upperCorner.x - lowerCorner.x, 0, upperCorner.z - lowerCorner.z) , new Vector3(-1,0,0));
			
			Vector3 directionAlong = (upperCorner - lowerCorner).normalized;
			// Vector3.Angle returns only 0 to 180, so a non-positive z direction takes 360 minus
			// the angle to cover a full turn. With workingSample's corners (5,2,15) and
			// (32,12,35): position (18.5,7,25), height 10, width about 33.6, and an angle of about
			// 36.5 that becomes about 323.5.
			if (directionAlong.z <= 0) {
				angle = 360 - angle;
			}
			rectangle.transform.eulerAngles = new Vector3(0 , angle, 0);
		}
		
		/// <summary>
		/// Builds a demo rectangle between two marker cubes; setRectangle replaces the first 5x5
		/// size.
		/// </summary>
		public static void workingSample() {
			
			// Create a two sided rectangle
			TwoSidedMesh twoSideRectangle = TwoSidedMesh.createTwoSidedRectangle();
			
			twoSideRectangle.width = 5;
			twoSideRectangle.height = 5;
			twoSideRectangle.color = new Color(1,1,0,0.2f);
			
			// Create two sample corners
			// Initialize the dummy sample point to update the verticies
			GameObject cornerUpper = GameObject.CreatePrimitive(PrimitiveType.Cube);
			cornerUpper.name = "corner upper";
			cornerUpper.tag = "Corner";
			cornerUpper.GetComponent<BoxCollider>().enabled = false;
			cornerUpper.transform.position = new Vector3(32, 12, 35);
			cornerUpper.GetComponent<Renderer>().material.color = Color.cyan;
			cornerUpper.transform.localScale = new Vector3(1, 1, 1);
		
			GameObject cornerLower = GameObject.CreatePrimitive(PrimitiveType.Cube);
			cornerLower.name = "corner lower";
			cornerLower.tag = "Corner";
			cornerLower.GetComponent<BoxCollider>().enabled = false;
			cornerLower.transform.position = new Vector3(5, 2, 15);;
			cornerLower.GetComponent<Renderer>().material.color = Color.blue;
			cornerLower.transform.localScale = new Vector3(1, 1, 1);
		
			twoSideRectangle.setRectangle(cornerLower.transform.position, cornerUpper.transform.position);
		}
	}
}
