/*
 * Mutable record of one line's progress: its color slot, whether it is a row or column, its index
 * and length, the groups it contains, and completion and result fields that other code fills in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UtilsLib;
using CategoryTheoryLib;
using StateMachineDataLib;

namespace MosaicStateLib
{
    public class LineProgress<T>
    {
        public readonly Index1<LevelColorSlot> ColorIndex;
        public readonly LineType LineType;
        public readonly Index1<T> Index;
        public readonly int Length;
        /// <summary>
        /// Starts empty; LineProgressRender builds one render per entry when it generates its group
        /// renders.
        /// </summary>
        public readonly List<GroupProgress> GroupProgressList = new List<GroupProgress>();
        public bool Completed;
        public ZenResult ZenResult;
        public LineProgress(Index1<LevelColorSlot> slotIndex, LineType lineType, Index1<T> index, int length)
        {
            ColorIndex = slotIndex;
            LineType = lineType;
            Index = index;
            Length = length;
        }
    }
}
