/*
 * Holds the start settings for the drag-and-drop puzzle, fixing its puzzle type and storing an
 * extra Iteration count.
 */
using DataBaseLib;
using CategoryTheoryLib;
using UtilsLib;

namespace PuzzleStateLib {
    class Puzzle10StartSettings : StartSettings {
        public readonly int Iteration;

        public Puzzle10StartSettings(int iteration, int row, int column, Index1<EpisodeSet> levelIndex)
            : base(row, column, PuzzleType.Puzzle10SwapCenterToTop, levelIndex) {
            this.Iteration = iteration;
        }
    }
}
