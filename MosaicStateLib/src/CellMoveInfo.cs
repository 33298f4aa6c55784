/*
 * Bundles a LevelChangeset, an FxProcess and a CheckBonus flag into one object; the constructor
 * fills the public fields, and callers may reassign them.
 */
using StateMachineDataLib;

namespace MosaicStateLib
{
    public class CellMoveInfo
    {
        public LevelChangeset LevelChangeset;
        public FxProcess FxProcess;
        public bool CheckBonus;

        public CellMoveInfo(LevelChangeset levelChangeset, FxProcess fxProcess, bool checkBonus)
        {
            this.LevelChangeset = levelChangeset;
            this.FxProcess = fxProcess;
            this.CheckBonus = checkBonus;
        }
    }
}
