using System;
using System.Xml.Linq;
using UnityEngine;
using EvdaVan.MobileSnapSHOT;

/// <summary>
/// Extension methods on vectors, colours, cameras, materials, arrays, XML elements and game
/// objects.
/// </summary>
public static class ExtensionMethods
{
	/// <summary>
	/// The squared horizontal distance (dx² + dz²); y is ignored.
	/// </summary>
	public static float squaredDistanceToInXandZ(this Vector3 a, Vector3 b)
	{
		float dx = a.x - b.x;
		float dz = a.z - b.z;
		return dx * dx + dz * dz;
	}

	/// <summary>
	/// "(x, y, z)" with every digit, for logs; Vector3.ToString rounds.
	/// </summary>
	public static string toStringExt(this Vector3 v)
	{
		return "(" + v.x.ToString("R") + ", " + v.y.ToString("R") + ", " + v.z.ToString("R") + ")";
	}

	public static bool equalToThisVector3(this Vector3 a, Vector3 b)
	{
		return a.x == b.x && a.y == b.y && a.z == b.z;
	}

	/// <summary>
	/// True when red, green, blue and alpha are all equal.
	/// </summary>
	public static bool EqualsToThisColor(this Color32 a, Color32 b)
	{
		return a.r == b.r && a.g == b.g && a.b == b.b && a.a == b.a;
	}

	/// <summary>
	/// Turns a size on screen in millimetres into world units for an orthographic camera:
	/// millimetres to pixels by the screen's dpi, then pixels to world units by the camera's view
	/// height (twice its orthographic size) over the screen height.
	/// </summary>
	public static float ConvertMilliMeterToWorldUnits(this Camera camera, float millimeters)
	{
		float pixels = millimeters / 25.4f * Screen.dpi;
		return pixels * 2f * camera.orthographicSize / Screen.height;
	}

	public static double convertToRadian(this double degrees)
	{
		return degrees * Math.PI / 180.0;
	}

	public static double convertToDegree(this double radians)
	{
		return radians * 180.0 / Math.PI;
	}

	/// <summary>
	/// Gives the object's renderer one flat colour: an unlit texture of that colour, and the
	/// material's colour.
	/// </summary>
	public static void setColor(this GameObject go, Color32 color)
	{
		setTexture(go, 2, 2, new Color32[] { color, color, color, color });
		go.GetComponent<Renderer>().material.color = color;
	}

	/// <summary>
	/// Gives the object's renderer a 2x2 texture: the bottom row (uv y below 0.5, e.g. 0.2,0.2)
	/// is the fill, the top row (e.g. 0.9,0.9) the border.
	/// </summary>
	public static void setColors(this GameObject go, Color32 fillColor, Color32 borderColor)
	{
		setTexture(go, 2, 2, new Color32[] { fillColor, fillColor, borderColor, borderColor });
	}

	/// <summary>
	/// Gives the object's renderer a 2x2 texture: the bottom row holds the left colour (uv x below
	/// 0.5) and the right colour (uv x from 0.5), the top row the border.
	/// </summary>
	public static void setColors(this GameObject go, Color32 leftColor, Color32 rightColor, Color32 borderColor)
	{
		setTexture(go, 2, 2, new Color32[] { leftColor, rightColor, borderColor, borderColor });
	}

	/// <summary>
	/// A new texture each call, so a texture read back after an earlier call keeps its colours.
	/// </summary>
	static void setTexture(GameObject go, int width, int height, Color32[] colors)
	{
		Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, false, false);
		texture.filterMode = FilterMode.Point;
		texture.SetPixels32(colors);
		texture.Apply();
		Material material = go.GetComponent<Renderer>().material;
		material.shader = Shader.Find("Unlit/Texture");
		material.mainTexture = texture;
	}

	public static void SetAlpha(this Material material, float alpha)
	{
		Color color = material.color;
		color.a = alpha;
		material.color = color;
	}

	/// <summary>
	/// The elements from start up to, but not including, end.
	/// </summary>
	public static T[] Slice<T>(this T[] source, int start, int end)
	{
		T[] result = new T[end - start];
		Array.Copy(source, start, result, 0, end - start);
		return result;
	}

	/// <summary>
	/// The text of the child element, or defaultValue when there is none. isXmlFileOld does not
	/// change the result.
	/// </summary>
	public static string getElement(this XElement element, string name, string defaultValue, bool isXmlFileOld = false)
	{
		return xmlHelper.getElementValue(element, name, defaultValue);
	}
}
