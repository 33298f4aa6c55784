/*
 * Plays the effects of the mirror-flip puzzle: a mirror move starts the tile flip on the grid and
 * its sound. Mirror moves are the only effect that gets a process render here; any other effect
 * passed to Execute throws.
 */
namespace PuzzleStateLib
{
    using GuiLib;
    using System;
    using UnityEngine;
    using UtilsLib;
    using InterfacesLib;
    using StateMachineDataLib;

    class Puzzle7FxController : PuzzleFxController<Puzzle7GridManager>
    {
        public Puzzle7FxController(IStateMachineSm stateMachineSm,
                                   Puzzle7GridManager puzzle7GridManager) 
            : base(stateMachineSm, puzzle7GridManager)
        {
        }

        public override FxProcessRender GetPuzzleFxProcessRender(FxProcess fxProcess)
        {
            if (fxProcess is MirrorMovePuzzleFxProcess)
            {
                return new PuzzleFxProcessRender<Puzzle7GridManager>(this, fxProcess);
            }
            // A null render means this controller draws nothing for other process types.
            return null;
        }

        public override void Execute(FxProcess fxProcess)
        {
            if (fxProcess is MirrorMovePuzzleFxProcess)
            {
                var mirrorMovePuzzleFxProcess = fxProcess as MirrorMovePuzzleFxProcess;
                // Both tiles start flipping at once; the grid manager reads their current cells
                // before moving either.
                GridManager.Move(mirrorMovePuzzleFxProcess.TileRightCoord1,
                                 mirrorMovePuzzleFxProcess.TileRightCoord2);
                StateMachineSm.PlaySound(SoundType.MirrorMove);
                return;
            }
            throw new Exception($"Unknown stateFxProcess {fxProcess.GetType().Name.Envelope()}");
        }
    }
};
