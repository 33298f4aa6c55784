using UnityEngine;

/// <summary>
/// The scene objects the final cut scene switches, set in the scene.
/// </summary>
public partial class Gnome1_FinalCutScene
{
	public GameObject startOfEpisode;
	public GameObject endOfEpisode;
	public GameObject final;
	public GameObject blik;
}
