/*
 * Gives a one-dimensional view of one row or column of the level grid for a single colour slot. It
 * answers per-position questions about opened cells, this colour's dots and zen state by reading a
 * shared LevelProgress. Subclasses supply only the mapping from a position to a grid coordinate
 * and the line length. Every query in the base class goes through GetCellCoord.
 */
using System;
using CategoryTheoryLib;
using StateMachineDataLib;

namespace MosaicStateLib {
    public abstract class LineCellInfo {
        protected readonly LevelProgress LevelProgress;
        public readonly Index1<LevelColorSlot> ColorIndex;
        public abstract Index2<LevelGrid> GetCellCoord(int position);
        public abstract int GetLength();

        protected LineCellInfo(Index1<LevelColorSlot> colorIndex, LevelProgress levelProgress) {
            ColorIndex = colorIndex;
            LevelProgress = levelProgress;
        }

        /// <summary>
        /// A cell is unknown only when it is neither opened nor dotted for this line's colour.
        /// </summary>
        public bool CellUnknown(int position) {
            var cellCoord = GetCellCoord(position);
            return !LevelProgress.CellOpened[cellCoord] && !LevelProgress.ColorProgressList[ColorIndex].CellDot[cellCoord];
        }
        public Index1<LevelColorSlot> CellColor(int position) {
            var cellCoord = GetCellCoord(position);
            // Opened is checked first, so an opened cell reports its logic colour even if it is
            // also dotted.
            if (LevelProgress.CellOpened[cellCoord])
                return LevelProgress.LevelDataFilter.GetColorLogic(cellCoord);
            if (LevelProgress.ColorProgressList[ColorIndex].CellDot[cellCoord]) 
                return LevelColorSlot.EmptyColor();
            // A cell that is neither opened nor dotted throws, so this is only meaningful where
            // CellUnknown is false.
            throw new Exception();
        }
        public bool CellDotOrOpened(int position) {
            return CellDot(position) || CellOpened(position);
        }
        public bool CellDot(int position) {
            var cellCoord = GetCellCoord(position);
            return LevelProgress.ColorProgressList[ColorIndex].CellDot[cellCoord];
        }
        public bool CellOpened(int position) {
            var cellCoord = GetCellCoord(position);
            return LevelProgress.CellOpened[cellCoord];
        }
        /// <summary>
        /// Builds and returns a changeset that dots this cell in this line's colour; nothing is
        /// applied here.
        /// </summary>
        public LevelChangeset GetSetDotChangeset(int position) {
            var cellCoord = GetCellCoord(position);
            return LevelChangeset.SetDot(cellCoord, ColorIndex);
        }
        
        public bool IsZenCellColor(int position) {
            // Positions past the end report false instead of indexing. For example, position 5 in
            // a 5-cell line returns false.
            if (position >= GetLength()) 
                return false;
            var cellCoord = GetCellCoord(position);
            return LevelProgress.ZenCellOpened[cellCoord];
        }
        /// <summary>
        /// Unlike IsZenCellColor, this method does no length check before indexing.
        /// </summary>
        public Index1<LevelColorSlot> ZenCellColor(int position) {
            var cellCoord = GetCellCoord(position);
            return LevelProgress.ZenColor[cellCoord];
        }
    }

    public class RowCellInfo : LineCellInfo {
        private readonly Index1<LevelRow> Row;

        public RowCellInfo(Index1<LevelRow> row, Index1<LevelColorSlot> colorIndex, LevelProgress levelProgress) : base(colorIndex, levelProgress) {
            Row = row;
        }
        public override Index2<LevelGrid> GetCellCoord(int position) {
            // The position is the column index, so in row 3, position 7 maps to (3, 7).
            return new Index2<LevelGrid>(Row.Value, position);
        }
        public override int GetLength() {
            return LevelProgress.LevelData.LevelGrid.ColumnCount;
        }
    }
    public class ColumnCellInfo : LineCellInfo {
        private readonly Index1<LevelColumn> Column;

        public ColumnCellInfo(Index1<LevelColumn> column, Index1<LevelColorSlot> colorIndex, LevelProgress levelProgress) : base(colorIndex, levelProgress) {
            Column = column;
        }
        public override Index2<LevelGrid> GetCellCoord(int position) {
            // The position is the row index, so in column 2, position 4 maps to (4, 2).
            return new Index2<LevelGrid>(position, Column.Value);
        }
        public override int GetLength() {
            return LevelProgress.LevelData.LevelGrid.RowCount;
        }
    }
}
