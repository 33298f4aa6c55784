/*
 * Builds the profile-selection window on top of WindowPanelGui: a caption, Ok, Create and Remove
 * buttons, and one ProfileButtonGui per slot of the ProfileSet range. Each slot is bound to a
 * child named ProfileButton_ plus its index. Clicks on Ok, Remove and any slot go to a
 * ProfilePanelGui.IListener. Create goes to a separate IListener, which lets ProfilePanelGui take
 * it and open the name prompt. The window starts hidden, and its owner drives it with OnUpdate
 * every frame and SetProfile for each slot.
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
	public class MainProfilePanelGui : WindowPanelGui
	{
		private readonly ILocalizer Localizer;
		private readonly ITextGui Caption;
		private readonly IGameObjectGui CaptionFrame;
		private readonly IButtonGui OkButton;
		private readonly IButtonGui CreateButton;
		private readonly IButtonGui RemoveButton;
		private readonly SpriteReferenceMono SpriteReferenceMono;
		private readonly ColorListMono ColorListMono;
		/// <summary>
		/// One button per ProfileSet index; each index matches the numeric suffix of a child
		/// object's name.
		/// </summary>
		private readonly Array1<ProfileSet, ProfileButtonGui> ProfileButton;

		public MainProfilePanelGui(IStateMachineGf stateMachineGf, IStateMachineStpSmLoc stateMachine, GameObject gameObject)
			:base(stateMachineGf, stateMachine, gameObject)
		{
			// The state machine interface also serves as the localizer.
			Localizer = stateMachine;
			CaptionFrame = stateMachineGf.CreateGameObjectGui(GetChild("CaptionFrame"));
			Caption = stateMachineGf.CreateTextGui(CaptionFrame.GetChild("Caption"));
			CreateButton = stateMachineGf.CreateButtonGui(GetChild("CreateButton"));
			RemoveButton = stateMachineGf.CreateButtonGui(GetChild("RemoveButton"));
			OkButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.Ok, GetChild("OkButton"));
			SpriteReferenceMono = GameObject.GetComponent<SpriteReferenceMono>();
			ColorListMono = GameObject.GetComponent<ColorListMono>();
			ProfileButton = new Array1<ProfileSet, ProfileButtonGui>(SetInfoHelper.ProfileSet);
			foreach (var i in ProfileButton.TraverseIndex())
			{
				GameObject element = GetChild("ProfileButton_" + i);
				ProfileButton[i] = new ProfileButtonGui(stateMachineGf, stateMachine, SpriteReferenceMono, element);
			}
			// The panel starts hidden; ProfilePanelGui shows it through SetVisible.
			SetVisible(false);
		}

		public void RefreshLocalization()
		{
			Caption.SetText(Localizer.GetLocalizedText(LocalizedTextType.ProfileMenuCaption));
			CreateButton.SetText(Localizer.GetLocalizedText(LocalizedTextType.ProfileMenuCreate));
			RemoveButton.SetText(Localizer.GetLocalizedText(LocalizedTextType.ProfileMenuRemove));
		}

		public override void OnUpdate(float elapse)
		{
			base.OnUpdate(elapse);
			OkButton.OnUpdate(elapse);
			CreateButton.OnUpdate(elapse);
			RemoveButton.OnUpdate(elapse);
			foreach(var button in ProfileButton)
			{
				button.OnUpdate(elapse);
			}
		}

		public void SetListener(ProfilePanelGui.IListener listener1, IListener listener2)
		{
			OkButton.SetClickAction((listener1.OnProfileOkButtonClick), InterfacesLib.SoundType.Positive);
			CreateButton.SetClickAction((listener2.OnProfileCreateButtonClick), InterfacesLib.SoundType.Positive);
			RemoveButton.SetClickAction((listener1.OnProfileRemoveButtonClick), InterfacesLib.SoundType.Positive);
			foreach (var index in ProfileButton.TraverseIndex())
			{
				// Copy of the loop index captured by the lambda, so each slot reports its own
				// index to OnProfileProfileButtonClick.
				var indexLocal = index;
				ProfileButton[indexLocal].SetClickAction(() => listener1.OnProfileProfileButtonClick(indexLocal), InterfacesLib.SoundType.Positive);
			}
		}

		/// <summary>
		/// A null name hides and disables that slot, and selected picks the highlighted sprite; see
		/// ProfileButtonGui.Set.
		/// </summary>
		public void SetProfile(Index1<ProfileSet> index, string name, bool selected)
		{
			var profileButton = ProfileButton[index];
			profileButton.Set(name, selected);
		}

		public void SetEnableOk(bool interactable)
		{
			OkButton.SetInteractable(interactable);
		}

		/// <summary>
		/// Sets availability as well as interactability, unlike SetEnableOk, which changes only
		/// interactability.
		/// </summary>
		public void SetEnableCreateButton(bool interactable)
		{
			CreateButton.SetInteractable(interactable);
			CreateButton.SetAvailable(interactable);
		}

		public void SetEnableRemoveButton(bool interactable)
		{
			RemoveButton.SetInteractable(interactable);
			RemoveButton.SetAvailable(interactable);
		}

		public interface IListener
		{
			void OnProfileCreateButtonClick();
		}
	}
}
