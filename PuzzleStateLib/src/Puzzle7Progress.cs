/*
 * Holds the mirror-flip puzzle's state as a permutation: Array maps each tile's home (right)
 * coordinate to the grid cell it currently sits in. The constructor fills it with the identity and
 * shuffles it with random swaps. Move swaps the two tiles found at two adjacent cells and returns
 * the effects to play. The puzzle is complete when every tile is back at its home cell.
 */
using DataBaseLib;
using InterfacesLib;
using StateMachineDataLib;
using System;
using System.Linq;
using CategoryTheoryLib;
using UtilsLib;

namespace PuzzleStateLib
{
    class Puzzle7Progress : PuzzleProgress<Puzzle7StartSettings>
    {
        /// <summary>
        /// Grid size in right coordinates; used as the shape of Array.
        /// </summary>
        public RightCoord SetInfoRight;
        public RealCoord SetInfoReal;
        public Array2<RightCoord, Index2<RealCoord>> Array;
        public Maybe<Index2<RightCoord>> SelectedTileCoord;

        public Puzzle7Progress(Random random,
                               Puzzle7StartSettings startSettings)
            :base(startSettings)
        {
            SetInfoRight = new RightCoord(StartSettings.Row, StartSettings.Column);
            SetInfoReal = new RealCoord(StartSettings.Row, StartSettings.Column);
            // Sized rows × columns; filled by Generate.
            Array = new Array2<RightCoord, Index2<RealCoord>>(SetInfoRight);
            SelectedTileCoord.SetToNull();
            Generate(random);
        }

        void Generate(Random random)
        {
            foreach (var rightCoord in SetInfoRight)
            {
                // Identity layout first: each tile sits in its own home cell.
                Array.Set(rightCoord, rightCoord.ToOtherIndex<RealCoord>());
            }

            // 50 random pair swaps; a draw of the same cell twice is skipped, so fewer than 50
            // swaps may happen. Swapping keeps Array a permutation, so each cell stays held by
            // exactly one tile.
            foreach (var step in Helper.Traverse(50))
            {
                var rightCoord1 = SetInfoRight.GetRandom(random);
                var rightCoord2 = SetInfoRight.GetRandom(random);
                if (rightCoord1 != rightCoord2)
                    Array.Swap(rightCoord1, rightCoord2);
            }
        }

        /// <summary>
        /// Adjacency is whatever ArrayHelper.IsNear defines for two cells.
        /// </summary>
        public bool CanMove(Index2<RealCoord> realPosition1, Index2<RealCoord> realPosition2)
        {
            return ArrayHelper.IsNear(realPosition1, realPosition2);                
        }

        public MoveResult Move(Index2<RealCoord> realPosition1, Index2<RealCoord> realPosition2)
        {
            // Non-adjacent cells are a caller error; callers check CanMove first.
            if (!CanMove(realPosition1, realPosition2))
                throw new Exception();
            // Because Array is a permutation of all cells, each lookup finds exactly one tile, so
            // .Value is present.
            var index1 = Array.FindIndex(i => CompareHelper.IsEqual(i, realPosition1)).Value;
            var index2 = Array.FindIndex(i => CompareHelper.IsEqual(i, realPosition2)).Value;
            Array.Swap(index1, index2);
            // Runs after the swap so the completion check sees the new layout.
            CheckComplete();
            var moveResult = new MoveResult();
            var mirrorMovePuzzleFxProcess = moveResult.Add(new MirrorMovePuzzleFxProcess(index1, index2));
            // The 0.333 s timeout matches the tile flip animator's duration.
            var timeoutFxProcess = moveResult.Add(new TimeoutFxProcess(0.333f, FxProcess.GroupType.PuzzleSimple));
            return moveResult;
        }

        public override bool IsComplete()
        {
            return ArrayHelper.TraverseWithSetIndex(Array)
                              .All(pair =>
                                   {
                                       var realCoord = pair.Object;
                                       return realCoord.ToOtherIndex<RightCoord>() == pair.Index;
                                   });
        }
    }
};
