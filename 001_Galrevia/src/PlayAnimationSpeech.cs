/*
 * Forwards an index to the controller singleton, which plays the voice-pack source at that
 * position.
 */
using UnityEngine;
public class PlayAnimationSpeech : MonoBehaviour
{

    public void playSound(int index)
    {
        AnimationController_DorveTix.Instance.playAudioSource(index);
    }
}
