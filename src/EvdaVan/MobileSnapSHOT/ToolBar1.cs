/*
 * Holds toolbar buttons as plain state objects and keeps them in sync with a server. LoadToolBar
 * rebuilds the list from the XML in ToolbarMemoryStream and publishes it to GlobalVariables,
 * processUpdatePacket then updates toggled or enabled flags by position, and WriteButtonsXMLFile
 * saves the current state to disk.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace EvdaVan.MobileSnapSHOT
{
	public class Button
	{
		public int index;
		public string name;
		public string helpText;
		
		public bool enabled;
		public bool toggled;
		
		// Class functions
		
		
		
		public bool shown
		{
			get
			{
				// A button counts as shown when either flag is set; only both false hides it.
				return enabled || toggled;
			}
		}
		
		
		public override string ToString ()
		{
			string output = string.Empty;
			output += "Button #" + this.index + " " + 
				this.name + ": " + 
					"Enabled: " + this.enabled + " " + 
					"Toggled: " + this.toggled + " " + 
					"Show: " + this.shown;
			return output;
		}
		
		public string ToXMLString()
		{
			return "\t<Button" +
				" index=\"" + index + "\"" +
				" name=\"" + name + "\"" +
					" enabled=\"" + enabled + "\"" +
					" toggled=\"" + toggled + "\"" +
					" shown=\"" + shown + "\"" +
					"/>\n";
		}
		
	}
	
	public class ToolBar1 : MonoBehaviour {
		
		// Private variables

		List<Button> buttons = new List<Button>();


		// Class properties

		public List<Button> Buttons
		{
			get { return buttons;  }
			set { buttons = value; }
		}
		
		// Class functions
		public void AddButton(int index, string name, bool enabled, bool toggled)
		{
			Button button = new Button();
			
			button.index = index;
			button.name = name;
			button.enabled = enabled;
			button.toggled = toggled;
			
			buttons.Add(button);
		}
		
		public void LoadToolBar()
		{
			// The list is replaced before any check, so a missing stream or empty text leaves it
			// empty and GlobalVariables.toolBarButtons is not updated.
			buttons = new List<Button>();

			// Check to see if we can load the Toolbar file result.
			if (ConfigurationFilesLoader.TcpFileRequester_Instance.ToolbarMemoryStream == null)
				return;

			// Rewinds so the whole document is read even if the position was left at the end.
			ConfigurationFilesLoader.TcpFileRequester_Instance.ToolbarMemoryStream.Seek(0, SeekOrigin.Begin);
			StreamReader reader = new StreamReader(ConfigurationFilesLoader.TcpFileRequester_Instance.ToolbarMemoryStream);
			string xmlData = reader.ReadToEnd();
			
			if (string.IsNullOrEmpty(xmlData))
			{
				Debug.Log("Toolbar MemoryStream is Empty!");
				return;
			}

			
			XElement root = XElement.Parse(xmlData);
			
			// Matches Button elements at any depth; each needs Index, Name, Help and Enabled
			// children, with Index an int and Enabled true or false. toggled stays false.
			var rows = from XElement b in root.Descendants("Button") select b;
			
			foreach (var b in rows)
			{
				Button btn = new Button();
				XElement elem;
				
				elem = b.Element("Index");
				btn.index = int.Parse(elem.Value);
				
				elem = b.Element("Name");
				btn.name = elem.Value;
				
				elem = b.Element("Help");
				btn.helpText = elem.Value;
				
				elem = b.Element("Enabled");
				btn.enabled = bool.Parse(elem.Value);

				buttons.Add(btn);
				
			}

			// The same list object is shared, so later packet updates show through the global.
			GlobalVariables.toolBarButtons = buttons;
			
			printButtons();
			
		}
		
		
		// walks the list of buttons; console output is disabled
		public void printButtons()
		{
			for (int i = 0; i < buttons.Count; i++)
			{
			}
		}
		
		
		// process input from the server to update our local button values
		public void processUpdatePacket(string header, string data)
		{
			try {
				char[] delim = { ',' };
				string[] vals = data.Split(delim, StringSplitOptions.RemoveEmptyEntries);
				
				bool isValues = false;
				bool isEnabled = false;
				
				// Header matching is exact and case-sensitive; any other header changes nothing.
				if (string.Compare(header, "tb1Values") == 0)
				{
					isValues = true;
				}
				else if (string.Compare(header, "tb1Enables") == 0)
				{
					isEnabled = true;
				}
				else
				{
					return;
				}
				
				// Values map to buttons by list position, not by Button.index, and any non-zero
				// value means true. Example: tb1Values with "0,,3" splits to 0 and 3, so button 0
				// is untoggled and button 1 toggled; anything past the shorter count is left
				// alone.
				for (int i = 0; i < vals.Length && i < buttons.Count; i++)
				{
					int val = int.Parse(vals[i]);
					bool bVal;
					if (val == 0)
						bVal = false;
					else
						bVal = true;
					
					if (isValues)
						buttons[i].toggled = bVal;
					else if (isEnabled)
						buttons[i].enabled = bVal;
					else
					{
					}
					
					
				}
				
				printButtons();
				
			} catch (Exception e) {
				// A parse failure stops the loop, but buttons already changed keep their new
				// values.
				Debug.LogError(e);
				Debug.LogError(e.StackTrace);
			}
			
			
		}
		
		
		public Button GetButtonByName(string name)
		{
			foreach (Button btn in buttons)
			{
				// Case-insensitive; the first match wins and null means no match.
				if (btn.name.ToUpper().Equals(name.ToUpper()))
				{
					return btn;
				}
			}
			
			return null;
			
		}

		
		public void WriteButtonsXMLFile()
		{
			// Relative path, overwritten on each call; every button becomes a self-closing element
			// with its state in attributes, and helpText is not written.
			string filePath = "Assets/Resources/Demo Buttons.xml";
			
			
			string outString = "<Buttons>\n";
			for (int i = 0; i < buttons.Count; i++)
			{
				outString += buttons[i].ToXMLString();
			}
			
			outString += "</Buttons>";
			
			// Write that out to the toolbar file.
			using (StreamWriter writer = new StreamWriter(filePath))
			{
				writer.Write(outString);
			}
			
		}
		
	}
	
	
	
}
