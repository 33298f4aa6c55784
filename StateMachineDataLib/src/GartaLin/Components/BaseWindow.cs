/*
 * Shows and hides a window through its CanvasGroup: Awake starts with input off, Show activates
 * the object and turns on alpha and input, and Hide fades out and blocks input.
 */
using UnityEngine;

namespace GartaLin.Components
{
	public class BaseWindow : MonoBehaviour {
		protected CanvasGroup group;
		
		public virtual void Awake() {
			group = GetComponent<CanvasGroup>();
			group.interactable = false;
			group.blocksRaycasts = false;
		}
		
		public virtual void Show() {
			gameObject.SetActive(true);
			group.alpha = 1;
			group.interactable = true;
			group.blocksRaycasts = true;
		}
		
		/// <summary>
		/// The GameObject stays active here until OnCloseComplete deactivates it.
		/// </summary>
		public virtual void Hide() {
			group.alpha = 0;
			group.interactable = false;
			group.blocksRaycasts = false;
		}
		
		public void OnCloseComplete() {
			gameObject.SetActive(false);
		}
		
		public void OnAlphaUpdate(float value) {
			group.alpha = value;
		}
	}
}
