using UnityEngine;

public partial class TextureAnimator : MonoBehaviour
{

	public TextureAnimator ()
	{
		framesPerSecond = 25.0f;
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// At 25 fps, time 2.0 gives frame 50; modulo loops it, so phases must be non-empty.
		int phaseIdx = (int)(Time.time * framesPerSecond);
		phaseIdx %= phases.Length;
		GetComponent<Renderer>().material.mainTexture = (Texture)phases [phaseIdx];
	}
}
