/*
 * Holds a start and an end MidMeridianPosition, both fixed by the constructor and exposed through
 * read-only properties.
 */
namespace EvdaVan.MobileSnapSHOT
{
    public class MMStrip
    {
        private MidMeridianPosition start = new MidMeridianPosition();
        private MidMeridianPosition end = new MidMeridianPosition();


        public MMStrip(MidMeridianPosition mmstart, MidMeridianPosition mmend)
        {
            start = mmstart;
            end = mmend;
        }

        public MidMeridianPosition Start
        {
            get { return start; }
        }

        public MidMeridianPosition End
        {
            get { return end; }
        }
    }
}
