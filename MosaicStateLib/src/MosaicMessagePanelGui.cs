/*
 * Shows one localized message in a panel that fades in and then hides itself again. Show sets the
 * text, turns VisibleValue on and starts ShowAnimator. Each OnUpdate advances both: VisibleValue's
 * level becomes the canvas-group alpha and decides whether the object is active, and a finished
 * animator turns visibility off. OnUpdate must be called every frame for the panel to appear and
 * later hide.
 */
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UtilsLib;
using IButtonGui = GuiLib.IButtonGui;
using IGameObjectGui = GuiLib.IGameObjectGui;
using IStateMachineGf = GuiLib.IStateMachineGf;
using ITooltipButtonGui = GuiLib.ITooltipButtonGui;
using PaletteSlot = DataBaseLib.PaletteSlot;
using RenderHelper = GuiLib.RenderHelper;
using SoundType = InterfacesLib.SoundType;
	
namespace MosaicStateLib
{
	public class MosaicMessagePanelGui
	{
		readonly IGameObjectGui Base;
		readonly ILocalizer Localizer;
		/// <summary>
		/// Fade level of the panel: starts off, so a new panel stays hidden until Show is called.
		/// </summary>
		readonly MoveableBool VisibleValue = new MoveableBool(false);
		readonly ITextGui Text1;
		readonly SimpleAnimator ShowAnimator = new SimpleAnimator(2f);

		public MosaicMessagePanelGui(IStateMachineGf stateMachineGf, ILocalizer localizer, GameObject gameObject)
		{
			Base     = stateMachineGf.CreateGameObjectGui(gameObject);
			Localizer = localizer;
			Text1    = stateMachineGf.CreateTextGui(Base.GetChild("Text1"));	

			// Sets how fast VisibleValue moves between hidden and shown in OnUpdate.
			VisibleValue.SetSpeed(3f);

			Base.SetActive(false);
		}

		public static MosaicMessagePanelGui Find(IStateMachineGf stateMachineGf, ILocalizer localizer)
		{
			var gameObject = RenderHelper.Find(nameof(MosaicMessagePanelGui));
			return new MosaicMessagePanelGui(stateMachineGf, localizer, gameObject);
		}

		public static MosaicMessagePanelGui Create(IStateMachineGf stateMachineGf, ILocalizer localizer, GameObject canvas)
		{
			var gameObject = RenderHelper.CreateGameObject("Gui/"+nameof(MosaicMessagePanelGui));	

			var result = new MosaicMessagePanelGui(stateMachineGf, localizer, gameObject);

			result.SetParent(canvas);

			return result;
		}

		public void SetParent(GameObject go)
		{
			Base.SetParent(go);
		}

		public void OnUpdate(float elapse)
		{
			VisibleValue.OnUpdate(elapse);
			ShowAnimator.OnUpdate(elapse);

			// The object stays active while the fade level is above zero, so a fade-out can finish
			// before the panel is switched off.
			Base.SetActive(VisibleValue.NoZero());
			Base.SetCanvasGroupAlpha(VisibleValue.ValueFloat);

			// Once the animator that Show started reports Finished, visibility is turned off and
			// the panel fades out.
			if(ShowAnimator.Finished) Hide();
		}

		public void SetTheme(bool darkTheme)
		{
			if(darkTheme)
			{
				Text1.SetColor(RenderHelper.Color(255, 248, 4, 255));
			}
			else
			{
				Text1.SetColor(RenderHelper.Color(0, 81, 206, 255));
			}
		}

		public void Show(LocalizedTextType localizedTextType)
		{
			// The text is set before visibility starts rising, so the panel never fades in showing
			// the previous message.
			Text1.SetText(Localizer.GetLocalizedText(localizedTextType));

			VisibleValue.Set(true);
			ShowAnimator.Start();
		}

		void Hide()
		{
			VisibleValue.Set(false);
		}

		public interface IListener
		{
			void OnLoseResultOkButtonClick();
		}
	}
}
