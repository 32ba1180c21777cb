using System.Globalization;
using UnityEngine;

/// <summary>
/// Vector3 values in PlayerPrefs, stored under one key as the text "x y z".
/// </summary>
public static class PlayerPrefsX
{
	/// <summary>
	/// Vector3.zero when the key has no value.
	/// </summary>
	public static Vector3 GetVector3(string key)
	{
		string[] parts = PlayerPrefs.GetString(key, "").Split(' ');
		if (parts.Length != 3)
		{
			return Vector3.zero;
		}
		return new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture),
			float.Parse(parts[1], CultureInfo.InvariantCulture),
			float.Parse(parts[2], CultureInfo.InvariantCulture));
	}

	public static bool SetVector3(string key, Vector3 vector)
	{
		PlayerPrefs.SetString(key, vector.x.ToString("R", CultureInfo.InvariantCulture) + " "
			+ vector.y.ToString("R", CultureInfo.InvariantCulture) + " "
			+ vector.z.ToString("R", CultureInfo.InvariantCulture));
		return true;
	}
}
