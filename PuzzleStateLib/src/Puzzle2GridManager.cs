/*
 * Keeps one Puzzle2TileRender per grid cell, built from the progress object's image layout, plus a
 * background render and a hover selection marker. Each frame it advances every tile and the
 * marker. The controller uses it to place the highlight, and the fx controller uses it to open,
 * close or hide the tile at a grid coordinate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using StateMachineDataLib;
using UtilsLib;
using GuiLib;
using CategoryTheoryLib;


namespace PuzzleStateLib
{
    class Puzzle2GridManager : PuzzleGridManager<Puzzle2Progress, Puzzle2TileRender>
    {
        private readonly Array2<RightCoord, Puzzle2TileRender> PuzzleTile;
        private readonly PuzzleTileSelection PuzzleTileSelection;
        private readonly PuzzleTileRender PuzzleBackgrounRender;

        public Puzzle2GridManager(Puzzle2Progress puzzle2Progress, AssetBundleManager assetBundleManager) : base(puzzle2Progress, assetBundleManager)
        {
            // The tile array takes its size from the progress object's SetInfo, so the render grid
            // and the logic grid share one coordinate system.
            PuzzleTile = new Array2<RightCoord, Puzzle2TileRender>(PuzzleProgress.SetInfo);
            PuzzleBackgrounRender = CreateBackground(PuzzleTile.SetInfo, PuzzleTileRender.MaterialType.Unlit, puzzle2Progress.StartSettings.LevelIndex);
            PuzzleTileSelection = new PuzzleTileSelection(PuzzleGameObject);
            PuzzleTileSelection.Color = PuzzleTileSelection.GreedColor;
            foreach (var index in PuzzleTile.TraverseIndex())
            {
                // Each tile gets the image index that Puzzle2Progress.Generate placed at the same
                // cell, and that index picks the tile's material.
                var puzzleTile = new Puzzle2TileRender(PuzzleProgress.Array.Get(index), PuzzleGameObject, index, assetBundleManager);
                PuzzleTile.Set(index, puzzleTile);
            }
        }

        public override void OnUpdate(float elapse)
        {
            foreach (var puzzleTile in PuzzleTile)
            {
                puzzleTile.OnUpdate(elapse);
            }
            PuzzleTileSelection.OnUpdate(elapse);
        }

        protected override IEnumerable<Puzzle2TileRender> TraversePuzzleTile()
        {
            return PuzzleTile;
        }

        /// <summary>
        /// z is passed on to the selection marker; both puzzle controllers pass 1.
        /// </summary>
        public void ShowSelection(Puzzle2TileRender puzzleTile, float z)
        {
            PuzzleTileSelection.Show(puzzleTile, z);
        }

        public void HideSelection()
        {
            PuzzleTileSelection.Hide();
        }

        public void OpenPuzzleTile(Index2<RightCoord> index)
        {
            PuzzleTile.Get(index).Open();
        }

        public void HidePuzzleTile(Index2<RightCoord> index)
        {
            PuzzleTile.Get(index).Hide();
        }

        public void ClosePuzzleTile(Index2<RightCoord> index)
        {
            PuzzleTile.Get(index).Close();
        }
    }
}
