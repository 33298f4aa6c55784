/*
 * Pairs a data-only request to spawn an explosion at one grid cell with a render that carries it
 * out through the mosaic effect controller. On start, the render asks the controller for the
 * explosion effect object and plays a sound chosen by explosion type. Each update adds elapsed
 * time, calling Finish from 0.5 s on and SetNeedDestroy from 2.0 s on. Destroy releases the effect
 * object.
 */
using CategoryTheoryLib;
using InterfacesLib;
using StateMachineDataLib;

namespace MosaicStateLib
{
	/// <summary>
	/// Request to spawn an explosion effect at one grid cell, in group Blast.
	/// </summary>
	public class AddExplosionFxProcess : FxProcess
	{
		public readonly Index2<LevelGrid> Coord;
		public readonly ExplosionType ExplosionType;

		public AddExplosionFxProcess(Index2<LevelGrid> coord, ExplosionType explosionType)
			: base(GroupType.Blast)
		{
			Coord = coord;
			ExplosionType = explosionType;
		}
	}

	public class AddExplosionFxProcessRender : MosaicFxProcessRender
	{
		#region Fields
		private readonly AddExplosionFxProcess AddExplosionStateFxProcess;
		private float Time;
		private IFxObject ExplosionFxObject;
		#endregion

		#region Constructor
		public AddExplosionFxProcessRender(IMosaicFxController mosaicFxController, AddExplosionFxProcess stateFxProcess)
			: base(mosaicFxController, stateFxProcess)
		{
			AddExplosionStateFxProcess = stateFxProcess;
		}
		#endregion

		#region Logic
		public override void OnStartProcess()
		{
			// The returned effect object is kept so that OnDestroyProcess can release it; it is
			// assigned only here.
			ExplosionFxObject = MosaicFxController.AddExplosion(AddExplosionStateFxProcess.Coord, AddExplosionStateFxProcess.ExplosionType);
			// Only Sparcle, PuzzleWaveRed and PuzzleWaveRed2 play a sound; Explosion1 and any
			// other type play none.
			if (AddExplosionStateFxProcess.ExplosionType == ExplosionType.Sparcle)
			{
				MosaicFxController.StateMachineSm.PlaySound(SoundType.FireWork);
			}
			if (AddExplosionStateFxProcess.ExplosionType == ExplosionType.PuzzleWaveRed)
			{
				MosaicFxController.StateMachineSm.PlaySound(SoundType.PuzzleWave);
			}
			if (AddExplosionStateFxProcess.ExplosionType == ExplosionType.PuzzleWaveRed2)
			{
				MosaicFxController.StateMachineSm.PlaySound(SoundType.PuzzleWave2);
			}
			if (AddExplosionStateFxProcess.ExplosionType == ExplosionType.Explosion1)
			{
			}
		}

		public override void OnUpdateProcess(float elapse)
		{
			Time += elapse;
			// Finish is called on each update once more than 0.5 s have added up, not just once;
			// with 0.1 s steps, for example, it is called at 0.6, 0.7 and so on until destruction
			// is requested.
			if (Time > 0.5f)
			{
				Finish();
			}
			if (Time > 2.0f)
			{
				SetNeedDestroy();
			}
		}
		public override void OnDestroyProcess()
		{
			// OnStartProcess must have run first, since ExplosionFxObject is only set there.
			ExplosionFxObject.Destroy();
		}
		#endregion
	}
}
