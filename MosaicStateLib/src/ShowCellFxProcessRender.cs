/*
 * Reveals grid cells one after another, in one of four orders picked by the variant.
 * OnStartProcess walks the chosen order once and passes each in-range cell to the controller's
 * ShowCell with a direction vector and a start delay. The delay grows by ShowTimeout per shown
 * cell, and Duration is set to the last delay plus 1. OnUpdateProcess sums elapsed time and
 * requests destruction after Duration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CategoryTheoryLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;

namespace MosaicStateLib
{
    public class ShowCellFxProcessRender : MosaicFxProcessRender
    {
        public const int VariantCount = 4;
        public const float ShowTimeout = 0.002f;
        private readonly LevelGrid LevelGrid;

        private readonly ShowCellFxProcess ShowCellStateFxProcess;

        private readonly Index2<LevelGrid> CenterCellCoord;

        private readonly int Variant;
        private float Time;
        private float Duration;

        public ShowCellFxProcessRender(int variant, LevelGrid levelGrid, IMosaicFxController fxController, ShowCellFxProcess stateFxProcess)
            : base(fxController, stateFxProcess)
        {
            Variant = variant;
            LevelGrid = levelGrid;
            ShowCellStateFxProcess = stateFxProcess;

            // These are integer halves, so a 5 by 4 grid gives (2, 2). Variants 0, 2 and 3 measure
            // their deltas from this cell.
            CenterCellCoord = new Index2<LevelGrid>(LevelGrid.RowCount / 2, LevelGrid.ColumnCount / 2);
        }

        public override void OnStartProcess()
        {
            IEnumerable<Cortege2<Index2<LevelGrid>, IndexDelta2<LevelGrid>>> enu = null;
            switch (Variant)
            {
                case 0: enu = FromCenter(TraverseCell0()); break;
                case 1: enu = TraverseCell1(); break;
                case 2: enu = FromCenter(TraverseCell2()); break;
                case 3: enu = FromCenter(TraverseCell3()); break;
                // Variant must lie in 0 to VariantCount - 1; any other value throws.
                default: throw new Exception();
            }

            var t = 0f;
            foreach (var e in enu)
            {
                var cellCoord = e.First;
                var delta = e.Second;

                // Coordinates outside the grid are skipped without advancing t, so they leave no
                // gap in the delays.
                if (LevelGrid.InRange(cellCoord))
                {
                    MosaicFxController.ShowCell(cellCoord, new Vector2(delta.Value1, delta.Value2), t);
                    t += ShowTimeout;
                }
            }

            // For example, 100 shown cells get delays 0 to 0.198; t ends at 0.2, so Duration is
            // 1.2.
            Duration = t + 1f;
        }

        public override void OnUpdateProcess(float elapse)
        {
            Time += elapse;
            if (Time > Duration)
            {
                SetNeedDestroy();
            }
        }

        public override void OnDestroyProcess()
        {
        }

        private IEnumerable<Cortege2<Index2<LevelGrid>, IndexDelta2<LevelGrid>>> FromCenter(IEnumerable<Index2<LevelGrid>> cellCoordList)
        {
            foreach (var cellCoord in cellCoordList)
            {
                yield return new Cortege2<Index2<LevelGrid>, IndexDelta2<LevelGrid>>(cellCoord, cellCoord.Minus(CenterCellCoord));
            }
        }

        private IEnumerable<Index2<LevelGrid>> TraverseCell0()
        {
            foreach (var cellCoord in LevelGrid)
            {
                yield return cellCoord;
            }
        }

        /// <summary>
        /// Snake order: the first row walks LevelColumn reversed with delta (0, 3), the next walks
        /// it forward with (0, -3), and so on alternately. These deltas are fixed, not taken from
        /// the centre.
        /// </summary>
        private IEnumerable<Cortege2<Index2<LevelGrid>, IndexDelta2<LevelGrid>>> TraverseCell1()
        {
            var odd = false;
            foreach (var row in LevelGrid.LevelRow)
            {
                if (odd)
                {
                    foreach (var column in LevelGrid.LevelColumn)
                    {
                        yield return new Cortege2<Index2<LevelGrid>, IndexDelta2<LevelGrid>>(LevelGrid.GetIndex(row, column), new IndexDelta2<LevelGrid>(0, -3));
                    }
                }
                else
                {
                    foreach (var column in LevelGrid.LevelColumn.Reverse())
                    {
                        yield return new Cortege2<Index2<LevelGrid>, IndexDelta2<LevelGrid>>(LevelGrid.GetIndex(row, column), new IndexDelta2<LevelGrid>(0, 3));
                    }
                }

                odd = !odd;
            }
        }

        /// <summary>
        /// Mirrored quadrants: each (r, c) yields rows rowHalf - r - 1 and rowHalf + r crossed with
        /// columns columnHalf - c - 1 and columnHalf + c. So r = c = 0 gives the four cells around
        /// the centre point, and larger values move outward.
        /// </summary>
        private IEnumerable<Index2<LevelGrid>> TraverseCell2()
        {
            var rowHalf = LevelGrid.RowCount / 2;
            var columnHalf = LevelGrid.ColumnCount / 2;
            foreach (var r in Helper.Traverse(rowHalf + 1))
            {
                foreach (var c in Helper.Traverse(columnHalf + 1))
                {
                    yield return new Index2<LevelGrid>(rowHalf - r - 1, columnHalf - c - 1);
                    yield return new Index2<LevelGrid>(rowHalf + 1 + r - 1, columnHalf - c - 1);
                    yield return new Index2<LevelGrid>(rowHalf - r - 1, columnHalf + 1 + c - 1);
                    yield return new Index2<LevelGrid>(rowHalf + 1 + r - 1, columnHalf + 1 + c - 1);
                }
            }
        }


        /// <summary>
        /// Square rings: ring i has four sides of 2i + 1 cells, on column columnHalf - i - 1, row
        /// rowHalf - i - 1, column columnHalf + i and row rowHalf + i. Ring 0 is the 2 by 2 block
        /// around the centre point; ring 1, with t = 0, 1, 2, is the 12-cell border of the 4 by 4
        /// square around it. iMax takes the larger half, so on a non-square grid ring cells can
        /// fall outside, and InRange drops them.
        /// </summary>
        private IEnumerable<Index2<LevelGrid>> TraverseCell3()
        {
            var rowHalf = LevelGrid.RowCount / 2;
            var columnHalf = LevelGrid.ColumnCount / 2;
            var iMax = Math.Max(rowHalf, columnHalf);
            foreach (var i in Helper.Traverse(iMax + 1))
            {
                var max = i * 2 + 1;
                foreach (var t in Helper.Traverse(max))
                {
                    yield return new Index2<LevelGrid>(rowHalf - t + i - 1, columnHalf - i - 1);
                }

                foreach (var t in Helper.Traverse(max))
                {
                    yield return new Index2<LevelGrid>(rowHalf - i - 1, columnHalf + t - i);
                }

                foreach (var t in Helper.Traverse(max))
                {
                    yield return new Index2<LevelGrid>(rowHalf + t - i, columnHalf + i);
                }

                foreach (var t in Helper.Traverse(max))
                {
                    yield return new Index2<LevelGrid>(rowHalf + i, columnHalf - t + i - 1);
                }
            }
        }
    }
}
