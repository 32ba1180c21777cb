/*
 * Holds three track-up outline hide flags. A new struct has all of them false, so init is what
 * sets them all to hidden.
 */
using System;

namespace EvdaVan.MobileSnapSHOT
{
    [Serializable()]
    public struct metarec 
    {
        public bool trackup_alt_dev_outline_hide;
        public bool trackup_course_dev_outline_hide;
        public bool trackup_xtrack_dev_outline_hide;       
	
		public void init()
		{

			trackup_alt_dev_outline_hide = true;
			trackup_course_dev_outline_hide = true;
			trackup_xtrack_dev_outline_hide = true;

		}
    }
}
