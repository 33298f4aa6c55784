/*
 * Holds the solving state of one colour slot on a level grid: four per-cell boolean grids, a
 * LineProgress for every row and every column, a list of figure progress entries and a Completed
 * flag. The constructor sizes everything from the LevelGrid. The figure list stays empty until
 * RefreshFigureProgressList fills it.
 */
using System.Collections.Generic;
using CategoryTheoryLib;
using StateMachineDataLib;

namespace MosaicStateLib
{
    public class ColorProgress
    {
        public readonly Index1<LevelColorSlot> ColorIndex;
        public readonly List<FigureProgress> FigureProgressList;
        public readonly Array1<LevelRow, LineProgress<LevelRow>> RowProgressList;
        public readonly Array1<LevelColumn, LineProgress<LevelColumn>> ColumnProgressList;
        public readonly Array2<LevelGrid, bool> CellDot;
        public readonly Array2<LevelGrid, bool> CellMistake;
        public readonly Array2<LevelGrid, bool> ZenCellDot;
        public readonly Array2<LevelGrid, bool> ZenCellDotFixed;
        /// <summary>
        /// Starts false, and nothing in this class changes it.
        /// </summary>
        public bool Completed;

        public ColorProgress(Index1<LevelColorSlot> colorIndex, LevelGrid levelGrid, LevelData levelData)
        {
            ColorIndex = colorIndex;
            CellDot = new Array2<LevelGrid, bool>(levelGrid);
            CellMistake = new Array2<LevelGrid, bool>(levelGrid);
            ZenCellDot = new Array2<LevelGrid, bool>(levelGrid);
            ZenCellDotFixed = new Array2<LevelGrid, bool>(levelGrid);
            this.FigureProgressList = new List<FigureProgress>();
            this.RowProgressList = new Array1<LevelRow, LineProgress<LevelRow>>(levelGrid.LevelRow);
            foreach (Index1<LevelRow> levelRow in this.RowProgressList.TraverseIndex())
            {
                // Each row line gets the column count, and each column line gets the row count. A
                // 5-row, 8-column grid therefore gets five row entries built with 8 and eight
                // column entries built with 5.
                this.RowProgressList.Set(levelRow, new LineProgress<LevelRow>(colorIndex, LineType.Row, levelRow, levelGrid.LevelColumn.Count));
            }

            this.ColumnProgressList = new Array1<LevelColumn, LineProgress<LevelColumn>>(levelGrid.LevelColumn);
            foreach (Index1<LevelColumn> levelColumn in this.ColumnProgressList.TraverseIndex())
            {
                this.ColumnProgressList.Set(levelColumn, new LineProgress<LevelColumn>(colorIndex, LineType.Column, levelColumn, levelGrid.LevelRow.Count));
            }
        }
        
        public void RefreshFigureProgressList(ILevelDataFilter levelDataFilter)
        {
            // Clearing first keeps repeated refreshes from stacking old figures before
            // FigureHelper.GenerateFigure fills the list for this colour.
            this.FigureProgressList.Clear();
            FigureHelper.GenerateFigure(this.FigureProgressList, levelDataFilter, this.ColorIndex);
        }
    }
}
