/*
 * Holds the memory puzzle's setup: ImageCount distinct images, each placed in runs of MatchCount,
 * plus grid rows, columns and level index, passed on with the Puzzle2Memory type.
 */
using System;
using GuiLib;
using CategoryTheoryLib;
using DataBaseLib;

namespace PuzzleStateLib
{
    class Puzzle2StartSettings : StartSettings
    {
        public readonly int ImageCount;
        public readonly int MatchCount;

        public Puzzle2StartSettings(int imageCount, int matchCount, int row, int column, Index1<EpisodeSet> levelIndex): base(row, column, PuzzleType.Puzzle2Memory, levelIndex)
        {
            ImageCount = imageCount;
            MatchCount = matchCount;
        }
    }
}
