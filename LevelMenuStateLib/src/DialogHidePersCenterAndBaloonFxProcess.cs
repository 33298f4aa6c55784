/*
 * Process with no data that requests hiding the centered character and balloon.
 */
using StateMachineDataLib;

namespace LevelMenuStateLib {
    public class DialogHidePersCenterAndBaloonFxProcess : FxProcess {
        public DialogHidePersCenterAndBaloonFxProcess() : base(GroupType.LevelMenu) {
        }
    }
}
