/*
 * Owns the scene objects of the adjacent-swap puzzle: a background with its collider off, a
 * selection highlight, and one render per home cell placed at that tile's current real cell from
 * the progress. OnUpdate must be called each frame to advance every tile and the highlight. Move
 * mirrors a progress swap by sending each tile to the other's cell.
 */
using CategoryTheoryLib;
using GuiLib;
using PuzzleStateLib;
using StateMachineDataLib;
using System;
using System.Collections.Generic;
using System.Linq;
using UtilsLib;

namespace PuzzleStateLib
{
    class Puzzle11GridManager : PuzzleGridManager<Puzzle11Progress, Puzzle11TileRender> {
        /// <summary>
        /// Indexed by home cell, the same indexing as the progress Array, so a progress swap's
        /// coordinates can address renders directly.
        /// </summary>
        public readonly Array2<RightCoord, Puzzle11TileRender> PuzzleTile;
        readonly PuzzleTileSelection PuzzleTileSelection;
        readonly Puzzle11Progress Progress;
        readonly PuzzleTileRender PuzzleBackgrounRender;
        public Puzzle11GridManager(Puzzle11Progress puzzle11Progress, AssetBundleManager assetBundleManager) : base(puzzle11Progress, assetBundleManager) {
            Progress = puzzle11Progress;
            PuzzleTile = new Array2<RightCoord, Puzzle11TileRender>(PuzzleProgress.SetInfoRight);
            PuzzleBackgrounRender = CreateBackground(PuzzleTile.SetInfo, PuzzleTileRender.MaterialType.Blue, puzzle11Progress.StartSettings.LevelIndex);
            // The background's collider is off, so pointer picks only ever hit tiles.
            PuzzleBackgrounRender.SetColliderEnabled(false);
            PuzzleTileSelection = new PuzzleTileSelection(PuzzleGameObject);
            PuzzleTileSelection.Color = PuzzleTileSelection.GreedColor;
            foreach (var indexRight in PuzzleTile.SetInfo) {
                var realCoord = puzzle11Progress.Array[indexRight];
                var puzzleTileRender = new Puzzle11TileRender(puzzle11Progress.SetInfoReal, realCoord, PuzzleGameObject, indexRight, puzzle11Progress.StartSettings.LevelIndex, assetBundleManager);
                PuzzleTile.Set(indexRight, puzzleTileRender);
                SetScaleOffset(puzzleTileRender);
                

            }
        }
        public override void OnUpdate(float elapse) {
            foreach(var render in PuzzleTile) {
                render.OnUpdate(elapse);
            }
            PuzzleTileSelection.OnUpdate(elapse);


        }
        public Puzzle11TileRender GetPuzzleTile(Index2<RightCoord> coord) {
            return PuzzleTile[coord];
        }
        public Puzzle11TileRender GetPuzzleTile(Index2<RealCoord> coord) {
            // Finds the tile by its current real cell. LINQ First throws if no tile is there.
            return PuzzleTile.First(tile=>tile.RealCoord.IsEqual(coord));
        }
        protected override IEnumerable<Puzzle11TileRender> TraversePuzzleTile() {
            return PuzzleTile;
        }
        public void ShowSelection(Puzzle11TileRender puzzleTile, float z) {
            PuzzleTileSelection.Show(puzzleTile, z);
        }
        public void HideSelection() {
            PuzzleTileSelection.Hide();
        }
        public void Move(Index2<RightCoord> rightCoord1, Index2<RightCoord> rightCoord2) {
            var render1 = PuzzleTile.Get(rightCoord1);
            var render2 = PuzzleTile.Get(rightCoord2);
            // Both cells are read before either move, because MoveTo changes RealCoord; reading
            // after the first move would send both tiles to the same cell.
            var realCoord1 = render1.RealCoord;
            var realCoord2 = render2.RealCoord;
            render1.MoveTo(realCoord2, true);
            render2.MoveTo(realCoord1, false);
        }
    }
}
