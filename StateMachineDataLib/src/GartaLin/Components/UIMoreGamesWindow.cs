/*
 * Singleton window listing promo games: Awake registers the instance and deactivates it, and Show
 * fills buttons in order from PromoService definitions and disables the extra buttons.
 */
using UnityEngine;

namespace GartaLin.Components
{
	public class UIMoreGamesWindow : BaseWindow
	{
		public static UIMoreGamesWindow instance;
		public UIGameLinkButton[] buttons;

		public override void Awake ()
		{
			base.Awake ();
			instance = this;
			gameObject.SetActive (false);
		}

		public override void Show()
		{
			// While promo data isn't ready, Show does nothing and the window stays closed.
			if (PromoService.Instance != null && PromoService.Instance.IsReady) {
				PromoService.GameDefinition[] definitions = PromoService.Instance.GameDefinitions;
				for (int i = 0; i < buttons.Length; i++) {
					if (i < definitions.Length) {
						buttons [i].gameObject.SetActive (true);
						buttons [i].SetupTexture (definitions [i].LoadedTexture);
						buttons [i].url = definitions [i].Link;
					}
					else {
						buttons [i].gameObject.SetActive (false);
					}
				}
				base.Show ();
			}
		}
	}
}
