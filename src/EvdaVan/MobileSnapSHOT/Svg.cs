using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
	public class Svg
    {
        // converts a V3 to an SVG <circle> element filled with the given color
        public static string outputV3(Vector3 point, string id, string color)
        {
            // Numbers use the default float-to-string conversion, so the decimal mark depends on
            // the current culture.
            return "<circle id = \"" + id + "\" cx=\"" + point.x + "\" cy=\"" + point.y + "\" r=\"0.00025\" fill=\"" + color + "\" />";
        }
        
        //SVG <circle> describes a circle. 

        public static void outputV3Array(Vector3[] points, string description, string color)
        {
            string returnThis = string.Empty;
            for (int i = 0; i < points.Length; i++)
            {
                // Ids get a four-digit zero-padded index, e.g. "edge: [0007]".
                returnThis += outputV3(points[i], description + ": [" + string.Format("{0:0000}", i) + "]", color);   
            } 
            Debug.Log(returnThis);
        }
    }
}
