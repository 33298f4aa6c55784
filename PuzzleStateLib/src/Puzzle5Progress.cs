/*
 * Holds the state of a sliding puzzle where whole rows and columns wrap around. Array maps each
 * tile's home cell (RightCoord) to the cell it now occupies (RealCoord). The constructor starts
 * from the solved layout, and Generate scrambles it with random column and row shifts through the
 * same GetMoveDictionary path that Move uses for player drags. Move first finds the extra
 * wrap-around tile for the animation, then applies the shift, checks completion and returns a
 * shift effect followed by a half-second pause. GetList is the lookup both paths rely on to find
 * which tiles sit in a given real row or column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CategoryTheoryLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;
using Random = System.Random;

namespace PuzzleStateLib
{
    class Puzzle5Progress: PuzzleProgress<Puzzle5StartSettings>
    {
        /// <summary>
        /// Grid shape in home-cell coordinates, built from the same row and column counts as
        /// SetInfoReal, so the two index sets have the same size.
        /// </summary>
        public RightCoord SetInfoRight;
        public RealCoord SetInfoReal;
        /// <summary>
        /// Keyed by home cell, valued by current cell; the puzzle is solved when every entry maps a
        /// cell to itself (see IsComplete).
        /// </summary>
        public Array2<RightCoord, Index2<RealCoord>> Array;
        public Maybe<Index2<RightCoord>> SelectedTileCoord;


        public Puzzle5Progress(Random random, Puzzle5StartSettings startSettings): base(startSettings)
        {
            SetInfoRight = new RightCoord(StartSettings.Row, StartSettings.Column, 0, 0);
            SetInfoReal = new RealCoord(StartSettings.Row, StartSettings.Column, 0, 0);
            Array = new Array2<RightCoord, Index2<RealCoord>>(SetInfoRight);
            SelectedTileCoord.SetToNull();
            
            // Generate reads SetInfoReal and Array, so it must run after both are built.
            Generate(random);
        }

        private void Generate(Random random)
        {
            // Start from the solved layout: each tile sits on its own home cell.
            foreach (var coord in Array.TraverseIndex()) Array.Set(coord, coord.ToOtherIndex<RealCoord>());

            var coordRealList = SetInfoReal.ToList();

            // Each iteration picks one random cell v, rolls its column by a random 0..RowCount-1
            // rows, then rolls the real row through v by a random 0..ColumnCount-1 columns; a draw
            // of 0 leaves that line unchanged.
            foreach (var i in Helper.Traverse(StartSettings.Iteration))
            {
                var v = Helper.GetRandom(coordRealList, random);

                var vDelta = new IndexDelta2<RealCoord>(random.Next(SetInfoReal.RowCount), 0);
                var vInfoMoveDictionary = GetMoveDictionary(v, DragDirectionType.Vertical, vDelta);
                // The dictionary is fully built from the old values before any write, so assigning
                // its entries afterwards moves the whole line at once.
                foreach (var pair in vInfoMoveDictionary) Array[pair.Key] = pair.Value;


                var hDelta = new IndexDelta2<RealCoord>(0, random.Next(SetInfoReal.ColumnCount));
                var hInfoMoveDictionary = GetMoveDictionary(v, DragDirectionType.Horisontal, hDelta);
                foreach (var pair in hInfoMoveDictionary) Array[pair.Key] = pair.Value;
            }
        }

        /// <summary>
        /// Computes, without changing Array, where each tile of the line through realPosition ends
        /// up: its current cell plus shift, passed through SetInfoReal.Mod to fold it back into the
        /// grid. With modular wrapping on a 4-column row, a tile at column 3 shifted by +1 maps to
        /// column 0.
        /// </summary>
        public Dictionary<Index2<RightCoord>, Index2<RealCoord>> GetMoveDictionary(Index2<RealCoord> realPosition, DragDirectionType direction, IndexDelta2<RealCoord> shift)
        {
            var moveDictionay = new Dictionary<Index2<RightCoord>, Index2<RealCoord>>();

            var list = GetList(realPosition, direction);
            foreach (var rightCoord in list)
            {
                var realCoord = Array[rightCoord];
                realCoord = realCoord.Plus(shift);
                realCoord = SetInfoReal.Mod(realCoord);

                moveDictionay.Add(rightCoord, realCoord);
            }

            return moveDictionay;
        }

        /// <summary>
        /// positionDelta is the visual drag offset; here only its sign is used, to pick the side
        /// the wrap-around tile appears on, and it is handed on to the shift effect.
        /// </summary>
        public MoveResult Move(Index2<RealCoord> realPosition, DragDirectionType direction, IndexDelta2<RealCoord> shift, Vector3 positionDelta)
        {
            Index2<RightCoord> a;
            Index2<RealCoord> b;
            // Must run before Array is updated, because it searches the current layout for the
            // tile that will wrap.
            GetAdditionalPuzzleTile(realPosition, direction, positionDelta, shift, out a, out b);

            var moveDictionay = GetMoveDictionary(realPosition, direction, shift);
            foreach (var pair in moveDictionay) Array[pair.Key] = pair.Value;

            // CheckComplete sees the new layout, since Array was written just above.
            CheckComplete();

            var moveResult = new MoveResult();

            var fx = moveResult.Add(new ShiftFxProcess(moveDictionay, positionDelta, a, b));
            var fx2 = moveResult.Add(new TimeoutFxProcess(0.5f, StateMachineDataLib.FxProcess.GroupType.PuzzleSimple));

            // The pause only starts once the shift effect has finished.
            fx2.StartAfter(fx);

            return moveResult;
        }


        /// <summary>
        /// Walks every real cell of the row (Horisontal) or column (Vertical) through realCoord in
        /// index order and yields the home cell of the tile found there by a linear search of
        /// Array. Any other direction, including None, throws once enumeration starts, since this
        /// is an iterator.
        /// </summary>
        public IEnumerable<Index2<RightCoord>> GetList(Index2<RealCoord> realCoord, DragDirectionType direction)
        {
            if (direction == DragDirectionType.Horisontal)
            {
                var row = SetInfoReal.Projector1.GetProj(realCoord);

                foreach (var column in SetInfoReal.Projector2.SetInfo)
                {
                    var realCoord2 = SetInfoReal.GetIndex(row, column);

                    yield return Array.FindIndex(r => r == realCoord2).Value;
                }
            }
            else if (direction == DragDirectionType.Vertical)
            {
                var column = SetInfoReal.Projector2.GetProj(realCoord);

                foreach (var row in SetInfoReal.Projector1.SetInfo)
                {
                    var realCoord2 = SetInfoReal.GetIndex(row, column);

                    yield return Array.FindIndex(r => r == realCoord2).Value;
                }
            }
            else { throw new Exception(); }
        }

        /// <summary>
        /// Chooses which end of the dragged line gets the extra tile. Dragging right (x &gt; 0) or
        /// down (y &lt; 0) picks the tile landing on the last index and offsets it by the negated
        /// period; otherwise it takes the first index and offsets by plus one period.
        /// </summary>
        public void GetAdditionalPuzzleTile(Index2<RealCoord> selectedRealCoord, DragDirectionType direction, Vector3 positionDelta, IndexDelta2<RealCoord> shift, out Index2<RightCoord> rightCoord, out Index2<RealCoord> realCoord)
        {
            if (direction == DragDirectionType.Horisontal)
            {
                var projRow = SetInfoReal.Projector1;
                var projColumn = SetInfoReal.Projector2;
                var proj = projRow.GetProj(selectedRealCoord);

                if (positionDelta.x > 0)
                {
                    GetAdditionalPuzzleTile(projRow, projColumn, proj, projColumn.SetInfo.MaxIndex, shift, projColumn.SetInfo.GetPeriod().Invert(), out rightCoord, out realCoord);
                }
                else
                {
                    GetAdditionalPuzzleTile(projRow, projColumn, proj, projColumn.SetInfo.MinIndex, shift, projColumn.SetInfo.GetPeriod(), out rightCoord, out realCoord);
                }
            }
            else if (direction == DragDirectionType.Vertical)
            {
                var projColumn = SetInfoReal.Projector2;
                var projRow = SetInfoReal.Projector1;
                var proj = projColumn.GetProj(selectedRealCoord);

                if (positionDelta.y < 0)
                {
                    GetAdditionalPuzzleTile(projColumn, projRow, proj, projRow.SetInfo.MaxIndex, shift, projRow.SetInfo.GetPeriod().Invert(), out rightCoord, out realCoord);
                }
                else
                {
                    GetAdditionalPuzzleTile(projColumn, projRow, proj, projRow.SetInfo.MinIndex, shift, projRow.SetInfo.GetPeriod(), out rightCoord, out realCoord);
                }
            }
            else
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// Generic over which axis stays fixed (TConst) and which moves (TVar). Finds the first
        /// tile in the fixed line whose shifted, wrapped cell sits at mostIndex. It returns that
        /// tile's home cell and that cell moved by period along the moving axis, giving a second
        /// position for the same tile on the opposite side of the line. The moved coordinate is not
        /// wrapped again.
        /// </summary>
        private void GetAdditionalPuzzleTile<TConst, TVar>(IProjector<RealCoord, TConst> projectorConst, IProjector<RealCoord, TVar> projectorVar, Index1<TConst> projConst, Index1<TVar> mostIndex, IndexDelta2<RealCoord> shift, IndexDelta1<TVar> period, out Index2<RightCoord> rightCoord, out Index2<RealCoord> realCoord) where TConst : SetInfo1<TConst> where TVar : SetInfo1<TVar>
        {
            var pair = Array.TraverseWithSetIndex().First(pair2 => projectorConst.GetProj(pair2.Object) == projConst && projectorVar.GetProj(SetInfoReal.Mod(pair2.Object.Plus(shift))) == mostIndex);
            rightCoord = pair.Index;

            var realCoordAdditional = pair.Object.Plus(shift);
            realCoordAdditional = SetInfoReal.Mod(realCoordAdditional);

            projectorVar.SetProj(ref realCoordAdditional, projectorVar.GetProj(realCoordAdditional).Plus(period));

            realCoord = realCoordAdditional;
        }

        public override bool IsComplete()
        {
            // Solved when every tile's current cell, read as a home-cell index, equals its key.
            return Array.TraverseWithSetIndex().All(pair => pair.Object.ToOtherIndex<RightCoord>() == pair.Index);
        }

        public enum DragDirectionType
        {
            None,
            Horisontal,
            Vertical,
        }
    }
}
