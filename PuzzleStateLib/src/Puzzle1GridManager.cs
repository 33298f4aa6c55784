/*
 * Keeps the swap puzzle's tile renders in a right-coordinate array sized from the progress's set
 * info, plus a background with its collider off and two selection markers: green for hover and red
 * for the selected tile. The constructor creates one render per right coordinate, placed at the
 * real coordinate the progress array holds for it. OnUpdate ticks every tile and both markers. The
 * controller drives marker 1, while the fx controller drives marker 2 and looks tiles up by right
 * coordinate.
 */
#pragma warning disable 108, 114, 628
using System;
using System.Collections.Generic;
using CategoryTheoryLib;
using GuiLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;

namespace PuzzleStateLib
{
    class Puzzle1GridManager : PuzzleGridManager<Puzzle1Progress, Puzzle1TileRender>
    {
        #region Fields

        /// <summary>
        /// The index stays fixed per tile; swaps only change the real coordinate the render is
        /// shown at.
        /// </summary>
        private readonly Array2<RightCoord, Puzzle1TileRender> PuzzleTile;

        private readonly PuzzleTileSelection PuzzleTileSelection1;
        private readonly PuzzleTileSelection PuzzleTileSelection2;
        private readonly PuzzleTileRender PuzzleBackgrounRender;

        #endregion

        #region Construction

        public Puzzle1GridManager(Puzzle1Progress puzzle1Progress, AssetBundleManager assetBundleManager)
            :
                base(puzzle1Progress, assetBundleManager)
        {
            this.PuzzleTile = new Array2<RightCoord, Puzzle1TileRender>(this.PuzzleProgress.SetInfo);

            this.PuzzleBackgrounRender = this.CreateBackground<RightCoord>(this.PuzzleTile.SetInfo, PuzzleTileRender.MaterialType.Blue, puzzle1Progress.StartSettings.LevelIndex);
            this.PuzzleBackgrounRender.SetColliderEnabled(false);

            this.PuzzleTileSelection1 = new PuzzleTileSelection(PuzzleGameObject);
            this.PuzzleTileSelection2 = new PuzzleTileSelection(PuzzleGameObject);
            this.PuzzleTileSelection1.Color = PuzzleTileSelection.GreedColor;
            this.PuzzleTileSelection2.Color = PuzzleTileSelection.RedColor;

            foreach (var tileCoord in this.PuzzleTile.TraverseIndex())
            {
                // Each render is created at the real coordinate the progress array gives this
                // right coordinate, so it starts in the shuffled layout.
                var puzzle1TileRender = new Puzzle1TileRender(PuzzleGameObject, tileCoord, this.PuzzleProgress.Array.Get(tileCoord), puzzle1Progress.StartSettings.LevelIndex, assetBundleManager);
                this.PuzzleTile.Set(tileCoord, puzzle1TileRender);
                SetScaleOffset(puzzle1TileRender);
            }
        }

        #endregion

        #region public

        public override void OnUpdate(float elapse)
        {
            foreach (var puzzle1TileRender in this.PuzzleTile)
            {
                puzzle1TileRender.OnUpdate(elapse);
            }

            this.PuzzleTileSelection1.OnUpdate(elapse);
            this.PuzzleTileSelection2.OnUpdate(elapse);
        }

        /// <summary>
        /// Scans every tile for a matching right coordinate instead of indexing the array. No match
        /// throws ImpossibleHappenException, because the constructor fills every coordinate of the
        /// set.
        /// </summary>
        public Puzzle1TileRender GetPuzzleTile(Index2<RightCoord> tileCoord)
        {
            foreach (var puzzle1TileRender in this.PuzzleTile)
            {
                if (puzzle1TileRender.RightCoord == tileCoord)
                {
                    return puzzle1TileRender;
                }
            }

            throw new ImpossibleHappenException();
        }

        public void ShowSelection1(Puzzle1TileRender puzzle1TileRender, float z)
        {
            this.PuzzleTileSelection1.Show(puzzle1TileRender, z);
        }

        public void HideSelection1()
        {
            this.PuzzleTileSelection1.Hide();
        }

        /// <summary>
        /// Takes a coordinate rather than a render because the select fx process carries only the
        /// tile coordinate.
        /// </summary>
        public void ShowSelection2(Index2<RightCoord> tileCoord, float z)
        {
            var puzzle1TileRender = GetPuzzleTile(tileCoord);
            this.PuzzleTileSelection2.Show(puzzle1TileRender, z);
        }

        public void HideSelection2()
        {
            this.PuzzleTileSelection2.Hide();
        }

        #endregion

        #region Implementation of PuzzleGridManager<Puzzle1Progress,Puzzle1TileRender>

        protected override IEnumerable<Puzzle1TileRender> TraversePuzzleTile()
        {
            return this.PuzzleTile;
        }

        #endregion
    }
}
