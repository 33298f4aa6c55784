/*
 * Carries an optional colour slot index for the colour button flash, queued in the BonusData
 * group; the Maybe may hold no index.
 */
using CategoryTheoryLib;
using StateMachineDataLib;
using UtilsLib;

namespace MosaicStateLib
{
    public class SetColorButtonFlashFxProcess : FxProcess
    {
        public readonly Maybe<Index1<LevelColorSlot>> ColorSlotIndexMaybe;

        public SetColorButtonFlashFxProcess(Maybe<Index1<LevelColorSlot>> colorSlotIndexMaybe)
            : base(GroupType.BonusData)
        {
            ColorSlotIndexMaybe = colorSlotIndexMaybe;
        }
    }
}
