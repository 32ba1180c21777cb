/*
 * Static Unity helpers for quitting, screen percentages, vector parsing and lengths, integer
 * rounding to multiples and ASCII byte substitution.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class UnityHelper
{
	static private int screenWidth=0;
	static private int screenHeight=0;

	/// <summary>
	/// Logs off the server only if a connection was made, then asks the application to quit. That
	/// call has no effect in the editor.
	/// </summary>
	static public void StopGame()
	{
		if (EvdaVan.MobileSnapSHOT.ConfigurationFilesLoader.HasConnected)
		{
			EvdaVan.MobileSnapSHOT.ConfigurationFilesLoader.TcpInteraction_Instance.logOffServer ();
		}

		Application.Quit();
	}
		
	static public void SetScreenSize(int width, int height)
	{
		screenWidth = width;
		screenHeight = height;
	}

	static public int GetScreenWidthPercentage(float percentage)
	{
		return (int)(Screen.width * percentage);
	}

	static public int GetScreenHeightPercentage(float percentage)
	{
		return (int)(Screen.height * percentage);
	}

	/// <summary>
	/// Drops the first and last characters and splits the rest on commas. This fits
	/// Vector3.ToString output such as "(1.5, 2.0, 3.0)", since float parsing allows the spaces.
	/// Fewer than three parts throw.
	/// </summary>
	static public Vector3 ParseVector3(string rString)
	{		 
		string[] temp = rString.Substring(1, rString.Length-2).Split(',');
		float x = float.Parse(temp[0], CultureInfo.InvariantCulture);
		float y = float.Parse(temp[1], CultureInfo.InvariantCulture);
		float z = float.Parse(temp[2], CultureInfo.InvariantCulture);
		return new Vector3(x, y, z);
	}

	/// <summary>
	/// This equals val / rangeMax · valMax / 2. Example: rangeMax 200, valMax 400 and val 50 give
	/// 0.5, then 25, then 100, then 50.
	/// </summary>
	static public float GetNormalizeValue(float rangeMax, float valMax, float val)
	{
		float rangeDest = 100f / (rangeMax);
		float normalize1 = val * rangeDest;

		float percentToPix = valMax * 0.01f;
		float normalize2 = normalize1 * percentToPix;
		return normalize2*0.5f;
	}

	/// <summary>
	/// Example: 7 rounded up to a multiple of 5 gives 5 − 2 + 7 = 10, but 10 gives 15, so an exact
	/// multiple moves on to the next one. Values below 1 count as 1, and a multiple of 0 throws.
	/// </summary>
	static public int RoundUp(int toRound, int multiple)
	{
		if(toRound < 1) 
		{
			toRound=1;
		}

		return multiple - toRound % multiple + toRound;
	}

	/// <summary>
	/// Example: 17 with 5 gives 15. Anything below the multiple is raised to it first, so 3 with 5
	/// gives 5.
	/// </summary>
	static public int RoundDown(int toRound, int multiple)
	{
		if(toRound < multiple)
		{
			toRound=multiple;
		}

		return toRound - toRound % multiple;
	}

	static public float Vector3Length(Vector3 v3)
	{
		return Mathf.Sqrt(v3.x * v3.x + v3.y * v3.y + v3.z * v3.z);
	}

	static public float InverseVector3Length(Vector3 v3)
	{
		return 1f / Vector3Length(v3);
	}

	static public float Distance(Vector3 a, Vector3 b)
	{
		Vector3 dist = new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		return Mathf.Sqrt(dist.x * dist.x + dist.y * dist.y + dist.z * dist.z);
	}
		
	/// <summary>
	/// Returns the cosine of the angle between the two vectors: 1 when they point the same way, a
	/// negative value when they are more than 90° apart. A zero vector gives NaN.
	/// </summary>
	static public float IsBehindPosition(Vector3 direction, Vector3 position)
	{
		direction *= UnityHelper.InverseVector3Length(direction);
		position *= UnityHelper.InverseVector3Length(position);
		return Vector3.Dot(direction, position);
	}

	/// <summary>
	/// The cast keeps only the low 8 bits of each char.
	/// </summary>
	static public string ASCIIReplaceCharacter(string text, char replaceValue, char newValue) { return ASCIIReplaceCharacter(text, (byte)replaceValue, (byte)newValue); }

	static public string ASCIIReplaceCharacter(string text, byte replaceValue, byte newValue)
	{
		byte[] newBytes;
		// Characters outside ASCII become '?' here, before any replacement is made.
		newBytes = ASCIIEncoding.ASCII.GetBytes (text);
		for (int x=0; newBytes.Length > x; x++)
		{
			if(newBytes[x] == replaceValue)
			{
				newBytes [x] = newValue;
			}		
		}

		// Decoding as UTF-8 is valid because every byte is now in ASCII range.
		return ASCIIEncoding.UTF8.GetString (newBytes);
	}
}
