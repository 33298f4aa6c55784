/*
 * Wraps the main-menu panel: it picks one of two scene layouts, builds button and text wrappers
 * over its named children, and sends clicks to an IListener. The owner must call OnUpdate every
 * frame. That call ticks each button and the fading Visible value, then applies the value as the
 * greeting text's alpha. The greeting's content and active state come from NameMaybe through
 * RefreshLocalization, while its fade is set separately by SetGreetingVisible.
 */
using UnityEngine;
using UnityEngine.Events;

using UtilsLib;

namespace MainMenuStateLib
{
	public class MainPanelGui
	{
		private readonly GuiLib.IAnimGameObjectGui BaseAnimGameObjectGui;
		private readonly GuiLib.IStateMachineStpSmLoc StateMachine;
		/// <summary>
		/// Animated flag that starts false. Its float value is the greeting's current opacity, so
		/// the greeting stays fully transparent until SetGreetingVisible(true) is called and
		/// OnUpdate has run.
		/// </summary>
		private readonly UtilsLib.MoveableBool Visible = new MoveableBool (false);
		private readonly IListener Listener;
		private readonly GuiLib.IButtonGui ProfileButton;
		private readonly GuiLib.IButtonGui PlayButton;
		private readonly GuiLib.IButtonGui HelpButton;
		private readonly GuiLib.IButtonGui SettingsButton;
		private readonly GuiLib.IButtonGui ExitButton;
		private readonly GuiLib.ITextGui GreetingText;
		/// <summary>
		/// Player name for the greeting. A value makes RefreshLocalization show the text; Nothing
		/// makes it hide the text.
		/// </summary>
		private Maybe<string> NameMaybe;

		private MainPanelGui(GuiLib.IStateMachineGf stateMachineGf, GuiLib.IStateMachineStpSmLoc stateMachine, GameObject gameObject)
		{
			BaseAnimGameObjectGui = stateMachineGf.CreateAnimGameObjectGui(gameObject);
			StateMachine = stateMachine;
			ProfileButton = stateMachineGf.CreateButtonGui(BaseAnimGameObjectGui.GetChild("ProfileButton"));
			PlayButton = stateMachineGf.CreateButtonGui(BaseAnimGameObjectGui.GetChild("PlayButton"));
			HelpButton = stateMachineGf.CreateButtonGui(BaseAnimGameObjectGui.GetChild("HelpButton"));
			SettingsButton = stateMachineGf.CreateButtonGui(BaseAnimGameObjectGui.GetChild("SettingsButton"));
			ExitButton = stateMachineGf.CreateButtonGui(BaseAnimGameObjectGui.GetChild("ExitButton"));
			GreetingText = stateMachineGf.CreateTextGui(BaseAnimGameObjectGui.GetChild("GreetingText"));
		}

		public GameObject GameObject
		{
			get
			{
				return BaseAnimGameObjectGui.GameObject;
			}
		}

		/// <summary>
		/// Both lookups run whatever tmType is, and the unused object is deactivated. With tmType
		/// true, the object named MainPanelTmGui is wrapped and MainPanelLmGui is switched off;
		/// otherwise it is the reverse.
		/// </summary>
		public static MainPanelGui Find(bool tmType, GuiLib.IStateMachineGf stateMachineGf, GuiLib.IStateMachineStpSmLoc stateMachine)
		{
			GameObject lm = GuiLib.RenderHelper.Find("MainPanelTmGui");
			GameObject tm = GuiLib.RenderHelper.Find("MainPanelLmGui");
			if (tmType)
			{
				tm.SetActive(false);
				return new MainPanelGui(stateMachineGf, stateMachine, lm);
			}
			else
			{
				lm.SetActive(false);
				return new MainPanelGui(stateMachineGf, stateMachine, tm);
			}
		}

		/// <summary>
		/// All five buttons use the positive click sound and call the matching listener method
		/// directly.
		/// </summary>
		public void SetListener(IListener listener)
		{
			ProfileButton.SetClickAction((listener.OnProfileButtonClick), InterfacesLib.SoundType.Positive);
			PlayButton.SetClickAction((listener.OnPlayButtonClick), InterfacesLib.SoundType.Positive);
			HelpButton.SetClickAction((listener.OnHelpButtonClick), InterfacesLib.SoundType.Positive);
			SettingsButton.SetClickAction((listener.OnSettingsButtonClick), InterfacesLib.SoundType.Positive);
			ExitButton.SetClickAction((listener.OnExitButtonClick), InterfacesLib.SoundType.Positive);
		}

		/// <summary>
		/// Visible is advanced before its value is read, so the alpha set here includes this
		/// frame's step.
		/// </summary>
		public void OnUpdate(float elapse)
		{
			ProfileButton.OnUpdate(elapse);
			PlayButton.OnUpdate(elapse);
			HelpButton.OnUpdate(elapse);
			SettingsButton.OnUpdate(elapse);
			ExitButton.OnUpdate(elapse);
			Visible.OnUpdate(elapse);
			GreetingText.SetCanvasGroupAlpha(Visible.ValueFloat);
		}

		public void PlayAnimationShow()
		{
			BaseAnimGameObjectGui.PlayAnimationShow();
		}

		/// <summary>
		/// Stores the name and re-renders at once, so the greeting updates without waiting for a
		/// language change.
		/// </summary>
		public void SetGreetingText(string name)
		{
			NameMaybe = new Maybe<string>(name);
			RefreshLocalization();
		}

		public void HideGreetingText()
		{
			NameMaybe = Maybe<string>.Nothing();
			RefreshLocalization();
		}

		/// <summary>
		/// The localized greeting template has its {name} placeholder replaced. For example, a
		/// template "Hello, {name}!" with the name "Ann" gives "Hello, Ann!". With no name, the
		/// text object is deactivated, independent of the fade set by SetGreetingVisible.
		/// </summary>
		public void RefreshLocalization()
		{
			if(NameMaybe.IsJust)
			{
				GreetingText.SetActive(true);
				var text = StateMachine.GetLocalizedText(DataBaseLib.LocalizedTextType.MainMenuGreeting).Replace("{name}", NameMaybe.Value);
				GreetingText.SetText(text);
			}
			else
			{
				GreetingText.SetActive(false);
			}
		}

		/// <summary>
		/// Only sets the target; the visible fade happens over later OnUpdate calls.
		/// </summary>
		public void SetGreetingVisible(bool visible)
		{
			Visible.Set(visible);
		}

		public Font GetFont()
		{
			return GreetingText.GetFont();
		}

		public void PlayAnimationHide()
		{
			BaseAnimGameObjectGui.PlayAnimationHide();
		}

		public interface IListener
		{
			void OnProfileButtonClick();
			void OnHelpButtonClick();
			void OnPlayButtonClick();
			void OnSettingsButtonClick();
			void OnExitButtonClick();
		}
	}
}
