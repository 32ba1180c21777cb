/*
 * Maps a layer name to the vertical height it is drawn at. Strip and background layers sit at or
 * below FlyPlanStrip.Height, and deviation, waypoint and VOR layers sit just below the background
 * loader's Height.
 */
using System;

namespace EvdaVan.MobileSnapSHOT
{
	class HeightManager
	{
		public static float  getHeight(string objectName)
		{
			float retHeight = -1;
			// Matching is exact and case-sensitive; a null or unknown name goes to default, logs
			// to the console and returns -1.
			switch (objectName) {
			case "strip":
				retHeight = FlyPlanStrip.Height;
				break;
			case "background vector":
				retHeight = FlyPlanStrip.Height - 0.15f;
				break;
			case "background raster":
				// Example: with a strip height of 20 this gives 20 - 10 + 0.05 = 10.05, just above
				// the white background at 10.
				retHeight = FlyPlanStrip.Height - 10f  + 0.05f;
				break;
			case "background white":
				retHeight = FlyPlanStrip.Height - 10f;
				break;
			case "course deviation":
				retHeight = ConfigurationFilesLoader.BackgroundLoader_Instance.Height - 2f;
				break;
			case "altitude deviation":
				retHeight = ConfigurationFilesLoader.BackgroundLoader_Instance.Height - 1f;
				break;
			case "cross track deviation":
				retHeight = ConfigurationFilesLoader.BackgroundLoader_Instance.Height - 1f;
				break;
			case "altitude deviation - next photo":
				retHeight = ConfigurationFilesLoader.BackgroundLoader_Instance.Height - 1f + 0.1f;
				break;
			case "waypoint text":
				retHeight = ConfigurationFilesLoader.BackgroundLoader_Instance.Height - 1f + 0.2f;
				break;
			case "vors":
				retHeight = ConfigurationFilesLoader.BackgroundLoader_Instance.Height - 1f + 0.1f;
				break;
			default:
				Console.WriteLine ("Other number");
				break;
			}
			return retHeight;
		}

		public HeightManager ()
		{
		}
	}
}
