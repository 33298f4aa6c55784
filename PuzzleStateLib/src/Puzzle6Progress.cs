/*
 * Holds the state of a puzzle whose rows and columns are scrambled. RowArray and ColumnArray map
 * each right (solved) row or column to the real one where it currently sits, and they start as
 * shuffled identities. GetRowList and GetColumnList collect the block of lines around a tile that
 * already sit next to each other in both orders. CanShift checks that such a block can move, and
 * Shift rewrites the arrays and returns an effect for the move. Detach builds an effect for
 * dragged lines without changing the arrays, and IsComplete holds once both arrays are identities.
 */
using CategoryTheoryLib;
using DataBaseLib;
using StateMachineDataLib;
using System;
using System.Collections.Generic;
using System.Linq;
using UtilsLib;

namespace PuzzleStateLib
{
    class Puzzle6Progress : PuzzleProgress<Puzzle6StartSettings>
    {
        public RightCoord SetInfoRight;
        public RealCoord SetInfoReal;

        /// <summary>
        /// RowArray[rightRow] is the real row where that row is drawn; Generate fills both arrays
        /// as permutations.
        /// </summary>
        public Array1<RightRow, Index1<RealRow>> RowArray;
        public Array1<RightColumn, Index1<RealColumn>> ColumnArray;

        public Maybe<Index2<RightCoord>> SelectedTileCoord;

        public Puzzle6Progress(Random random, Puzzle6StartSettings startSettings) : base(startSettings)
        {
            SetInfoRight = new RightCoord(StartSettings.Row, StartSettings.Column, 0, 0);
            SetInfoReal = new RealCoord(StartSettings.Row, StartSettings.Column, 0, 0);

            RowArray = new Array1<RightRow, Index1<RealRow>>(SetInfoRight.Projector1.SetInfo);
            ColumnArray = new Array1<RightColumn, Index1<RealColumn>>(SetInfoRight.Projector2.SetInfo);

            SelectedTileCoord.SetToNull();
            Generate(random);
        }

        /// <summary>
        /// Fills both arrays with the identity (right index i to real index i) and then shuffles
        /// each one with the given Random.
        /// </summary>
        private void Generate(Random random)
        {
            foreach (var rightRow in RowArray.TraverseIndex())
            {
                RowArray.Set(rightRow, rightRow.ToOtherIndex<RealRow>());
            }

            foreach (var rightColumn in ColumnArray.TraverseIndex())
            {
                ColumnArray.Set(rightColumn, rightColumn.ToOtherIndex<RealColumn>());
            }

            ArrayHelper.Shuffle(RowArray, random);
            ArrayHelper.Shuffle(ColumnArray, random);
        }

        public enum DragDirectionType
        {
            None,
            Horisontal,
            Vertical
        }

        /// <summary>
        /// Horisontal yields every real coordinate in realCoord's column, one per row; Vertical
        /// yields every real coordinate in its row; None throws.
        /// </summary>
        public IEnumerable<Index2<RealCoord>> GetList(Index2<RealCoord> realCoord, DragDirectionType direction)
        {
            if (direction == DragDirectionType.Horisontal)
            {
                foreach (var row in SetInfoReal.Projector1.SetInfo)
                {
                    var realCoord2 = SetInfoReal.GetIndex(row, SetInfoReal.Projector2.GetProj(realCoord));
                    yield return realCoord2;
                }
            }
            else if (direction == DragDirectionType.Vertical)
            {
                foreach (var column in SetInfoReal.Projector2.SetInfo)
                {
                    var realCoord2 = SetInfoReal.GetIndex(SetInfoReal.Projector1.GetProj(realCoord), column);
                    yield return realCoord2;
                }
            }
            else throw new Exception();
        }

        public IEnumerable<Index1<RightRow>> GetRowList(Index2<RightCoord> rightCoord)
        {
            return GetListGeneric(rightCoord, SetInfoRight.Projector1, SetInfoReal.Projector1, RowArray);
        }

        public IEnumerable<Index1<RightColumn>> GetColumnList(Index2<RightCoord> rightCoord)
        {
            return GetListGeneric(rightCoord, SetInfoRight.Projector2, SetInfoReal.Projector2, ColumnArray);
        }

