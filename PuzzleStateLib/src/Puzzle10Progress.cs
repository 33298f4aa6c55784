/*
 * Runs a sliding, gravity-style tile puzzle. Array maps each tile's home cell (a RightCoord index)
 * to the real cell it occupies now. At start every tile sits at home, then only tiles outside the
 * top row are shuffled, so top-row cells begin free. StartDrag lifts a tile and lets the tiles
 * above it fall into the gap. EndDrag drops the lifted tile into the nearest column with a free
 * cell. Both return MoveResult effects for the renderer, and SelectedTileCoord holds the lifted
 * tile between the two calls.
 */
using CategoryTheoryLib;
using MosaicStateLib;
using StateMachineDataLib;
using System;
using System.Collections.Generic;
using System.Linq;
using UtilsLib;

namespace PuzzleStateLib {
    class Puzzle10Progress : PuzzleProgress<Puzzle10StartSettings> {

        public RightCoord SetInfoRight;
        public RealCoord SetInfoReal;
        /// <summary>
        /// Indexed by home cell; each value is the tile's current real cell. The puzzle is solved
        /// when every value converts back to its own index.
        /// </summary>
        public Array2<RightCoord, Index2<RealCoord>> Array;
        /// <summary>
        /// Just only during a drag. StartDrag throws if it is already set, and EndDrag and
        /// FindIndex2 read .Value, so the calls must alternate StartDrag, EndDrag.
        /// </summary>
        public Maybe<Index2<RightCoord>> SelectedTileCoord;

        public Puzzle10Progress(System.Random random, Puzzle10StartSettings startSettings) : base(startSettings) {

            SetInfoRight = new RightCoord(StartSettings.Row, StartSettings.Column);
            SetInfoReal = new RealCoord(StartSettings.Row, StartSettings.Column);
            Array = new Array2<RightCoord, Index2<RealCoord>>(SetInfoRight);
            SelectedTileCoord.SetToNull();

            Generate(random);
        }
        void Generate(System.Random random) {
            // Begin solved. The shuffle then permutes values only among non-top-row entries, so
            // top-row tiles keep their home cells and no shuffled tile lands in the top row.
            foreach (var indexRight in SetInfoRight) {
                Array.Set(indexRight, indexRight.ToOtherIndex<RealCoord>());
            }
            //Generate new values
            this.Array.Shuffle(random, TraverseExceptFirstRow());

        }
        /// <summary>
        /// Yields every cell outside the minimum row, row by row. Top-row tiles are never shuffled
        /// or found by searches, so the real cells they hold count as free.
        /// </summary>
        IEnumerable<Index2<RightCoord>> TraverseExceptFirstRow() {
            foreach (var indexRight1 in SetInfoRight.Projector1.SetInfo) {
                if (indexRight1 != SetInfoRight.Projector1.SetInfo.MinIndex) {
                    foreach (var indexRight2 in SetInfoRight.Projector2.SetInfo) {
                        yield return SetInfoRight.GetIndex(indexRight1, indexRight2);
                    }
                }
            }
        }
        public bool IsDrag() {
            return SelectedTileCoord.IsJust;
        }
        /// <summary>
        /// Starting from the lifted tile's real cell, each pass looks one row up (row −1). It moves
        /// the tile found there down into the gap, records a move effect, then shifts the gap up,
        /// and it stops at the first row with no tile. Example: lifting from row 3 while rows 1 and
        /// 2 hold tiles moves row 2 to 3 and row 1 to 2, then stops if row 0 is free. The lifted
        /// tile keeps its old real cell until EndDrag.
        /// </summary>
        public MoveResult StartDrag(Index2<RightCoord> rightCoord) {
            if (SelectedTileCoord.IsJust) throw new Exception();
            var emptyRealCoord = Array[rightCoord];
            SelectedTileCoord = new Maybe<Index2<RightCoord>>(rightCoord);
            Maybe<Index2<RightCoord>> fallIndex;
            fallIndex = new Maybe<Index2<RightCoord>>();
            var process = new MoveResult();
            do {
                var nextEmptyIndex = emptyRealCoord.Plus(new IndexDelta2<RealCoord>(-1, 0));
                fallIndex = FindIndex(nextEmptyIndex);
                if (fallIndex.IsJust) {
                    process.Add(new Puzzle10MovePuzzleFxProcess(fallIndex.Value, emptyRealCoord));
                    Array[fallIndex.Value] = emptyRealCoord;
                }
                emptyRealCoord = nextEmptyIndex;
            } while (fallIndex.IsJust);
            return process;
        }
        /// <summary>
        /// Linear search over non-top-row tiles. It returns Nothing when none occupies realCoord,
        /// which ends the fall loop.
        /// </summary>
        public Maybe<Index2<RightCoord>> FindIndex(Index2<RealCoord> realCoord) {
            foreach (var indexRight in TraverseExceptFirstRow()) {
                if (Array[indexRight] == realCoord) {
                    return new Maybe<Index2<RightCoord>>(indexRight);
                }
            }
            return Maybe < Index2<RightCoord>>.Nothing();
        }
        /// <summary>
        /// Same search, but it skips the dragged tile, whose stale real cell would otherwise look
        /// occupied.
        /// </summary>
        public Maybe<Index2<RightCoord>> FindIndex2(Index2<RealCoord> realCoord) {
            foreach (var indexRight in TraverseExceptFirstRow()) {
                if (Array[indexRight] == realCoord && indexRight != SelectedTileCoord.Value) {
                    return new Maybe<Index2<RightCoord>>(indexRight);
                }
            }
            return Maybe<Index2<RightCoord>>.Nothing();
        }
        /// <summary>
        /// Places the dragged tile, clears the drag and checks completion. On a solve, a dummy
        /// effect waits for the effects already added; the hole reveal and a one-second timeout
        /// both start after it, so they run together once the drop ends.
        /// </summary>
        public MoveResult EndDrag(Index1<RealColumn> realColumn) {
            var emptyRealIndex = FindNearestEmptyColumn(realColumn);
            Array[SelectedTileCoord.Value] = emptyRealIndex;
            var process = new MoveResult();
            process.Add(new Puzzle10DropPuzzleFxProcess(SelectedTileCoord.Value, emptyRealIndex));
            SelectedTileCoord = Maybe<Index2<RightCoord>>.Nothing();
            CheckComplete();
            if(IsComplete()) {
                var dummy = process.Add(new DummyFxProcess());
                dummy.StartAfter(process.TraverseFxProcess());
                var holeFxProcess = process.Add(new Puzzle10ShowHoleFxProcess());
                holeFxProcess.StartAfter(dummy);
                var timeout = process.Add(new TimeoutFxProcess(1f, FxProcess.GroupType.PuzzleSimple));
                timeout.StartAfter(dummy);
            }
            return process;
        }

