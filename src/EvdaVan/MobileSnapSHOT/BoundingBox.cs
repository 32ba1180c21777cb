/*
 * Holds two corner points read from a comma and newline separated text stream held by
 * ConfigurationFilesLoader. Both corners are set to FlyPlanStrip.Height, and displayCorners can
 * mark them with spheres. loadFromFile does nothing while that stream is null, and the corners
 * keep their zero defaults until it succeeds.
 */
using System;
using System.IO;

using UnityEngine;

namespace EvdaVan.MobileSnapSHOT {
    public class BoundingBox
    {
        public Vector3 corner1;
        public Vector3 corner2;

        public BoundingBox() {}

        public Vector3 center
        {
            // Midpoint of the two corners; for example, (0,0,0) and (10,0,4) give (5,0,2). The
            // corners need not be the min and max.
            get { return (corner1 + corner2) / 2f; }
        }

        public override string ToString()
        {
            string result = "Bound Box: (" + corner1.x + ", " + corner1.y + ", " + corner1.z
                + ") --> (" + corner2.x + ", " + corner2.y + ", " + corner2.z
                + ") with center at (" + center.x + ", " + center.y + ", " + center.z + ") ";
            return result;
        }
        

        public void loadFromFile()
        {
            if (object.ReferenceEquals(ConfigurationFilesLoader.TcpFileRequester_Instance.BoundingBoxMemoryStream, null))
                return;

            // Rewinds the stream first because ReadToEnd reads from the current position, and the
            // stream may already have been written or read.
            ConfigurationFilesLoader.TcpFileRequester_Instance.BoundingBoxMemoryStream.Seek(0, SeekOrigin.Begin);
            var reader = new StreamReader(ConfigurationFilesLoader.TcpFileRequester_Instance.BoundingBoxMemoryStream);
            string filestring = reader.ReadToEnd();
            Debug.Log("BoundingBox.loadFromFile(): filestring: " + filestring);

            if (string.IsNullOrEmpty(filestring))
            {
                Debug.Log("FerryPlans MemoryStream is Empty!");
                return;
            }

            // Empty entries are dropped, so a trailing newline or blank line adds no tokens. At
            // least four tokens must remain; they are read as two pairs, one per corner.
            string[] lines = filestring.Split(new char[] { ',', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            corner1 = Position.NormlizedToVector3(lines[0], lines[1]);
            corner2 = Position.NormlizedToVector3(lines[2], lines[3]);

            // Both corners are forced to the same height, replacing whatever y the conversion
            // produced.
            corner1.y = FlyPlanStrip.Height;
            corner2.y = FlyPlanStrip.Height;
            
            Debug.Log(this);
        }

        /// <summary>
        /// Builds an empty parent named Bounding Corner holding unit spheres: red at corner1, blue
        /// at corner2 and magenta at the center.
        /// </summary>
        static void displayCorners(BoundingBox boundingBox)
        {
            GameObject bounder = new GameObject();
            bounder.name = "Bounding Corner";
            bounder.transform.position = new Vector3(0f, 0f, 0f);

            GameObject c1 = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            GameObject c2 = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            GameObject c3 = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            c1.transform.position = boundingBox.corner1;
            c2.transform.position = boundingBox.corner2;
            c3.transform.position = boundingBox.center;
            Vector3 scaler = new Vector3(1f, 1f, 1f);
            c1.transform.localScale = scaler;
            c2.transform.localScale = scaler;
            c3.transform.localScale = scaler;
            c1.GetComponent<Renderer>().material.color = Color.red;
            c2.GetComponent<Renderer>().material.color = Color.blue;
            c3.GetComponent<Renderer>().material.color = Color.magenta;

            c1.name = "Corner 1";
            c2.name = "Corner 2";
            c3.name = "Center";

            c1.transform.parent = bounder.transform;
            c2.transform.parent = bounder.transform;
            c3.transform.parent = bounder.transform;
        }
    }
}
