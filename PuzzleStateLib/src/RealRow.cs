/*
 * Row axis of RealCoord: a typed index set with a count and a start index.
 */
using CategoryTheoryLib;
using UtilsLib;

namespace PuzzleStateLib
{
    internal class RealRow : SetInfo1<RealRow>
    {
        public RealRow(int count, int startIndex = 0)
            : base(count, startIndex)
        { }
    }
}
