/*
 * Base start settings holding the grid size, puzzle type and level index. The constructor is
 * protected, so only derived settings types create them. Row and Column become PuzzleProgress.Row
 * and Column.
 */
using DataBaseLib;
using CategoryTheoryLib;

namespace PuzzleStateLib
{
    internal class StartSettings
    {
        public readonly Index1<EpisodeSet> LevelIndex;

        public readonly PuzzleType PuzzleType;

        public readonly int Row;
        public readonly int Column;

        protected StartSettings(int row, int column, PuzzleType puzzleType, Index1<EpisodeSet> levelIndex)
        {
            Row = row;
            Column = column;
            PuzzleType = puzzleType;
            LevelIndex = levelIndex;
        }
    }
}
