/*
 * Plays the completion effect for a figure in the CompleteGroup group. On start the render starts
 * a one-second animator, gets a figure effect object from the controller's SetFigureCompletion,
 * and plays the figure-complete sound. Each update passes the animator's progress through
 * Helper.Impulse to the effect object, and the process asks to be destroyed once the animator
 * finishes.
 */
using StateMachineDataLib;
using UtilsLib;

namespace MosaicStateLib
{
	public class FigureCompleteFxProcess : FxProcess
	{
		public readonly FigureProgress FigureProgress;
		public readonly bool Completion;

		public FigureCompleteFxProcess(FigureProgress аigureProgress, bool completion)
			: base(GroupType.CompleteGroup)
		{
			FigureProgress = аigureProgress;
			Completion = completion;
		}
	}

	public class FigureCompleteFxProcessRender : MosaicFxProcessRender
	{
		private readonly FigureCompleteFxProcess FigureCompleteStateFxProcess;
		private FigureFxObject FigureFxObject;
		private readonly SimpleAnimator MoveAnimator = new SimpleAnimator(1.0f);
		public FigureCompleteFxProcessRender(IMosaicFxController mosaicFxController, FigureCompleteFxProcess stateFxProcess)
			: base(mosaicFxController, stateFxProcess)
		{
			FigureCompleteStateFxProcess = stateFxProcess;
		}
		public override void OnStartProcess()
		{
			MoveAnimator.Start();
			// The effect object is held until OnDestroyProcess, and every update depends on it
			// having been set here.
			FigureFxObject = MosaicFxController.SetFigureCompletion(FigureCompleteStateFxProcess.FigureProgress);
			MosaicFxController.StateMachineSm.PlaySound(InterfacesLib.SoundType.FigureComplete);
		}
		public override void OnUpdateProcess(float elapse)
		{
			MoveAnimator.OnUpdate(elapse);
			// The effect object gets the impulse-shaped value rather than the raw linear progress.
			float impulseProgress = Helper.Impulse(MoveAnimator.Progress);
			FigureFxObject.OnUpdate(elapse, impulseProgress);
			if (MoveAnimator.Finished)
			{
				SetNeedDestroy();
			}
		}
		public override void OnDestroyProcess()
		{
			// Releases the figure effect object obtained on start.
			FigureFxObject.Destroy();
		}
	}
}
