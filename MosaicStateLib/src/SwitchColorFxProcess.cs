/*
 * Carries the colour slot to switch to, whether the switch clears the grid and whether to play a
 * sound, queued in the caller's group.
 */
using CategoryTheoryLib;
using StateMachineDataLib;

namespace MosaicStateLib
{
    public class SwitchColorFxProcess : FxProcess
    {
        public readonly Index1<LevelColorSlot> ColorIndex;
        public readonly bool ClearGrid;
        public readonly bool Sound;

        public SwitchColorFxProcess(Index1<LevelColorSlot> colorIndex, bool clearGrid, bool sound, GroupType group)
            : base(group)
        {
            ColorIndex = colorIndex;
            ClearGrid = clearGrid;
            Sound = sound;
        }
    }
}
