/*
 * Runs the diagonal-swap puzzle. It builds the progress, grid and effect controller for the base
 * controller and turns mouse drags into moves. Each frame, once enabled, it finds the tile under
 * the cursor. Pressing the button starts a drag from that tile and shows the selection. While the
 * button is held, each new tile that passes Progress.CanMove is swapped with the dragged one, and
 * the effects go to FxController. Moves wait while an effect is still running, and releasing the
 * button ends the drag and hides the selection.
 */
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using StateMachineDataLib;
using System;
using UnityEngine;

namespace PuzzleStateLib
{
	class Puzzle9Controller: PuzzleController<Puzzle9StartSettings, Puzzle9Progress, Puzzle9GridManager, Puzzle9FxController>
	{
		public Puzzle9Controller(
			LevelNumber levelNumber,
			Puzzle9StartSettings puzzle9StartSettings,
			PuzzlePanelGui puzzlePanelGui,
			PuzzleTopRightPanelGui puzzleTopRightPanelGui,
			PuzzleTopLeftPanelGui puzzleTopLeftPanelGui,
			PuzzleHelpPanelGui puzzleHelpPanelGui,
			PuzzleCompletedPanelGui puzzleCompletedPanelGui,
			PuzzleWinPanelGui puzzleWinPanelGui,
			FadePanelGui fadePanelGui,
			StateMachineData stateMachineData,
			IStateMachineStpSmLoc stateMachineStpSmLoc,
			IStateMachine stateMachine
		): base(
			levelNumber,
			puzzle9StartSettings,
			puzzlePanelGui, puzzleTopRightPanelGui, puzzleTopLeftPanelGui, puzzleHelpPanelGui, puzzleCompletedPanelGui, puzzleWinPanelGui, fadePanelGui,
			stateMachineData, stateMachineStpSmLoc, stateMachine
		)
		{
		}

		protected override Puzzle9Progress ConstructPuzzleProgress(System.Random random, Puzzle9StartSettings startSettings)
			=>new Puzzle9Progress(random, startSettings);

		protected override Puzzle9GridManager ConstructGridManager(Puzzle9Progress progress)
			=>new Puzzle9GridManager(progress, StateMachineData.AssetBundleManager);

		protected override Puzzle9FxController ConstructPuzzleFxController(IStateMachineSm stateMachineSm, Puzzle9GridManager gridManager)
			=>new Puzzle9FxController(stateMachineSm, gridManager);

		protected override void OnWin()
		{
			GridManager.HideSelection();
		}

		protected override string GetPuzzleDesription()
			=>StateMachineStpSmLoc.GetLocalizedText(LocalizedTextType.Puzzle9Description);

		/// <summary>
		/// Drag and SelectedRealCoord persist across frames; SelectedRealCoord is the RealCoord
		/// where the dragged tile now sits.
		/// </summary>
		bool Drag = false;
		Index2<RealCoord> SelectedRealCoord;

		public override void OnUpdate(float elapse)
		{
			base.OnUpdate(elapse);

			if(!Enable)
				return;

			var selectedTile = GridManager.GetSelectedPuzzleTile(Camera);

			if(selectedTile != null)
			{
				// Maps the hovered tile back to the cell that holds its RealCoord; the result is
				// empty if no cell holds it.
				var tileCoord = Progress.Array.FindIndex(i => selectedTile.RealCoord == i);

				if(tileCoord.IsJust && Input.GetMouseButtonDown(0))
				{
					// A press during an active drag is ignored, so the first tile pressed stays
					// the source of the drag.
					if(Drag == false)
					{
						Drag = true;
						SelectedRealCoord = selectedTile.RealCoord;
						GridManager.ShowSelection(GridManager.PuzzleTile.Get(tileCoord.Value), 1f);
					}
				}

				if(Drag)
				{
					if(Input.GetMouseButton(0))
					{
						var realCoord = selectedTile.RealCoord;
						// No move is made while effects are running; with the button still held,
						// the drag tries again on a later frame.
						if(!FxController.InProcess())
						{
							if(SelectedRealCoord != realCoord)
							{
								var canMove = Progress.CanMove(SelectedRealCoord, realCoord);
								if(canMove)
								{
									var moveResult = Progress.Move(SelectedRealCoord, realCoord);
									FxController.Execute(moveResult);
									// Move leaves the dragged tile at realCoord, so following it
									// lets one drag carry the same tile on to a further neighbour.
									SelectedRealCoord = realCoord;
								}
							}
						}
					}
					else
					{
						// Releasing the mouse over any tile ends the drag.
						Drag = false;
						GridManager.HideSelection();
					}
				}
			}
			else if(Drag && !Input.GetMouseButton(0))
			{
				Drag = false;
				GridManager.HideSelection();
			}
		}
	}
}
