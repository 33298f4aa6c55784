/*
 * An empty effect that can sit in any group the caller picks; its render does no work and asks to
 * be destroyed as soon as it starts.
 */
using StateMachineDataLib;

namespace MosaicStateLib
{
	public class EmptyFxProcess : FxProcess
	{
		public EmptyFxProcess(GroupType groupType)
			: base(groupType)
		{
		}

		/// <summary>
		/// Always false, so no other process is ever treated as stackable with this one.
		/// </summary>
		public override bool IsStakable(FxProcess other)
		{
			return false;
		}
	}

	public class EmptyFxProcessRender : MosaicFxProcessRender
	{
		private readonly EmptyFxProcess EmptyFxProcess;

		public EmptyFxProcessRender(IMosaicFxController fxController, EmptyFxProcess fxProcess)
			: base(fxController, fxProcess)
		{
			EmptyFxProcess = fxProcess;
		}

		public override void OnStartProcess()
		{
			SetNeedDestroy();
		}

		public override void OnUpdateProcess(float elapse)
		{
		}

		public override void OnDestroyProcess()
		{
		}
	}
}
