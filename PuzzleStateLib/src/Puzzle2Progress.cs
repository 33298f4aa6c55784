/*
 * Holds the memory-match puzzle's game state: which image sits in each cell, which cells are
 * solved, and the face-up cells of the group being built. Generate fills the grid at random with
 * runs of MatchCount equal images. Open checks a click and compares it with the first open cell.
 * It then returns a MoveResult of chained effect processes for the fx side to play, and checks
 * completion. The puzzle is complete once every cell is solved.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using StateMachineDataLib;
using CategoryTheoryLib;
using UtilsLib;

namespace PuzzleStateLib
{
    class Puzzle2Progress : PuzzleProgress<Puzzle2StartSettings>
    {
        public readonly PuzzleImageSetInfo1 PuzzleImageSetInfo1;
        public readonly RightCoord SetInfo;
        public Array2<RightCoord, Index1<PuzzleImageSetInfo1>> Array;
        public Array2<RightCoord, bool> Solved;
        /// <summary>
        /// These are the face-up cells of the unfinished group, in click order. All of them share
        /// one image, because a mismatch clears the list.
        /// </summary>
        public readonly List<Index2<RightCoord>> OpenedList = new List<Index2<RightCoord>>();


        public Puzzle2Progress(Random random, Puzzle2StartSettings startSettings) : base(startSettings)
        {
            StartSettings = startSettings;
            PuzzleImageSetInfo1 = new PuzzleImageSetInfo1(startSettings.ImageCount);
            SetInfo = new RightCoord(StartSettings.Row, StartSettings.Column, 0, 0);
            Array = new Array2<RightCoord, Index1<PuzzleImageSetInfo1>>(SetInfo);
            Solved = new Array2<RightCoord, bool>(SetInfo);
            Generate(random);
        }

        /// <summary>
        /// Images are emitted in passes, each image MatchCount times in a row. With MatchCount 2
        /// and images A and B, the sequence is A, A, B, B, A, A, and so on, and each value goes to
        /// a random cell from positionList. The loop ends as soon as positionList is empty.
        /// </summary>
        private void Generate(Random random)
        {
            List<Index2<RightCoord>> positionList = Array.TraverseIndex().ToList();
            foreach (var index in Helper.TraverseInteger(0).SelectMany(i => PuzzleImageSetInfo1.SelectMany(imageIndex => Helper.Traverse(StartSettings.MatchCount).Select(p => imageIndex))))
            {
                var coord = Helper.PeekRandom(positionList, random);
                Array.Set(coord, index);
                if (positionList.Any() == false)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// A cell cannot be opened if it is solved or already in the current group. This rejects a
        /// second click on a face-up cell.
        /// </summary>
        public bool CanOpen(Index2<RightCoord> index)
        {
            if (Solved.Get(index))
            {
                return false;
            }
            if (OpenedList.Any(cell => cell == index))
            {
                return false;
            }
           return true;
        }
        
        public MoveResult Open(Index2<RightCoord> coord)
        {
            // Open throws on any cell CanOpen rejects, so callers must check CanOpen first.
            if (!CanOpen(coord))
            {
                throw new Exception();
            }

            var moveResultType = MoveResultType.Ok;
            // A click on an empty group is always Ok. Otherwise the new cell is compared only with
            // the first open cell. For example, with MatchCount 3 and two matching cells open, 2 +
            // 1 == 3, so the group completes.
            if (OpenedList.Count > 0)
            { 
                var firstCoord = OpenedList[0];
                var firstIndex = Array[firstCoord];
                var secondIndex = Array[coord];
                if (firstIndex != secondIndex)
                {
                    moveResultType = MoveResultType.Fail;
                }
                else if (OpenedList.Count + 1 == StartSettings.MatchCount)
                {
                    moveResultType = MoveResultType.OpenAll;
                }
            }
            var moveResult = new MoveResult();
            switch (moveResultType)
            {
                case MoveResultType.Ok:
                    {
                        OpenedList.Add(coord);
                        moveResult.Add(new OpenPuzzleFxProcess(coord));
                        break;
                    }
                case MoveResultType.OpenAll:
                    {
                        // finalList copies the group before OpenedList is cleared below, so the
                        // hide effect still receives every cell of the group.
                        var finalList = new List<Index2<RightCoord>>(OpenedList) { coord };

                        // The group is marked solved before the effects are built. A click during
                        // the effects therefore cannot reopen these cells.
                        foreach(var op in OpenedList)
                        {
                            Solved[op] = true;
                        }
                        Solved[coord] = true;
                        OpenedList.Clear();
                        var openPuzzle1Fx = moveResult.Add(new OpenPuzzleFxProcess(coord));
                        var delay = moveResult.Add(new TimeoutFxProcess(1f, FxProcess.GroupType.PuzzleSimple));
                        var hidePuzzle2 = moveResult.Add(new HidePuzzleFxProcess(finalList));
                        var delay2 = moveResult.Add(new TimeoutFxProcess(1f, FxProcess.GroupType.PuzzleSimple));
                        // The chain runs in this order: the last tile opens, then a 1 delay, then
                        // the whole group hides, then a trailing 1 delay.
                        delay.StartAfter(openPuzzle1Fx);
                        hidePuzzle2.StartAfter(delay);
                        delay2.StartAfter(hidePuzzle2);
                        break;
                    }
                case MoveResultType.Fail:
                    {
                        // On a mismatch the group is dropped at once, so the next click starts a
                        // new group. Meanwhile the effects open the clicked tile and, after a 1
                        // delay, close every cell of the old group, including the clicked one.
                        var list = new List<Index2<RightCoord>>(OpenedList) { coord };
                        OpenedList.Clear();
                        moveResult.Add(new OpenPuzzleFxProcess(coord));
                        var delay = moveResult.Add(new TimeoutFxProcess(1f, FxProcess.GroupType.PuzzleSimple));
                        var closePuzzleFx = moveResult.Add(new ClosePuzzleFxProcess(list));
                        closePuzzleFx.StartAfter(delay);
                        break;
                    }
            }
            CheckComplete();
            return moveResult;
        }

        public override bool IsComplete()
        {
            // True only when every entry of Solved is set.
            return Solved.All(a => a);
        }

        /// <summary>
        /// Outcome of one click. It is chosen in Open before any state changes.
        /// </summary>
        private enum MoveResultType
        {
            Fail = 0,
            Ok = 1,
            OpenAll = 2,
        }
    }
}
