/*
 * Animates a money pickup for a PickBonusFxProcess. On start it creates a GUI prefab under the
 * effect panel at the given screen position and starts a two-second animator. Each update fades
 * the object by progress and moves it from the start point toward the start point plus a (0, 200)
 * virtual offset converted to real units. The process asks to be destroyed once the animator
 * finishes, and destroy removes the GUI object.
 */
using GuiLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;

namespace MosaicStateLib
{
	public class MoneyFxProcessRender : FxProcessRender
	{
		#region Fields
		private readonly IStateMachineGf StateMachineGf;
		private readonly FxPanelGui FxPanel;
		private readonly PickBonusFxProcess PickBonusStateFxProcess;
		private readonly Vector2 StartPosition;
		private readonly Vector2 EndPosition;

		private IGameObjectGui GameObjectGui;
		private readonly SimpleAnimator FlyAnimator = new SimpleAnimator(2.0f);
		#endregion

		#region Constructor
		public MoneyFxProcessRender(IStateMachineGf stateMachineGf, FxPanelGui fxPanel, Vector2 startPosition, PickBonusFxProcess stateFxProcess)
			: base(stateFxProcess)
		{
			StateMachineGf = stateMachineGf;
			PickBonusStateFxProcess = stateFxProcess;
			FxPanel = fxPanel;
			StartPosition = startPosition;
			// The end point is fixed at construction; the virtual offset is converted to real
			// units so that both points share the same space as SetGlobalRealPosition.
			EndPosition = startPosition + GuiHelper.VirtualPositionToRealPosition(new Vector2(0, 200));
		}
		#endregion

		#region Logic
		public override void OnStartProcess()
		{
			// The GUI object exists only from start to destroy; updates before OnStartProcess
			// would find it unset.
			GameObjectGui = StateMachineGf.CreateGameObjectGui(RenderHelper.CreateGameObject("Gameplay/BonusMoneyPref"));
			GameObjectGui.SetParent(FxPanel.Base);
			GameObjectGui.SetGlobalRealPosition(StartPosition);
			FlyAnimator.Start();
		}

		public override void OnUpdateProcess(float elapse)
		{
			FlyAnimator.OnUpdate(elapse);
			float alpha = GetAlpha(FlyAnimator.Progress);
			GameObjectGui.SetCanvasGroupAlpha(alpha);
			// Position changes only while in progress, so on the finishing update the object keeps
			// its last set position.
			if (FlyAnimator.InProgress)
			{
				Vector2 position = RenderHelper.Interpolate(FlyAnimator.Progress, StartPosition, EndPosition);
				GameObjectGui.SetGlobalRealPosition(position);
			}
			if (FlyAnimator.Finished)
			{
				SetNeedDestroy();
			}
		}

		/// <summary>
		/// Alpha is piecewise linear: it fades in over the first quarter, stays at 1 through the
		/// middle half, and fades out over the last quarter. For example, progress 0.1 gives 0.4,
		/// 0.5 gives 1, and 0.9 gives 0.4.
		/// </summary>
		private static float GetAlpha(float progress)
		{
			if (progress < 0.25f)
			{
				return progress / 0.25f;
			}
			if (progress < 0.75f)
			{
				return 1.0f;
			}
			return (1.0f - progress) / 0.25f;
		}

		public override void OnDestroyProcess()
		{
			GameObjectGui.Destroy();
		}
		#endregion
	}
}
