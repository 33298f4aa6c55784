/*
 * Process with no data that requests hiding the dialog scroll.
 */
using StateMachineDataLib;

namespace LevelMenuStateLib {
    public class DialogHideScrollFxProcess : FxProcess {
        public DialogHideScrollFxProcess() : base(GroupType.LevelMenu) {
        }
    }
}
