using UnityEngine;

/// <summary>
/// The animation frames and their speed, set in the scene.
/// </summary>
public partial class TextureAnimator
{
	public float framesPerSecond;
	public Texture[] phases;
}
