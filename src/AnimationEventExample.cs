using UnityEngine;

public class AnimationEventExample : MonoBehaviour
{
	
	public AudioSource audioSource;
	
	/// <summary>
	/// Called from an animation event; a missing source or clip is only logged, never thrown.
	/// </summary>
	public void PlayAudioClip(AudioClip audioClip)
	{
		// Check if the AudioSource variable and the AudioClip here are set
		if (audioSource && audioClip)
		{
			// Play the sound
			audioSource.PlayOneShot(audioClip);
		}
		else
		{
			Debug.Log("Audio source or clip missing");
		}
	}

}
