/*
 * A data-free level-menu effect process; its render opens the dialog when the process starts.
 */
using StateMachineDataLib;
using System.Runtime.CompilerServices;

namespace LevelMenuStateLib
{
    public class DialogStartFxProcess : FxProcess
    {
        public DialogStartFxProcess()
        :
        base(GroupType.LevelMenu)
        {
        }
    }
}
