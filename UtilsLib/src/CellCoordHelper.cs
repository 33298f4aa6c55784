/*
 * Provides neighbour, mirror and distance operations on a two-axis cell grid where each cell has
 * six neighbours, including the diagonal pair (+1,+1) and (-1,-1).
 */
namespace UtilsLib {
	using System;

	public static class CellCoordHelper {
		/// <summary>
		/// Directions 0 to 5 step through the six neighbours in turn, each direction d + 3 being
		/// the reverse of d; any other value throws.
		/// </summary>
		public static T GetDirection<T>(this T cellCoord, int direction) where T : ICellCoord<T> {
			switch (direction) {
				case 0:
					return cellCoord.Create(cellCoord.GetColumn(), cellCoord.GetRow() + 1);
				case 1:
					return cellCoord.Create(cellCoord.GetColumn() + 1, cellCoord.GetRow() + 1);
				case 2:
					return cellCoord.Create(cellCoord.GetColumn() + 1, cellCoord.GetRow());
				case 3:
					return cellCoord.Create(cellCoord.GetColumn(), cellCoord.GetRow() - 1);
				case 4:
					return cellCoord.Create(cellCoord.GetColumn() - 1, cellCoord.GetRow() - 1);
				case 5:
					return cellCoord.Create(cellCoord.GetColumn() - 1, cellCoord.GetRow());
				default:
					throw new InvalidOperationException();
			}
		}

		public static T GetOpposite<T>(this T cellCoord) where T : ICellCoord<T> {
			// Negates both coordinates, mirroring the cell through the origin.
			return cellCoord.Create(-cellCoord.GetColumn(), -cellCoord.GetRow());
		}

		/// <summary>
		/// Counts steps between cells using the six neighbour moves; for a difference of column 2
		/// and row -1, both signs flip to ra=1, rb=-2, giving 1-(-2)=3, while for column 2 and row
		/// 3 the result is the larger value, 3.
		/// </summary>
		public static int GetDistance<T>(this T coord1, T coord2) where T : ICellCoord<T> {
			var row0 = coord1.GetRow();
			var col0 = coord1.GetColumn();
			var row1 = coord2.GetRow();
			var col1 = coord2.GetColumn();

			var ra = row1 - row0;
			var rb = col1 - col0;
			if (ra < 0) {
				ra *= -1;
				rb *= -1;
			}

			if (rb < 0) {
				return ra - rb;
			}

			if (rb < ra) {
				return ra;
			}
			return rb;
		}
	}
}
