/*
 * Start settings for the sliding puzzle: grid size and level plus Hole, the number of hole cells,
 * and Iteration, the number of random scramble passes.
 */
using CategoryTheoryLib;
using DataBaseLib;

namespace PuzzleStateLib
{
    class Puzzle4StartSettings : StartSettings
    {
        public readonly int Hole;
        public readonly int Iteration;

        public Puzzle4StartSettings(int hole, int iteration, int row, int column, Index1<EpisodeSet> levelIndex) : base(row, column, PuzzleType.Puzzle4Fiftteen, levelIndex)
        {
            Hole = hole;
            Iteration = iteration;
        }
    }
}
