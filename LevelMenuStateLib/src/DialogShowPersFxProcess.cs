/*
 * Holds a dialog character type and a direction as immutable data for a level-menu effect process;
 * its render passes both to the controller when it starts.
 */
using DataBaseLib;
using StateMachineDataLib;
using System.Runtime.CompilerServices;

namespace LevelMenuStateLib
{
    public class DialogShowPersFxProcess : FxProcess
    {
        public readonly DialogPersType DialogPersType;
        public readonly DialogDirectionType DialogDirectionType;

        public DialogShowPersFxProcess(DialogPersType dialogPersType, DialogDirectionType dialogDirectionType)
        :
        base(GroupType.LevelMenu)
        {
            DialogPersType = dialogPersType;
            DialogDirectionType = dialogDirectionType;
        }
    }
}
