/*
 * Holds the swap puzzle state: an array mapping each right coordinate to the real coordinate of
 * the tile shown there, plus an optional selected tile. Construction fills the array with the
 * identity mapping and then shuffles it with random swaps. Select, Deselect and Move change the
 * state and return fx processes for the controller to play. Move swaps two entries and checks for
 * completion; IsComplete is true once every entry equals its own index again.
 */
#pragma warning disable 108, 114, 628
using System;
using System.Linq;
using CategoryTheoryLib;
using DataBaseLib;
using StateMachineDataLib;
using UtilsLib;

namespace PuzzleStateLib
{
    class Puzzle1Progress : PuzzleProgress<Puzzle1StartSettings>
    {
        #region Fields

        public RightCoord SetInfo;
        public Array2<RightCoord, Index2<RealCoord>> Array;

        public Maybe<Index2<RightCoord>> SelectedTileCoord;

        #endregion

        #region Construction

        public Puzzle1Progress(Random random, Puzzle1StartSettings startSettings)
            :
                base(startSettings)
        {
            this.StartSettings = startSettings;

            this.SetInfo = new RightCoord(this.StartSettings.Row, this.StartSettings.Column, 0, 0);
            this.Array = new Array2<RightCoord, Index2<RealCoord>>(SetInfo);
            this.SelectedTileCoord.SetToNull();

            this.Generate(random);
        }

        #endregion

        #region Private

        private void Generate(Random random)
        {
            // A snapshot of all indices, used as the pool for the random picks below.
            var traverseIndex = this.Array.TraverseIndex().ToList();
            foreach (var tileCoord in this.Array.TraverseIndex())
            {
                this.Array.Set(tileCoord, new Index2<RealCoord>(tileCoord.Value1, tileCoord.Value2));
            }

            foreach (var i in this.StartSettings.Iteration.Traverse())
            {
                // The two picks are independent, so both can land on the same cell and that round
                // leaves the array unchanged; with a small grid, a few rounds may even leave the
                // puzzle solved.
                var tileCoord1 = traverseIndex.GetRandom(random);
                var tileCoord2 = traverseIndex.GetRandom(random);
                this.Array.Swap(tileCoord1, tileCoord2);
            }
        }

        #endregion

        #region public

        public FxProcess Select(Index2<RightCoord> coord)
        {
            this.SelectedTileCoord = ArrayHelper.Just(coord);

            return new SelectPuzzleFxProcess(coord);
        }

        public FxProcess Deselect()
        {
            this.SelectedTileCoord.SetToNull();

            return new DeselectPuzzleFxProcess();
        }

        /// <summary>
        /// Precondition: SelectedTileCoord must hold a value, which CanMove checks before the
        /// controller calls this. The selection is cleared before the completion check.
        /// </summary>
        public MoveResult Move(Index2<RightCoord> coord)
        {
            var index1 = this.SelectedTileCoord.Value;
            var index2 = coord;

            this.Array.Swap(index1, index2);

            this.SelectedTileCoord.SetToNull();

            CheckComplete();

            var moveResult = new MoveResult();

            // The swap fx carries the real coordinates read after the swap, so each tile animates
            // toward its new place; a one-second timeout is chained to start after it.
            var FxProcess1 = moveResult.Add(new SwapPuzzleFxProcess(index1, index2, this.Array.Get(index1), this.Array.Get(index2)));
            var fxProcess2 = moveResult.Add(new TimeoutFxProcess(1.0f, FxProcess.GroupType.PuzzleSimple));
            fxProcess2.StartAfter(FxProcess1);

            return moveResult;
        }

        public bool CanMove(Index2<RightCoord> coord)
        {
            return this.SelectedTileCoord.IsJust && this.SelectedTileCoord.Value.NotEqual(coord);
        }

        public bool SelectedSame(Index2<RightCoord> coord)
        {
            return this.SelectedTileCoord.IsJust && this.SelectedTileCoord.Value.IsEqual(coord);
        }

        /// <summary>
        /// Compares each entry with its own index converted to a real coordinate, which is exactly
        /// the identity layout that Generate writes before shuffling.
        /// </summary>
        public override bool IsComplete()
        {
            return Array.TraverseWithSetIndex().All(pair =>
            {
                var tileCoord1 = pair.Index;
                var tileCoord2 = tileCoord1.ToOtherIndex<RealCoord>();

                return tileCoord2 == pair.Object;
            });
        }

        #endregion
    }
}
