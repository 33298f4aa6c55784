/*
 * Start settings for the swap puzzle: the base gets the grid size and level index tagged as
 * Puzzle1Swap, and this adds the number of random shuffle swaps.
 */
#pragma warning disable 108, 114, 628
using CategoryTheoryLib;
using DataBaseLib;

namespace PuzzleStateLib
{
    class Puzzle1StartSettings : StartSettings
    {
        #region Construction

        public readonly int Iteration;

        public Puzzle1StartSettings(int iteration, int row, int column, Index1<EpisodeSet> levelIndex)
            :
                base(row, column, PuzzleType.Puzzle1Swap, levelIndex)
        {
            Iteration = iteration;
        }

        #endregion
    }
}
