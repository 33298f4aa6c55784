/*
 * Drives the name prompt shown when a profile is created: an input field, Ok and Close buttons,
 * and an error line. Each change to the input is checked through
 * ProfilePanelGui.IListener.CheckPlayerName. The result decides whether Ok is enabled and which
 * error text, if any, is shown. Ok passes the typed text to a NameRequestPanelGui.IListener, while
 * Close only notifies it. SetListener must run before Show, and before any OnUpdate that sees a
 * change, because validation calls the stored listener.
 */
using DataBaseLib;

using GuiLib;

using InterfacesLib;

using StateMachineDataLib;

using UnityEngine;
using UnityEngine.Events;

using UtilsLib;


namespace MainMenuStateLib
{
	public class NameRequestPanelGui : WindowPanelGui
	{
		/// <summary>
		/// Set in SetListener and used only for name validation; button clicks go to the second
		/// listener.
		/// </summary>
		private ProfilePanelGui.IListener Listener;
		private readonly ILocalizer Localizer;
		private readonly IGameObjectGui CaptionFrame2;
		private readonly ITextGui Caption2;
		private readonly IGameObjectGui ErrorFrame;
		private readonly ITextGui ErrorText;
		private readonly IInputFieldGui NameInputField;
		private readonly IButtonGui NameOkButton;
		private readonly IButtonGui NameCloseButton;

		public NameRequestPanelGui(IStateMachineGf stateMachineGf, IStateMachineStpSmLoc stateMachine, GameObject gameObject)
			:base(stateMachineGf, stateMachine, gameObject)
		{
			Localizer = stateMachine;
			CaptionFrame2 = stateMachineGf.CreateGameObjectGui(GetChild("CaptionFrame2"));
			Caption2 = stateMachineGf.CreateTextGui(CaptionFrame2.GetChild("Caption2"));
			NameInputField = stateMachineGf.CreateInputeField(GetChild("NameInputField"));
			NameOkButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.Ok, GetChild("NameOkButton"));
			NameCloseButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.TooltipCloseWindow, GetChild("NameCloseButton"));
			ErrorFrame = stateMachineGf.CreateGameObjectGui(GetChild("ErrorFrame"));
			ErrorText = stateMachineGf.CreateTextGui(ErrorFrame.GetChild("ErrorText"));
		}

		public void RefreshLocalization()
		{
			Caption2.SetText(Localizer.GetLocalizedText(LocalizedTextType.ProfileMenuEnterNameCaption));
			NameInputField.SetDefaultText(Localizer.GetLocalizedText(LocalizedTextType.ProfileMenuEnterName));
		}

		public void SetListener(ProfilePanelGui.IListener listener1, NameRequestPanelGui.IListener listener2)
		{
			Listener = listener1;
			// The field's text is read at click time, so Ok submits whatever is typed at that
			// moment.
			NameOkButton.SetClickAction(()=> listener2.OnProfileNameOkButtonClick(NameInputField.Text), InterfacesLib.SoundType.Positive);
			NameCloseButton.SetClickAction(listener2.OnProfileNameCloseButtonClick, InterfacesLib.SoundType.Positive);
		}

		public override void OnUpdate(float elapse)
		{
			base.OnUpdate(elapse);
			NameOkButton.OnUpdate(elapse);
			NameCloseButton.OnUpdate(elapse);
			// Validation runs only while the panel is visible, and the Changed flag is cleared
			// afterwards so each edit triggers one check. An edit made while hidden stays flagged
			// until the panel is next visible.
			NameInputField.OnUpdate();
			if(VisibleValue.ValueBool)
			{
				if(NameInputField.Changed)
				{
					RefrshNameOkButton();
					NameInputField.ResetChanged();
				}
			}
		}

		/// <summary>
		/// Pre-fills and focuses the field with name, then validates that text at once, so Ok and
		/// the error line are correct before any typing. With enableClose false, the Close button
		/// is left non-interactable.
		/// </summary>
		public void Show(bool enableClose, string name)
		{
			SetVisible(true);
			NameInputField.SetFocus(name);
			NameCloseButton.SetInteractable(enableClose);
			RefrshNameOkButton();
		}

		public void Hide()
		{
			SetVisible(false);
		}

		private void RefrshNameOkButton()
		{
			// Ok enables the button and hides the error. Empty and ExistName disable the button
			// and show the matching localized message. Any other result throws
			// ImpossibleCaseException.
			var result = Listener.CheckPlayerName(NameInputField.Text);
			switch(result)
			{
				case CreateProfileResult.Ok:
					NameOkButton.SetAvailable(true);
					NameOkButton.SetInteractable(true);
					ErrorText.SetActive(false);
					ErrorFrame.SetActive(false);
					break;

				case CreateProfileResult.Empty:
					NameOkButton.SetAvailable(false);
					NameOkButton.SetInteractable(false);
					ErrorText.SetActive(true);
					ErrorText.SetText(Localizer.GetLocalizedText(LocalizedTextType.ProfileMenuErrorNameEmpty));
					ErrorFrame.SetActive(true);
					break;

				case CreateProfileResult.ExistName:
					NameOkButton.SetAvailable(false);
					NameOkButton.SetInteractable(false);
					ErrorText.SetActive(true);
					ErrorText.SetText(Localizer.GetLocalizedText(LocalizedTextType.ProfileMenuErrorNameExist));
					ErrorFrame.SetActive(true);
					break;

				default:
					throw new ImpossibleCaseException();
			}
		}

		protected override Vector2 GetPosition(Vector2 startPosition, float visible)
		{
			return base.GetPosition(startPosition, visible);
		}

		public interface IListener
		{
			void OnProfileNameOkButtonClick(string name);
			void OnProfileNameCloseButtonClick();
		}
	}
}
