/*
 * Index set for grid columns, sized by the constructor's column argument.
 */
using UtilsLib;
using DataBaseLib;
using GuiLib;
using CategoryTheoryLib;

namespace StateMachineDataLib {
	public class LevelColumn : SetInfo1<LevelColumn> {
		public LevelColumn(int column) : base(column, 0) { }
	}
}
