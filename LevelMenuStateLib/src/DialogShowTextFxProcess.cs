/*
 * Holds the text for a level-menu effect process as immutable data; its render passes it to the
 * controller's text display.
 */
using StateMachineDataLib;
using System.Runtime.CompilerServices;

namespace LevelMenuStateLib
{
    public class DialogShowTextFxProcess : FxProcess
    {
        public readonly string Text;

        public DialogShowTextFxProcess(string text)
        :
        base(GroupType.LevelMenu)
        {
            Text = text;
        }
    }
}
