/*
 * Draws the close effect for a memory-puzzle move. When the process starts it closes each tile in
 * the process's position list through the fx controller, which also plays the fail sound. It has
 * no per-frame or teardown work.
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
    class ClosePuzzleFxProcessRender : FxProcessRender
    {
        private readonly ClosePuzzleFxProcess ClosePuzzleStateFxProcess;
        private readonly Puzzle2FxController FxController;

        public ClosePuzzleFxProcessRender(Puzzle2FxController fxController, ClosePuzzleFxProcess stateFxProcess) : base(stateFxProcess)
        {
            FxController = fxController;
            ClosePuzzleStateFxProcess = stateFxProcess;
        }

        public override void OnStartProcess()
        {
            foreach (var index in ClosePuzzleStateFxProcess.TilePositionList)
            {
                FxController.CloseTile(index);
            }
            // The process asks to be destroyed in the same start call. Any wait before the close
            // comes from the delay that Puzzle2Progress chains ahead of it with StartAfter.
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
