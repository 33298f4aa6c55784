/*
 * Contract for a puzzle mode's controller. It receives button clicks from all five puzzle panels
 * and is driven by enter, per-frame update and exit calls.
 */
using UnityEngine;
using StateMachineDataLib;
using CategoryTheoryLib;
using UtilsLib;
using InterfacesLib;

namespace PuzzleStateLib
{
    internal interface IPuzzleController
        :
        PuzzleHelpPanelGui.IListener,
        PuzzleWinPanelGui.IListener,
        PuzzleTopRightPanelGui.IListener,
        PuzzleTopLeftPanelGui.IListener,
        PuzzleCompletedPanelGui.IListener
    {
        void OnUpdate(float elapse);
        void OnEnter();
        void OnExit();
        bool OnCheatGui();
    }
}
