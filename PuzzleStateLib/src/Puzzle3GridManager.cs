/*
 * Builds and drives the visuals for the rotate puzzle: one Puzzle3TileRender per grid cell,
 * created from the starting direction stored in Puzzle3Progress, plus a background and a selection
 * highlight. The progress object must already be generated before construction, because each tile
 * reads its direction from PuzzleProgress.Array. Rotate only animates a render; the progress array
 * is changed separately by Puzzle3Progress.Rotate.
 */
using System;
using CategoryTheoryLib;
using DataBaseLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;

namespace PuzzleStateLib
{
    class Puzzle3GridManager : PuzzleGridManager<Puzzle3Progress, Puzzle3TileRender>
    {
        readonly Array2<RightCoord, Puzzle3TileRender> PuzzleTile;
        readonly PuzzleTileSelection PuzzleTileSelection;
        readonly PuzzleTileRender PuzzleBackgrounRender;
        public Puzzle3GridManager(Puzzle3Progress puzzle3Progress, AssetBundleManager assetBundleManager) : base(puzzle3Progress, assetBundleManager)
        {
            PuzzleTile = new Array2<RightCoord, Puzzle3TileRender>(PuzzleProgress.SetInfo);
            PuzzleBackgrounRender = CreateBackground(PuzzleTile.SetInfo, PuzzleTileRender.MaterialType.Blue, puzzle3Progress.StartSettings.LevelIndex);
            // The background's collider is switched off so pointer picks land on the tiles rather
            // than on it.
            PuzzleBackgrounRender.SetColliderEnabled(false);
            PuzzleTileSelection = new PuzzleTileSelection(PuzzleGameObject) { Color = PuzzleTileSelection.GreedColor };
            // The tile array uses the same grid shape as the progress array, so each RightCoord
            // gets exactly one render.
            foreach (Index2<RightCoord> rightCoord in PuzzleTile.TraverseIndex())
            {
                int direction = PuzzleProgress.Array.Get(rightCoord);
                Puzzle3TileRender puzzleTile = new Puzzle3TileRender(direction, PuzzleGameObject, rightCoord, puzzle3Progress.StartSettings.LevelIndex, assetBundleManager);
                PuzzleTile.Set(rightCoord, puzzleTile);
                SetScaleOffset(puzzleTile);
            }
        }

        public override void OnUpdate(float elapse)
        {
            foreach (Puzzle3TileRender puzzle3TileRender in PuzzleTile)
            {
                puzzle3TileRender.OnUpdate(elapse);
            }

            PuzzleTileSelection.OnUpdate(elapse);
        }

        protected override System.Collections.Generic.IEnumerable<Puzzle3TileRender> TraversePuzzleTile()
        {
            return PuzzleTile;
        }

        public void ShowSelection(Puzzle3TileRender puzzleTile, float z)
        {
            PuzzleTileSelection.Show(puzzleTile, z);
        }

        public void HideSelection()
        {
            PuzzleTileSelection.Hide();
        }

        /// <summary>
        /// Forwards the step count to the tile at coord; the tile eases toward its new angle over
        /// later OnUpdate calls.
        /// </summary>
        public void Rotate(Index2<RightCoord> coord, int change)
        {
            PuzzleTile.Get(coord).Rotate(change);
        }
    }
}
