/*
 * Builds the sliding puzzle's scene objects in two layers: a fixed collider for every grid cell,
 * indexed by RealCoord, and a visible render for every tile, indexed by its home RightCoord and
 * placed at the cell Puzzle4Progress says it occupies. Picking goes through the cell colliders, so
 * the controller learns which cell is hovered and asks the progress which tile is there. Move,
 * ShowHoles and the selection methods are called from the controller and the effects controller.
 */
using System;
using CategoryTheoryLib;
using DataBaseLib;
using StateMachineDataLib;
using UtilsLib;

namespace PuzzleStateLib
{
    class Puzzle4GridManager : PuzzleGridManager<Puzzle4Progress, Puzzle4TileColliderRender>
    {
        public readonly Array2<RightCoord, Puzzle4TileRender> PuzzleTile;
        readonly Array2<RealCoord, Puzzle4TileColliderRender> PuzzleTileCollider;
        readonly PuzzleTileSelection PuzzleTileSelection;
        readonly PuzzleTileRender PuzzleBackgrounRender;
        public Puzzle4GridManager(Puzzle4Progress puzzle4Progress, AssetBundleManager assetBundleManager) : base(puzzle4Progress, assetBundleManager)
        {
            // The cell grid copies the counts and start indices of the tile grid, so every cell
            // matches one tile position.
            RealCoord setInfoReal = new RealCoord(PuzzleProgress.SetInfoRight.Count1, PuzzleProgress.SetInfoRight.Count2, PuzzleProgress.SetInfoRight.StartIndex1, PuzzleProgress.SetInfoRight.StartIndex2);
            PuzzleTile = new Array2<RightCoord, Puzzle4TileRender>(PuzzleProgress.SetInfoRight);
            PuzzleTileCollider = new Array2<RealCoord, Puzzle4TileColliderRender>(setInfoReal);
            PuzzleTileSelection = new PuzzleTileSelection(PuzzleGameObject) { Color = PuzzleTileSelection.GreedColor };

            PuzzleBackgrounRender = CreateBackground(PuzzleTile.SetInfo, PuzzleTileRender.MaterialType.Blue, puzzle4Progress.StartSettings.LevelIndex);
            PuzzleBackgrounRender.SetColliderEnabled(false);

            foreach (Index2<RealCoord> realCoord in PuzzleTileCollider.TraverseIndex())
            {
                Puzzle4TileColliderRender puzzleTile = new Puzzle4TileColliderRender(realCoord, PuzzleGameObject);
                PuzzleTileCollider.Set(realCoord, puzzleTile);
            }

            foreach (Index2<RightCoord> rightCoord in PuzzleTile.TraverseIndex())
            {
                Index2<RealCoord> realCoord = PuzzleProgress.Array[rightCoord];
                // Each render receives its current, possibly scrambled, cell and whether that cell
                // starts out as a hole.
                Puzzle4TileRender puzzleTile = new Puzzle4TileRender(realCoord, PuzzleProgress.HoleArray.FindIndex(p => p == realCoord).IsJust, PuzzleGameObject, rightCoord, puzzle4Progress.StartSettings.LevelIndex, assetBundleManager);
                // Tile colliders are off so hovering hits the fixed cell colliders, which stay in
                // their cells while tiles animate.
                puzzleTile.SetColliderEnabled(false);
                PuzzleTile.Set(rightCoord, puzzleTile);
                SetScaleOffset(puzzleTile);
            }
        }

        public override void OnUpdate(float elapse)
        {
            foreach (Puzzle4TileRender puzzle4TileRender in PuzzleTile)
            {
                puzzle4TileRender.OnUpdate(elapse);
            }

            PuzzleTileSelection.OnUpdate(elapse);
        }

        protected override System.Collections.Generic.IEnumerable<Puzzle4TileColliderRender> TraversePuzzleTile()
        {
            return PuzzleTileCollider;
        }

        public void ShowSelection(Puzzle4TileRender puzzleTile, float z)
        {
            PuzzleTileSelection.Show(puzzleTile, z);
        }

        public void HideSelection()
        {
            PuzzleTileSelection.Hide();
        }

        public void ShowHoles()
        {
            foreach (Puzzle4TileRender puzzle4TileRender in PuzzleTile)
            {
                puzzle4TileRender.Show();
            }
        }


        public void Move(Index2<RightCoord> rightPosition, Index2<RealCoord> realPosition)
        {
            // Tiles are found by identity, not by cell, so the caller must pass the home
            // coordinate of the tile to animate.
            Puzzle4TileRender puzzleTile = PuzzleTile.Get(rightPosition);
            puzzleTile.MoveTo(realPosition);
        }
    }
}
