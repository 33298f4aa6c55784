/*
 * Wraps the menu overlay that holds the More Games button. Its Visible value starts true and fades
 * toward the target given to SetVisible, which shows the overlay only when PromoService reports
 * ready. OnUpdate applies the value as canvas-group alpha and deactivates the object once the
 * value reaches zero.
 */
using DataBaseLib;

using GuiLib;

using InterfacesLib;

using UnityEngine;
using UnityEngine.Events;

using UtilsLib;

namespace MainMenuStateLib
{
	public class UiMenuLayoutGui
	{
		private readonly IGameObjectGui Base;
		private readonly ILocalizer Localizer;
		private readonly UtilsLib.MoveableBool Visible = new MoveableBool(true);
		private readonly IButtonGui MoreGamesButton;

		public UiMenuLayoutGui(IStateMachineGf stateMachineGf, IStateMachineStpSmLoc stateMachine,
			GameObject gameObject)
		{
			Base = stateMachineGf.CreateGameObjectGui(gameObject);
			Localizer = stateMachine;

			MoreGamesButton = stateMachineGf.CreateButtonGui(Base.GetChild(nameof(MoreGamesButton)));

			Visible.SetSpeed(3.0f, 3.0f);
		}

		public void SetListener(IListener listener)
		{
			MoreGamesButton.SetClickAction(listener.OnMoreGamesClick, InterfacesLib.SoundType.Positive);
		}

		public static UiMenuLayoutGui Find(IStateMachineGf stateMachineGf, IStateMachineStpSmLoc stateMachine)
		{
			var gameObject = RenderHelper.Find(nameof(UiMenuLayoutGui));
			return new UiMenuLayoutGui(stateMachineGf, stateMachine, gameObject);
		}

		public void RefreshLocalization()
		{
			MoreGamesButton.SetTextFitWidth(Localizer.GetLocalizedText(LocalizedTextType.MoreGamesMoreGames), 40);
		}

		public void OnUpdate(float elapse)
		{
			MoreGamesButton.OnUpdate(elapse);

			Visible.OnUpdate(elapse);
			Base.SetCanvasGroupAlpha(Visible.ValueFloat);
			// The object stays active during a fade-out and is switched off only when the value is
			// zero.
			Base.SetActive(Visible.NoZero());
		}

		/// <summary>
		/// A request to show becomes a hide while PromoService is not ready; skip is passed through
		/// to MoveableBool.Set.
		/// </summary>
		public void SetVisible(bool visible, bool skip)
		{
			if(visible && PromoService.Instance.IsReady)
			{
				Visible.Set(true, skip);
			}
			else
			{
				Visible.Set(false, skip);
			}
		}

		public interface IListener
		{
			void OnMoreGamesClick();
		}
	}
}
