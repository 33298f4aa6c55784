/*
 * Lists gameplay modes; Unsellected comes first, so it is the default value (0).
 */
namespace StateMachineDataLib
{
	public enum GameplayMode
	{
		Unsellected,
		Normal,
		Expert,
		Easy,
		Zen,
	}
}
