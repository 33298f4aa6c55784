namespace StateMachineDataLib
{
	/// <summary>
	/// Fx объект. Объект созданный динамически, в основном визуальный эффект.
	/// </summary>
	public interface IFxObject
	{
		void Destroy();
	}
}
