/*
 * Two-dimensional index set whose first axis is RealRow and second is RealColumn, each given the
 * same count and start index as the base. The projectors split an Index2 into its row and column
 * parts, and GetIndex joins them back. Mod uses both to reduce a coordinate axis by axis.
 */
using CategoryTheoryLib;

namespace PuzzleStateLib
{
    internal class RealCoord : SetInfo2<RealCoord>, IProjectorSetInfo2<RealCoord, RealRow, RealColumn>
    {
        public RealCoord(int count1, int count2, int startIndex1 = 0, int startIndex2 = 0)
            : base(count1, count2, startIndex1, startIndex2)
        {
            Projector1 = new Projector1<RealCoord, RealRow>(new RealRow(count1, startIndex1));
            Projector2 = new Projector2<RealCoord, RealColumn>(new RealColumn(count2, startIndex2));
        }

        public Projector1<RealCoord, RealRow> Projector1 { get; set; }

        public Projector2<RealCoord, RealColumn> Projector2 { get; set; }

        public Index2<RealCoord> GetIndex(Index1<RealRow> row, Index1<RealColumn> column)
        {
            return new Index2<RealCoord>(row.Value, column.Value);
        }

        public Index2<RealCoord> Mod(Index2<RealCoord> index)
        {
            var row1 = this.Projector1.SetInfo.Mod(this.Projector1.GetProj(index));
            var column1 = this.Projector2.SetInfo.Mod(this.Projector2.GetProj(index));
            return this.GetIndex(row1, column1);
        }
    }
}
