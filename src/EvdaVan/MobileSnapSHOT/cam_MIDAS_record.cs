/*
 * Reads the camera option from an XML memory stream supplied by the TCP file requester. option_on
 * is false when the stream is missing or empty, and true once content has been read.
 * MixSLRscannerMode is taken from a required element.
 */
using System.Xml.Linq;
using System.IO;
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public struct cam_MIDAS_record
    {
        public bool option_on;
        public int MixSLRscannerMode;       

        public void loadFromFile()
		{
			// In the off cases MixSLRscannerMode keeps whatever value it had before.
			if(ReferenceEquals(ConfigurationFilesLoader.TcpFileRequester_Instance.CamMidasMemoryStream, null))
			{
				option_on = false;
				return;
			}	
			

			ConfigurationFilesLoader.TcpFileRequester_Instance.CamMidasMemoryStream.Seek(0, SeekOrigin.Begin);
			StreamReader reader = new System.IO.StreamReader(ConfigurationFilesLoader.TcpFileRequester_Instance.CamMidasMemoryStream);
			string xmlString = reader.ReadToEnd();

			if(string.IsNullOrEmpty(xmlString))
			{
				option_on = false;
				return;
			}					

			option_on = true;	
			var settings = XElement.Parse(xmlString);	
			MixSLRscannerMode = int.Parse(settings.Element("MixSLRscannerMode").Value);
			Debug.Log("cam_MIDAS_record.loadFromFile (): MixSLRscannerMode: " + MixSLRscannerMode);
		}
    }
}
