/*
 * A fading "puzzle completed" panel, found in the scene by its class name. Show and Hide set where
 * the fade is heading. OnUpdate advances the fade and applies it as canvas alpha. It keeps the
 * object active only while the panel is not fully faded out, and reports a mouse click to the
 * listener once the panel is fully shown.
 */
using GuiLib;
using UnityEngine;
using UtilsLib;

namespace PuzzleStateLib
{
	class PuzzleCompletedPanelGui
	{
		readonly IGameObjectGui Base;
		readonly ITextGui Message;
		readonly MoveableBool Visible = new MoveableBool(false);

		private PuzzleCompletedPanelGui(IStateMachineGf stateMachineGf, IStateMachineStpSmLoc stateMachineStpSmLoc, GameObject gameObject)
		{
			Base = stateMachineGf.CreateGameObjectGui(gameObject);

			// The message text is set once from localization when the panel is built.
			Message = stateMachineGf.CreateTextGui(Base.GetChild("Message"));
			Message.SetText(stateMachineStpSmLoc.GetLocalizedText(DataBaseLib.LocalizedTextType.PuzzleCompletedMessage));
			Visible.SetSpeed(3f);
			Base.SetActive(false);
		}

		public void Show()
		{
			Visible.Set(true);
		}

		public void Hide()
		{
			Visible.Set(false);
		}
		

		public static PuzzleCompletedPanelGui Find(
			IStateMachineGf stateMachineGf, IStateMachineStpSmLoc stateMachineStpSmLoc
		)
		{
			var find = RenderHelper.Find(nameof(PuzzleCompletedPanelGui));
			return new PuzzleCompletedPanelGui(stateMachineGf, stateMachineStpSmLoc, find);
		}

		public void OnUpdate(float elapse)
		{
			Visible.OnUpdate(elapse);
			Base.SetCanvasGroupAlpha(Visible.ValueFloat);
			// The active state is changed only when the zero state flips, not on every frame.
			if(Visible.IsZeroVersion.Changed)
				Base.SetActive(Visible.NoZero());
			// Clicks count only at full visibility, and Listener is called with no null check, so
			// SetListener must have been called by then.
			if(Visible.IsOne() && Input.GetMouseButtonDown(0))
			{
				Listener.OnPuzzleCompletedClick();
			}
		}

		IListener Listener;
		public void SetListener(IListener listener)
		{
			Listener = listener;
		}

		public interface IListener
		{
			void OnPuzzleCompletedClick();
		}

	}
}
