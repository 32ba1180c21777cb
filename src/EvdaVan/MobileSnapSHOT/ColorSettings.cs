/*
 * Reads an XML colour-settings document from a memory stream held by the shared file requester and
 * copies each recognised colour into the matching altitude, course or cross-track deviation
 * displayer. The stream must already be filled before this is called. It is rewound, read as text
 * and parsed, and then every ColorSetting element is visited in document order. A colour is
 * written only when its displayer's colorsSetByServer flag is true. Any exception ends the loop,
 * but colours assigned before the failure stay in place.
 */
using System.IO;
using System.Xml;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

namespace EvdaVan.MobileSnapSHOT
{
    public class ColorSettings
    {
        public void LoadColorSettingsFromServer()
        {
            // These are declared outside the try block so the catch can report which ColorSetting
            // element was being read when the failure happened.
            string state = string.Empty;
            string entry = string.Empty;
            try 
            {
                // A null stream means nothing has been received, so no displayer changes.
                if( object.ReferenceEquals( ConfigurationFilesLoader.TcpFileRequester_Instance.ColorSettingsMemoryStream,  null))
                {
                    return;
                }
                XmlDocument xmlFile = new XmlDocument();
                // The stream is rewound because its position may be at the end after being
                // written, and ReadToEnd would then return an empty or partial text.
                ConfigurationFilesLoader.TcpFileRequester_Instance.ColorSettingsMemoryStream.Seek(0, SeekOrigin.Begin);
                var reader = new System.IO.StreamReader (ConfigurationFilesLoader.TcpFileRequester_Instance.ColorSettingsMemoryStream);
                var s = reader.ReadToEnd();
                // Empty text is logged and skipped because XElement.Parse would throw on it.
                if( string.IsNullOrEmpty( s))
                {
                    Debug.Log ("Color Setting MemoryStream is Empty!");
                    return;
                }
                var colorName = string.Empty;
                var color32 = new Color32();
                XElement clrSettings = XElement.Parse(s);

                // Descendants matches ColorSetting elements at any depth, not only the direct
                // children of the root.
                IEnumerable<XElement> clrSettingCollection = clrSettings.Descendants("ColorSetting");

                // This is set only after the root has parsed, so a malformed document is logged
                // without the per-entry message.
                state = "parsing";
                foreach(XElement settingElement in clrSettingCollection)
                {
                    // Value joins the text of all child elements, so the Name and Color text
                    // appear run together in the log.
                    entry = settingElement.Value;
                    Debug.Log("ColorSettings.LoadColorSettingsFromServer(): entry: "+entry);

                    // If the Name or Color child is missing, Element returns null and reading
                    // Value throws, which ends the whole loop.
                    colorName = settingElement.Element("Name").Value;
                    color32 = ColorParser.ParseColor32FromVb6HexString(settingElement.Element("Color").Value);

                    // Names that are not listed fall to the default case and are ignored. If a
                    // name appears twice, the later element's colour replaces the earlier one.
                    switch(colorName)
                    {
                        case "trackup_alt_dev_outline_outside":
                        // When colorsSetByServer is false, the displayer keeps whatever colour it
                        // already had.
                        if( ConfigurationFilesLoader.AltitudeDeviationDisplayer_Instance.colorsSetByServer)
                        {
                            ConfigurationFilesLoader.AltitudeDeviationDisplayer_Instance.outsideColor = color32;
                        }
                        break;

                        case "trackup_alt_dev_outline_inside":
                        if( ConfigurationFilesLoader.AltitudeDeviationDisplayer_Instance.colorsSetByServer)
                        {
                            ConfigurationFilesLoader.AltitudeDeviationDisplayer_Instance.insideColor = color32;
                        }
                        break;

                         case "trackup_course_dev_outline":
                        if( ConfigurationFilesLoader.CourseDeviationDisplayer_Instance.colorsSetByServer)
                        {
                            ConfigurationFilesLoader.CourseDeviationDisplayer_Instance.displayColor = color32;
                        }                   
                        break;

                        case "trackup_xtrack_dev_outline_left":
                        if( ConfigurationFilesLoader.CrossTrackDeviationDisplayer_Instance.colorsSetByServer)
                        {
                            ConfigurationFilesLoader.CrossTrackDeviationDisplayer_Instance.leftColor = color32;
                        }
                        break;

                        case "trackup_xtrack_dev_outline_right":
                        if( ConfigurationFilesLoader.CrossTrackDeviationDisplayer_Instance.colorsSetByServer)
                        {
                            ConfigurationFilesLoader.CrossTrackDeviationDisplayer_Instance.rightColor = color32;
                        }
                        break;

                        default:

                        break;
                    }
                }
            }
            catch (Exception e)
            {
                // The entry text is reported only for failures inside the loop.
                if (state == "parsing")
                {
                    Debug.LogError("ColorSettings.LoadColorSettingsFromServer(): exception occurs when parse color setting from " + entry);
                }

                Debug.LogError (e.Message);
                Debug.LogError (e.StackTrace);
            }

        }



    }
}
