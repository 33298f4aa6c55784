/*
 * Process with no data that requests hiding only the balloon text.
 */
using StateMachineDataLib;

namespace LevelMenuStateLib {
    public class DialogHideTextFxProcess : FxProcess {
        public DialogHideTextFxProcess() : base(GroupType.LevelMenu) {
        }
    }
}
