/*
 * Page indicator dot: a button whose State1 child fades in while the dot is current, driven by an
 * animated flag that OnUpdate advances.
 */
using GuiLib;
using InterfacesLib;
using UnityEngine;
using UnityEngine.Events;
using UtilsLib;

namespace StateMachineDataLib
{
	public class PageDotGui
	{
		private readonly IButtonGui BaseButtonGui;
		private readonly IGameObjectGui State1;
		private readonly MoveableBool Current = new MoveableBool(false);

		public PageDotGui(
			IStateMachineGf stateMachineGf,
			GameObject gameObject
		)
		{
			BaseButtonGui = stateMachineGf.CreateButtonGui(gameObject);
			State1 = stateMachineGf.CreateGameObjectGui(BaseButtonGui.GetChild("State1"));
			Current.SetSpeed(2);
		}

		public void OnUpdate(float elapse)
		{
			BaseButtonGui.OnUpdate(elapse);
			Current.OnUpdate(elapse);

			// The alpha follows the animated value each frame, so SetCurrent only shows once
			// OnUpdate runs.
			State1.SetCanvasGroupAlpha(Current.ValueFloat);
		}

		public void SetCurrent(bool current)
		{
			Current.Set(current, false);
		}

		public void SetClickAction(UnityAction action, SoundType positiveSoundType)
		{
			BaseButtonGui.SetClickAction(action, positiveSoundType);
		}
	}
}
