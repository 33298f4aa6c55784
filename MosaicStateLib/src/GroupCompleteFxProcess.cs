/*
 * Applies or removes a group's completion display in the CompleteGroup group. On start, the render
 * picks SetGroupCompletion or RemoveGroupCompletion from the Completion flag. It then stays alive
 * for just over one second of summed update time before asking to be destroyed. Nothing is
 * released on destroy.
 */
using StateMachineDataLib;

namespace MosaicStateLib
{
	public class GroupCompleteFxProcess : FxProcess
	{
		public readonly GroupProgress GroupProgress;
		public readonly bool Completion;

		public GroupCompleteFxProcess(GroupProgress groupProgress, bool completion)
			: base(GroupType.CompleteGroup)
		{
			GroupProgress = groupProgress;
			Completion = completion;
		}
	}

	public class GroupCompleteFxProcessRender : MosaicFxProcessRender
	{
		private readonly GroupCompleteFxProcess GroupCompleteStateFxProcess;
		private float Time;
		public GroupCompleteFxProcessRender(IMosaicFxController mosaicFxController, GroupCompleteFxProcess stateFxProcess)
			: base(mosaicFxController, stateFxProcess)
		{
			GroupCompleteStateFxProcess = stateFxProcess;
		}
		public override void OnStartProcess()
		{
			// True adds the completion display for this group and false removes it; both paths
			// pass the same GroupProgress.
			if (GroupCompleteStateFxProcess.Completion)
			{
				MosaicFxController.SetGroupCompletion(GroupCompleteStateFxProcess.GroupProgress);
			}
			else
			{
				MosaicFxController.RemoveGroupCompletion(GroupCompleteStateFxProcess.GroupProgress);
			}
		}
		public override void OnUpdateProcess(float elapse)
		{
			Time += elapse;
			if (Time > 1.0f)
			{
				SetNeedDestroy();
			}
		}
		public override void OnDestroyProcess()
		{
		}
	}
}
