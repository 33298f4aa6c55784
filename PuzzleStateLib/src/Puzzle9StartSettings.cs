/*
 * Settings for the near-diagonal swap puzzle: the grid size and level go to the base, and
 * Iteration sets the shuffle swap count.
 */
using CategoryTheoryLib;
using DataBaseLib;

namespace PuzzleStateLib
{
	class Puzzle9StartSettings: StartSettings
	{
		public readonly int Iteration;

		public Puzzle9StartSettings(int iteration, int row, int column, Index1<EpisodeSet> levelIndex)
			:base(row, column, PuzzleType.Puzzle9SwapNearDiagonal, levelIndex)
		{
			this.Iteration = iteration;
		}
	}
}
