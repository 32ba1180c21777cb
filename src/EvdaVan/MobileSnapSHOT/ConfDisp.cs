/*
 * Holds the ferry radius from an XML display-configuration stream on the shared file requester and
 * converts it from metres into Unity units. LoadFromFile must run after that stream is filled.
 * Until it succeeds, or if the stream is null or empty, ferryRadius stays 0.
 */
using UnityEngine;
using System.IO;
using System.Xml.Linq;
using System;
using EvdaVan.MobileSnapSHOT;

namespace EvdaVan.MobileSnapSHOT
{
    [System.Serializable]
    public class ConfDisp
    {
        /// <summary>
        /// The raw value from the file, kept here only for the log message.
        /// </summary>
        private int radius_ferry_in_meter;
        private float radius_ferry_normalized_to_Unity;

        public float ferryRadius
        {
            get { return radius_ferry_normalized_to_Unity; }
        }

        public override string ToString ()
        {
            string s = "ConfDisp: ";
            s = s + "ferryRadius: " + ferryRadius;
            return s;
        }


        /// <summary>
        /// There is no try/catch here, so a missing radius_ferry_in_meter element or non-integer
        /// text throws out to the caller.
        /// </summary>
        public void LoadFromFile()
        {
            if( object.ReferenceEquals( ConfigurationFilesLoader.TcpFileRequester_Instance.ConfDispMemoryStream,  null))
            {
                return;
            }
            // The stream is rewound so that the whole document is read even if its position is at
            // the end.
            ConfigurationFilesLoader.TcpFileRequester_Instance.ConfDispMemoryStream.Seek(0, SeekOrigin.Begin);
            var reader = new System.IO.StreamReader (ConfigurationFilesLoader.TcpFileRequester_Instance.ConfDispMemoryStream);
            var s = reader.ReadToEnd();
            if( string.IsNullOrEmpty( s))
            {
                Debug.Log ("ConfDisp MemoryStream is Empty!");
                return;
            }

            XElement mapSettings = XElement.Parse(s);

            radius_ferry_in_meter = int.Parse(mapSettings.Element("radius_ferry_in_meter").Value);
            // Only MidMeridian positions get a scaled radius, which is the metre value divided by
            // NormalizingToUntiyRatio.
            if (Position.type == Position.Types.MidMeridian) // normalize radius from meter to Unity
            {
                radius_ferry_normalized_to_Unity = radius_ferry_in_meter / MidMeridianPosition.NormalizingToUntiyRatio;
            }
            else
            {
                // For other position types the radius is zero, whatever value the file holds.
                radius_ferry_normalized_to_Unity = 0; // no ferry cue for now, in terms of default view type
            }

            Debug.Log ("ConfDisp.loadFromFile(): radius_ferry_in_meter: "+ radius_ferry_in_meter);
        }
    }
}
