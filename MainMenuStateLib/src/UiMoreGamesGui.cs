/*
 * Drives the More Games popup: a panel with a hide button and a grid of MoreGamesButtonGui
 * entries, one per MoreGameSetInfo index. Each entry is bound to a grid child named Button plus
 * its index. The popup fades through Visible in OnUpdate, which sets alpha and deactivates it at
 * zero. Button textures and links come from PromoService and are loaded by Init the first time the
 * popup is shown; Init is tried again on later shows until the service is ready.
 */
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using StateMachineDataLib;
using UnityEngine;
using UnityEngine.Events;
using UtilsLib;

namespace MainMenuStateLib
{
	public class UiMoreGamesGui
	{
		private readonly IGameObjectGui Base;
		private readonly ILocalizer Localizer;

		private readonly Array1<MoreGameSetInfo, MoreGamesButtonGui> ButtonList;
		private readonly UtilsLib.MoveableBool Visible = new UtilsLib.MoveableBool(false);
		private readonly IGameObjectGui Panel;
		private readonly IGameObjectGui Grid;
		private readonly IButtonGui HideButton;
		/// <summary>
		/// Set only once Init has filled the buttons from a ready PromoService. While it is false,
		/// each SetVisible(true) calls Init again.
		/// </summary>
		private bool Inited;

		public UiMoreGamesGui(IStateMachineGf stateMachineGf, IStateMachineStpSmLoc stateMachine,
			GameObject gameObject)
		{
			Base = stateMachineGf.CreateGameObjectGui(gameObject);
			Localizer = stateMachine;

			Panel = stateMachineGf.CreateGameObjectGui(Base.GetChild("Panel"));

			Grid = stateMachineGf.CreateGameObjectGui(Panel.GetChild("Grid"));

			HideButton = stateMachineGf.CreateButtonGui(Panel.GetChild("HideButton"));

			ButtonList = new Array1<MoreGameSetInfo, MoreGamesButtonGui>(SetInfoHelper.MoreGameSetInfo);
			foreach(Index1<MoreGameSetInfo> index in ButtonList.SetInfo)
			{
				ButtonList[index] = new MoreGamesButtonGui(stateMachineGf, Grid.GetChild($"Button{index}"));
			}

			Visible.SetSpeed(3.0f);

			// Starts hidden with skip true, so the constructor does not call Init and no fade
			// plays.
			SetVisible(false, true);
		}

		public void SetListener(IListener listener)
		{
			HideButton.SetClickAction(listener.OnMoreGamesHideClick, InterfacesLib.SoundType.Positive);
			foreach(ObjectIndexPair<MoreGamesButtonGui> pair in ButtonList.TraverseWithIndex())
			{
				pair.Object.SetListener(listener);
			}
		}

		public static UiMoreGamesGui Find(IStateMachineGf stateMachineGf, IStateMachineStpSmLoc stateMachine)
		{
			var gameObject = RenderHelper.Find(nameof(UiMoreGamesGui));
			return new UiMoreGamesGui(stateMachineGf, stateMachine, gameObject);
		}

		public void RefreshLocalization()
		{
		}

		public void SetVisible(bool visible, bool skip)
		{
			// Init runs before the target is set, so the buttons are set up before they start to
			// fade in. If the service is not ready, the popup still shows, with its buttons left
			// unchanged.
			if(visible && !Inited)
			{
				Init();
			}

			Visible.Set(visible, skip);
		}

		public void OnUpdate(float elapse)
		{
			HideButton.OnUpdate(elapse);
			Visible.OnUpdate(elapse);
			Base.SetCanvasGroupAlpha(Visible.ValueFloat);
			Base.SetActive(Visible.NoZero());
			foreach(MoreGamesButtonGui button in ButtonList)
			{
				button.OnUpdate(elapse);
			}
		}

		public void Init()
		{
			if(PromoService.Instance != null && PromoService.Instance.IsReady)
			{
				var gameDefinitions = PromoService.Instance.GameDefinitions;
				foreach(var pair in ButtonList.TraverseWithIndex())
				{
					int index = pair.Index;

					// Buttons past the number of game definitions are hidden. For example, with
					// three definitions, buttons 0 to 2 get a texture and link and any later ones
					// are deactivated.
					if(index < gameDefinitions.Length)
					{
						pair.Object.SetActive(true);
						var gameDefinition = gameDefinitions[index];
						pair.Object.SetupTexture(gameDefinition.LoadedTexture);
						pair.Object.Url = gameDefinition.Link;
					}
					else
					{
						pair.Object.SetActive(false);
					}
				}

				Inited = true;
			}
		}

		public interface IListener
		{
			void OnMoreGamesButtonClick(string url);
			void OnMoreGamesHideClick();
		}
	}
}
