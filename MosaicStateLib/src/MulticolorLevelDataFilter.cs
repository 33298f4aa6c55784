/*
 * Implements ILevelDataFilter directly on the level's CellColor grid: logic and visual colour are
 * the same stored value, and traversal and range checks go straight to that grid.
 */
using System.Collections.Generic;
using CategoryTheoryLib;
using StateMachineDataLib;

namespace MosaicStateLib
{
    public class MulticolorLevelDataFilter : ILevelDataFilter
    {
        private readonly LevelData LevelData;

        public MulticolorLevelDataFilter(LevelData levelData)
        {
            LevelData = levelData;
        }

        public Index1<LevelColorSlot> GetColorLogic(Index2<LevelGrid> coord)
        {
            return LevelData.CellColor[coord];
        }

        /// <summary>
        /// Returns the same value as GetColorLogic, so in this filter the colour shown for a cell
        /// always equals the colour checked by the rules.
        /// </summary>
        public Index1<LevelColorSlot> GetColorVisual(Index2<LevelGrid> coord)
        {
            return LevelData.CellColor[coord];
        }

        public IEnumerable<Index2<LevelGrid>> TraverseIndex()
        {
            return LevelData.CellColor.TraverseIndex();
        }

        public bool InRange(Index2<LevelGrid> coord)
        {
            return LevelData.CellColor.InRange(coord);
        }
    }
}
