/*
 * Fx process in the PuzzleSimple group that carries a map from right to real tile coordinates, a
 * position delta, and one more tile given as a separate right and real coordinate pair.
 */
using System.Collections.Generic;
using StateMachineDataLib;
using UnityEngine;
using CategoryTheoryLib;

namespace PuzzleStateLib
{

    internal class ShiftFxProcess : FxProcess
    {

        /// <summary>
        /// Holds the caller's dictionary itself, not a copy.
        /// </summary>
        public readonly Dictionary<Index2<RightCoord>, Index2<RealCoord>> Dictionary;
        public readonly Vector3 PositionDelta;
        public readonly Index2<RightCoord> AdditionalRightCoord;
        public readonly Index2<RealCoord> AdditionalRealCoord;

        public ShiftFxProcess(Dictionary<Index2<RightCoord>, Index2<RealCoord>> dictionary, Vector3 positionDelta, Index2<RightCoord> additionalRightCoord, Index2<RealCoord> additionalRealCoord) : base(GroupType.PuzzleSimple)
        {
            Dictionary = dictionary;
            PositionDelta = positionDelta;
            AdditionalRealCoord = additionalRealCoord;
            AdditionalRightCoord = additionalRightCoord;
        }
    }
}