        /// <summary>
        /// Returns the tapped line plus its neighbours in right order that also sit beside it in
        /// real order at the same offset. The centre comes first, then lower neighbours going
        /// outward, then higher ones. Example: ColumnArray [2,3,0,1] and tapped right column 1
        /// (real 3). Right 0 is at real 2, so it joins, and right -1 is out of range. On the other
        /// side, real 4 is out of range. The result is [1,0].
        /// </summary>
        public IEnumerable<Index1<TRightIndex>> GetListGeneric<TRightIndex, TRealIndex>(Index2<RightCoord> rightCoord, IProjector<RightCoord, TRightIndex> projectorRight, IProjector<RealCoord, TRealIndex> projectorReal, Array1<TRightIndex, Index1<TRealIndex>> array) 
            where TRightIndex : SetInfo1<TRightIndex>
            where TRealIndex : SetInfo1<TRealIndex>
        {
            var list = new List<Index1<TRightIndex>>();

            var centerRightColumn = projectorRight.GetProj(rightCoord);
            list.Add(centerRightColumn);
            var centerRealColumn = array[centerRightColumn];

            // The shifts -1, -2, … walk toward lower indices; Attach stops at the first gap, so
            // the sequence is read only as far as needed.
            Attach(
                centerRightColumn,
                centerRealColumn,
                list,
                Helper.TraverseInteger(0).Select(i => -1 - i),
                projectorRight,
                projectorReal,
                array);

            Attach(
                centerRightColumn,
                centerRealColumn,
                list,
                Helper
                .TraverseInteger(0)
                .Select(i => 1 + i),
                projectorRight,
                projectorReal,
                array);

            return list;
        }

        void Attach<TRightIndex, TRealIndex>(
            Index1<TRightIndex> centerRightColumn,
            Index1<TRealIndex> centerRealColumn,
            List<Index1<TRightIndex>> list,
            IEnumerable<int> shiftList,
            IProjector<RightCoord, TRightIndex> projectorRight, 
            IProjector<RealCoord, TRealIndex> projectorReal, 
            Array1<TRightIndex, Index1<TRealIndex>> array) 
            where TRightIndex : SetInfo1<TRightIndex>
            where TRealIndex : SetInfo1<TRealIndex>
        {
            // The neighbour at centre+shift joins only if it sits at the centre's real index plus
            // the same shift; the first index out of either range or out of step ends the walk,
            // which keeps the list contiguous.
            foreach (var shift in shiftList)
            {
                var realColumn = centerRealColumn.Plus(shift);
                var rightColumn = centerRightColumn.Plus(shift);

                if (!projectorReal.SetInfo.InRange(realColumn) || !projectorRight.SetInfo.InRange(rightColumn))
                {
                    break;
                }

                if (array[rightColumn] == realColumn)
                {
                    list.Add(rightColumn);
                }
                else
                {
                    break;
                }
            }
        }

        public bool CanShiftColunm(List<Index1<RightColumn>> rightColumnList, int shift)
        {
            return CanShiftGeneric(rightColumnList, shift, ColumnArray, SetInfoReal.Projector2.SetInfo);
        }

        public bool CanShiftRow(List<Index1<RightRow>> rightRowList, int shift)
        {
            return CanShiftGeneric(rightRowList, shift, RowArray, SetInfoReal.Projector1.SetInfo);
        }

        /// <summary>
        /// True when every listed line stays inside the real range after adding shift; an empty
        /// list gives true.
        /// </summary>
        static bool CanShiftGeneric<T, T2>(IEnumerable<Index1<T>> rightIndexList, int shift, Array1<T, Index1<T2>> array, SetInfo1<T2> setInfo) where T : SetInfo1<T>
        {
            return rightIndexList.All(rightIndex =>
            {
                var realIndex = array[rightIndex];
                var realIndexShifted = realIndex.Plus(shift);
                return setInfo.InRange(realIndexShifted);
            });
        }

        public MoveResult ShiftColumn(List<Index1<RightColumn>> rightColumnList, int shift)
        {
            return ShiftGeneric(rightColumnList, shift, ColumnArray, Puzzle6MoveColumnFxProcess.Constructor);
        }

        public MoveResult ShiftRow(List<Index1<RightRow>> rightRowList, int shift)
        {
            return ShiftGeneric(rightRowList, shift, RowArray, Puzzle6MoveRowFxProcess.Constructor);
        }

