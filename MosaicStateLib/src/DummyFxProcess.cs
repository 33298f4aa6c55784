/*
 * A placeholder effect in the Fake group whose render does nothing but request its own destruction
 * on start.
 */
using StateMachineDataLib;

namespace MosaicStateLib
{
	/// <summary>
	/// No-op process in the Fake group.
	/// </summary>
	public class DummyFxProcess : FxProcess
	{
		public DummyFxProcess()
			: base(GroupType.Fake)
		{
		}

		/// <summary>
		/// Returns false for every other process, so this one never counts as stackable with
		/// anything.
		/// </summary>
		public override bool IsStakable(FxProcess other)
		{
			return false;
		}
	}

	public class DummyFxProcessRender : FxProcessRender
	{
		private readonly DummyFxProcess DummyFxProcess;

		public DummyFxProcessRender(DummyFxProcess fxProcess)
			: base(fxProcess)
		{
			DummyFxProcess = fxProcess;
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
