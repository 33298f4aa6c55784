/*
 * Switches the mosaic to a given level progress state. The request in the Fake group carries the
 * StateType value, and its render passes it to the controller's SetState on start, asking to be
 * destroyed in the same call.
 */
using StateMachineDataLib;

namespace MosaicStateLib
{
	public class MosaicSetStateFxProcess : FxProcess
	{
		public readonly LevelProgress.StateType State;

		public MosaicSetStateFxProcess(LevelProgress.StateType state)
			: base(GroupType.Fake)
		{
			State = state;
		}
	}

	public class MosaicSetStateFxProcessRender : MosaicFxProcessRender
	{
		#region Fields
		private readonly MosaicSetStateFxProcess MosaicSetStateStateFxProcess;

		#endregion

		#region Constructor
		public MosaicSetStateFxProcessRender(IMosaicFxController fxController, MosaicSetStateFxProcess stateFxProcess)
			: base(fxController, stateFxProcess)
		{
			MosaicSetStateStateFxProcess = stateFxProcess;
		}
		#endregion

		#region Logic
		public override void OnStartProcess()
		{
			// As with the star count process, the state is applied inside the starting call and no
			// later update is needed.
			SetNeedDestroy();
			MosaicFxController.SetState(MosaicSetStateStateFxProcess.State);
		}

		public override void OnUpdateProcess(float elapse)
		{
		}

		public override void OnDestroyProcess()
		{
		}
		#endregion
	}
}
