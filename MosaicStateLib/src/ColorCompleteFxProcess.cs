/*
 * Marks one palette color slot as complete. The request carries the color index and a
 * caller-chosen group, and its render calls SetColorCompletion with true on start, then asks to be
 * destroyed. Unlike most renders here, it derives from FxProcessRender directly and keeps its own
 * controller reference.
 */
using CategoryTheoryLib;
using StateMachineDataLib;

namespace MosaicStateLib
{
	public class ColorCompleteFxProcess : FxProcess
	{
		public readonly Index1<LevelColorSlot> ColorIndex;

		/// <summary>
		/// The group comes from the caller rather than being fixed, as with EmptyFxProcess.
		/// </summary>
		public ColorCompleteFxProcess(Index1<LevelColorSlot> colorIndex, GroupType group)
			: base(@group)
		{
			ColorIndex = colorIndex;
		}
	}

	public class ColorCompleteFxProcessRender : FxProcessRender
	{
		private readonly ColorCompleteFxProcess ColorCompleteStateFxProcess;
		private readonly IMosaicFxController MosaicFxController;

		public ColorCompleteFxProcessRender(IMosaicFxController mosaicFxController, ColorCompleteFxProcess stateFxProcess)
			: base(stateFxProcess)
		{
			ColorCompleteStateFxProcess = stateFxProcess;
			MosaicFxController = mosaicFxController;
		}

		public override void OnStartProcess()
		{
			MosaicFxController.SetColorCompletion(ColorCompleteStateFxProcess.ColorIndex, true);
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
