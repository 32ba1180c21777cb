/*
 * Reads the text of a named child element, or returns a default when there is no such child.
 */
using System.Xml.Linq;
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
	public class xmlHelper
	{
		public xmlHelper ()
		{

		}

		/// <summary>
		/// Only direct children are searched, and if there are several the first match wins. Value
		/// joins the text of all the element's descendants.
		/// </summary>
		public static string getElementValue (XElement xmlTree, string elementName, string defaultValue)
		{

			XElement element = xmlTree.Element (elementName);	

			if (element != null) {			
				return element.Value;
			}

			return defaultValue ;
		}
	}
}
