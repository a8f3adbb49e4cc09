/*
 * Plays a given clip once on the required AudioSource when an animation event calls PlayAudio,
 * using the source cached in Start.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AnimEvents_P306_AL : MonoBehaviour
{
    AudioSource audioSource;

    void Start()
    {
        this.audioSource = this.GetComponent<AudioSource>();
    }

    #region <!---- ANIMATION EVENTS ---->

    public void PlayAudio(AudioClip clip)
    {
        this.audioSource.PlayOneShot(clip);
    }
    #endregion
}
