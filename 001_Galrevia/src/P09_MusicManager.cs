/*
 * Plays the positive-feedback, negative-feedback and customer clips as one-shots through the
 * AudioSource on this object. Start looks that AudioSource up and stores it in soundAudioSource,
 * and the play and stop methods all go through it.
 */
using UnityEngine;

public class P09_MusicManager : MonoBehaviour
{
    public AudioClip pFeedbackAudio;
    public AudioClip nFeedbackAudio;
    public AudioSource soundAudioSource;
    public AudioClip[] customerPressedAudio = new AudioClip[3];

	// Use this for initialization
	void Start () {
        soundAudioSource = gameObject.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void PlayPFeedbackAudio()
    {
        soundAudioSource.GetComponent<AudioSource>().PlayOneShot(pFeedbackAudio);
    }

    public void PlayNFeedbackAudio()
    {
        soundAudioSource.GetComponent<AudioSource>().PlayOneShot(nFeedbackAudio);
    }

    public void PlayCustomerPressedAudio(int in_index)
    {
        // in_index must lie within the array's bounds, which are 0 to 2 at the default size, or
        // the index throws.
        soundAudioSource.GetComponent<AudioSource>().PlayOneShot(customerPressedAudio[in_index]);
    }

    public void StopFeedbackAudio()
    {
        soundAudioSource.GetComponent<AudioSource>().Stop();
    }
}
