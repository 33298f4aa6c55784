/*
 * Start settings for the adjacent-swap puzzle. Full picks the reflected-grid generation with only
 * a few random swaps.
 */
using CategoryTheoryLib;
using DataBaseLib;

namespace PuzzleStateLib {
    class Puzzle11StartSettings : StartSettings {
        public readonly bool Full;

        public Puzzle11StartSettings(bool full, int row, int column, Index1<EpisodeSet> levelIndex) : base(row, column, PuzzleType.Puzzle11SwapNearUpsideDown, levelIndex) {
            this.Full = full;
        }
    }
}
