/*
 * Keeps a button invisible and unclickable until promo content is ready, then opens the more-games
 * window when clicked. Start shows it if PromoService is already ready; otherwise PromoService
 * calls PromoInit through SendMessage after loading finishes.
 */
using UnityEngine;
using System.Security.Cryptography;


namespace GartaLin.Components
{
	public class MoreGamesButton : MonoBehaviour {
		public CanvasGroup group;
		void Awake()
		{
			Hide();
		}

		void Start ()
		{
			if (PromoService.Instance != null && PromoService.Instance.IsReady) {
				PromoInit ();
			}
			GetComponent<UnityEngine.UI.Button>().onClick.AddListener (OnButtonClick);
		}

		private void OnButtonClick()
		{
			UIMoreGamesWindow.instance.Show ();
		}

		public void PromoInit()
		{
			Show ();
		}
		
		void Hide()
		{
			group.alpha = 0f;
			group.blocksRaycasts = false;
			group.interactable = false;
		}
		
		void Show()
		{
			group.alpha = 1f;
			group.blocksRaycasts = true;
			group.interactable = true;
		}
	}
}