        /// <summary>
        /// For each delta from Helper.Traverse(20), it tries column+delta before column−delta, so
        /// at equal distance the higher column wins. Out-of-range columns return Nothing from
        /// FindEmpty, and the method throws if no column within the range has a free cell.
        /// </summary>
        Index2<RealCoord> FindNearestEmptyColumn(Index1<RealColumn> realColumn) {
            foreach (var delta in Helper.Traverse(20)) {
                var realRow = FindEmpty(realColumn.Plus(delta));
                if (realRow.IsJust) {
                    return SetInfoReal.GetIndex(realRow.Value, realColumn.Plus(delta));
                }
                var realRowPlus = FindEmpty(realColumn.Plus(-delta));
                if (realRowPlus.IsJust) {
                    return SetInfoReal.GetIndex(realRowPlus.Value, realColumn.Plus(-delta));
                }
            }
            throw new Exception();
        }
        Maybe<Index1<RealRow>> FindEmpty(Index1<RealColumn> realColumn) {
            if (!SetInfoReal.Projector2.SetInfo.InRange(realColumn)) return Maybe<Index1<RealRow>>.Nothing();
            // Rows are scanned from the highest index down, so the result is the free cell with
            // the largest row index. The search ignores the dragged tile.
            foreach (var realRow in SetInfoReal.Projector1.SetInfo.Reverse()) {
                var realCoord = SetInfoReal.GetIndex(realRow, realColumn);
                if(FindIndex2(realCoord).IsNothing) {
                    return new Maybe<Index1<RealRow>>(realRow);
                }
            }
            return Maybe<Index1<RealRow>>.Nothing();
        }

        public override bool IsComplete() {
            return Array.TraverseWithSetIndex().All(pair => {
                var realCoord = pair.Object;
                return realCoord.ToOtherIndex<RightCoord>() == pair.Index;
            });
        }
    }
}
