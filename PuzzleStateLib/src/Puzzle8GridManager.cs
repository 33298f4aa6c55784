/*
 * Builds and drives the scene objects of the swap puzzle. It makes one Puzzle8TileRender per right
 * coordinate, placed at the cell the progress array gives it, plus a non-colliding background. It
 * also makes two selection markers: marker 1 in green and marker 2 in red. OnUpdate must run each
 * frame to advance the tiles and both markers. Tiles are looked up by their home coordinate for
 * the FX controller.
 */
using CategoryTheoryLib;
using DataBaseLib;
using StateMachineDataLib;
using System.Collections.Generic;
using UnityEngine;
using UtilsLib;

namespace PuzzleStateLib
{
    class Puzzle8GridManager : PuzzleGridManager<Puzzle8Progress, Puzzle8TileRender>
    {
        readonly Array2<RightCoord, Puzzle8TileRender> PuzzleTile;
        private readonly PuzzleTileSelection PuzzleTileSelection1;
        private readonly PuzzleTileSelection PuzzleTileSelection2;
        private readonly PuzzleTileRender PuzzleBackgrounRender;

        public Puzzle8GridManager(Puzzle8Progress puzzle8Progress,
                                  AssetBundleManager assetBundleManager)
            : base(puzzle8Progress, assetBundleManager)
        {
            // Sized from the progress grid shape, so every right coordinate gets one tile.
            PuzzleTile = new Array2<RightCoord, Puzzle8TileRender>(PuzzleProgress.SetInfo);

            PuzzleBackgrounRender = CreateBackground(PuzzleTile.SetInfo, 
                                                     PuzzleTileRender.MaterialType.Blue, 
                                                     puzzle8Progress.StartSettings.LevelIndex);
            // With its collider off, the background takes no part in collider hits.
            PuzzleBackgrounRender.SetColliderEnabled(false);
            PuzzleTileSelection1 = new PuzzleTileSelection(PuzzleGameObject);
            PuzzleTileSelection2 = new PuzzleTileSelection(PuzzleGameObject);
            // Two markers with distinct colours let two selections show at once.
            PuzzleTileSelection1.Color = PuzzleTileSelection.GreedColor;
            PuzzleTileSelection2.Color = PuzzleTileSelection.RedColor;

            foreach (var rightIndex in PuzzleTile.TraverseIndex())
            {
                // Each tile starts at the cell the progress array holds for its home coordinate.
                var realCoord = puzzle8Progress.Array.Get(rightIndex);
                var tileRender = new Puzzle8TileRender(PuzzleGameObject, rightIndex,
                                                       realCoord, puzzle8Progress.StartSettings.LevelIndex
                                                       , assetBundleManager);
                PuzzleTile.Set(rightIndex, tileRender);
                SetScaleOffset(tileRender);
            }
        }

        public override void OnUpdate(float elapse)
        {
            // Tiles update before the markers on every frame.
            foreach (var tile in PuzzleTile)
                tile.OnUpdate(elapse);
            PuzzleTileSelection1.OnUpdate(elapse);
            PuzzleTileSelection2.OnUpdate(elapse);
        }

        /// <summary>
        /// Linear scan by home coordinate; a coordinate outside the grid throws
        /// ImpossibleHappenException.
        /// </summary>
        public Puzzle8TileRender GetPuzzleTile(Index2<RightCoord> tileCoord)
        {
            foreach (var tile in PuzzleTile)
                if (tile.RightCoord == tileCoord)
                    return tile;
            throw new ImpossibleHappenException();
        }

        /// <summary>
        /// Marker 1 takes a render directly, while marker 2 is addressed by coordinate and looked
        /// up first.
        /// </summary>
        public void ShowSelection1(Puzzle8TileRender puzzle1TileRender, float z)
        {
            PuzzleTileSelection1.Show(puzzle1TileRender, z);
        }

        public void HideSelection1()
        {
            PuzzleTileSelection1.Hide();
        }

        /// <summary>
        /// Throws through GetPuzzleTile if no tile has that coordinate.
        /// </summary>
        public void ShowSelection2(Index2<RightCoord> tileCoord, float z)
        {
            var tile = GetPuzzleTile(tileCoord);
            PuzzleTileSelection2.Show(tile, z);
        }

        public void HideSelection2()
        {
            PuzzleTileSelection2.Hide();
        }

        protected override IEnumerable<Puzzle8TileRender> TraversePuzzleTile()
        {
            return PuzzleTile;
        }
    }
};
