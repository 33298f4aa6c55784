/*
 * Index set for the rows of a level grid, sized by the row count.
 */
using CategoryTheoryLib;

namespace StateMachineDataLib
{
	public class LevelRow : SetInfo1<LevelRow>
	{
		public LevelRow(int row)
			:base(row, 0)
		{
		}
	}
}
