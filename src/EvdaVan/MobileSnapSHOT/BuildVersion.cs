/*
 * Holds a three-part dotted version, parses it from text and packs it into one comparable integer.
 * Any parse failure returns an instance still at -1, which combined reports as -1.
 */
using UnityEngine;
using System;

namespace EvdaVan.MobileSnapSHOT {
	public class BuildVersion {
		public BuildVersion() {
		}

		/// <summary>
		/// -1 marks a part that is unset, and combined treats it as invalid.
		/// </summary>
		public int major = -1;
		public int minor = -1;
		public int revision = -1;
		
		public string assignedString = string.Empty;

		/// <summary>
		/// Packs as major*100000 + minor*1000 + revision, e.g. 1.4.2 gives 104002; any part outside
		/// major 0-99, minor 0-99 or revision 0-999 gives -1, so packed values sort in the same
		/// order as the versions.
		/// </summary>
		public int combined {
			get {
				if (this.major < 0 || this.major > 99 ||
				    this.minor < 0 || this.minor > 99 ||
				    this.revision < 0 || this.revision > 999) {
					return -1;
				}
				return major * 100000 + minor * 1000 + revision;
			}
		}

		public static  BuildVersion parseVersionString(string versionString) {

			int n1 = -1;
			int n2 = -1;
			int n3 = -1;
			BuildVersion version;
			string[] versionNumbers = new string[0];
			char[] charSeparators = new char[] {'.'};
			
			try {
				version = new BuildVersion();
				// Empty pieces are dropped and missing pieces become 0, so "2" gives 2.0.0 and
				// "1..3" gives 1.3.0; pieces after the third are ignored.
				versionNumbers = versionString.Split(charSeparators, StringSplitOptions.RemoveEmptyEntries);
				int index = 0;
				n1 = index < versionNumbers.Length ? int.Parse(versionNumbers[index]) : 0;
				index++;
				n2 = index < versionNumbers.Length ? int.Parse(versionNumbers[index]) : 0;
				index++;
				n3 = index < versionNumbers.Length ? int.Parse(versionNumbers[index]) : 0;
				index++;
				version.assignedString = versionString;
				version.major = n1;
				version.minor = n2;
				version.revision = n3;
				return version;
			}
			catch (FormatException exception) {
				Debug.LogError(exception);
				Debug.LogError(exception.StackTrace);
				string description = "Format exception in BuildVersion parseVersionString: " + versionString + " n1: " + n1 + " n2: " + n2 + " n3: " + n3;
				description += " versionNumbers: ";
				for (int index = 0; index < versionNumbers.Length; index++) {
					description += versionNumbers[index] + ", ";
				}
				Debug.LogError(description);
				return new BuildVersion();
				
			}
			catch (Exception exception) {
				Debug.LogError(exception);
				Debug.LogError(exception.StackTrace);
				return new BuildVersion();
			}
		}
		
		public string versionString {
			get {
				return string.Empty + this.major + "." + this.minor + "." + this.revision;
			}
		}
	}
}
