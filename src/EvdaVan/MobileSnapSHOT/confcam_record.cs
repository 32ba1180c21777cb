/*
 * Holds a single integer setting, mininterval, which defaults to 0.
 */
using UnityEngine;



namespace EvdaVan.MobileSnapSHOT
{
	public class confcam_record
	{
		public int mininterval;
	}
}
