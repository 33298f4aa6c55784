/*
 * Holds the slide puzzle's renders: one tile per right coordinate, each created at its real
 * coordinate read from the progress array. It also holds a background with its collider disabled,
 * a green selection highlight, and one extra tile, hidden at first, that the controllers place at
 * the end of a dragged line. OnUpdate advances the extra tile, every grid tile and the selection
 * each frame. Move and the Additional methods forward positioning requests to single tiles.
 */
using CategoryTheoryLib;
using DataBaseLib;
using StateMachineDataLib;
using System;
using System.Collections.Generic;
using UtilsLib;
using UnityEngine;


namespace PuzzleStateLib
{
    internal class Puzzle5GridManager : PuzzleGridManager<Puzzle5Progress, Puzzle5TileRender>
    {
        /// <summary>
        /// Indexed by right coordinate; Move looks a tile up by this index and changes only its
        /// real position, so the index stays its identity.
        /// </summary>
        public readonly Array2<RightCoord, Puzzle5TileRender> PuzzleTile;
        public readonly Puzzle5TileRender AdditionalPuzzleTile;
        private readonly PuzzleTileSelection PuzzleTileSelection;
        private readonly PuzzleTileRender PuzzleBackgrounRender;

        public Puzzle5GridManager(Puzzle5Progress puzzle5Progress, AssetBundleManager assetBundleManager) : base(puzzle5Progress, assetBundleManager)
        {
            PuzzleTile = new Array2<RightCoord, Puzzle5TileRender>(PuzzleProgress.SetInfoRight);
            PuzzleBackgrounRender = CreateBackground(PuzzleTile.SetInfo, PuzzleTileRender.MaterialType.Blue, puzzle5Progress.StartSettings.LevelIndex);
            PuzzleBackgrounRender.SetColliderEnabled(false);
            PuzzleTileSelection = new PuzzleTileSelection(PuzzleGameObject);
            PuzzleTileSelection.Color = PuzzleStateLib.PuzzleTileSelection.GreedColor;
            foreach (Index2<RightCoord> rightCoord in PuzzleTile.TraverseIndex())
            {
                Puzzle5TileRender puzzleTile = new Puzzle5TileRender(puzzle5Progress.SetInfoReal, PuzzleProgress.Array.Get(rightCoord), PuzzleGameObject, rightCoord, puzzle5Progress.StartSettings.LevelIndex, assetBundleManager);
                PuzzleTile.Set(rightCoord, puzzleTile);
                SetScaleOffset(puzzleTile);
            }
            // Created at coordinate (0, 0) for both systems; its real placement always comes later
            // from AdditionalPuzzleSetPosition.
            AdditionalPuzzleTile = new Puzzle5TileRender(puzzle5Progress.SetInfoReal, new Index2<RealCoord>(0, 0), PuzzleGameObject, new Index2<RightCoord>(0, 0),
                puzzle5Progress.StartSettings.LevelIndex, assetBundleManager);
            AdditionalPuzzleTile.Hide();
        }

        public override void OnUpdate(float elapse)
        {
            AdditionalPuzzleTile.OnUpdate(elapse);
            foreach (Puzzle5TileRender puzzleTile in PuzzleTile)
                puzzleTile.OnUpdate(elapse);
            PuzzleTileSelection.OnUpdate(elapse);
        }

        public Puzzle5TileRender GetPuzzleTile(Index2<RightCoord> coord)
        {
            return PuzzleTile[coord];
        }

        protected override IEnumerable<Puzzle5TileRender> TraversePuzzleTile()
        {
            return PuzzleTile;
        }

        public void ShowSelection(Puzzle5TileRender puzzleTile, float z)
        {
            PuzzleTileSelection.Show(puzzleTile, z);
        }

        public void HideSelection()
        {
            PuzzleTileSelection.Hide();
        }

        public void Move(Index2<RightCoord> rightCoord, Index2<RealCoord> realCoord)
        {
            PuzzleTile.Get(rightCoord).MoveTo(realCoord);
        }

        public void AdditionalPuzzleSetPosition(Vector3 positionDelta, Index2<RealCoord> realCoord, Index2<RightCoord> rightCoord)
        {
            // The extra tile is first reassigned to the given right cell, then placed at the real
            // cell plus the drag offset.
            AdditionalPuzzleTile.SetRightCoord(rightCoord);
            AdditionalPuzzleTile.SetPosition(realCoord, positionDelta);
        }

        public void AdditionalPuzzleMoveTo(Index2<RealCoord> realCoord)
        {
            AdditionalPuzzleTile.MoveTo(realCoord);
        }
    }
}
