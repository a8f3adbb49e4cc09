/*
 * Hands an audio clip to the shared sound manager to play as an effect.
 */
using UnityEngine;

public class P331_TVAnimator : MonoBehaviour
{
    private void PlayAudio(AudioClip clip)
    {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(clip);
    }
}
