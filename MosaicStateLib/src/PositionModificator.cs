/*
 * Base for time-limited position offsets applied to grid cells around a source cell. OnUpdate
 * advances an age, GetShift turns each cell's row and column distance from the source into a 2D
 * shift through the subclass formula, and TimeExired reports when the five-second life is over so
 * the owner can drop the modifier.
 */
using CategoryTheoryLib;
using StateMachineDataLib;
using UnityEngine;

namespace MosaicStateLib
{
    public abstract class PositionModificator
    {
        const float Duration = 5;
        protected readonly Index2<LevelGrid> CellCoord;
        protected readonly float Amplitude;

        protected float Time;

        public PositionModificator(float amplitude, Index2<LevelGrid> cellCoord)
        {
            Amplitude = amplitude;
            CellCoord = cellCoord;
        }

        public void OnUpdate(float elapse)
        {
            Time += elapse;
        }

        public Vector2 GetShift(Index2<LevelGrid> cellCoord)
        {
            // x holds the row difference and y the column difference, e.g. cell (5,3) against
            // source (2,3) gives (3,0).
            Vector2 delta = new Vector2(cellCoord.Row - CellCoord.Row, cellCoord.Column - CellCoord.Column);
            return GetShift(delta);
        }

        protected abstract Vector2 GetShift(Vector2 delta);

        public bool TimeExired()
        {
            // Strictly greater, so the modifier still counts as live at exactly 5.
            return Time > Duration;
        }
    }
}
