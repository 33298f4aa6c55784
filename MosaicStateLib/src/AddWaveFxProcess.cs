/*
 * Carries a wave request (origin cell, amplitude and position modifier) from the state logic to
 * its render. On start the render passes all three values unchanged to the controller's AddWave
 * and then asks to be destroyed. The request is immutable after construction, and the render keeps
 * no per-frame state.
 */
using CategoryTheoryLib;
using StateMachineDataLib;

namespace MosaicStateLib
{
	/// <summary>
	/// Request for a wave from one cell with the given amplitude and position modifier, in group
	/// Wave.
	/// </summary>
	public class AddWaveFxProcess : FxProcess
	{
		public readonly Index2<LevelGrid> CellCoord;
		public readonly float Amplitude;
		public readonly PositionModificatorType PositionModificatorType;

		public AddWaveFxProcess(Index2<LevelGrid> cellCoord, float amplitude, PositionModificatorType positionModificatorType)
			: base(GroupType.Wave)
		{
			CellCoord = cellCoord;
			Amplitude = amplitude;
			PositionModificatorType = positionModificatorType;
		}
	}

	public class AddWaveFxProcessRender : MosaicFxProcessRender
	{
		#region Fields
		private readonly AddWaveFxProcess AddWaveStateFxProcess;
		#endregion

		#region Constructor
		public AddWaveFxProcessRender(IMosaicFxController mosaicFxController, AddWaveFxProcess stateFxProcess)
			: base(mosaicFxController, stateFxProcess)
		{
			AddWaveStateFxProcess = stateFxProcess;
		}
		#endregion

		#region Logic
		public override void OnStartProcess()
		{
			MosaicFxController.AddWave(AddWaveStateFxProcess.CellCoord, AddWaveStateFxProcess.Amplitude, AddWaveStateFxProcess.PositionModificatorType);
			// Nothing is held that needs updating or releasing, so the process ends in the same
			// call that starts it.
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
