namespace StateMachineDataLib
{
	/// <summary>
	/// Render.
	/// </summary>
	public interface IRender
	{
		/// <summary>
		/// Lets callers tell whether Destroy has already taken effect.
		/// </summary>
		bool Destroyed { get; }
		void Destroy();
	}
}
