/*
 * Carries an auto trackup mode and whether the server provides one.
 */
namespace EvdaVan.MobileSnapSHOT
{
    public class MobileServer_record
    {
        public long auto_trackup_mode;
        public bool does_server_provide_auto_trackup_mode = false;

    }
}
