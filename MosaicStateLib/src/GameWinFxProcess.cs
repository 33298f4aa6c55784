/*
 * Carries a win result through the fx queue in the FinishGame group. GameWinFxProcess holds the
 * star count, the time taken and the error count, and its render passes all three to ShowGameWin
 * when the process starts.
 */
using System;
using StateMachineDataLib;

namespace MosaicStateLib
{
	/// <summary>
	/// Shows the win screen with the star count, time taken and error count.
	/// </summary>
	public class GameWinFxProcess : FxProcess
	{
		public readonly int Star;
		public readonly TimeSpan TimeSpan;
		public readonly int ErrorCount;

		public GameWinFxProcess(int star, TimeSpan timeSpan, int errorCount)
			: base(GroupType.FinishGame)
		{
			Star = star;
			TimeSpan = timeSpan;
			ErrorCount = errorCount;
		}
	}

	public class GameWinFxProcessRender : MosaicFxProcessRender
	{
		#region Fields
		private readonly GameWinFxProcess GameWinStateFxProcess;
		#endregion

		#region Constructor
		public GameWinFxProcessRender(IMosaicFxController fxController, GameWinFxProcess stateFxProcess)
			: base(fxController, stateFxProcess)
		{
			GameWinStateFxProcess = stateFxProcess;
		}
		#endregion

		#region Logic
		public override void OnStartProcess()
		{
			// The win screen is shown once, at start; nothing in OnUpdateProcess or
			// OnDestroyProcess touches it again.
			MosaicFxController.ShowGameWin(GameWinStateFxProcess.Star, GameWinStateFxProcess.TimeSpan, GameWinStateFxProcess.ErrorCount);
		}

		public override void OnUpdateProcess(float elapse)
		{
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
