/*
 * Plays the diagonal-swap puzzle's effects on its grid manager. Only SwapPuzzleFxProcess gets a
 * render; any other kind gets null here and makes Execute throw.
 */
using GuiLib;
using StateMachineDataLib;
using System;
using UtilsLib;

namespace PuzzleStateLib
{
	class Puzzle9FxController: PuzzleFxController<Puzzle9GridManager>
	{
		public Puzzle9FxController(IStateMachineSm stateMachineSm, Puzzle9GridManager puzzle9GridManager): base(stateMachineSm, puzzle9GridManager)
		{}
			

		public override FxProcessRender GetPuzzleFxProcessRender(FxProcess fxProcess)
		{
			if(fxProcess is SwapPuzzleFxProcess)
				return new PuzzleFxProcessRender<Puzzle9GridManager>(this, fxProcess);
			return null;
		}

		public override void Execute(FxProcess fxProcess)
		{
			if(fxProcess is SwapPuzzleFxProcess)
			{
				var moveNumFxProcess = fxProcess as SwapPuzzleFxProcess;
				var tile1 = GridManager.GetPuzzleTile(moveNumFxProcess.RightTileCoord1);
				// The two tiles get different depth offsets in Puzzle9TileRender.MoveTo, so they
				// travel at separate depths while they swap.
				tile1.MoveTo(moveNumFxProcess.RealTileCoord1, true);
				var tile2 = GridManager.GetPuzzleTile(moveNumFxProcess.RightTileCoord2);
				tile2.MoveTo(moveNumFxProcess.RealTileCoord2, false);

				StateMachineSm.PlaySound(InterfacesLib.SoundType.Move);
			}
			else
				throw new Exception($"Unknown stateFxProcess {fxProcess.GetType().Name.Envelope()}");
		}
	}
}
