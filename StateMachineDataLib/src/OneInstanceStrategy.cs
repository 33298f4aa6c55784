namespace StateMachineDataLib
{
	/// <summary>
	/// One instance strategy.
	/// </summary>
	public enum OneInstanceStrategy
	{
		/// <summary>
		/// None is 0, the default value.
		/// </summary>
		None,
		Restart,
		Ignore,
	}
}
