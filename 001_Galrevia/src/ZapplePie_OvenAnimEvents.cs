/*
 * Plays the oven's fall, land, shake and ding sounds on its own AudioSource, one public method per
 * sound.
 */
using UnityEngine;

public class ZapplePie_OvenAnimEvents : MonoBehaviour
{
    public AudioClip audio_Fall;
    public AudioClip audio_Land;
    public AudioClip audio_Shake;
    public AudioClip audio_Ding;

    AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void Play_Fall()
    {
        audioSource.PlayOneShot(audio_Fall);
    }

    public void Play_Land()
    {
        audioSource.PlayOneShot(audio_Land);
    }

    public void Play_Shake()
    {
        audioSource.PlayOneShot(audio_Shake);
    }

    public void Play_Ding()
    {
        // Stops any sound still playing so the ding is heard alone.
        audioSource.Stop();
        audioSource.PlayOneShot(audio_Ding);
    }
}
