using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// The data containers for DisplayPanel data entries
    /// </summary>
    public class DisplayStatusEntry
    {
        public int screenAlignment;
        public Rect onScreenPositionAndSize;

        public string panelName;
        public string entryName;
        public string entryValue;
        public bool isMoveAble;
        public bool isVisible;
        public Color32 color;
        public Color32 backgroundColor;

        public static string[] naviagationPanelAbbreviations;
        public static string[] photoPanelAbbreviations;

        /// <summary>
        /// Sets the on screen position according to the horizontal alignment (centre, right or left)  
        /// </summary>
        /// <param name="entry"></param>
        public static void setPositionAccordingToAlignment(DisplayStatusEntry entry)
        {
        }

        /// <summary>
        /// The default DPI is 96.  This is how display properties are set up by default
        /// on WXGA (1280x800) displays.
        /// </summary>
        public static int getDpi()
        {
            // Unity reports a dpi of 0 when the device does not supply one, so DefaultDpi stands
            // in; any nonzero value is truncated to an int.
            return Screen.dpi == 0 ? DefaultDpi : (int)Screen.dpi;
        }

        /// <summary>
        /// convenience method to ease locating an entry with a
        /// specific entry name and panel name
        /// </summary>
        /// <param name="entries"></param>
        /// <param name="panelName"></param>
        /// <param name="entryName"></param>
        /// <returns></returns>
        private static DisplayStatusEntry findAnEntry(List<DisplayStatusEntry> entries, string panelName, string entryName)
        {
            // Names are compared after trimming and ordinally, so case still matters. Only the
            // first match is returned, so duplicate panel/entry pairs hide the later ones.
            for(int n=0; n<entries.Count; n++)
            {
                // A null panelName or entryName in the list, or a null argument, throws here.
                if(string.Compare(entries[n].panelName.Trim(), panelName.Trim())==0
                   &&string.Compare(entries[n].entryName.Trim(), entryName.Trim())==0)
                {
                    return entries[n];
                }
            }

            return null;
        }

		/// <summary>
		/// May, 2015 - Load from memory instead of a saved file.
		/// This may need to be changed to an array if we implement a BosCOM command to return the entire
		/// SNAPSHOT32.INI file from the iPad to the BOS.
		/// 
		/// </summary>
		/// <returns>A list of entries that were built from the I-Safe app XML file</returns>
        public static List<DisplayStatusEntry> loadDisplayPanelFromFile()
        {
            // Runs before the stream check so the static abbreviation arrays are refreshed even
            // when there is no panel data.
            loadSnapShot32IniFile();
            List<DisplayStatusEntry> entries = new List<DisplayStatusEntry>();
            if (ReferenceEquals(ConfigurationFilesLoader.TcpFileRequester_Instance.DisplayPanelMemoryStream, null))
            {
                // A missing stream returns null, but an empty stream returns an empty list, so
                // callers must handle both.
                return null;
            }
            else
            {
                //Convenient location for some settings.  Because of the distance galaxy tablets are away from
                //the eyes, the overlays freaking give me headaches.  So made them a little bigger with some more
                //spacing between.
                int ULX = 10;
                int ULY = 10;
                int entryWidth = 200;
                int entryHeight = 30;
               
                ConfigurationFilesLoader.TcpFileRequester_Instance.DisplayPanelMemoryStream.Seek(0, SeekOrigin.Begin);
                StreamReader reader = new StreamReader(ConfigurationFilesLoader.TcpFileRequester_Instance.DisplayPanelMemoryStream);
                string allTheText = reader.ReadToEnd();
                Debug.Log("loadDisplayPanelFromFile: " + allTheText);
                if (string.IsNullOrEmpty(allTheText))
                {
                    Debug.Log("Display Panels MemoryStream is Empty!");
                    return entries;
                }

                // Malformed XML throws here. No exception is caught in this method.
                XElement root = XElement.Parse(allTheText);

                IEnumerable<XElement> xEntries = root.Descendants("entry");
                foreach (XElement allEntries in xEntries)
                {
                    XElement inXMLpanelName = allEntries.Element("name");
                    // Only these two panel names are handled. The match is exact and case
                    // sensitive, and every other entry is skipped.
                    if (string.Compare(inXMLpanelName.Value, "Navigation panel") == 0
                        || string.Compare(inXMLpanelName.Value, "Photo panel") == 0)
                    {
                        //Get the color data.
                        //For each name/value overlay, we just alternate between red and white
                        //The background color is black, always unless we find a way
                        //to deal with it being changeable.
                        XElement inXMLname = allEntries.Element("text_1");
                        XElement inXMLvalue = allEntries.Element("text_2");
                        XElement name_r = allEntries.Element("color_1_R");
                        XElement name_g = allEntries.Element("color_1_G");
                        XElement name_b = allEntries.Element("color_1_B");
                        XElement value_r = allEntries.Element("color_2_R");
                        XElement value_g = allEntries.Element("color_2_G");
                        XElement value_b = allEntries.Element("color_2_B");
                        XElement background_r = allEntries.Element("BackColorR");
                        XElement background_g = allEntries.Element("BackColorG");
                        XElement background_b = allEntries.Element("BackColorB");
                        XElement topOfBox = allEntries.Element("box.top");
                        XElement rightOfBox = allEntries.Element("box.Right");
                        XElement leftOfBox = allEntries.Element("box.left");//photo panel position x 


                        // byte.Parse throws if a colour element is missing (null Value access) or
                        // outside 0 to 255. The alpha passed here is overwritten just below.
                        Color32 entryColor = new Color32(byte.Parse(name_r.Value), byte.Parse(name_g.Value), byte.Parse(name_b.Value), 1);
                        entryColor.a = 255;

                        Color32 valueColor = new Color32(byte.Parse(value_r.Value), byte.Parse(value_g.Value), byte.Parse(value_b.Value), 1);
                        valueColor.a = 255;

                        Color32 backGroundC = new Color32(byte.Parse(background_r.Value), byte.Parse(background_g.Value), byte.Parse(background_b.Value), 1);
                        backGroundC.a = 255;

                        // The name and value lists are tab or newline separated and read as
                        // alternating name,value pairs. Empty pieces are dropped, so blank fields
                        // shift the pairing.
                        char[] delimiterChars = { '\t', '\n', '\r' };
                        string[] words = inXMLname.Value.Split(delimiterChars, System.StringSplitOptions.RemoveEmptyEntries);
                        string[] values = inXMLvalue.Value.Split(delimiterChars, System.StringSplitOptions.RemoveEmptyEntries);

                        int colorIndex = 0;

                        //Calculate the position
                        if (string.Compare(inXMLpanelName.Value, "Navigation panel") == 0)
                        {
                            //I want the left border of the overlay box to be close to and to the left of the value text.
                            //
                            ULX = (int)(double.Parse(rightOfBox.Value, CultureInfo.InvariantCulture) * Screen.width) - entryWidth - 10;
                            // ULY is the top of the box. Each Rect below pre-increments it, so the
                            // first label sits one entryHeight (30) lower.
                            ULY = (int)(double.Parse(topOfBox.Value, CultureInfo.InvariantCulture) * Screen.height);

                        }                        
                        //for photo panel i will put entries on top of each other so position x = the  x position i found in the file , y position fixed as top of box
                        //we start writing at the top box
                        else if (string.Compare(inXMLpanelName.Value, "Photo panel") == 0)
                        {
                            ULX = (int)(double.Parse(leftOfBox.Value, CultureInfo.InvariantCulture) * Screen.width);
                            ULY = (int)(double.Parse(topOfBox.Value, CultureInfo.InvariantCulture) * Screen.height);
                        
                        }
                   


                        //create the entries
                        for (int nameInx = 0; nameInx < words.GetUpperBound(0); nameInx += 2)
                        {
                            //Put the name / value entry into the list.
                            DisplayStatusEntry newEntry = new DisplayStatusEntry();
                            DisplayStatusEntry newValue = new DisplayStatusEntry();

                            newEntry.panelName = inXMLpanelName.Value.ToString();
                            newEntry.entryName = words[nameInx].ToString();
                            // Each label holds a name and its value together. Words at even
                            // indices are names and the following odd ones are values.
                            newEntry.entryValue = words[nameInx + 1].ToString();
                            newEntry.color = entryColor;
                            newEntry.backgroundColor = backGroundC;
                            // ULY += entryHeight stacks each label 30 pixels under the previous
                            // one within this panel. Its position is reset for each panel entry
                            // above.
                            newEntry.onScreenPositionAndSize = new Rect(ULX, ULY += entryHeight, entryWidth, entryHeight);
                            newEntry.isVisible = true;
                            newEntry.isMoveAble = true;
                            // colorIndex counts labels already placed. Its parity picks the colour
                            // of the hidden abbreviation labels below, keeping the red/white
                            // alternation going.
                            colorIndex += 1;

                            entries.Add(newEntry);

                            //Put the wayptname / value entry into the list.
                            //We need to do this check on array upper bounds because I didn't catch
                            //the original implementation of this feature, and did not ensure that
                            //there are always enough text_n entries to exactly fit the color_n entries
                            if (nameInx < values.GetUpperBound(0))
                            {
                                newValue.panelName = inXMLpanelName.Value.ToString();
                                newValue.entryName = values[nameInx].ToString();
                                newValue.entryValue = values[nameInx + 1].ToString();
                                newValue.color = valueColor;
                                newValue.backgroundColor = backGroundC;
                                newValue.onScreenPositionAndSize = new Rect(ULX, ULY += entryHeight, entryWidth, entryHeight);
                                newValue.isVisible = true;
                                newValue.isMoveAble = true;
                                colorIndex += 1;

                                entries.Add(newValue);
                            }
                        }

                        //This part of the plugin was partially ported from the Crodex system
                        //because we merely ported the CRODEX graphics, not another programmer's
                        //understanding of it.  The intent of this block is to take the
                        //abbreviations out of the SNAPSHOT32.ini file in resources, and add them
                        //to the entry list that eventually gets persisted.
                        string[] usedPanelAbbreviations = new string[]{string.Empty};

                        // If the ini file lacked the matching key, the static array stays null (or
                        // keeps an earlier panel's value), and .Length below throws on null.
                        if (string.Compare(inXMLpanelName.Value, "Navigation panel") == 0)
                        {
                            usedPanelAbbreviations = naviagationPanelAbbreviations;
                        }
                        else if (string.Compare(inXMLpanelName.Value, "Photo panel") == 0)
                        {
                            usedPanelAbbreviations = photoPanelAbbreviations;
                        }

                        for (int word = 0; word < usedPanelAbbreviations.Length; word++)
                        {
                            // An abbreviation already shown from the XML is not added again. Only
                            // missing ones are appended, hidden, so they can be shown later by
                            // name.
                            if (ReferenceEquals(findAnEntry(entries, inXMLpanelName.Value, usedPanelAbbreviations[word]), null))
                            {
                                DisplayStatusEntry newEntry = new DisplayStatusEntry();
                                newEntry.panelName = inXMLpanelName.Value.ToString();
                                newEntry.entryName = usedPanelAbbreviations[word].ToString();
                                newEntry.entryValue = string.Empty;

                                // Odd counts take the name colour and even counts take the value
                                // colour, continuing after the last XML label.
                                if (colorIndex % 2 != 0)
                                {
                                    newEntry.color = entryColor;
                                }
                                else
                                {
                                    newEntry.color = valueColor;
                                }

                                newEntry.backgroundColor = backGroundC;
                                newEntry.onScreenPositionAndSize = new Rect(ULX, ULY += entryHeight, entryWidth, entryHeight);
                                // Abbreviation labels start hidden with an empty value.
                                // SetDisplayStatusEntryVisible turns them on.
                                newEntry.isVisible = false;
                                newEntry.isMoveAble = true;
                                colorIndex += 1;

                                entries.Add(newEntry);
                            }
                        }

                    }
                }
            }

            return entries;
        }

        /// <summary>
        /// Writes each string of the array to the log
        /// </summary>
        private static void printStringArray(string[] stringArray)
        {
            for (int i = 0; i < stringArray.Length; i++)
                Debug.Log(stringArray[i]);
        }

        /// <summary>
        /// May 2016 - Read SNAPSHOT32.ini file instead of std_v32.ini file for display panels and display-entries
        /// </summary>
        private static void loadSnapShot32IniFile()
        {
            TextAsset fileAsset = (TextAsset)Resources.Load("SNAPSHOT32");
            // Lines are split on "\r\n", "\n" and "\r", so data with any of these line endings is
            // read line by line.
            string[] lines = fileAsset.text.Split(new string[] { "\r\n", "\n", "\r" }, System.StringSplitOptions.None);

            string[] keyVal = null;

            char[] key_ValDelim = new char[]{'='};
            char[] csvDelim = new char[]{','};
            for (int i = 0; i < lines.Length; ++i)
            {
                // Empty pieces are removed, so "key=" yields a single element and keyVal[1] below
                // throws.
                keyVal = lines[i].Split(key_ValDelim, System.StringSplitOptions.RemoveEmptyEntries);
                if (keyVal.Length > 0)
                {
                    string currKey = keyVal[0];

                    // Keys match exactly, with no trimming, so a space before '=' makes a key fail
                    // to match. A repeated key overwrites the earlier list.
                    if (string.Compare(currKey, "nav_brev3") == 0)
                    {
                        string value = keyVal[1];
                        // The comma separated abbreviations are used unchanged. Surrounding spaces
                        // stay, though findAnEntry later compares trimmed names.
                        naviagationPanelAbbreviations = value.Split(csvDelim, System.StringSplitOptions.RemoveEmptyEntries);
                    }
                    else if (string.Compare(currKey, "foto_brev") == 0)
                    {
                        string value = keyVal[1];
                        photoPanelAbbreviations = value.Split(csvDelim, System.StringSplitOptions.RemoveEmptyEntries);
                    }
                }
            }
        }

    public static DisplayStatusEntry FindDisplayStatusEntry(string name)
    {
        // The search covers all panels and matches entryName only, exactly and without trimming.
        // The first hit wins, even if another panel has the same name.
        foreach (DisplayStatusEntry entry in GlobalVariables.displayStatusEntries)
        {
            if (entry.entryName.Equals(name))
            {
                return entry;
            }
        }

        return null;
    }

    /// <summary>
    /// Only the first entry with this name changes, and an unknown name is silently ignored.
    /// </summary>
    public static void SetDisplayStatusEntryVisible(string name, bool visible)
    {
        foreach (DisplayStatusEntry entry in GlobalVariables.displayStatusEntries)
        {
            if (entry.entryName.Equals(name))
            {
                entry.isVisible = visible;
                return;
            }
        }
    }

    public const int DefaultDpi = 96; //devices that don't oifer DPI are preset to 96.
}
}
