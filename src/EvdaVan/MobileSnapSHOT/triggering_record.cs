/*
 * Holds a single integer setting, interval, which defaults to 0.
 */
namespace EvdaVan.MobileSnapSHOT
{
	public class triggering_record
	{
		public int interval;
	}
}
