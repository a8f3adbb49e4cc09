/*
 * Plays the success or fail clip as a one-shot on this object's AudioSource.
 */
using UnityEngine;

public class P17_ORBSFXManager : MonoBehaviour
{
    public AudioClip SuccessSFX;
    public AudioClip FailSFX;

    public void PlaySFX_Success()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(SuccessSFX);
    }

    public void PlaySFX_Fail()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(FailSFX);
    }
}
