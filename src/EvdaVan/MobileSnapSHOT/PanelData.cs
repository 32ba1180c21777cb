using System;
using System.IO;

namespace EvdaVan.MobileSnapSHOT
{
	/// <summary>
	/// The saved layout of one movable panel: local position, uniform scale and active flag.
	/// Public fields and the implicit parameterless constructor let XmlSerializer write and read it.
	/// </summary>
	[Serializable]
	public class PanelData
	{
		public float X;
		public float Y;
		public float Z;
		public float Scale;
		public bool IsEnabled;

		/// <summary>
		/// Writes one line: X Y Z Scale IsEnabled, separated by spaces.
		/// </summary>
		public void WriteToFile(StreamWriter writer)
		{
			writer.WriteLine(X + " " + Y + " " + Z + " " + Scale + " " + IsEnabled);
		}
	}
}
