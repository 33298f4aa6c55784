/*
 * Draws the open effect for one memory-puzzle tile. On start it asks the fx controller to flip the
 * tile at the process's position, which also plays the match sound, then requests its own
 * destruction. Update and destroy do nothing.
 */
using UtilsLib;
using CategoryTheoryLib;
using StateMachineDataLib;
using InterfacesLib;
using DataBaseLib;

using GuiLib;
using UnityEngine;

namespace PuzzleStateLib
{
    class OpenPuzzleFxProcessRender : FxProcessRender
    {
        private readonly OpenPuzzleFxProcess OpenPuzzleStateFxProcess;
        private readonly Puzzle2FxController FxController;

        public OpenPuzzleFxProcessRender(Puzzle2FxController fxController, OpenPuzzleFxProcess stateFxProcess) : base(stateFxProcess)
        {
            FxController = fxController;
            OpenPuzzleStateFxProcess = stateFxProcess;
        }

        public override void OnStartProcess()
        {
            FxController.OpenTile(OpenPuzzleStateFxProcess.TilePosition);
            SetNeedDestroy();
        }

        public override void OnUpdateProcess(float elapse)
        {     
        }

        public override void OnDestroyProcess()
        {
        }
    }
}
