using GuiLib;

namespace StateMachineDataLib
{
	/// <summary>
	/// Everything a state, controller or panel may ask of the state machine.
	/// </summary>
	public interface IStateMachine : IStateMachineSwitcher, IStateMachineStpSmLoc, IStateMachineGf, IStateMachineSdp, IStateMachineDb, IStateMachineAbm, IStateMachinePm, IStateMachineRnd, IStateMachineRrm
	{
	}
}
