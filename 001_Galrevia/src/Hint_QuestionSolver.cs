/*
 * Opens and closes a hint panel by playing Animator states and lowers background music while the
 * hint shows. openHint waits for the hint object to become active before lowering the volume.
 * closeHint returns to the volume read in Start, fading over 0.3 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hint_QuestionSolver : MonoBehaviour
{
    public GameObject hintObject;
    public Animator learningAnimator;
    public Animator hintObjectAnimator;

    private float backgroundMusicVolume = 1f;
    public float backgroundMusicVolumeRateDuringSpeech = 0.3f;

    void Start()
    {
        // This is the level closeHint goes back to, read once when the scene starts.
        backgroundMusicVolume = SoundManager_ZapZapMath.Instance.GetInitialBackgroundMusicVolume();
    }

    void Update()
    {
    }

    public void openHint()
    {
        StartCoroutine(openHintIEnu());

    }

    IEnumerator openHintIEnu()
    {
        hintObjectAnimator.Play("OpenHintObject");

        // The volume drops only after the open animation has activated hintObject. If it never
        // becomes active, the coroutine keeps waiting.
        yield return new WaitUntil(() => hintObject.activeSelf);

        // The hint volume is a fraction of the initial volume: with an initial volume of 1 and a
        // rate of 0.3, music plays at 0.3.
        float _volumeScale = SoundManager_ZapZapMath.Instance.GetInitialBackgroundMusicVolume() * backgroundMusicVolumeRateDuringSpeech;
        SoundManager_ZapZapMath.Instance.SetBackgroundMusicVolume(_volumeScale, true, 0.3f);
    }

    public void closeHint()
    {
        hintObjectAnimator.Play("CloseHintObject");

        SoundManager_ZapZapMath.Instance.SetBackgroundMusicVolume(backgroundMusicVolume, true, 0.3f);
    }
}
