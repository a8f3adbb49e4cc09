/*
 * Plays the footstep clip on this object's AudioSource whenever an animation event calls
 * AnimEvent_Footstep.
 */
using UnityEngine;

public class Hub_PlayerAnimEvents : MonoBehaviour
{
	public AudioClip audio_Footstep = null;
	AudioSource audioSource = null;

	// Use this for initialization
	void Start ()
	{
		audioSource = GetComponent<AudioSource>();
	}

	public void AnimEvent_Footstep()
	{
		audioSource.PlayOneShot(audio_Footstep);
	}
}
