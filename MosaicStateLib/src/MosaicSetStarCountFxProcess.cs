/*
 * Carries a star count to display. The request sits in the Fake group, and its render hands the
 * count to the controller's SetStarCount when the process starts, then has nothing more to do.
 */
using StateMachineDataLib;

namespace MosaicStateLib
{
	/// <summary>
	/// Sets the displayed star count through the Fake group, in order with the other processes.
	/// </summary>
	public class MosaicSetStarCountFxProcess : FxProcess
	{
		public readonly int StarCount;

		public MosaicSetStarCountFxProcess(int starCount)
			: base(GroupType.Fake)
		{
			StarCount = starCount;
		}
	}

	public class MosaicSetStarCountFxProcessRender : MosaicFxProcessRender
	{
		#region Fields
		private readonly MosaicSetStarCountFxProcess MosaicSetStarCountFxProcess;

		#endregion

		#region Constructor
		public MosaicSetStarCountFxProcessRender(IMosaicFxController fxController, MosaicSetStarCountFxProcess stateFxProcess)
			: base(fxController, stateFxProcess)
		{
			MosaicSetStarCountFxProcess = stateFxProcess;
		}
		#endregion

		#region Logic
		public override void OnStartProcess()
		{
			// SetNeedDestroy is called first, yet SetStarCount still runs within this same call,
			// so the count is applied before the method returns.
			SetNeedDestroy();
			MosaicFxController.SetStarCount(MosaicSetStarCountFxProcess.StarCount);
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
