/*
 * Hides the episode start and end objects and shows the final one, and can hide blik separately.
 */
using UnityEngine;

public partial class Gnome1_FinalCutScene : MonoBehaviour
{
	public void ChangeBack ()
	{
		startOfEpisode.SetActive (false);
		endOfEpisode.SetActive (false);
		final.SetActive (true);
				
	}

	public void DisableBlik ()
	{
		blik.SetActive (false);
	}
}
