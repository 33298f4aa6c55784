/*
 * Row axis of RightCoord: a typed index set with a count and a start index.
 */
using CategoryTheoryLib;
using UtilsLib;

namespace PuzzleStateLib
{
    internal class RightRow : SetInfo1<RightRow>
    {
        public RightRow(int count, int startIndex = 0)
            : base(count, startIndex)
        { }
    }
}