        /// <summary>
        /// Moves a contiguous block by shift in real order and gives the line in its way the slot
        /// the block vacates. Example, shift +1 with the block at real 1 and 2: front is 2, the
        /// line at real 3 gets real 1, and the block moves to 2 and 3. It expects front+shift to be
        /// in range and held by a line outside the block, as with a GetListGeneric block, shift ±1
        /// and a passed CanShift; otherwise the lookup or Dictionary.Add fails.
        /// </summary>
        public static MoveResult ShiftGeneric<TRightIndex, TRealIndex>(
            List<Index1<TRightIndex>> rightColumnList, 
            int shift, 
            Array1<TRightIndex, Index1<TRealIndex>> array,
            Func<Dictionary<Index1<TRightIndex>, Index1<TRealIndex>>, FxProcess> fxProcessConstructor) where TRightIndex : SetInfo1<TRightIndex>
        {
            var realIndexList = rightColumnList.Select(coord => array[coord]).ToList();

            var maximum = Helper.Maximize2(realIndexList, i => i);
            var minimum = Helper.Minimize2(realIndexList, i => i);


            // это максимальная или минимальная абсцисса в выбранном наборе столбцов
            var frontRealColumn = shift > 0 ? maximum : minimum;
            // The back end is the slot the block leaves, the minimum for a positive shift.
            var backRealColumn = shift > 0 ? minimum : maximum;

            // ищем правую границу для фрейма
            var nextRealColumn = frontRealColumn.Plus(shift);
            // fameOffset is the right index of the line now at nextRealColumn, the one the block
            // displaces.
            var fameOffset = ArrayHelper.FindIndex(array, i => i == nextRealColumn).Value;

            // ищем левую границу для фрейма
            var frameColor = ArrayHelper.FindIndex(array, i => i == backRealColumn).Value;


            var dictionary = new System.Collections.Generic.Dictionary<Index1<TRightIndex>, Index1<TRealIndex>>();

            // The displaced line takes the vacated back slot, so the mapping stays one-to-one.
            dictionary.Add(fameOffset, backRealColumn);

            foreach (var rightColumn in rightColumnList)
            {
                dictionary.Add(rightColumn, array[rightColumn].Plus(shift));
            }

            // All new values are gathered before any write, so every read of array[rightColumn]
            // above sees the state before the move.
            foreach (var kvp in dictionary)
            {
                array[kvp.Key] = kvp.Value;
            }

            var moveResult = new MoveResult();

            var fxMove = moveResult.Add(fxProcessConstructor(dictionary));

            return moveResult;
        }

        public MoveResult DetachRow(List<Index1<RightRow>> draggedRightRowList)
        {
            return DetachGeneric(draggedRightRowList, RowArray, Puzzle6MoveRowFxProcess.Constructor);
        }

        public MoveResult DetachColumn(List<Index1<RightColumn>> draggedRightColumnList)
        {
            return DetachGeneric(draggedRightColumnList, ColumnArray, Puzzle6MoveColumnFxProcess.Constructor);
        }

        /// <summary>
        /// Leaves the array untouched. It maps each dragged right index to its current real index,
        /// and ToDictionary requires these indices to be distinct. The effect built from that map
        /// is followed by a 0.5 idle timeout, and the completion check runs before returning.
        /// </summary>
        public MoveResult DetachGeneric<TRightIndex, TRealIndex>(List<Index1<TRightIndex>> draggedRightColumnList, Array1<TRightIndex, Index1<TRealIndex>> array, Func<Dictionary<Index1<TRightIndex>, Index1<TRealIndex>>, FxProcess> fxProcessConstructor) where TRightIndex : SetInfo1<TRightIndex>
        {
            var moveResult = new MoveResult();

            FxProcess fxDetach = null;


            var indexDictionary = draggedRightColumnList.ToDictionary(rightColumn => rightColumn, rightColumn => array[rightColumn]);

            fxDetach = moveResult.Add(fxProcessConstructor(indexDictionary));

            var idle = moveResult.Add(new TimeoutFxProcess(0.5f, FxProcess.GroupType.PuzzleSimple));
            idle.StartAfter(fxDetach);

            CheckComplete();

            return moveResult;
        }

        /// <summary>
        /// Solved when every slot in both arrays holds the real index that converts back to that
        /// same right index, that is, when both mappings are identities.
        /// </summary>
        public override bool IsComplete()
        {
            return 
                ArrayHelper.TraverseWithSetIndex(RowArray).All(pair =>
            {
                var realRow = pair.Object;
                var rightRow = realRow.ToOtherIndex<RightRow>();

                return pair.Index == rightRow;
            }) 
                &&
                ArrayHelper.TraverseWithSetIndex(ColumnArray).All(pair =>
            {
                var realColumn = pair.Object;
                var rightColumn = realColumn.ToOtherIndex<RightColumn>();

                return pair.Index == rightColumn;
            });
        }
    }
}
