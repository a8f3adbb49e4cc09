/*
 * Plays game sounds through two GameObjects that each carry an AudioSource: one for looping
 * background music, and one shared by the feedback, walking, explosion, gem, gear and wheel
 * sounds. Because the effects share one source, methods that assign a clip and call Play or
 * PlayDelayed replace whatever clip that source was playing. Such methods set loop and volume on
 * every call, since an earlier call may have left looping on or the volume at 0.7. PlayOneShot
 * sounds play alongside the current clip instead of replacing it. Each method fetches the
 * AudioSource through GetComponent on every call.
 */
using UnityEngine;


public class MusicManagerP07 : MonoBehaviour {

	public AudioClip bmgAudio;
	public AudioClip pickUpGearAudio;
	public AudioClip charWalkingAudio;
	public AudioClip negativeFeedbackAudio;
	public AudioClip posiviteFeedbackAudio;
	public AudioClip diamondFoundAudio;
	public AudioClip explosionAudio;
	public AudioClip wheelSpinningAudio;

	public GameObject feedbackAudioSource;
	public GameObject bmgAudioSource;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}


	// Background music
	public void PlayBMGAudio(){
		bmgAudioSource.GetComponent<AudioSource>().clip = bmgAudio;
		// Looping keeps the music going until StopBMGAudio is called.
		bmgAudioSource.GetComponent<AudioSource>().loop = true;
		bmgAudioSource.GetComponent<AudioSource>().Play ();
	}

	public void StopBMGAudio(){
		bmgAudioSource.GetComponent<AudioSource>().Stop ();
	}


	// Button Display
	public void PlayPFeedbackAudio(){
		// Volume goes back to full because PlayCharWalkingAudio leaves it at 0.7, and PlayOneShot
		// is scaled by it.
		feedbackAudioSource.GetComponent<AudioSource>().volume = 1.0f;
		feedbackAudioSource.GetComponent<AudioSource>().PlayOneShot (posiviteFeedbackAudio);
	}

	public void PlayNFeedbackAudio(){
		feedbackAudioSource.GetComponent<AudioSource>().volume = 1.0f;
		feedbackAudioSource.GetComponent<AudioSource>().PlayOneShot (negativeFeedbackAudio);
	}

	public void StopFeedbackAudio(){
		feedbackAudioSource.GetComponent<AudioSource>().Stop ();
	}


	// Monster controller

	public void PlayCharWalkingAudio(){
		// The walking clip loops until another method swaps the clip or the source is stopped.
		feedbackAudioSource.GetComponent<AudioSource>().clip = charWalkingAudio;
		feedbackAudioSource.GetComponent<AudioSource>().loop = true;
		feedbackAudioSource.GetComponent<AudioSource>().volume = 0.7f;
		feedbackAudioSource.GetComponent<AudioSource>().Play ();
	}

	public void PlayDiamondFoundAudio(){
		feedbackAudioSource.GetComponent<AudioSource>().clip = diamondFoundAudio;
		feedbackAudioSource.GetComponent<AudioSource>().loop = false;
		feedbackAudioSource.GetComponent<AudioSource>().volume = 1.0f;
		// Starts 0.4 seconds after the call.
		feedbackAudioSource.GetComponent<AudioSource>().PlayDelayed (0.4f);
	}

	public void PlayExplosionAudio(){
		feedbackAudioSource.GetComponent<AudioSource>().clip = explosionAudio;
		feedbackAudioSource.GetComponent<AudioSource>().loop = false;
		feedbackAudioSource.GetComponent<AudioSource>().volume = 1.0f;
		// Starts 0.8 seconds after the call, twice the gem sound's delay.
		feedbackAudioSource.GetComponent<AudioSource>().PlayDelayed (0.8f);
	}


	// Fuel Controller

	public void PlayPickUpGearAudio(){
		feedbackAudioSource.GetComponent<AudioSource>().volume = 1.0f;
		feedbackAudioSource.GetComponent<AudioSource>().PlayOneShot (pickUpGearAudio);
	}


	// Wheel Spinner
	public void PlayWheelSpinningAudio(){
		feedbackAudioSource.GetComponent<AudioSource>().clip = wheelSpinningAudio;
		// Loop is cleared so the wheel clip plays once even if walking had set looping on.
		feedbackAudioSource.GetComponent<AudioSource>().loop = false;
		feedbackAudioSource.GetComponent<AudioSource>().volume = 1.0f;
		feedbackAudioSource.GetComponent<AudioSource>().Play ();
	}


	// functions for the sound controller (on/off buttons for sound)
	public void StopButtonDisplayAudioSource(){
		// Stops the same shared source as StopFeedbackAudio.
		feedbackAudioSource.GetComponent<AudioSource>().Stop ();
	}
}
