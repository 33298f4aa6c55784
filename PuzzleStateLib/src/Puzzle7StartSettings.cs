/*
 * Start settings of the mirror-flip puzzle: grid size and level, tagged as Puzzle7SwapNearMirror.
 */
namespace PuzzleStateLib
{
    using CategoryTheoryLib;
    using DataBaseLib;
    using StateMachineDataLib;
    using UtilsLib;

    class Puzzle7StartSettings : StartSettings
    {
        public Puzzle7StartSettings(int row, int column,
                                    Index1<EpisodeSet> levelIndex)
            : base(row, column, PuzzleType.Puzzle7SwapNearMirror, levelIndex)
        {
        }
    }
};
