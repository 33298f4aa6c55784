/*
 * Plays slide-puzzle effects for ShiftFxProcess only, creating a render for it and, on Execute,
 * moving each listed tile to its new real cell, placing the additional tile and sliding it to its
 * target, then playing the shift sound. Any other process type gets null from
 * GetPuzzleFxProcessRender and an exception from Execute.
 */
using CategoryTheoryLib;
using GuiLib;
using InterfacesLib;
using StateMachineDataLib;
using UtilsLib;


namespace PuzzleStateLib
{
    internal class Puzzle5FxController : PuzzleFxController<Puzzle5GridManager>
    {
        public Puzzle5FxController(IStateMachineSm stateMachineSm, Puzzle5GridManager puzzle5GridManager) : base(stateMachineSm, puzzle5GridManager)
        {
        }

        public override FxProcessRender GetPuzzleFxProcessRender(FxProcess fxProcess)
        {
            if (fxProcess is ShiftFxProcess)
                return new PuzzleFxProcessRender<Puzzle5GridManager>(this, fxProcess);
            return null;
        }

        public override void Execute(FxProcess fxProcess)
        {
            if (fxProcess is ShiftFxProcess)
                {
                    ShiftFxProcess shiftFxProcess = fxProcess as ShiftFxProcess;
                    foreach (var item in shiftFxProcess.Dictionary)
                        GridManager.Move(item.Key, item.Value);
                    // The additional tile is first put back where the drag left it, so its slide
                    // starts from the released position and not from a stale one.
                    GridManager.AdditionalPuzzleSetPosition(shiftFxProcess.PositionDelta, shiftFxProcess.AdditionalRealCoord, shiftFxProcess.AdditionalRightCoord);
                    GridManager.AdditionalPuzzleMoveTo(shiftFxProcess.AdditionalRealCoord);
                    StateMachineSm.PlaySound(SoundType.Puzzle5_Shift);
                }
            else
                throw new System.Exception(string.Format("Unknown stateFxProcess {0}", fxProcess.GetType().Name.Envelope()));
        }
    }
}
