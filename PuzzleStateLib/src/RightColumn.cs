/*
 * Column axis of RightCoord: a typed index set with a count and a start index.
 */
using CategoryTheoryLib;
using UtilsLib;

namespace PuzzleStateLib
{
    internal class RightColumn : SetInfo1<RightColumn>
    {
        public RightColumn(int count, int startIndex = 0)
            : base(count, startIndex)
        { }
    }
}
