/*
 * Builds and drives the scene objects of the mirror-flip puzzle. It makes one Puzzle7TileRender
 * per right coordinate, placed at the cell the progress array says that tile currently occupies.
 * It also makes a non-colliding background and a single selection marker. Move swaps two tiles'
 * cells and starts their flip animations. OnUpdate must be called every frame so those animations
 * and the marker advance.
 */
using CategoryTheoryLib;
using DataBaseLib;
using StateMachineDataLib;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UtilsLib;


namespace PuzzleStateLib
{
    class Puzzle7GridManager : PuzzleGridManager<Puzzle7Progress, 
                                                 Puzzle7TileRender>
    {
        /// <summary>
        /// Indexed by each tile's home (right) coordinate, so an entry keeps referring to the same
        /// tile while its cell changes.
        /// </summary>
        public readonly Array2<RightCoord, Puzzle7TileRender> PuzzleTile;

        private readonly PuzzleTileSelection PuzzleTileSelection;
        private readonly Puzzle7Progress Progress;
        private readonly PuzzleTileRender PuzzleBackgrounRender;

        public Puzzle7GridManager(Puzzle7Progress puzzle7Progress,
                                  AssetBundleManager assetBundleManager)
            : base(puzzle7Progress, assetBundleManager)
        {
            Progress = puzzle7Progress;
            PuzzleTile = new Array2<RightCoord, Puzzle7TileRender>(PuzzleProgress.SetInfoRight);

            // The background's collider is switched off below, which keeps it from being reported
            // under the cursor.
            PuzzleBackgrounRender = CreateBackground(PuzzleTile.SetInfo,
                                                     PuzzleTileRender.MaterialType.Blue,
                                                     puzzle7Progress.StartSettings.LevelIndex);
            PuzzleBackgrounRender.SetColliderEnabled(false);

            PuzzleTileSelection = new PuzzleTileSelection(PuzzleGameObject);
            PuzzleTileSelection.Color = PuzzleTileSelection.GreedColor;

            // Every tile starts at the cell the shuffled progress array gives it, so the scene
            // matches the data from the first frame.
            foreach (var rightCoord in PuzzleTile.SetInfo)
            {
                var realCoord = puzzle7Progress.Array[rightCoord];
                var tileRender = new Puzzle7TileRender(puzzle7Progress.SetInfoReal,
                                                       realCoord, 
                                                       PuzzleGameObject,
                                                       rightCoord,
                                                       puzzle7Progress.StartSettings.LevelIndex,
                                                       assetBundleManager);
                PuzzleTile.Set(rightCoord, tileRender);
                // Applied per tile as it is created, before the next tile is built.
                SetScaleOffset(tileRender);
            }
        }

        public override void OnUpdate(float elapse)
        {
            // Advances each tile's flip animation before the selection marker is updated.
            foreach (var tile in PuzzleTile)
            {
                tile.OnUpdate(elapse);
            }
            PuzzleTileSelection.OnUpdate(elapse);
       }

        public Puzzle7TileRender GetPuzzleTile(Index2<RightCoord> coord)
        {
            return PuzzleTile[coord];
        }

        /// <summary>
        /// Linear search by current cell; First throws InvalidOperationException if no tile is at
        /// that cell.
        /// </summary>
        public Puzzle7TileRender GetPuzzleTile(Index2<RealCoord> coord)
        {
            return PuzzleTile.First(tile => tile.RealCoord == coord);
        }

        protected override IEnumerable<Puzzle7TileRender> TraversePuzzleTile()
        {
            return PuzzleTile;
        }

        public void ShowSelection(Puzzle7TileRender puzzleTile, float z)
        {
            PuzzleTileSelection.Show(puzzleTile, z);
        }

        public void HideSelection()
        {
            PuzzleTileSelection.Hide();
        }

        public void Move(Index2<RightCoord> rightCoord1, Index2<RightCoord> rightCoord2)
        {
            // Both current cells are read before either MoveTo, because MoveTo overwrites
            // RealCoord and the second tile would otherwise be sent to its own cell.
            var puzzleTile1 = PuzzleTile.Get(rightCoord1);
            var puzzleTile2 = PuzzleTile.Get(rightCoord2);
            var realCoord1 = puzzleTile1.RealCoord;
            var realCoord2 = puzzleTile2.RealCoord;
            // The true/false flag makes the two tiles rotate about opposite axis directions.
            puzzleTile1.MoveTo(realCoord2, true);
            puzzleTile2.MoveTo(realCoord1, false);
        }
    }
};
