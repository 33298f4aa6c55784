/*
 * Episode index set, passing 14 and 1 to its base set.
 */
using CategoryTheoryLib;

namespace DataBaseLib
{
    public class EpisodeSet : SetInfo1<EpisodeSet>
    {
        public EpisodeSet() : base(14, 1)
        {
        }
    }
}
