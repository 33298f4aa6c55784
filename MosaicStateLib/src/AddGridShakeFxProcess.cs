/*
 * Requests one grid shake: the render triggers the shake on the mosaic effect controller as the
 * process starts and asks to be destroyed in the same call, so update and destroy have nothing to
 * do.
 */
using StateMachineDataLib;

namespace MosaicStateLib
{
	/// <summary>
	/// Request for a single grid shake, in group GridShake.
	/// </summary>
	public class AddGridShakeFxProcess : FxProcess
	{
		public AddGridShakeFxProcess()
			: base(GroupType.GridShake)
		{
		}
	}

	public class AddGridShakeFxProcessRender : MosaicFxProcessRender
	{
		#region Fields
		private readonly AddGridShakeFxProcess AddGridShakeStateFxProcess;
		#endregion

		#region Constructor
		public AddGridShakeFxProcessRender(IMosaicFxController mosaicFxController, AddGridShakeFxProcess stateFxProcess)
			: base(mosaicFxController, stateFxProcess)
		{
			AddGridShakeStateFxProcess = stateFxProcess;
		}
		#endregion

		#region Logic
		public override void OnStartProcess()
		{
			MosaicFxController.AddGridShake();
			// The shake is fire-and-forget; this process holds nothing to release later.
			SetNeedDestroy();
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
