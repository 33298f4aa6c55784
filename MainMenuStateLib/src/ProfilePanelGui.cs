/*
 * Coordinates the profile window and the name prompt as two child panels of the ProfilePanelGui
 * scene object. It implements both child listener interfaces, so Create and the prompt's Ok and
 * Close come here first. It then switches which panel is visible and forwards the outcome to its
 * own IListener. Ok, Remove, slot clicks and name checks go straight to that listener.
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
	public class ProfilePanelGui : MainProfilePanelGui.IListener, NameRequestPanelGui.IListener
	{
		private readonly IGameObjectGui Base;
		private ProfilePanelGui.IListener Listener;
		private readonly ILocalizer Localizer;
		public readonly MainProfilePanelGui MainProfilePanelGui;
		public readonly NameRequestPanelGui NameRequestPanelGui;

		private ProfilePanelGui(IStateMachineGf stateMachineGf, IStateMachineStpSmLoc stateMachine, GameObject gameObject)
		{
			Base = stateMachineGf.CreateGameObjectGui(gameObject);
			Localizer = stateMachine;
			MainProfilePanelGui = new MainProfilePanelGui(stateMachineGf, stateMachine, Base.GetChild("MainProfilePanel"));
			NameRequestPanelGui = new NameRequestPanelGui(stateMachineGf, stateMachine, Base.GetChild("NameRequestPanel"));
		}

		public static ProfilePanelGui Find(IStateMachineGf guiFactory, IStateMachineStpSmLoc stateMachine)
		{
			var gameObject = RenderHelper.Find("ProfilePanelGui");
			return new ProfilePanelGui(guiFactory, stateMachine, gameObject);
		}

		public void RefreshLocalization()
		{
			MainProfilePanelGui.RefreshLocalization();
			NameRequestPanelGui.RefreshLocalization();
		}

		/// <summary>
		/// Stores the listener for Create and the name callbacks, then wires both children, passing
		/// this panel as their second listener.
		/// </summary>
		public void SetListener(ProfilePanelGui.IListener listener)
		{
			Listener = listener;
			MainProfilePanelGui.SetListener(listener, this);
			NameRequestPanelGui.SetListener(listener, this);
		}

		/// <summary>
		/// Hides the profile list and opens the prompt, pre-filled with the listener's suggested
		/// name. enableClose is false from CreateNewProfile and true from the Create button.
		/// </summary>
		private void Create(bool enableClose)
		{
			MainProfilePanelGui.SetVisible(false);
			NameRequestPanelGui.Show(enableClose, Listener.GetNewPlayerName());
		}

		public void OnUpdate(float elapse)
		{
			MainProfilePanelGui.OnUpdate(elapse);
			NameRequestPanelGui.OnUpdate(elapse);
		}

		public void SetVisible(bool visible)
		{
			MainProfilePanelGui.SetVisible(visible);
		}

		public void CreateNewProfile()
		{
			Create(false);
		}

		public void OnProfileCreateButtonClick()
		{
			Create(true);
		}

		/// <summary>
		/// Reports the name, then hides both panels, so the profile list does not reappear after
		/// creation.
		/// </summary>
		public void OnProfileNameOkButtonClick(string name)
		{
			Listener.OnProfileCreateButtonClick(name);
			NameRequestPanelGui.Hide();
			MainProfilePanelGui.SetVisible(false);
		}

		/// <summary>
		/// Cancelling the prompt returns to the profile list.
		/// </summary>
		public void OnProfileNameCloseButtonClick()
		{
			NameRequestPanelGui.Hide();
			MainProfilePanelGui.SetVisible(true);
		}

		public interface IListener
		{
			void OnProfileOkButtonClick();
			void OnProfileRemoveButtonClick();
			CreateProfileResult CheckPlayerName(string playerName);
			string GetNewPlayerName();
			void OnProfileCreateButtonClick(string playerName);
			void OnProfileProfileButtonClick(Index1<ProfileSet> index);
		}
	}
}
