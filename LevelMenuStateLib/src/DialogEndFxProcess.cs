/*
 * Carries the ShowMenu flag that its render passes to EndDialog when the dialog finishes.
 */
using StateMachineDataLib;

namespace LevelMenuStateLib {
    public class DialogEndFxProcess : FxProcess {
        public readonly bool ShowMenu;

        public DialogEndFxProcess(bool showMenu): base(GroupType.LevelMenu) {
            ShowMenu = showMenu;
        }
    }
}
