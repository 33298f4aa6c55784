/*
 * Holds the text for a level-menu effect process as immutable data; its render hands it to the
 * controller's scroll display.
 */
using StateMachineDataLib;
using System.Runtime.CompilerServices;

namespace LevelMenuStateLib
{
    public class DialogShowScrollFxProcess : FxProcess
    {
        public readonly string Text;

        public DialogShowScrollFxProcess(string text)
        :
        base(GroupType.LevelMenu)
        {
            Text = text;
        }
    }
}
