using UnityEngine;

public class zTestPostRender : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Runs after this camera renders; GL lines are drawn in the current matrices.
	/// </summary>
	void OnPostRender() {
    Debug.Log("OnPostRender()");
    GL.PushMatrix();
    GL.Begin(GL.LINES);
    GL.Color( Color.red );
    GL.Vertex3( 0 , 0 , 0 );
    GL.Vertex3( 100 , 100 , 0 );
    // GL.LINES takes points in pairs, so these four vertices make two separate segments.
    GL.Vertex3( 200 , 200 , 0 );
    GL.Vertex3( 300 , 400 , 0 );
    GL.End();
    GL.PopMatrix();
		}

}
