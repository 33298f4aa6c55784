/*
 * Describes one edit to a level's progress, either opening a cell or placing a dot of one colour,
 * and writes it into a LevelProgress when applied or zen-fixed.
 */
using CategoryTheoryLib;
using StateMachineDataLib;

namespace MosaicStateLib
{
    public struct LevelChangeset
    {
        public readonly ClickMode ClickMode;
        public readonly Index2<LevelGrid> CellCoord;
        public readonly Index1<LevelColorSlot> ColorIndex;
        public readonly bool Set;

        LevelChangeset(ClickMode clickMode, Index2<LevelGrid> cellCoord, Index1<LevelColorSlot> colorIndex, bool set)
        {
            ClickMode = clickMode;
            CellCoord = cellCoord;
            ColorIndex = colorIndex;
            Set = set;
        }
        public static LevelChangeset SetColor(Index2<LevelGrid> cellCoord)
        {
            // Apply does not read ColorIndex in SetColor mode, so slot 0 has no effect there.
            return new LevelChangeset(ClickMode.SetColor, cellCoord, new Index1<LevelColorSlot>(0), true);
        }
        public static LevelChangeset SetDot(Index2<LevelGrid> cellCoord, Index1<LevelColorSlot> colorIndex)
        {
            return new LevelChangeset(ClickMode.SetDot, cellCoord, colorIndex, true);
        }
        public static LevelChangeset RemoveColor(Index2<LevelGrid> cellCoord)
        {
            return new LevelChangeset(ClickMode.SetColor, cellCoord, new Index1<LevelColorSlot>(0), false);
        }
        public static LevelChangeset RemoveDot(Index2<LevelGrid> cellCoord, Index1<LevelColorSlot> colorIndex)
        {
            return new LevelChangeset(ClickMode.SetDot, cellCoord, colorIndex, false);
        }
        public void Apply(LevelProgress levelProgress)
        {
            // Set true marks the cell and false clears it; the Remove factories differ from the
            // Set ones only in this flag.
            if (ClickMode == ClickMode.SetColor)
                levelProgress.CellOpened.Set(CellCoord, Set);
            else
                levelProgress.ColorProgressList[ColorIndex].CellDot.Set(CellCoord, Set);
        }
        public void SetZenFixed(LevelProgress levelProgress)
        {
            // Reads ColorIndex whatever ClickMode is, and writes the same flag into both the zen
            // dot grid and its fixed grid.
            levelProgress.ColorProgressList[ColorIndex].ZenCellDot.Set(CellCoord, Set);
            levelProgress.ColorProgressList[ColorIndex].ZenCellDotFixed.Set(CellCoord, Set);
        }
    }
}
