/*
 * Wraps one profile slot button. It chooses between two sprites, fetched by name from
 * SpriteReferenceMono in the constructor, and sets its text and state from the slot's profile
 * name.
 */
using GuiLib;

using InterfacesLib;

using StateMachineDataLib;

using UnityEngine;
using UnityEngine.Events;

using UtilsLib;

namespace MainMenuStateLib
{
	public class ProfileButtonGui
	{
		private readonly IButtonGui BaseButtonGui;
		private readonly SpriteReferenceMono SpriteReferenceMono;
		private Sprite SpriteEnabled;
		private Sprite SpriteDisabled;

		public ProfileButtonGui(IStateMachineGf guiFactory, IStateMachineSm soundManager, SpriteReferenceMono spriteReferenceMono, GameObject gameObject)
		{
			SpriteReferenceMono = spriteReferenceMono;
			BaseButtonGui = guiFactory.CreateButtonGui(gameObject);
			SpriteEnabled = SpriteReferenceMono.GetSprite("Inner_title_active");
			SpriteDisabled = SpriteReferenceMono.GetSprite("Inner_title");
		}

		public GameObject GameObject
		{
			get
			{
				return BaseButtonGui.GameObject;
			}
		}

		public void OnUpdate(float elapse)
		{
			BaseButtonGui.OnUpdate(elapse);
		}

		public void SetClickAction(UnityAction action, SoundType positiveSoundType)
		{
			BaseButtonGui.SetClickAction(action, positiveSoundType);
		}

		/// <summary>
		/// A null name marks an empty slot: the button is deactivated, its text cleared and its
		/// clicks disabled. Otherwise it shows the name and accepts clicks. The sprite depends only
		/// on selected, not on name, so a selected empty slot still gets the active sprite.
		/// </summary>
		public void Set(string name, bool selected)
		{
			if(name != null)
			{
				BaseButtonGui.SetActive(true);
				BaseButtonGui.SetText(name);
				BaseButtonGui.SetInteractable(true);
				BaseButtonGui.SetAvailable(true);
			}
			else
			{
				BaseButtonGui.SetActive(false);
				BaseButtonGui.SetText(string.Empty);
				BaseButtonGui.SetInteractable(false);
				BaseButtonGui.SetAvailable(false);
			}
			if(selected)
			{
				BaseButtonGui.SetSprite(SpriteEnabled);
			}
			else
			{
				BaseButtonGui.SetSprite(SpriteDisabled);
			}
		}
	}
}
