/*
 * Holds shared static Color32 constants in sets for leg one, two, three, an invalid leg and refly.
 * Each leg set gives fill-on, fill-off, border and line colours, and all are fully opaque with
 * alpha 255.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Security;

namespace EvdaVan
{
	namespace MobileSnapSHOT
	{
		[Serializable ()]
		public class StripColorsInOverview
		{
			public static Color32 legOneFillOn = new Color32 (0, 0, 255, 255);
			/// <summary>
			/// The off fill is a pale tint of the on hue: 224,224,255 against pure blue.
			/// </summary>
			public static Color32 legOneFillOff = new Color32 (224, 224, 255, 255);
			public static Color32 legOneBorder = new Color32 (0, 0, 255, 255);
			public static Color32 legOneLine = new Color32 (0, 0, 255, 255);
			
			public static Color32 legTwoFillOn = new Color32 (255, 0, 0, 255);
			public static Color32 legTwoFillOff = new Color32 (255, 224, 224, 255);
			public static Color32 legTwoBorder = new Color32 (255, 0, 0, 255);
			public static Color32 legTwoLine = new Color32 (255, 0, 0, 255);
			
			public static Color32 legThreeFillOn = new Color32 (0, 0, 0, 255);
			/// <summary>
			/// Leg three's off fill is a light grey rather than a tint of a hue.
			/// </summary>
			public static Color32 legThreeFillOff = new Color32 (240, 240, 240, 255);
			public static Color32 legThreeBorder = new Color32 (0, 0, 0, 255);
			public static Color32 legThreeLine = new Color32 (0, 0, 0, 255);
			
			public static Color32 legInvalidFillOn = new Color32 (159, 159, 0, 255);
			public static Color32 legInvalidFillOff = new Color32 (255, 255, 100, 255);
			public static Color32 legInvalidBorder = new Color32 (159, 159, 0, 255);
			public static Color32 legInvalidLine = new Color32 (159, 159, 0, 255);
			
			/// <summary>
			/// Refly sets only fills, with no border or line entry.
			/// </summary>
			public static Color32 reflyFillOn = new Color32 (192, 0, 192, 255);
			public static Color32 reflyFillOff = new Color32 (255, 128, 255, 255);
		}

	}
}
