/*
 * Wraps one animated promo button: it shows a texture as its sprite and, when clicked, reports its
 * current Url to a UiMoreGamesGui.IListener.
 */
using GuiLib;

using InterfacesLib;

using UnityEngine;
using UnityEngine.Events;

using UtilsLib;

namespace MainMenuStateLib
{
	public class MoreGamesButtonGui
	{
		private readonly IAnimButtonGui BaseAnimButtonGui;

		/// <summary>
		/// Read when the button is clicked, not when the listener is set, so a Url assigned later,
		/// as UiMoreGamesGui.Init does, still takes effect.
		/// </summary>
		public string Url;

		public MoreGamesButtonGui(IStateMachineGf stateMachineGf, GameObject gameObject)
		{
			BaseAnimButtonGui = stateMachineGf.CreateAnimButtonGui(gameObject);
		}

		public void SetListener(UiMoreGamesGui.IListener listener)
		{
			UnityAction action = () => listener.OnMoreGamesButtonClick(Url);
			BaseAnimButtonGui.SetClickAction(action, InterfacesLib.SoundType.Positive);
		}

		public void SetupTexture(Texture2D texture)
		{
			// The sprite spans the whole texture, with its pivot at the bottom-left corner (0, 0).
			var sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2());
			BaseAnimButtonGui.SetSprite(sprite);
		}

		public void SetActive(bool active)
		{
			BaseAnimButtonGui.SetActive(active);
		}

		public void OnUpdate(float elapse)
		{
			BaseAnimButtonGui.OnUpdate(elapse);
		}
	}
}
