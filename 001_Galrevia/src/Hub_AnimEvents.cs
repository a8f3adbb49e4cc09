/*
 * Exposes public calls, such as animation events could use, that play a clip one-shot on the
 * required AudioSource or stop it.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Hub_AnimEvents : MonoBehaviour
{
    AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void StopAudio()
    {
        audioSource.Stop();
    }
    public void PlayAudio(AudioClip clip)
    {
        audioSource.PlayOneShot(clip);
    }
}
