/*
 * Start settings for the rotate puzzle: grid size and level, with a fixed puzzle type.
 */
using CategoryTheoryLib;
using DataBaseLib;

namespace PuzzleStateLib
{
    class Puzzle3StartSettings : StartSettings
    {
        public Puzzle3StartSettings(int row, int column, Index1<EpisodeSet> levelIndex) : base(row, column, PuzzleType.Puzzle3Rotate, levelIndex) { }
    }
}
