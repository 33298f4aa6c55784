/*
 * Start settings for the shift puzzle: they add only the number of random scramble steps to the
 * shared row, column and level values.
 */
using CategoryTheoryLib;
using DataBaseLib;

namespace PuzzleStateLib
{
    class Puzzle5StartSettings : StartSettings
    {
        public readonly int Iteration;

        public Puzzle5StartSettings(int iteration, int row, int column, Index1<EpisodeSet> levelIndex) : base(row, column, PuzzleType.Puzzle5Shift, levelIndex)
        {
            Iteration = iteration;
        }
    }
}
