/*
 * Holds one immutable dialog character type as data for a level-menu effect process; its render
 * reads the value when the process starts.
 */
using DataBaseLib;
using StateMachineDataLib;
using System.Runtime.CompilerServices;

namespace LevelMenuStateLib
{
    public class DialogShowPersCenterFxProcess : FxProcess
    {
        public readonly DialogPersType DialogPersType;

        public DialogShowPersCenterFxProcess(DialogPersType dialogPersType)
        :
        base(GroupType.LevelMenu)
        {
            DialogPersType = dialogPersType;
        }
    }
}
