/*
 * Lists the two help window tabs, numbered from one.
 */
using DataBaseLib;
using GuiLib;
using UnityEngine;

namespace StateMachineDataLib
{
    public enum HelpWindowTab
    {
        Instruction = 1,
        Difficulty
    }
}
