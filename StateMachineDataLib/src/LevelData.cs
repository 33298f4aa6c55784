/*
 * An editable level: a grid of colour slots per cell, plus a map from each colour slot to a
 * palette slot. Resize, Set, SwapColor and SortColor each set ExistChanges and then call
 * RecalculateColorUsage, which rebuilds the per-slot counts and ColorUsedCount. MonochromeColor
 * and direct writes to CellColor update neither. Copy copies the grid, slot map and counts into a
 * new instance.
 */
using CategoryTheoryLib;
using DataBaseLib;
using UtilsLib;
using System.Collections.Generic;
using System.Linq;
using System;

namespace StateMachineDataLib {
	public class LevelData {
		public string Caption;
		public LevelGrid LevelGrid;

		public Array2<LevelGrid, Index1<LevelColorSlot>> CellColor;
		public Array1<LevelColorSlot, Index1<PaletteSlot>> ColorCrystalArray;

		public int ColorUsedCount;
		/// <summary>
		/// Number of non-empty cells per colour slot; a slot with no cells has no entry.
		/// </summary>
		readonly Dictionary<Index1<LevelColorSlot>, int> ColorIndexUsed = new Dictionary<Index1<LevelColorSlot>, int>();
	
		public bool ExistChanges;

		/// <summary>
		/// All cells start empty, and colour slots 0 to 5 are mapped to palette slots 1, 3, 6, 9,
		/// 12 and 15.
		/// </summary>
		public LevelData(int rowCount, int columnCount) {
			Caption = ".";
			LevelGrid = new LevelGrid(rowCount, columnCount);
			CellColor = new Array2<LevelGrid, Index1<LevelColorSlot>>(LevelGrid);
			ColorCrystalArray = new Array1<LevelColorSlot, Index1<PaletteSlot>>(SetInfoHelper.LevelColorSlot);
			ColorCrystalArray.Set(new Index1<LevelColorSlot>(0), new Index1<PaletteSlot>(1));
			ColorCrystalArray.Set(new Index1<LevelColorSlot>(1), new Index1<PaletteSlot>(3));
			ColorCrystalArray.Set(new Index1<LevelColorSlot>(2), new Index1<PaletteSlot>(6));
			ColorCrystalArray.Set(new Index1<LevelColorSlot>(3), new Index1<PaletteSlot>(9));
			ColorCrystalArray.Set(new Index1<LevelColorSlot>(4), new Index1<PaletteSlot>(12));
			ColorCrystalArray.Set(new Index1<LevelColorSlot>(5), new Index1<PaletteSlot>(15));

			foreach (var position in CellColor.TraverseIndex()) {
				CellColor.Set(position, LevelColorSlot.EmptyColor());
			}
		}

		/// <summary>
		/// Keeps a cell's colour only where both its row and column lie inside the old size; all
		/// other cells become empty. Growing 10x10 to 12x8 keeps rows 0-9 in columns 0-7 and leaves
		/// rows 10-11 empty.
		/// </summary>
		public void Resize(int rowCount, int columnCount) {
			var oldRowCount = LevelGrid.RowCount;
			var oldColumnCount = LevelGrid.ColumnCount;

			LevelGrid = new LevelGrid(rowCount, columnCount);
			var oldCellColor = CellColor;
			CellColor = new Array2<LevelGrid, Index1<LevelColorSlot>>(LevelGrid);
			foreach (var cellCoordinateCell in LevelGrid) {
				if (cellCoordinateCell.Row < oldRowCount && cellCoordinateCell.Column < oldColumnCount) {
					CellColor.Set(cellCoordinateCell, oldCellColor.Get(cellCoordinateCell));
				}
				else {
					CellColor.Set(cellCoordinateCell, LevelColorSlot.EmptyColor());
				}
			}
			ExistChanges = true;
			RecalculateColorUsage();
		}

		public bool InRange(Index2<LevelGrid> cellCoord) {
			return LevelGrid.InRange(cellCoord);
		}

		public void Set(Index2<LevelGrid> cellCoord, Index1<LevelColorSlot> colorIndex) {
			CellColor.Set(cellCoord, colorIndex);
			ExistChanges = true;
			RecalculateColorUsage();
		}

