/*
 * Plays the build sound once, but only while allowPlaySound is set.
 */
using UnityEngine;

public class AnimationSoundEffects : MonoBehaviour 
{
	public NTSound buildSound;
	public bool allowPlaySound;

	public void PlayBuildSound()
	{
		if(allowPlaySound)
		{
			buildSound.PlayOneShot();
		}
	}
}
