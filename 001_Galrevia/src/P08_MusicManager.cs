/*
 * Plays game sound effects through two AudioSources. Feedback, explosion and piece sounds go as
 * one-shots through soundAudioSource. The time tick plays as an assigned clip on
 * timeTickAudioSource, so it can be stopped without touching the other sounds. Start overwrites
 * soundAudioSource with this object's own AudioSource, so any inspector value for it is replaced.
 */
using UnityEngine;

public class P08_MusicManager : MonoBehaviour
{
	public AudioClip pFeedbackAudio;
	public AudioClip nFeedbackAudio;
	public AudioClip rockExplosionAudio;
	public AudioClip amberAppearedAudio;
	public AudioClip timeTickAudio;
	public AudioClip[] hexagonPiecesMusicalAudio;
	public AudioClip[] hexagonPiecesTickAudio;

	public AudioSource soundAudioSource;
	public AudioSource timeTickAudioSource;

	// Use this for initialization
	void Start () {
		soundAudioSource = this.gameObject.GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void PlayPFeedbackAudio()
    {
		soundAudioSource.GetComponent<AudioSource> ().PlayOneShot (pFeedbackAudio);
    }

	public void PlayNFeedbackAudio()
    {
		soundAudioSource.GetComponent<AudioSource> ().PlayOneShot (nFeedbackAudio);
    }

    public void PlayRockExplosionAudio()
    {
		soundAudioSource.GetComponent<AudioSource> ().PlayOneShot (rockExplosionAudio);
    }

    public void PlayAmberAppearedAudio()
    {
		soundAudioSource.GetComponent<AudioSource> ().PlayOneShot (amberAppearedAudio);
    }

	public void StopFeedbackAudio()
    {
		// Stop acts on the whole soundAudioSource, not on one particular clip.
		soundAudioSource.GetComponent<AudioSource> ().Stop ();
    }

	/// <summary>
	/// in_index must be in range for hexagonPiecesTickAudio, and also for hexagonPiecesMusicalAudio
	/// when the tap is not the last. On the last tap the final musical clip plays instead. For
	/// example, with 7 musical clips and in_index 2, the last tap plays tick[2] and musical[6].
	/// </summary>
	public void PlayHexagonPiecesSound(int in_index, bool in_isLast)
    {
		if (!in_isLast) {
			soundAudioSource.GetComponent<AudioSource> ().PlayOneShot (hexagonPiecesTickAudio [in_index]);
			soundAudioSource.GetComponent<AudioSource> ().PlayOneShot (hexagonPiecesMusicalAudio [in_index]);
		}
		else
        {
			Debug.Log ("play last tap");
			soundAudioSource.GetComponent<AudioSource> ().PlayOneShot (hexagonPiecesTickAudio [in_index]);
			soundAudioSource.GetComponent<AudioSource> ().PlayOneShot (hexagonPiecesMusicalAudio [hexagonPiecesMusicalAudio.Length - 1]);
        }
    }

	public void PlayTimeTickAudio()
    {
		// The clip is assigned and played instead of using PlayOneShot, so StopTimeTick can stop
		// the tick. Each call restarts it from the beginning.
		timeTickAudioSource.GetComponent<AudioSource> ().clip = timeTickAudio;
		timeTickAudioSource.GetComponent<AudioSource> ().Play ();
    }

	public void StopTimeTick()
    {
		timeTickAudioSource.GetComponent<AudioSource> ().Stop ();
    }
}
