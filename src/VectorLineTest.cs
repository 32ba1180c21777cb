/*
 * Draws a straight 3D Vectrosity line from -LengthScale to +LengthScale along the x axis. It
 * rebuilds the line from the inspector fields each time IsUpdate is ticked.
 */
using UnityEngine;
using Vectrosity;

public class VectorLineTest : MonoBehaviour {
	
	public Material LineMaterial;
	public float LineWidth;
	public float LengthScale = 5f;
	public float TextureScale;
	public Color LineColor;
	
	public bool IsUpdate;
	
	private VectorLine vLine;

	// Use this for initialization
	void Start ()
	{
		VectorLine.SetCamera3D(Camera.main);
		
		vLine = new VectorLine("Test Line", new Vector3[] {Vector3.right * LengthScale, -Vector3.right * LengthScale}, LineMaterial, LineWidth, LineType.Continuous);
		vLine.vectorObject.GetComponent<Renderer>().material.color = LineColor;
		vLine.vectorObject.transform.parent = this.transform;
		vLine.Draw3D();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(IsUpdate)
		{
			vLine.material = LineMaterial;

			vLine.vectorObject.GetComponent<Renderer>().material.color = LineColor;
			vLine.lineWidth = LineWidth;
			vLine.SetTextureScale(TextureScale);
			vLine.points3 = new Vector3[] {Vector3.right * LengthScale, -Vector3.right * LengthScale};
			vLine.Draw3D();

			// Reset so the rebuild happens once per tick rather than every frame.
			IsUpdate = false;
		}
	}
}
