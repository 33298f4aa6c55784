/*
 * Models a sliding-tiles puzzle with one or more holes. Array maps each tile's home coordinate to
 * the cell it now sits in, and HoleArray lists the cells that are holes; hole tiles are ordinary
 * entries of Array, so both must change together, which Move2 does. Generation starts from the
 * solved layout and scrambles it with random legal hole slides. Move checks and applies one slide
 * and returns the effects that animate it, adding a final shift and hole reveal when the puzzle is
 * solved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CategoryTheoryLib;
using MosaicStateLib;
using StateMachineDataLib;
using UtilsLib;

namespace PuzzleStateLib
{
    class Puzzle4Progress : PuzzleProgress<Puzzle4StartSettings>
    {
        public const int DirectionCount = 4;
        public RightCoord SetInfoRight;
        public RealCoord SetInfoReal;
        /// <summary>
        /// Indexed by home position, with the current cell as the value; Generate starts it as the
        /// identity mapping.
        /// </summary>
        public Array2<RightCoord, Index2<RealCoord>> Array;
        /// <summary>
        /// Its length equals StartSettings.Hole, and each entry is the current cell of one hole.
        /// </summary>
        public Array1<HoleSetInfo, Index2<RealCoord>> HoleArray;
        public Maybe<Index2<RightCoord>> SelectedTileCoord;

        public Puzzle4Progress(Random random, Puzzle4StartSettings startSettings) : base(startSettings)
        {
            SetInfoRight = new RightCoord(StartSettings.Row, StartSettings.Column, 0, 0);
            SetInfoReal = new RealCoord(StartSettings.Row, StartSettings.Column, 0, 0);
            Array = new Array2<RightCoord, Index2<RealCoord>>(SetInfoRight);
            SelectedTileCoord.SetToNull();

            Generate(random);
        }
        void Generate(Random random)
        {
            foreach (Index2<RightCoord> rightCoord in Array.TraverseIndex())
            {
                Array.Set(rightCoord, rightCoord.ToOtherIndex<RealCoord>());
            }

            int holeSize = StartSettings.Hole;
            HoleArray = new Array1<HoleSetInfo, Index2<RealCoord>>(new HoleSetInfo(holeSize));
            foreach (Index1<HoleSetInfo> index1 in HoleArray.TraverseIndex())
            {
                // Holes start in the last column at the last holeSize values of the first
                // coordinate: with 4 rows, 4 columns and 2 holes they are (2,3) and (3,3).
                HoleArray[index1] = new Index2<RealCoord>(SetInfoRight.Count1 - holeSize + index1.Value, SetInfoRight.Count2 - 1);
            }

            List<Index1<HoleSetInfo>> holeIndices = HoleArray.TraverseIndex().ToList();
            // Scrambling only by legal slides from the solved layout keeps the puzzle solvable;
            // with Iteration 0 it starts solved.
            foreach (int shiftIteration in Helper.Traverse(StartSettings.Iteration))
            {
                Index1<HoleSetInfo> selectedHoleIndex = Helper.GetRandom(holeIndices, random);

                int direction = random.Next(DirectionCount);
                // shiftSize is 0 to 4, and 0 makes this pass do nothing.
                int shiftSize = random.Next(5);

                IndexDelta2<RealCoord> delta = GetDelta(direction);
                for (int i = 0; i < shiftSize; i++)
                {
                    Index2<RealCoord> holeRealPosition = HoleArray[selectedHoleIndex];
                    Index2<RealCoord> realPosition1 = holeRealPosition.Plus(delta);
                    // The hole walks one cell per step in the chosen direction, stopping early at
                    // the grid edge or when the neighbour is another hole and CanMove fails.
                    if (SetInfoReal.InRange(realPosition1) && CanMove(realPosition1, holeRealPosition))
                    {
                        Index2<RightCoord> rightPosition1;
                        Index2<RightCoord> rightPosition2;
                        Move2(realPosition1, holeRealPosition, out rightPosition1, out rightPosition2);
                        HoleArray[selectedHoleIndex] = realPosition1;
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Maps 0 to 3 to a unit step along the first or second coordinate; Next(4) in Generate
        /// produces only these values, so the default case is not reached from there.
        /// </summary>
        IndexDelta2<RealCoord> GetDelta(int direction)
        {
            switch (direction)
            {
                case 0:
                    return new IndexDelta2<RealCoord>(-1, 0);
                case 1:
                    return new IndexDelta2<RealCoord>(1, 0);
                case 2:
                    return new IndexDelta2<RealCoord>(0, -1);
                case 3:
                    return new IndexDelta2<RealCoord>(0, 1);
                default:
                    throw new ImpossibleHappenException();
            }
        }

        /// <summary>
        /// True only when IsNear holds, the first cell is not a hole and the second one is: a tile
        /// may slide into a hole, but two holes or two tiles never swap.
        /// </summary>
        public bool CanMove(Index2<RealCoord> realPosition1, Index2<RealCoord> realPosition2)
        {
            if (realPosition1.IsNear(realPosition2))
            {
                Maybe<Index1<HoleSetInfo>> hole1 = HoleArray.FindIndex(i => CompareHelper.IsEqual(i, realPosition1));
                Maybe<Index1<HoleSetInfo>> hole2 = HoleArray.FindIndex(i => CompareHelper.IsEqual(i, realPosition2));
                return hole1.IsNothing && hole2.IsJust;
            }

            return false;
        }

        public MoveResult Move(Index2<RealCoord> realPosition1, Index2<RealCoord> realPosition2)
        {
            if (!CanMove(realPosition1, realPosition2))
            {
                throw new Exception();
            }

            Index2<RightCoord> rightPosition1;
            Index2<RightCoord> rightPosition2;
            Move2(realPosition1, realPosition2, out rightPosition1, out rightPosition2);

            CheckComplete();
            MoveResult moveResult = new MoveResult();

            // The tile goes to the old hole cell and the hole tile takes the tile's old cell; the
            // 0.3 s timeout waits on the first of these.
            FifteenMovePuzzleFxProcess fifteenMovePuzzleFxProcess = moveResult.Add(new FifteenMovePuzzleFxProcess(rightPosition1, realPosition2));
            moveResult.Add(new FifteenMovePuzzleFxProcess(rightPosition2, realPosition1));
            TimeoutFxProcess timeoutFxProcess = moveResult.Add(new TimeoutFxProcess(0.3f, FxProcess.GroupType.PuzzleSimple));
            timeoutFxProcess.StartAfter(fifteenMovePuzzleFxProcess);

            // When every tile sits one column right of home, extra effects slide all renders back
            // to their home cells after the timeout; only the view changes, while Array and
            // HoleArray keep their shifted state.
            if (IsCompleteRight())
            {
                ShifteAllLeft(moveResult, timeoutFxProcess);
            }

            if (IsComplete())
            {
                DummyFxProcess dummyFxProcess = moveResult.Add(new DummyFxProcess());
                // The dummy waits for every effect added so far, so the hole reveal and the 1 s
                // win timeout begin only after all sliding has finished.
                dummyFxProcess.StartAfter(moveResult.TraverseFxProcess());

                FifteenShowHoleFxProcess fifteenShowHoleFxProcess = moveResult.Add(new FifteenShowHoleFxProcess());
                fifteenShowHoleFxProcess.StartAfter(dummyFxProcess);

                TimeoutFxProcess winTimeoutFxProcess= moveResult.Add(new TimeoutFxProcess(1.0f, FxProcess.GroupType.PuzzleSimple));
                winTimeoutFxProcess.StartAfter(dummyFxProcess);
            }

            return moveResult;
        }

        void ShifteAllLeft(MoveResult moveResult, FxProcess fxProcess)
        {
            foreach (ObjectSetIndexPair<Index2<RightCoord>, Index2<RealCoord>> pair in Array.TraverseWithSetIndex())
            {
                Index2<RightCoord> rightPosition = pair.Index;
                Index2<RealCoord> rightPositionOther = rightPosition.ToOtherIndex<RealCoord>();
                FifteenMovePuzzleFxProcess fifteenMovePuzzleFxProcess = moveResult.Add(new FifteenMovePuzzleFxProcess(rightPosition, rightPositionOther));
                fifteenMovePuzzleFxProcess.StartAfter(fxProcess);
            }
        }

        /// <summary>
        /// rightPosition1 is the tile that was at realPosition1 and rightPosition2 the hole tile at
        /// realPosition2; their cells are swapped and the hole entry moves to realPosition1. Throws
        /// if realPosition2 holds no hole.
        /// </summary>
        void Move2(Index2<RealCoord> realPosition1, Index2<RealCoord> realPosition2, out Index2<RightCoord> rightPosition1, out Index2<RightCoord> rightPosition2)
        {
            Maybe<Index1<HoleSetInfo>> hole = HoleArray.FindIndex(i => CompareHelper.IsEqual(i, realPosition2));
            if (hole.IsNothing)
            {
                throw new ImpossibleHappenException();
            }

            rightPosition1 = Array.FindIndex(i => CompareHelper.IsEqual(i, realPosition1)).Value;
            rightPosition2 = Array.FindIndex(i => CompareHelper.IsEqual(i, realPosition2)).Value;

            Array[rightPosition1] = realPosition2;
            Array[rightPosition2] = realPosition1;

            HoleArray[hole.Value] = realPosition1;
        }

        public override bool IsComplete()
        {
            return IsCompleteLeft() || IsCompleteRight();
        }

        public bool IsCompleteLeft()
        {
            return Array.TraverseWithSetIndex().All(pair => IsHole(pair.Object) || pair.Index == pair.Object.ToOtherIndex<RightCoord>());
        }

        public bool IsCompleteRight()
        {
            // Object plus (0,-1) must equal the home index, so the tile whose home is (1,0) must
            // be in cell (1,1).
            return Array.TraverseWithSetIndex().All(pair => IsHole(pair.Object) || pair.Index == pair.Object.Plus(new IndexDelta2<RealCoord>(0, -1)).ToOtherIndex<RightCoord>());
        }

        public bool IsHole(Index2<RealCoord> realCoord)
        {
            return HoleArray.FindIndex(p => CompareHelper.IsEqual(p, realCoord)).IsJust;
        }
    }
}
