/*
 * Plays named UI sound effects as one-shots through the AudioSource on this object, and each
 * method prints a reminder instead when its clip is unassigned. isPlayingClip reports whether that
 * source is playing.
 */
using UnityEngine;

public class UI2SFX : MonoBehaviour
{
    public AudioClip swipeClip;
    public AudioClip confirmClip;
    public AudioClip selectClip;
    public AudioClip subButtonClip;
    public AudioClip cancelButton;
    AudioSource aSource;

    // Use this for initialization
    void Start()
    {
        // The Play methods and isPlayingClip depend on this lookup having run.
        aSource = transform.GetComponent<AudioSource>();
    }

    public void PlaySwipeClip()
    {
        // PlayOneShot lets clips overlap instead of replacing the source's current clip.
        if (swipeClip != null)
            aSource.PlayOneShot(swipeClip);
        else
            print("Assign an audio clip in the inspector");
    }

    public void PlayConfirmClip()
    {
        if (confirmClip != null)
            aSource.PlayOneShot(confirmClip);
        else
            print("Assign an audio clip in the inspector");
    }

    public void PlaySelectClip()
    {
        if (selectClip != null)
            aSource.PlayOneShot(selectClip);
        else
            print("Assign an audio clip in the inspector");
    }

    public void PlaySubButtonClip()
    {
        if (subButtonClip != null)
            aSource.PlayOneShot(subButtonClip);
        else
            print("Assign an audio clip in the inspector");
    }

    public void PlayCancelButtonClip()
    {
        if (cancelButton != null)
            aSource.PlayOneShot(cancelButton);
        else
            print("Assign an audio clip in the inspector");
    }
    /// <summary>
    /// Static, so every UI2SFX shares this flag and it holds the result of whichever instance was
    /// asked last; the method itself returns the live aSource.isPlaying value.
    /// </summary>
    static bool isPlaying = false;
    public bool isPlayingClip()
    {
        if (aSource.isPlaying)
        {
            isPlaying = true;
            return isPlaying;
        }
        else
        {
            isPlaying = false;
            return isPlaying;
        }
    }
}
