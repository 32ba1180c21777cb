using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
/// <summary>
/// Static helpers for toggling renderers and for building, comparing and parsing colours.
/// </summary>
public static class RenderHelper
{
    public static void ToggleObjectsMeshRenderer(string tag, bool enable)
    {
        // FindGameObjectsWithTag returns only active objects and throws if the tag is not defined.
        GameObject[] gameobjects = GameObject.FindGameObjectsWithTag(tag);
        foreach (GameObject objectInList in gameobjects)
        {
            // Every object found needs a MeshRenderer. Otherwise GetComponent returns null and
            // this line throws.
            objectInList.GetComponent<MeshRenderer>().enabled = enable;
        }
    }

    public static void ToggleObjectsMeshRenderer(List<GameObject> objects, bool enable)
    {
        foreach (GameObject obj in objects)
        {
            // Every listed object needs a MeshRenderer, and a null entry throws.
            obj.GetComponent<MeshRenderer>().enabled = enable;
        }
    }



    /// <summary>
    /// Gets the color32.
    /// </summary>
    /// <returns>The color32.</returns>
    /// <param name="color">Color.</param>
    /// <param name="alpha">Alpha.</param>
    public static Color32 GetColor32(custom_colors color, byte alpha = 255)
    {
        // Starts as white, and the default case also gives white, so an unlisted colour never
        // returns uninitialised data.
        Color32 customColor = (Color32)Color.white;
        switch (color)
        {
            case custom_colors.ORANGE_1:
                customColor = new Color32(255, 165, 0, alpha);
                break;
            case custom_colors.ORANGE:
                customColor = new Color32(255, 128, 0, alpha);
                break;
            case custom_colors.PINK:
                customColor = new Color32(255, 192, 203, alpha);
                break;
            case custom_colors.VIOLETRED_1:
                customColor = new Color32(255, 62, 150, alpha);
                break;
            case custom_colors.GREEN_3:
                customColor = new Color32(0, 205, 0, alpha);
                break;
            case custom_colors.GREEN_4:
                customColor = new Color32(0, 139, 0, alpha);
                break;
            case custom_colors.RED_4:
                customColor = new Color32(139, 0, 0, alpha);
                break;
            case custom_colors.BLUE_STARTEND:
                customColor = new Color32(224, 224, 255, alpha);
                break;
            // The SNAPSHOT_* entries ignore the alpha argument and use their own fixed alpha. The
            // named colours above take the caller's alpha.
            case custom_colors.SNAPSHOT_GAGE:
                customColor = new Color32(255, 255, 206, 255);
                break;
            case custom_colors.SNAPSHOT_BUTTON:
                customColor = new Color32(236, 233, 216, 255);
                break;
            case custom_colors.SNAPSHOT_LIDAR:
                customColor = new Color32(0, 255, 33, 255);
                break;
            case custom_colors.SNAPSHOT_CYAN:
                customColor = new Color32(0, 128, 192, 000);
                break;
            case custom_colors.SNAPSHOT_CYAN_DARK:
                customColor = new Color32(0, 100, 150, 255);
                break;
            case custom_colors.SNAPSHOT_EP_LIGHT_BLUE:
                customColor = new Color32(216, 222, 255, 255);
                break;
            case custom_colors.SNAPSHOT_EP_LIGHT_RED:
                customColor = new Color32(255, 216, 216, 000);
                break;
            case custom_colors.SNAPSHOT_EP_LIGHT_GREY:
                customColor = new Color32(216, 216, 216, 255);
                break;
            default:
                customColor = new Color32(255, 255, 255, 255);
                break;
        }
        return customColor;
    }

    /// <summary>
    /// Determines whether the is equal color is the specified a b.
    /// </summary>
    /// <returns><c>true</c> if this instance is equal color the specified a b; otherwise, <c>false</c>.</returns>
    /// <param name="a">The first color.</param>
    /// <param name="b">The second color.</param>

    public static bool IsEqualColor(Color a, Color b)
    {
        // Only RGB is compared, with exact equality, so colours that differ only in alpha count as
        // equal.
        if (a.r == b.r && a.g == b.g && a.b == b.b)
            return true;

        return false;
    }

    /// <summary>
    /// Determines whether the is equal color is the specified a b.
    /// </summary>
    /// <returns><c>true</c> if this instance is equal color the specified a b; otherwise, <c>false</c>.</returns>
    /// <param name="a">The first color.</param>
    /// <param name="b">The second color.</param>

    public static bool IsEqualColor(Color32 a, Color32 b)
    {
        if (a.r == b.r && a.g == b.g && a.b == b.b)
            return true;

        return false;
    }

    /// <summary>
    /// Determines whether the is equal color is the specified a b.
    /// </summary>
    /// <returns><c>true</c> if this instance is equal color the specified a b; otherwise, <c>false</c>.</returns>
    /// <param name="a">The first color.</param>
    /// <param name="b">The second color.</param>

    public static bool IsEqualColor(Color a, Color32 b)
    {
        if (IsEqualColor((Color32)a, b))
            return true;

        return false;
    }


    /// <summary>
    /// Determines whether the is equal color is the specified a b.
    /// </summary>
    /// <returns><c>true</c> if this instance is equal color the specified a b; otherwise, <c>false</c>.</returns>
    /// <param name="a">The first color.</param>
    /// <param name="b">The second color.</param>

    public static bool IsEqualColor(Color32 a, Color b)
    {
        if (IsEqualColor(a, (Color32)b))
            return true;

        return false;
    }

    /// <summary>
    /// Colors from color string.
    /// </summary>
    /// <returns>The from color string.</returns>
    /// <param name="colorString">Color string.</param>
    public static Color ColorFromColorString(string colorString)
    {
        // Splitting "(255, 128, 0)" gives "", "255", " 128", " 0" and "". Empty pieces fail
        // TryParse and are skipped.
        string[] colorComponents = colorString.Split(new char[] { ',', '(', ')' });
        Color color = Color.white;
        int index = 0;
        foreach (string component in colorComponents)
        {
            int test;
            // Only whole numbers are accepted. "0.5" is skipped, and missing components stay at
            // white's value.
            if (int.TryParse(component.Trim(), out test))
            {
                float value = float.Parse(component.Trim(), CultureInfo.InvariantCulture) / 255f;
                if (index == 0)
                    color.r = value;
                else if (index == 1)
                    color.g = value;
                else if (index == 2)
                    color.b = value;
                else
                    color.a = value;
                // Numbers fill r, g, b and a in order. A fifth or later number overwrites alpha
                // again.
                index++;
            }
        }
        return color;
    }

    /// <summary>
    /// Colors the form color string.
    /// </summary>
    /// <returns>The form color string.</returns>
    /// <param name="colorString">Color string.</param>
    public static Color32 Color32FromColorString(string colorString)
    {
        string[] colorComponents = colorString.Split(new char[] { ',', '(', ')' });
        Color32 color = (Color32)Color.white;
        int index = 0;
        foreach (string component in colorComponents)
        {
            int test;
            if (int.TryParse(component.Trim(), out test))
            {
                // TryParse into int accepts values that do not fit a byte, so "300" or "-1" throws
                // OverflowException here.
                byte value = byte.Parse(component.Trim());
                if (index == 0)
                    color.r = value;
                else if (index == 1)
                    color.g = value;
                else if (index == 2)
                    color.b = value;
                else
                    color.a = value;
                index++;
            }
        }
        return color;
    }

}
