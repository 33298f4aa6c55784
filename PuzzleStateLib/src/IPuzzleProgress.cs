/*
 * Puzzle progress: grid size, completion state, completion-panel click handling and a cheat that
 * completes it.
 */
using StateMachineDataLib;

namespace PuzzleStateLib
{
    internal interface IPuzzleProgress
    {
        int Row { get; }
        int Column { get; }
        bool Complete { get; }

        MoveResult OnCompletePanelClick();
        void CheatComplete();
    }
}
