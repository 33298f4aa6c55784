namespace StateMachineDataLib
{
	/// <summary>
	/// Object state.
	/// </summary>
	public enum SteamStateType
	{
		/// <summary>
		/// Idle is 0, so an unset state reads as Idle.
		/// </summary>
		Idle=0,
		WaitRequestCurrentStats=1,
		WaitStoreStats=2,
	}
}
