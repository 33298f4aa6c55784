/*
 * Process with no data that requests hiding the side character and balloon.
 */
using StateMachineDataLib;

namespace LevelMenuStateLib {
    public class DialogHidePersAndBaloonFxProcess : FxProcess {
        public DialogHidePersAndBaloonFxProcess() : base(GroupType.LevelMenu) {
        }
    }
}
