/*
 * Holds one feature record, made of the builds it has existed since on the server and on the
 * client, whether each side supports it, a tag and a note, and renders it as text for logs. Both
 * text forms print a null build as "Unknown" through getBuildVersionString, so a record can be
 * printed before either build is set.
 */
using System;

namespace EvdaVan.MobileSnapSHOT
{
	public class Feature
	{	
		public BuildVersion sinceServerBuild;
		public BuildVersion sinceClientBuild;
		public Boolean serverSupported;
		public Boolean clientSupported;
		public string tag = string.Empty;
		public string note = string.Empty;


		public Feature ()
		{	
		}

		/// <summary>
		/// Takes the build's versionString, or "Unknown" when the build is null; a null build is
		/// the normal case for records whose versions were never filled in.
		/// </summary>
		public string getBuildVersionString(BuildVersion buildversion){
		
			return buildversion != null ? buildversion.versionString : "Unknown";

		}

		public override string ToString()
		{
			string retString = "Feature " + this.tag + 
				": sinceServerBuild: " + this.getBuildVersionString(this.sinceServerBuild) +
					" sinceClientBuild: " + this.getBuildVersionString(this.sinceClientBuild) +
				" serverSupported: " + this.serverSupported +
				" clientSupported: " + this.clientSupported +
				" note: " + this.note;

			return retString;
		}

		public string ToStringFormatted()
		{
			
			// Same fields as ToString in a wording meant for the feature list that
			// FeatureLoader.printFeatures logs, one record per line.
			string retString = "Feature " + this.tag + ": since server build " + this.getBuildVersionString(this.sinceServerBuild) +
				" and since client build " + this.getBuildVersionString(this.sinceClientBuild) + ": ";

			if (this.serverSupported == false){

				retString += "serverSupported: " + this.serverSupported + " ";
				
			} else {

				retString += "serverSupported: " + this.serverSupported + " ";

			}//endif


			if (this.clientSupported == false){
				
				retString += "clientSupported: " + this.clientSupported + " ";
				
			} else {
				
				retString += "clientSupported: " + this.clientSupported + " ";
				
			}//endif

			retString += "note: " + this.note;

			return retString;
		}
		
	}
}
