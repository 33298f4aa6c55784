/*
 * Sublevel index set, passing 10 and 1 to its base set, or a given count and 1.
 */
using CategoryTheoryLib;

namespace DataBaseLib
{
    public class SublevelSet : SetInfo1<SublevelSet>
    {
        public SublevelSet() : base(10, 1)
        {
        }

        public SublevelSet(int count) : base(count, 1)
        {
        }
    }
}
