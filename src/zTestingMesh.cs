/*
 * A test component whose Start spawns a plane primitive, swaps in a unit double-sided square and
 * shows it translucent at a fixed point; Start1 and Start2 are alternative setups.
 */
using UnityEngine;


public class zTestingMesh : MonoBehaviour {
	
	/// <summary>
	/// Mesh data set in the Inspector that Start2 assigns as it is, so the triangle indices must
	/// stay within newVertices.
	/// </summary>
	public Vector3[] newVertices;
	public Vector2[] newUV;
	public int[] newTriangles;
	
	// Use this for initialization
	void Start1 () {
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		Debug.Log(mesh.vertices);
		
	}
	
	void Start2() {
		Mesh mesh = new Mesh();
		GetComponent<MeshFilter>().mesh = mesh;
		mesh.vertices = newVertices;
		mesh.uv = newUV;
		mesh.triangles = newTriangles;
	}
	
	void Start() {
		GameObject go = GameObject.CreatePrimitive(PrimitiveType.Plane);
		Mesh mesh = createVerticalDoubleSidedMesh();
		go.GetComponent<MeshFilter>().mesh = mesh;
		go.name = "Z. New Mesh";
		go.transform.position = new Vector3(-20, -25, -20);
		go.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
		go.GetComponent<Renderer>().material.color = new Color(0,1,1,0.2f);		
	}
	
	/// <summary>
	/// The same square as in TwoSidedMesh: four corners at ±0.5 in the XY plane, with each triangle
	/// listed in both windings.
	/// </summary>
	private Mesh createVerticalDoubleSidedMesh() {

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
}
