/*
 * Passes a row count, column count and level index to the base StartSettings, with the type fixed
 * to Puzzle6SwapRowColumn.
 */
using CategoryTheoryLib;
using DataBaseLib;

namespace PuzzleStateLib
{
    class Puzzle6StartSettings : StartSettings
    {
        public Puzzle6StartSettings(int row, int column, Index1<EpisodeSet> levelIndex) 
            : base(row, column, PuzzleType.Puzzle6SwapRowColumn, levelIndex)
        {

        }
    }
}
