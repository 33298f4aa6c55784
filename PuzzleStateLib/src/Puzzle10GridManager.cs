/*
 * Keeps the drag puzzle's tile renders in a two-dimensional array indexed by right coordinate and
 * sized from the progress's right set info. It also owns a background with its collider disabled
 * and one green selection marker. The constructor builds one render per right coordinate, seeded
 * with the real coordinate the progress array stores for it. OnUpdate ticks every tile and the
 * marker; the controllers look tiles up by either coordinate kind, toggle the marker and reveal
 * tiles.
 */
#pragma warning disable 108, 114, 628
using System;
using System.Collections.Generic;
using System.Linq;
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;

namespace PuzzleStateLib
{
    class Puzzle10GridManager : PuzzleGridManager<Puzzle10Progress, Puzzle10TileRender>
    {
        #region Fields

        /// <summary>
        /// Indexed by right coordinate; each render separately carries the real coordinate it
        /// currently occupies.
        /// </summary>
        public readonly Array2<RightCoord, Puzzle10TileRender> PuzzleTile;

        private readonly PuzzleTileSelection PuzzleTileSelection;
        private readonly Puzzle10Progress Progress;
        private readonly PuzzleTileRender PuzzleBackgrounRender;

        #endregion

        #region Construction

        public Puzzle10GridManager(Puzzle10Progress puzzle10Progress, AssetBundleManager assetBundleManager)
            :
                base(puzzle10Progress, assetBundleManager)
        {
            this.Progress = puzzle10Progress;

            this.PuzzleTile = new Array2<RightCoord, Puzzle10TileRender>(this.PuzzleProgress.SetInfoRight);
            this.PuzzleBackgrounRender = this.CreateBackground<RightCoord>(this.PuzzleTile.SetInfo, PuzzleTileRender.MaterialType.Blue, puzzle10Progress.StartSettings.LevelIndex);
            this.PuzzleBackgrounRender.SetColliderEnabled(false);

            this.PuzzleTileSelection = new PuzzleTileSelection(PuzzleGameObject);
            this.PuzzleTileSelection.Color = PuzzleTileSelection.GreedColor;

            foreach (var rightCoord in this.PuzzleTile.SetInfo)
            {
                // The new render starts at the real coordinate the progress array maps this right
                // coordinate to, so the grid opens in the progress's shuffled layout.
                var realCoord = puzzle10Progress.Array.Get(rightCoord);
                var puzzle10TileRender = new Puzzle10TileRender(puzzle10Progress.SetInfoRight, puzzle10Progress.SetInfoReal, realCoord, PuzzleGameObject, rightCoord, puzzle10Progress.StartSettings.LevelIndex, assetBundleManager);
                this.PuzzleTile.Set(rightCoord, puzzle10TileRender);
                SetScaleOffset(puzzle10TileRender);
            }
        }

        #endregion

        #region public

        public override void OnUpdate(float elapse)
        {
            foreach (var puzzle10TileRender in this.PuzzleTile)
            {
                puzzle10TileRender.OnUpdate(elapse);
            }

            this.PuzzleTileSelection.OnUpdate(elapse);
        }

        public Puzzle10TileRender GetPuzzleTile(Index2<RightCoord> coord)
        {
            return this.PuzzleTile.Get(coord);
        }

        /// <summary>
        /// A linear search over current real coordinates; LINQ First throws
        /// InvalidOperationException when no tile has that coordinate.
        /// </summary>
        public Puzzle10TileRender GetPuzzleTile(Index2<RealCoord> coord)
        {
            return this.PuzzleTile.First(tile => tile.RealCoord == coord);
        }

        #endregion

        #region Private

        protected override IEnumerable<Puzzle10TileRender> TraversePuzzleTile()
        {
            return this.PuzzleTile;
        }

        #endregion

        #region public

        public void ShowSelection(Puzzle10TileRender puzzleTile, float z)
        {
            this.PuzzleTileSelection.Show(puzzleTile, z);
        }

        public void HideSelection()
        {
            this.PuzzleTileSelection.Hide();
        }

        #endregion

        /// <summary>
        /// Calls Show on every tile render in the array, not just one.
        /// </summary>
        public void ShowHole()
        {
            foreach (var puzzleTileRender in PuzzleTile)
            {
                puzzleTileRender.Show();
            }
        }
    }
}
