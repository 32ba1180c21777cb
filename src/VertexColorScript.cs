using UnityEngine;

public class VertexColorScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {

		// Reading MeshFilter.mesh gives this object its own mesh instance, so the shared mesh is
		// not recoloured.
		Mesh myMesh = GetComponent<MeshFilter>().mesh;

		//cature the locations of the vertices
		Vector3[] vertices = myMesh.vertices;

		//create an array to hold the colors of the vertices, as above
		Color[] colors = new Color[vertices.Length];

		//loop through the posisitions, assinging a color to
		//each vertex based on its position
		for(int i = 0; i<vertices.Length; i++)
		{
			// Lerp clamps y to 0..1: y at or below 0 is red, at or above 1 green.
			colors[i] = Color.Lerp(Color.red, Color.green, vertices[i].y);
		}

		//and, the resulting color array ot the mesh
		myMesh.colors = colors;
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
