/*
 * Option passed to SetLevelMenuState: None, PlayDialogEnd or PlayDialogStart, backed by int.
 */
namespace StateMachineDataLib
{
	public enum LevelMenuOption: int
	{
		None,
		PlayDialogEnd,
		PlayDialogStart,
	}
}