		/// <summary>
		/// Swaps both the palette mapping and every cell's slot, so each cell keeps its palette
		/// slot while the slot numbers trade places. Empty cells stay empty.
		/// </summary>
		public void SwapColor(Index1<LevelColorSlot> color1, Index1<LevelColorSlot> color2) {
			var crystalIndex1 = ColorCrystalArray[color1];
			var crystalIndex2 = ColorCrystalArray[color2];
			ColorCrystalArray[color1] = crystalIndex2;
			ColorCrystalArray[color2] = crystalIndex1;

			foreach (var cellCoord in LevelGrid) {
				if (CellColor[cellCoord] == color1) {
					CellColor[cellCoord] = color2;
				}
				else if (CellColor[cellCoord] == color2) {
					CellColor[cellCoord] = color1;
				}
			}
			ExistChanges = true;
			RecalculateColorUsage();
		}

		/// <summary>
		/// Counts the cells per slot, with missing slots counted as 0, and sorts a slot-to-slot
		/// bijection by falling count. It then applies that bijection to both the palette map and
		/// the cells, so the two stay matched.
		/// </summary>
		public void SortColor() {
			var dict = new Dictionary<Index1<LevelColorSlot>, int>();
			foreach (var cell in CellColor) {
				dict.IncrementValue(cell, 1);
			}
			var bij = new Bijection1<LevelColorSlot, LevelColorSlot>(SetInfoHelper.LevelColorSlot, SetInfoHelper.LevelColorSlot);
			ArrayHelper.Sort(bij, index => -dict.GetValue(index, 0));

			ArrayHelper.Apply1<LevelColorSlot, Index1<PaletteSlot>>(bij, ColorCrystalArray);
			ArrayHelper.Apply1<Index2<LevelGrid>, LevelColorSlot>(bij, CellColor);
			ExistChanges = true;
			RecalculateColorUsage();
		}

		public int GetColorCount(Index1<LevelColorSlot> colorIndex) {
			return ColorIndexUsed.GetValue(colorIndex, 0);
		}

		/// <summary>
		/// For example, cells holding slots 0, 0 and 2 with the rest empty give {0:2, 2:1} and a
		/// ColorUsedCount of 2.
		/// </summary>
		public void RecalculateColorUsage() {
			ColorIndexUsed.Clear();
			foreach (var cell in CellColor) {
				if (cell.NotEmptyColor()) {
					ColorIndexUsed.IncrementValue(cell, 1);
				}
			}
			ColorUsedCount = ColorIndexUsed.Values.Count(v => v > 0);
		}

		/// <summary>
		/// The new instance's constructor first fills in empty cells and the default palette map,
		/// and the loops below then overwrite both.
		/// </summary>
		public LevelData Copy() {
			var createdLevelData = new LevelData(LevelGrid.RowCount, LevelGrid.ColumnCount);
			createdLevelData.Caption = Caption;
			foreach (var cell in CellColor.TraverseIndex()) {
				createdLevelData.CellColor[cell] = CellColor[cell];
			}
			foreach (var cell in ColorCrystalArray.TraverseIndex()) {
				createdLevelData.ColorCrystalArray[cell] = ColorCrystalArray[cell];
			}

			createdLevelData.ColorUsedCount = ColorUsedCount;
			createdLevelData.ExistChanges = ExistChanges;

			createdLevelData.ColorIndexUsed.Clear();
			foreach (var i in ColorIndexUsed) {
				createdLevelData.ColorIndexUsed.Add(i.Key, i.Value);
			}
			return createdLevelData;
		}

		/// <summary>
		/// Sets every non-empty cell to the lowest slot, but leaves ExistChanges and the usage
		/// counts as they were.
		/// </summary>
		public void MonochromeColor() {
			foreach (var cellCoordinateCell in CellColor.TraverseIndex()) {
				if (!(CellColor[cellCoordinateCell].IsEmptyColor())) {
					CellColor[cellCoordinateCell] = SetInfoHelper.LevelColorSlot.MinIndex;
				}
			}
		}
	}
}
