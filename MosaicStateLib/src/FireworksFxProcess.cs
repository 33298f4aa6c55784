/*
 * Runs a continuous fireworks show in the FinishGame group through a separate firework controller.
 * Each update adds elapsed time. Whenever more than 0.2 s has built up since the last spawn, it
 * asks for a new firework with a rising type number and queues it with its wall-clock creation
 * time. It then destroys the oldest queued firework once that one is more than three seconds old.
 * Destroy releases everything still queued.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StateMachineDataLib;
using UtilsLib;

namespace MosaicStateLib
{
	/// <summary>
	/// Continuous fireworks in FinishGame; it runs until something else destroys it.
	/// </summary>
	public class FireworksFxProcess : FxProcess
	{
		public FireworksFxProcess()
			: base(GroupType.FinishGame)
		{
		}
	}

	public class FireworksFxProcessRender : FxProcessRender
	{
		#region Fields
		protected readonly IFireworkFxController FxController;

		private readonly FireworksFxProcess FireworksStateFxProcess;
		private float Time;
		private const float RespawnPeriod = 0.2f;
		private float RespawnTime;
		/// <summary>
		/// Incremented after each spawn and never reset, so the types requested run 0, 1, 2 and
		/// onward.
		/// </summary>
		private int Type;
		private readonly Queue<Cortege2<DateTime, IFxObject>> FxObjectList = new Queue<Cortege2<DateTime, IFxObject>>();
		#endregion

		#region Constructor
		public FireworksFxProcessRender(IFireworkFxController fxController, FireworksFxProcess stateFxProcess)
			: base(stateFxProcess)
		{
			FxController = fxController;
			FireworksStateFxProcess = stateFxProcess;
		}
		#endregion

		#region Logic
		public override void OnStartProcess()
		{
		}

		public override void OnUpdateProcess(float elapse)
		{
			Time += elapse;

			RespawnTime += elapse;
			if (RespawnTime > RespawnPeriod)
			{
				IFxObject fxObject = FxController.Fireworks(Type);
				DateTime addTime = DateTime.Now;
				FxObjectList.Enqueue(new Cortege2<DateTime, IFxObject>(addTime, fxObject));
				Type++;
				// The counter resets to zero rather than subtracting the period, so any overshoot
				// beyond 0.2 s is dropped.
				RespawnTime = 0.0f;
			}
			// Only the head of the queue is checked, so at most one firework is retired per
			// update, just as at most one is spawned.
			if (FxObjectList.Any())
			{
				Cortege2<DateTime, IFxObject> fxObjectCortege = FxObjectList.Peek();
				// Age is measured with DateTime.Now, not with the summed elapse, so it follows
				// real time. For example, a firework queued at one moment is destroyed on the
				// first update more than 3 s later.
				if (DateTime.Now - fxObjectCortege.First > TimeSpan.FromSeconds(3.0f))
				{
					fxObjectCortege.Second.Destroy();
					FxObjectList.Dequeue();
				}
			}
		}
		public override void OnDestroyProcess()
		{
			// Every firework still in the queue is destroyed before the queue is emptied, so none
			// outlives the process.
			foreach (Cortege2<DateTime, IFxObject> fxObject in FxObjectList)
			{
				fxObject.Second.Destroy();
			}
			FxObjectList.Clear();
		}
		#endregion
	}
}
