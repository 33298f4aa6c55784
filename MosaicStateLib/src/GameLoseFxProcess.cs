/*
 * Shows the lose result in the FinishGame group. The render calls ShowGameLose on start, then adds
 * up elapsed time and asks to be destroyed once more than one second has passed.
 */
using StateMachineDataLib;

namespace MosaicStateLib
{
	/// <summary>
	/// Shows the lose screen; shares FinishGame with the win and fireworks processes.
	/// </summary>
	public class GameLoseFxProcess : FxProcess
	{
		public GameLoseFxProcess()
			: base(GroupType.FinishGame)
		{
		}
	}

	public class GameLoseFxProcessRender : MosaicFxProcessRender
	{
		#region Fields
		private float Time;
		#endregion

		#region Constructor
		public GameLoseFxProcessRender(IMosaicFxController fxController, GameLoseFxProcess stateFxProcess)
			: base(fxController, stateFxProcess)
		{
		}
		#endregion

		#region Logic
		public override void OnStartProcess()
		{
			MosaicFxController.ShowGameLose();
		}

		public override void OnUpdateProcess(float elapse)
		{
			Time += elapse;
			// The one second only sets how long the process lives; nothing is undone on destroy.
			if (Time > 1.0f)
			{
				SetNeedDestroy();
			}
		}
		public override void OnDestroyProcess()
		{
		}
		#endregion
	}
}
