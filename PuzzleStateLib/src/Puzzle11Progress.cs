/*
 * Holds the state of the puzzle where the player solves by swapping neighbouring tiles. Array maps
 * each home cell to the real cell its tile occupies. Generation either starts from the grid turned
 * 180° plus a few random swaps, or from the solved grid plus many random swaps. Move swaps two
 * adjacent tiles, updates completion and returns the swap effect followed by a short timeout.
 */
using CategoryTheoryLib;
using DataBaseLib;
using PuzzleStateLib;
using StateMachineDataLib;
using System;
using System.Linq;
using UtilsLib;

namespace PuzzleStateLib {
    class Puzzle11Progress : PuzzleProgress<Puzzle11StartSettings> {
        public RightCoord SetInfoRight;
        public RealCoord SetInfoReal;
        public Array2<RightCoord, Index2<RealCoord>> Array;
        public Maybe<Index2<RightCoord>> SelectedTileCoord;

        public Puzzle11Progress(System.Random random, Puzzle11StartSettings startSettings) : base(startSettings) {

            SetInfoRight = new RightCoord(StartSettings.Row, StartSettings.Column);
            SetInfoReal = new RealCoord(StartSettings.Row, StartSettings.Column);
            Array = new Array2<RightCoord, Index2<RealCoord>>(SetInfoRight);
            SelectedTileCoord.SetToNull();

            Generate(random);
        }
        void Generate(System.Random random) {
            if (StartSettings.Full) {
                foreach (var indexRight in SetInfoRight) {
                    // Point reflection of the grid. Example: in a 3×3 grid, home cell (0,0) goes
                    // to real (2,2) and (0,1) goes to (2,1).
                    var realCoord = new Index2<RealCoord>(SetInfoReal.RowCount - indexRight.Row - 1, SetInfoReal.ColumnCount - indexRight.Column - 1);
                    Array.Set(indexRight, realCoord);
                }
                // The Full mode gets only 3 random swaps on top of the reflection; the other mode
                // gets 50 on top of the solved grid.
                foreach (var unused in Helper.Traverse(3)) {
                    SwapTiles(random);
                }
            }
            else {
                foreach (var indexRight in SetInfoRight) {
                    Array.Set(indexRight, indexRight.ToOtherIndex<RealCoord>());
                }

                foreach (var unused in Helper.Traverse(50)) {
                    SwapTiles(random);
                }
            }

        }
        void SwapTiles(System.Random random) {
            var leftCoord = SetInfoRight.GetRandom(random);
            var rightCoord = SetInfoRight.GetRandom(random);
            // The two cells are drawn independently, so they can coincide; such a pass makes no
            // swap.
            if (leftCoord != rightCoord) {
                Array.Swap(leftCoord, rightCoord);
            }
        }
        public bool CanMove(Index2<RealCoord> realPosition1, Index2<RealCoord> realPosition2) {
            return ArrayHelper.IsNear(realPosition1, realPosition2);
        }
        public MoveResult Move(Index2<RealCoord> realPosition1, Index2<RealCoord> realPosition2) {
            if (!CanMove(realPosition1, realPosition2)) throw new Exception();
            // Both real positions are expected to be held by some tile; .Value is read without
            // checking.
            var rightCoord1 = Array.FindIndex(i => i.IsEqual(realPosition1)).Value;
            var rightCoord2 = Array.FindIndex(i => i.IsEqual(realPosition2)).Value;
            Array.Swap(rightCoord1, rightCoord2);
            CheckComplete();

            var process = new MoveResult();
            var frontFirstMirrorRender = process.Add(new MirrorMovePuzzleFxProcess(rightCoord1, rightCoord2));
            // The 0.333 timeout is part of the same result as the swap, which makes
            // FxController.InProcess report true for a moment and throttles the next drag swap.
            var timeout = process.Add(new TimeoutFxProcess(0.333f, FxProcess.GroupType.PuzzleSimple));

            return process;
        }
        public override bool IsComplete() {
            // Solved when every tile's real cell converts back to its own home index.
            return Array.TraverseWithSetIndex().All(pair => {
                var realCoord = pair.Object;
                return realCoord.ToOtherIndex<RightCoord>() == pair.Index;
            });
        }
    }
}
