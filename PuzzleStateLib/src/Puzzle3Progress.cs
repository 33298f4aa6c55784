/*
 * Holds the rotate puzzle's state: a grid of tile directions from 0 to 3, scrambled at random when
 * it is created. Rotate turns one tile a quarter step, re-checks completion and returns the
 * effects that animate the turn. The puzzle counts as solved once every direction is back to 0.
 */
using System;
using System.Linq;
using CategoryTheoryLib;
using StateMachineDataLib;
using UtilsLib;

namespace PuzzleStateLib
{
    class Puzzle3Progress : PuzzleProgress<Puzzle3StartSettings>
    {
        public const int DirectionCount = 4;
        public RightCoord SetInfo;
        public Array2<RightCoord, int> Array;
        public Maybe<Index2<RightCoord>> SelectedTileCoord;

        public Puzzle3Progress(Random random, Puzzle3StartSettings startSettings) : base(startSettings)
        {
            StartSettings = startSettings;
            SetInfo = new RightCoord(StartSettings.Row, StartSettings.Column, 0, 0);
            Array = new Array2<RightCoord, int>(SetInfo);
            SelectedTileCoord.SetToNull();

            Generate(random);
        }
        void Generate(Random random)
        {
            foreach (Index2<RightCoord> rightCoord in Array.TraverseIndex())
            {
                // Next(4) yields 0 to 3, so any tile may start already solved, and a whole grid
                // can even start all zero.
                Array.Set(rightCoord, random.Next(DirectionCount));
            }
        }

        public MoveResult Rotate(Index2<RightCoord> coord)
        {
            int direction = Array.Get(coord);
            // With DirectionCount 4 a tile at direction 3 goes back to 0 rather than on to 4.
            Array.Set(coord, Helper.Mod(direction + 1, DirectionCount));

            CheckComplete();

            MoveResult moveResult = new MoveResult();

            RotatePuzzleFxProcess rotatePuzzleFxProcess = moveResult.Add(new RotatePuzzleFxProcess(coord, 1));
            TimeoutFxProcess timeoutFxProcess = moveResult.Add(new TimeoutFxProcess(0.5f, FxProcess.GroupType.PuzzleSimple));
            timeoutFxProcess.StartAfter(rotatePuzzleFxProcess);

            return moveResult;
        }

        public override bool IsComplete()
        {
            return Array.All(direction => direction == 0);
        }
    }
}
