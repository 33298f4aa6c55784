/*
 * An index set sized by a hole count, passing zero as the base's second argument.
 */
#pragma warning disable 108, 114, 628
using CategoryTheoryLib;

namespace PuzzleStateLib
{
    internal class HoleSetInfo : SetInfo1<HoleSetInfo>
    {
        public HoleSetInfo(int holeCount)
            :
                base(holeCount, 0)
        {
        }
    }
}
