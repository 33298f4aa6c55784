/*
 * Numbers eleven puzzle kinds consecutively from one through eleven.
 */
namespace DataBaseLib {
	public enum PuzzleType : int {
		/// <summary>
		/// Each value matches the number in its name; zero is unnamed.
		/// </summary>
		Puzzle1Swap = 1,
		Puzzle2Memory = 2,
		Puzzle3Rotate = 3,
		Puzzle4Fiftteen = 4,
		Puzzle5Shift = 5,
		Puzzle6SwapRowColumn = 6,
		Puzzle7SwapNearMirror = 7,
		Puzzle8SwapVerticalHorizontal = 8,
		Puzzle9SwapNearDiagonal = 9,
		Puzzle10SwapCenterToTop = 10,
		Puzzle11SwapNearUpsideDown = 11,
	}
}
