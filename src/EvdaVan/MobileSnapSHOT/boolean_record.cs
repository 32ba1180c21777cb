/*
 * Reads boolean options from an XML document held in a memory stream supplied by the TCP file
 * requester. When the stream is missing or empty the fields keep their current values. Only
 * no_photo and StripSegmentPlan are read here.
 */
using System.Xml.Linq;
using System.IO;
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
	[System.Serializable]
	public struct boolean_record
	{
		public bool no_photo;
		public bool chaining;
		public bool StripSegmentPlan;
		public bool show_flown_PSU;
		public bool established;	

		/// <summary>
		/// This is simply the inverse of no_photo.
		/// </summary>
		public bool photoTicksShow
		{
			get { return !no_photo; }
		}

		/// <summary>
		/// The struct changes itself, so calling this on a copy does not update the stored record.
		/// </summary>
		public void loadFromFile()
		{
			if(ReferenceEquals (ConfigurationFilesLoader.TcpFileRequester_Instance.BoolMemoryStream, null))				
			{
				return;
			}				
									
			// The stream is rewound to the start so it can be read in full even after an earlier
			// read.
			ConfigurationFilesLoader.TcpFileRequester_Instance.BoolMemoryStream.Seek(0, SeekOrigin.Begin);
			StreamReader reader = new System.IO.StreamReader (ConfigurationFilesLoader.TcpFileRequester_Instance.BoolMemoryStream);
			string xmlString = reader.ReadToEnd ();

			if( string.IsNullOrEmpty(xmlString))
			{
				Debug.Log("Bool MemoryStream is Empty!");
				return;
			}
					
			var settings = XElement.Parse(xmlString);			
			// no_photo is required: if the element is missing, Value is read from null and throws.
			// bool.Parse accepts only true or false, in any case.
			no_photo = bool.Parse (settings.Element ("no_photo").Value);		
			// This element is optional and falls back to "false".
			StripSegmentPlan = bool.Parse (xmlHelper.getElementValue(settings, "StripSegmentPlan", "false"));
			Debug.Log("boolean_record.loadFromFile(): no_photo: " + no_photo);

		}
	}
}
