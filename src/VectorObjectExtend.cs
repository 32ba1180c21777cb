/*
 * Wraps a Vectrosity VectorLine that is parented under this object, with helpers to set its
 * points, colour, width and visibility. Line must be created with InitLine or InitLineAuto before
 * any other method is called. VectorColor keeps the colour that ResetLineColor returns to.
 */
using UnityEngine;
using Vectrosity;

public class VectorObjectExtend : MonoBehaviour 
{
	public VectorLine Line;
	public VectorPoints Points;
	/// <summary>
	/// Set to the color argument by both Init methods, after the material colour has been applied.
	/// </summary>
	public Color VectorColor;
	public Color[] VectorColors;

	/// <summary>
	/// Makes a continuous line with pointcount zero points and parents it here. Draw3DAuto keeps
	/// Vectrosity redrawing it every frame.
	/// </summary>
	public void InitLineAuto(string name, int pointcount, float linewidth, Color color, Material linematerial)
	{
		Line = new VectorLine(name, new Vector3[pointcount], linematerial, linewidth, LineType.Continuous);
		Line.vectorObject.transform.parent = transform;
		Line.vectorObject.GetComponent<Renderer>().material.color = VectorColor;				
		Line.Draw3DAuto();
		VectorColor = color;
	}

	/// <summary>
	/// This version draws only once, so DrawLine must be called after the points change.
	/// </summary>
	public void InitLine(string name, int pointcount, float linewidth, Color color, Material linematerial)
	{
		Line = new VectorLine(name, new Vector3[pointcount], linematerial, linewidth, LineType.Continuous);
		Line.vectorObject.transform.parent = transform;
		Line.vectorObject.GetComponent<Renderer>().material.color = VectorColor;						
		Line.Draw3D();
		VectorColor = color;
	}
		
	/// <summary>
	/// Swaps in a new points array and shows the line. VectorColor is not changed, so
	/// ResetLineColor still goes back to the colour from initialisation.
	/// </summary>
	public void SetLine(Vector3[] points, float lineWidth, Color color)
	{
		Line.active = true;
		Line.points3 = points;
		Line.lineWidth = lineWidth;
		Line.vectorObject.GetComponent<Renderer>().material.color = color;
	}
		
	public void SetLineColorAndWidth(Color color, float width)
	{
		Line.vectorObject.GetComponent<Renderer>().material.color = color;
		Line.lineWidth = width;
	}

	public void SetLineColor(Color color)
	{
		Line.vectorObject.GetComponent<Renderer>().material.color = color;
	}

	public void SetLineWidth(float width)
	{
		Line.lineWidth = width;
	}

	public void DrawLine()
	{
		Line.Draw3D();
	}

	public void EnableLine(bool enable)
	{
		Line.active = enable;
	}

	public void ResetLineColor()
	{
		Line.vectorObject.GetComponent<Renderer>().material.color = VectorColor;
	}
}
