/*
 * Holds navigation settings, with the integer defaults 3, 2, 100 and 5 assigned here.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
	public class confnav_record
	{
		public bool use_photo_msl;
		public int exaggeration_factor = 3;
		public int power_factor = 2;
		public int ils_dots = 100;
		public int ils_percent = 5;
		public bool ils_use_distance;
	}
}
