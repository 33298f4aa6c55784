namespace StateMachineDataLib
{
	/// <summary>
	/// Состояние эпизода
	/// </summary>
	public enum EpisodeStateType
	{
		/// <summary>
		/// Explicit values skip 2; an unset field reads as None.
		/// </summary>
		None=0,
		EpisodeLocked=1,		    // эпизод закрыт (лимб)
		EpisodeUnlocked=3,		    // эпизод открыт
	}
}
