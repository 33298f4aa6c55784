/*
 * Tracks a straight-line drag over the grid that starts on one cell and runs along a row or
 * column, showing a numbered counter on every covered cell. Start records the start cell and the
 * ClickAction. Each Refresh with the hovered cell then fixes a direction on the first move off the
 * start and grows or shrinks a stack of CounterRender objects to match the distance. GetMoveList
 * and GetCellCoord read the result, and Stop destroys the counters. Start is ignored until Stop
 * has cleared Started.
 */
using System.Collections.Generic;
using System.Linq;
using CategoryTheoryLib;
using GuiLib;
using StateMachineDataLib;
using UnityEngine;
using InterfacesLib;
using UtilsLib;

namespace MosaicStateLib
{
    public class CounterManager
    {
        private readonly IStateMachineGf StateMachineGf;
        private readonly IStateMachineSm StateMachineSm;
        private readonly Transform GridGameObjectTransform;
        /// <summary>
        /// Single counter that follows the hovered cell while no line is shown; its number -1 falls
        /// in CounterRender.SetNumber's no-digit branch.
        /// </summary>
        private readonly CounterRender SelectedCounter;
        /// <summary>
        /// The bottom entry is the start cell, numbered 1. The entry k steps along Direction sits
        /// at StartCellCoord plus k times Direction and is numbered k+1, so the top is the far end.
        /// </summary>
        private readonly Stack<CounterRender> Stack = new Stack<CounterRender>();
        private readonly CounterRender LineCounter;

        private readonly MosaicEyeController MosaicEyeController;

        private IndexDelta2<LevelGrid> Direction;
        private Index2<LevelGrid> StartCellCoord;
        private Maybe<Index2<LevelGrid>> CurrentCellCoord;
        private bool Visible;

        /// <summary>
        /// Lets SetLength play the switch sound only when the length differs from the previous
        /// refresh.
        /// </summary>
        private VersionValue<int> LengthVersion = new VersionValue<int>(0);

        public CounterManager(MosaicEyeController mosaicEyeController, Transform gridGameObjectTransform, IStateMachineGf stateMachineGf, IStateMachineSm stateMachineSm)
        {
            StateMachineGf = stateMachineGf;
            StateMachineSm = stateMachineSm;
            MosaicEyeController = mosaicEyeController;
            GridGameObjectTransform = gridGameObjectTransform;
            SelectedCounter = new CounterRender(new Index2<LevelGrid>(0, 0), -1, GridGameObjectTransform, false, stateMachineGf);
            LineCounter = new CounterRender(new Index2<LevelGrid>(0, 0), -1, GridGameObjectTransform, true, stateMachineGf);
        }

        public bool Started { get; private set; }
        public bool Selected => Started && Visible;
        public ClickAction ClickAction { get; private set; }

        public void Start(Index2<LevelGrid> cellCoord, ClickAction сlickAction)
        {
            if (!Started)
            {
                ClickAction = сlickAction;
                Visible = true;
                LengthVersion.Set(0);
                Started = true;
                Direction = new IndexDelta2<LevelGrid>(0, 0);
                StartCellCoord = cellCoord;
                Stack.Clear();
                {
                    var counterRender = new CounterRender(cellCoord, 1, GridGameObjectTransform, false, StateMachineGf);
                    // The start cell's counter stays hidden until SelectDirection runs, so
                    // pressing without moving shows no digits.
                    counterRender.SetVisible(false);
                    Stack.Push(counterRender);
                }
            }
        }

