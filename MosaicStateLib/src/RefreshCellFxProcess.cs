/*
 * Describes one cell refresh: the cell coordinate, whether to animate it and whether to play a
 * sound, queued in a group the caller chooses.
 */
using CategoryTheoryLib;
using StateMachineDataLib;

namespace MosaicStateLib
{
    public class RefreshCellFxProcess : FxProcess
    {
        public readonly Index2<LevelGrid> CellCoord;
        public readonly bool Animation;
        public readonly bool PlaySound;

        public RefreshCellFxProcess(Index2<LevelGrid> cellCoord, bool animation, bool playSound, GroupType group)
            : base(group)
        {
            CellCoord = cellCoord;
            Animation = animation;
            PlaySound = playSound;
        }
    }
}
