/*
 * Builds and runs the on-screen grid for a puzzle whose rows and columns are shuffled separately.
 * The constructor creates one tile render per right (solved) coordinate and places it at the real
 * coordinate given by the progress's row and column arrays. Tiles are therefore stored by where
 * they belong, while each tile's position shows where it currently is. Move animates a whole
 * column or row of tiles to a new real line, reading the other axis from the progress's current
 * arrays. OnUpdate advances tile motion and the selection highlight on each call.
 */
using CategoryTheoryLib;
using DataBaseLib;
using StateMachineDataLib;
using System;
using System.Linq;

namespace PuzzleStateLib
{
    class Puzzle6GridManager : PuzzleGridManager<Puzzle6Progress, Puzzle6TileRender>
    {
        /// <summary>
        /// Indexed by right coordinate; each tile keeps its own current real coordinate, which Move
        /// changes.
        /// </summary>
        public readonly Array2<RightCoord, Puzzle6TileRender> PuzzleTile;

        readonly PuzzleTileSelection PuzzleTileSelection;

        readonly Puzzle6Progress Progress;

        readonly PuzzleTileRender PuzzleBackgrounRender;

        public Puzzle6GridManager(Puzzle6Progress puzzle6Progress, AssetBundleManager assetBundleManager) : base(puzzle6Progress, assetBundleManager)
        {
            Progress = puzzle6Progress;

            PuzzleTile = new Array2<RightCoord, Puzzle6TileRender>(PuzzleProgress.SetInfoRight);

            // создаём фон поля
            PuzzleBackgrounRender = CreateBackground(PuzzleTile.SetInfo, PuzzleTileRender.MaterialType.Blue, puzzle6Progress.StartSettings.LevelIndex);
            PuzzleBackgrounRender.SetColliderEnabled(false);

            PuzzleTileSelection = new PuzzleTileSelection(PuzzleGameObject);
            PuzzleTileSelection.Color = PuzzleTileSelection.GreedColor;

            // Example: with RowArray [1,0] and ColumnArray [2,0,1], the tile for right (0,0)
            // starts at real (1,2) and the tile for right (1,2) starts at real (0,1).
            foreach (var rightRow in PuzzleTile.SetInfo.Projector1.SetInfo)
            {
                var realRow = puzzle6Progress.RowArray[rightRow];

                foreach (var rightColumn in PuzzleTile.SetInfo.Projector2.SetInfo)
                {
                    var realColumn = puzzle6Progress.ColumnArray[rightColumn];

                    var rightCoord = PuzzleProgress.SetInfoRight.GetIndex(rightRow, rightColumn);
                    var realCoord = PuzzleProgress.SetInfoReal.GetIndex(realRow, realColumn);

                    var puzzle6TileRender = new Puzzle6TileRender(puzzle6Progress.SetInfoReal, realCoord, PuzzleGameObject, rightCoord, puzzle6Progress.StartSettings.LevelIndex, assetBundleManager);
                    PuzzleTile.Set(rightCoord, puzzle6TileRender);

                    SetScaleOffset(puzzle6TileRender);
                }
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

        public Puzzle6TileRender GetPuzzleTile(Index2<RightCoord> coord)
        {
            return PuzzleTile[coord];
        }

        public Puzzle6TileRender GetPuzzleTile(Index2<RealCoord> coord)
        {
            // Linear search by current real coordinate; Enumerable.First throws
            // InvalidOperationException when no tile holds that coordinate.
            return PuzzleTile.First(tile => tile.RealCoord == coord);
        }

        protected override System.Collections.Generic.IEnumerable<Puzzle6TileRender> TraversePuzzleTile()
        {
            return PuzzleTile;
        }

        public void ShowSelection(Puzzle6TileRender puzzleTile, float z)
        {
            PuzzleTileSelection.Show(puzzleTile, z);
        }

        public void HideSelection()
        {
            PuzzleTileSelection.Hide();
        }

        /// <summary>
        /// Sends every tile of one right column to realColumn, one tile per row; each tile's real
        /// row is read from Progress.RowArray at call time, so the rows keep their present
        /// arrangement.
        /// </summary>
        public void Move(Index1<RightColumn> rightColumn, Index1<RealColumn> realColumn)
        {
            foreach (var rightRow in Progress.SetInfoRight.Projector1.SetInfo)
            {
                var realRow = Progress.RowArray[rightRow];

                var rightCoord = Progress.SetInfoRight.GetIndex(rightRow, rightColumn);
                var realCoord = Progress.SetInfoReal.GetIndex(realRow, realColumn);

                // MoveTo only starts the animation; the tile reaches its spot over later OnUpdate
                // calls.
                PuzzleTile.Get(rightCoord).MoveTo(realCoord);
            }
        }

        /// <summary>
        /// Row counterpart of the column Move: each tile's real column comes from
        /// Progress.ColumnArray at call time.
        /// </summary>
        public void Move(Index1<RightRow> rightRow, Index1<RealRow> realRow)
        {
            foreach (var rightColumn in Progress.SetInfoRight.Projector2.SetInfo)
            {
                var realColumn = Progress.ColumnArray[rightColumn];

                var rightCoord = Progress.SetInfoRight.GetIndex(rightRow, rightColumn);
                var realCoord = Progress.SetInfoReal.GetIndex(realRow, realColumn);

                PuzzleTile.Get(rightCoord).MoveTo(realCoord);
            }
        }
    }
}
