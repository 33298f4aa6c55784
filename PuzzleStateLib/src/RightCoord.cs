/*
 * Same row-and-column index set as RealCoord, but typed with RightRow and RightColumn, so the two
 * coordinate kinds cannot be mixed. The projectors split an Index2 into row and column, and
 * GetIndex rebuilds it; this type has no Mod.
 */
using CategoryTheoryLib;

namespace PuzzleStateLib
{
    internal class RightCoord : SetInfo2<RightCoord>, IProjectorSetInfo2<RightCoord, RightRow, RightColumn>
    {
        public RightCoord(int count1, int count2, int startIndex1 = 0, int startIndex2 = 0)
            : base(count1, count2, startIndex1, startIndex2)
        {
            Projector1 = new Projector1<RightCoord, RightRow>(new RightRow(count1, startIndex1));
            Projector2 = new Projector2<RightCoord, RightColumn>(new RightColumn(count2, startIndex2));
        }

        public Projector1<RightCoord, RightRow> Projector1 { get; set; }

        public Projector2<RightCoord, RightColumn> Projector2 { get; set; }

        public Index2<RightCoord> GetIndex(Index1<RightRow> row, Index1<RightColumn> column)
        {
            return new Index2<RightCoord>(row.Value, column.Value);
        }
    }
}
