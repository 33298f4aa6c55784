/*
 * Carries the balloon side and the phrase text. DialogController queues it right after the
 * character show.
 */
using DataBaseLib;
using StateMachineDataLib;

namespace LevelMenuStateLib {
    public class DialogShowCloudFxProcess : FxProcess {
        public readonly DialogDirectionType DialogDirectionType;
        public readonly string Text;

        public DialogShowCloudFxProcess(DialogDirectionType dialogDirectionType, string text) : base(GroupType.LevelMenu) {
            DialogDirectionType = dialogDirectionType;
            Text = text;
        }
    }
}
