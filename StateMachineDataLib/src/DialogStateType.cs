namespace StateMachineDataLib
{
	/// <summary>
	/// Dialog state.
	/// </summary>
	public enum DialogStateType
	{
		/// <summary>
		/// Numbering starts at 1, so the default value 0 matches no member.
		/// </summary>
		None=1,					// нет этого диалога
		NeedShow=2,			    // требуется показать
		Showed=3,				// показан
	}
}