        public void Refresh(Maybe<Index2<LevelGrid>> maybeCellCoord)
        {
            CurrentCellCoord = maybeCellCoord;
            if (Started)
            {
                if (CurrentCellCoord.IsJust)
                {
                    var coord = maybeCellCoord.Value;
                    // Direction is chosen only once. The first hovered cell on the start's row or
                    // column fixes it. A cell off both lines while no direction is set ends the
                    // drag through Stop, and hovering the start cell itself changes nothing.
                    if (Direction.Zero())
                    {
                        if (coord.Row > StartCellCoord.Row && coord.Column == StartCellCoord.Column)
                        {
                            SelectDirection(new IndexDelta2<LevelGrid>(1, 0));
                        }
                        else if (coord.Row < StartCellCoord.Row && coord.Column == StartCellCoord.Column)
                        {
                            SelectDirection(new IndexDelta2<LevelGrid>(-1, 0));
                        }
                        else if (coord.Column > StartCellCoord.Column && coord.Row == StartCellCoord.Row)
                        {
                            SelectDirection(new IndexDelta2<LevelGrid>(0, 1));
                        }
                        else if (coord.Column < StartCellCoord.Column && coord.Row == StartCellCoord.Row)
                        {
                            SelectDirection(new IndexDelta2<LevelGrid>(0, -1));
                        }
                        else if (coord.Row != StartCellCoord.Row || coord.Column != StartCellCoord.Column)
                        {
                            Stop();
                        }
                    }

                    if (!Direction.Zero())
                    {
                        // Projects the offset onto Direction. Example: start (2,3), direction
                        // (1,0) and hovered (5,3) give rd (3,0) and length 3, so four counters
                        // cover rows 2 to 5. Hovering (5,4) leaves the axis and (1,3) gives length
                        // -1; both only hide the counters and leave the stack as it is.
                        var rd = new Index2<LevelGrid>(coord.Row - StartCellCoord.Row, coord.Column - StartCellCoord.Column);
                        var length = rd.Row * Direction.Row + rd.Column * Direction.Column;
                        if ((rd.Row != 0 && Direction.Row == 0) || (rd.Column != 0 && Direction.Column == 0))
                        {
                            SetVisible(false);
                        }
                        else if (length < 0)
                        {
                            SetVisible(false);
                        }
                        else
                        {
                            SetVisible(true);
                            SetLength(length, CurrentCellCoord.Value);
                        }
                    }
                }
                else
                {
                    SetVisible(false);
                }
            }
            if (CurrentCellCoord.IsJust)
            {
                SelectedCounter.SetPosition(CurrentCellCoord.Value);
            }
            // The hover counter shows only while a cell is hovered and either no direction is set
            // or the line is hidden or stopped.
            SelectedCounter.SetVisible((Direction.Zero() || !Selected) && CurrentCellCoord.IsJust);

            LineCounter.SetVisible(false);
        }

        private void SetLength(int length, Index2<LevelGrid> currentCellCoord)
        {
            LengthVersion.Set(length);
            if (LengthVersion.Changed)
            {
                StateMachineSm.PlaySound(SoundType.SlotSwitch);
            }
            // Pushes counters outward one cell at a time until the stack holds length+1 entries.
            while (Stack.Count < length + 1)
            {
                var count = StartCellCoord;
                count.Row += Direction.Row * Stack.Count;
                count.Column += Direction.Column * Stack.Count;
                var counterRender = new CounterRender(count, Stack.Count + 1, GridGameObjectTransform, false, StateMachineGf);
                Stack.Push(counterRender);
            }
            // Shrinking pops from the top, so the farthest counters are destroyed first.
            while (Stack.Count > length + 1)
            {
                var counterRender = Stack.Pop();
                counterRender.Destroy();
            }
        }

        public Index2<LevelGrid> GetCellCoord()
        {
            // Stack enumeration starts at the top, so this is the far end of the line. It needs a
            // non-empty stack, because Enumerable.First throws on the empty stack left by Stop.
            return Stack.First().CellCoord;
        }

        private IEnumerable<Index2<LevelGrid>> TraverseCellCoord()
        {
            return Stack.Select(counterRender => counterRender.CellCoord);
        }

        public List<Index2<LevelGrid>> GetMoveList()
        {
            var list = TraverseCellCoord().ToList();
            // Reversing turns the top-first stack order into start-to-end order, e.g.
            // [(2,3),(3,3),(4,3),(5,3)] for the example in Refresh.
            list.Reverse();
            return list;
        }

        private void SelectDirection(IndexDelta2<LevelGrid> direction)
        {
            Direction = direction;
            SelectedCounter.SetVisible(false);
            foreach (var counterRender in Stack)
            {
                counterRender.SetVisible(true);
            }
        }

        private void SetVisible(bool visible)
        {
            Visible = visible;
            foreach (var counterRender in Stack)
            {
                counterRender.SetVisible(visible);
            }
        }

        public void Stop()
        {
            // Direction is left unchanged here; only the next Start resets it.
            LengthVersion.Set(0);
            Started = false;
            foreach (var counterRender in Stack)
            {
                counterRender.Destroy();
            }
            Stack.Clear();
        }

        public bool OneCell()
        {
            return Stack.Count == 1;
        }

        public bool MoreCell()
        {
            return Stack.Count > 1;
        }
    }
}
