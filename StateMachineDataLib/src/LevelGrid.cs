/*
 * Two-dimensional index set over a level's cells, built from a row set and a column set through
 * projectors, so LevelDataBase can enumerate rows and columns separately when it reads and writes
 * grids.
 */
using CategoryTheoryLib;

namespace StateMachineDataLib
{
	public class LevelGrid : SetInfo2<LevelGrid>, IProjectorSetInfo2<LevelGrid, LevelRow, LevelColumn>
	{
		public LevelGrid(int row, int column)
			:base(row, column, 0, 0)
		{
			Projector1 = new Projector1<LevelGrid, LevelRow> (new LevelRow (row));
			Projector2 = new Projector2<LevelGrid, LevelColumn> (new LevelColumn (column));
		}

		public Index2<LevelGrid> GetIndex(Index1<LevelRow> row, Index1<LevelColumn> column)
		{
			// Builds the cell index directly from the row value and the column value, row first.
			return new Index2<LevelGrid>(row.Value, column.Value);
		}

		public Projector1<LevelGrid, LevelRow> Projector1 { get; set; }

		public Projector2<LevelGrid, LevelColumn> Projector2 { get; set; }

		public LevelRow LevelRow {
			get { return Projector1.SetInfo; }
		}

		public LevelColumn LevelColumn {
			get { return Projector2.SetInfo; }
		}
	}
}
