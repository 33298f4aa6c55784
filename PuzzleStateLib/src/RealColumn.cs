/*
 * Column axis of RealCoord: a typed index set with a count and a start index.
 */
using CategoryTheoryLib;
using UtilsLib;

namespace PuzzleStateLib
{
    internal class RealColumn : SetInfo1<RealColumn>
    {
        public RealColumn(int count, int startIndex = 0)
            : base(count, startIndex)
        { }
    }
}
