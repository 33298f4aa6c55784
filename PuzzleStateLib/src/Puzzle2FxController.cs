/*
 * Links memory-puzzle effect processes to their renderers and carries out their immediate actions.
 * Open and close processes get renderers that call back into OpenTile and CloseTile. Hide
 * processes are handled in Execute, which hides each listed tile and plays the hide sound. Other
 * process types go to the base class for rendering and throw in Execute.
 */
using System;
using StateMachineDataLib;
using InterfacesLib;

using UtilsLib;
using GuiLib;
using CategoryTheoryLib;

namespace PuzzleStateLib
{
    class Puzzle2FxController : PuzzleFxController<Puzzle2GridManager>
    {
        public Puzzle2FxController(IStateMachineSm stateMachineSm, Puzzle2GridManager puzzle2GridManager) : base(stateMachineSm, puzzle2GridManager)
        {
        }

        public override FxProcessRender GetPuzzleFxProcessRender(FxProcess fxProcess)
        {
            // No process is matched here; every memory-puzzle process is matched in
            // GetFxProcessRender below.
            return null;
        }

        public override FxProcessRender GetFxProcessRender(FxProcess fxProcess)
        {
            if (fxProcess is HidePuzzleFxProcess)
            {
                // Hide processes get the generic renderer with this controller; the actual hiding
                // of tiles happens in Execute.
                return new PuzzleFxProcessRender<Puzzle2GridManager>(this, fxProcess);
            }
            else if (fxProcess is OpenPuzzleFxProcess)
            {
                var openPuzzleStateFxProcess = fxProcess as OpenPuzzleFxProcess;
                return new OpenPuzzleFxProcessRender(this, openPuzzleStateFxProcess);
            }
            else if (fxProcess is ClosePuzzleFxProcess)
            {
                var closePuzzleStateFxProcess = fxProcess as ClosePuzzleFxProcess;
                return new ClosePuzzleFxProcessRender(this, closePuzzleStateFxProcess);
            }
            else
            {
                return base.GetFxProcessRender(fxProcess);
            }
        }

        public override void Execute(FxProcess fxProcess)
        {
            if (fxProcess is HidePuzzleFxProcess)
            {
                var puzzleFxProcess = fxProcess as HidePuzzleFxProcess;
                foreach (var index in puzzleFxProcess.TilePositionList)
                {
                    GridManager.HidePuzzleTile(index);
                }
                StateMachineSm.PlaySound(SoundType.Puzzle2Hide);
            }
            else
            {
                // Execute accepts only hide processes; any other type is an error whose message
                // names that type.
                throw new Exception(string.Format("Unknown stateFxProcess {0}", fxProcess.GetType().Name.Envelope()));
            }
        }

        /// <summary>
        /// The match sound plays on every open, including the first tile of a group, not only when
        /// a group completes.
        /// </summary>
        public void OpenTile(Index2<RightCoord> index)
        {
            GridManager.OpenPuzzleTile(index);
            StateMachineSm.PlaySound(SoundType.Puzzle2Match);
        }

        public void CloseTile(Index2<RightCoord> index)
        {
            GridManager.ClosePuzzleTile(index);
            StateMachineSm.PlaySound(SoundType.Puzzle2Fail);
        }
    }
}
