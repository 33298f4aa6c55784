/*
 * Link tile for one promo game: clicking opens url through Application.OpenURL when it is set, and
 * SetupTexture wraps a texture in a full-size sprite for the Image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GartaLin.Components
{
	public class UIGameLinkButton : MonoBehaviour
	{
		public string url;
		
		void Awake()
		{
			GetComponent<Button>().onClick.AddListener (OnButtonClick);
		}

		private void OnButtonClick()
		{
			if (!string.IsNullOrEmpty (url)) {
				Application.OpenURL (url);
			}
		}

		public void SetupTexture(Texture2D texture)
		{
			var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
			GetComponent<Image> ().sprite = sprite;
		}
	}
}
