namespace StateMachineDataLib
{
	/// <summary>
	/// Актор это объект, обладающий состоянием (IsIdle).
	/// </summary>
	public interface IActor
	{
		bool IsIdle();
	}
}
