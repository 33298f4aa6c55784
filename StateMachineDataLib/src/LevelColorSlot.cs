/*
 * Index set of the colour slots, sized by GameplayHelper.ColorCount; -1 marks an empty cell.
 */
using CategoryTheoryLib;

namespace StateMachineDataLib {
	public class LevelColorSlot : SetInfo1<LevelColorSlot> {
		public LevelColorSlot()
			: base(GameplayHelper.ColorCount, 0) {
		}

		public static Index1<LevelColorSlot> EmptyColor() {
			return new Index1<LevelColorSlot>(-1);
		}
	}
}
