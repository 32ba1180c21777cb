/*
 * Static helpers that turn decimal or hex text into Color32 values with alpha always 255.
 * byte.Parse throws on text that is not a number or lies outside 0 to 255.
 */
using UnityEngine;
using System.Globalization;

namespace EvdaVan.MobileSnapSHOT {
    #region ColorParser

    public struct ColorParser
    {
        public static Color32 ParseColor32Strings(string r, string g, string b)
        {
            Color32 color = new Color32()
            {
                r = byte.Parse(r),
                g = byte.Parse(g),
                b = byte.Parse(b),
                a = 255
            };
            return color;
        }

        public static Color32 ParseColor32Strings(string colorString)
        {
            // Splits on single spaces, so the text must be written like "255 128 0".
            return ParseColor32Strings(colorString, ' ');
        }

        public static Color32 ParseColor32Strings(string colorString, char separator)
        {
            Color32 color = new Color32();
            string[] strs = colorString.Split(new char[] { separator });

            // Fewer than three parts give opaque black instead of throwing. Parts after the third
            // are ignored, so "10 20 30 40" gives (10,20,30).
            if (strs.Length < 3)
            {
                color = Color.black;
                return color;
            }

            color.r = byte.Parse(strs[0]);
            color.g = byte.Parse(strs[1]);
            color.b = byte.Parse(strs[2]);
            color.a = 255;
            return color;
        }

        /// <summary>
        /// Reads the bytes in blue, green, red order, so "FF8000" gives b 255, g 128, r 0. The
        /// string needs at least six characters.
        /// </summary>
        public static Color32 ParseColor32FromVb6HexString(string vb6HexColor)
        {
            Color32 color = new Color32()
            {
                a = 255,
                b = byte.Parse(vb6HexColor.Substring(0, 2), NumberStyles.HexNumber),
                g = byte.Parse(vb6HexColor.Substring(2, 2), NumberStyles.HexNumber),
                r = byte.Parse(vb6HexColor.Substring(4, 2), NumberStyles.HexNumber)
            };
            return color;

        }
    }
    #endregion
}
