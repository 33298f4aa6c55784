namespace StateMachineDataLib
{
	/// <summary>
	/// Состояние сублевела
	/// </summary>
	public enum SublevelStateType
	{
		/// <summary>
		/// Locked is 0, so an unset sublevel state reads as Locked.
		/// </summary>
		Locked,					    // закрыт
		Unlocked,				    // разблокирован
		Completed,				    // пройден
	}
}
