/*
 * Abstracts per-cell colour lookup over a level grid, keeping the colour used for game logic apart
 * from the colour shown, plus cell enumeration and bounds checks.
 */
using System.Collections.Generic;
using CategoryTheoryLib;
using StateMachineDataLib;

namespace MosaicStateLib
{
    public interface ILevelDataFilter
    {
        Index1<LevelColorSlot> GetColorLogic(Index2<LevelGrid> coord);
        Index1<LevelColorSlot> GetColorVisual(Index2<LevelGrid> coord);
        IEnumerable<Index2<LevelGrid>> TraverseIndex();
        bool InRange(Index2<LevelGrid> coord);
    }
}
