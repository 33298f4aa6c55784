/*
 * Level data filter that maps every non-empty cell color to the first color slot for game logic
 * while leaving the visual color unchanged, so logic treats the level as single-colored but it
 * still displays its real colors. Traversal and range checks pass straight through to the level's
 * cell color grid.
 */
using CategoryTheoryLib;
using StateMachineDataLib;
using System.Collections.Generic;
using UnityEngine;
using UtilsLib;

namespace MosaicStateLib
{
    public class MonochromeLevelDataFilter : ILevelDataFilter
    {
        readonly LevelData LevelData;

        public MonochromeLevelDataFilter(LevelData levelData)
        {
            LevelData = levelData;
        }

        public Index1<LevelColorSlot> GetColorLogic(Index2<LevelGrid> coord)
        {
            var colorIndex = LevelData.CellColor[coord];
            // Empty cells keep their own index so they stay empty for logic; every other color
            // collapses to MinIndex.
            if(!GameplayHelper.IsEmptyColor(colorIndex))
            {
                return SetInfoHelper.LevelColorSlot.MinIndex;
            }
            return colorIndex;
        }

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
