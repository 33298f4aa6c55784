/*
 * Builds and updates the scene objects for the diagonal-swap puzzle. The constructor creates a
 * background, a selection frame that the controller shows and hides, and one Puzzle9TileRender per
 * grid cell, placed at the RealCoord that Puzzle9Progress currently stores for that cell. OnUpdate
 * advances every tile and then the selection each frame. Tiles are stored by RightCoord and can
 * also be found by their current RealCoord.
 */
using CategoryTheoryLib;
using StateMachineDataLib;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UtilsLib;

namespace PuzzleStateLib
{
	class Puzzle9GridManager: PuzzleGridManager<Puzzle9Progress, Puzzle9TileRender>
	{
		/// <summary>
		/// Indexed by RightCoord like Progress.Array, so a tile can be looked up from the cell
		/// indices that a swap effect names.
		/// </summary>
		public readonly Array2<RightCoord, Puzzle9TileRender> PuzzleTile;
		readonly PuzzleTileSelection PuzzleTileSelection;
		readonly Puzzle9Progress Progress;

		public Puzzle9GridManager(
			Puzzle9Progress puzzle9Progress,
			AssetBundleManager assetBundleManager
		): base(puzzle9Progress, assetBundleManager)
		{
			Progress = puzzle9Progress;

			PuzzleTile = new Array2<RightCoord, Puzzle9TileRender>(PuzzleProgress.SetInfoRight);
			PuzzleBackgrounRender = CreateBackground(PuzzleTile.SetInfo, PuzzleTileRender.MaterialType.Blue, puzzle9Progress.StartSettings.LevelIndex);
			// Turning off the background's collider keeps it out of any collider-based picking.
			PuzzleBackgrounRender.SetColliderEnabled(false);

			PuzzleTileSelection = new PuzzleTileSelection(PuzzleGameObject);
			PuzzleTileSelection.Color = PuzzleStateLib.PuzzleTileSelection.GreedColor;

			foreach(var tileCoord in PuzzleTile.SetInfo)
			{
				// Tiles start where the shuffled progress puts them, not in solved order.
				var realCoord = puzzle9Progress.Array[tileCoord];
				var puzzleTileRender = new Puzzle9TileRender(
					puzzle9Progress.SetInfoReal,
					realCoord,

					PuzzleGameObject,
					tileCoord,
					puzzle9Progress.StartSettings.LevelIndex,
					assetBundleManager
				);
				PuzzleTile.Set(tileCoord, puzzleTileRender);
				SetScaleOffset(puzzleTileRender);
			}
		}

		public override void OnUpdate(float elapse)
		{
			foreach(var te in PuzzleTile)
				te.OnUpdate(elapse);
			PuzzleTileSelection.OnUpdate(elapse);
		}

		private readonly PuzzleTileRender PuzzleBackgrounRender;

		public Puzzle9TileRender GetPuzzleTile(Index2<RightCoord> coord)
			=> PuzzleTile[coord];

		/// <summary>
		/// Searches every tile by its current RealCoord; LINQ First throws if no tile has that
		/// coordinate.
		/// </summary>
		public Puzzle9TileRender GetPuzzleTile(Index2<RealCoord> coord)
			=> PuzzleTile.First(tile => tile.RealCoord == coord);

		protected override IEnumerable<Puzzle9TileRender> TraversePuzzleTile()
			=> PuzzleTile;

		public void ShowSelection(Puzzle9TileRender puzzleTile, float z)
			=>PuzzleTileSelection.Show(puzzleTile, z);

		public void HideSelection()
			=> PuzzleTileSelection.Hide();
	}
}
