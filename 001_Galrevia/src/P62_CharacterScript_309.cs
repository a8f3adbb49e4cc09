/*
 * Switches a character between an idle state with periodic eye movement and a happy or sad result
 * state, each a child object with its own Animator. RegisterAnimator must run before the other
 * public methods, since they use the Animators it caches. ResetAllState turns everything off;
 * SetIdleState then starts Update's countdown, which replays the eye animation until
 * SetResultState or ResetAllState clears isIdle.
 */
using UnityEngine;
using System.Collections;

public class P62_CharacterScript_309 : MonoBehaviour
{
    public GameObject charMainParent, idleState, happyState, sadState;
    public float idleEyeElapsedTime, currentElapsedTime;

    public bool isIdle;

    private Animator idleAnimator, happyAnimator, sadAnimator;

    void Start()
    {

    }

    void Update()
    {
        if (isIdle)
        {
            // With idleEyeElapsedTime 4, the animation plays once currentElapsedTime reaches 0 and
            // the timer reloads to 4, so it repeats about every 4 seconds.
            currentElapsedTime -= Time.deltaTime;

            if (currentElapsedTime <= 0)
            {
                PlayIdleEyeAnimation();
                currentElapsedTime = idleEyeElapsedTime;
            }
        }
    }

    public void RegisterAnimator()
    {
        idleState.SetActive(true);
        happyState.SetActive(true);
        sadState.SetActive(true);

        idleAnimator = idleState.GetComponent<Animator>();
        happyAnimator = happyState.GetComponent<Animator>();
        sadAnimator = sadState.GetComponent<Animator>();
    }

    public void ResetAllState()
    {
        isIdle = false;
        currentElapsedTime = idleEyeElapsedTime;
        happyAnimator.enabled = false;
        sadAnimator.enabled = false;
        idleAnimator.enabled = false;
        idleState.SetActive(false);
        happyState.SetActive(false);
        sadState.SetActive(false);
    }

    public void SetResultState(bool in_isCorrect)
    {
        isIdle = false;

        if (in_isCorrect)
        {
            happyState.SetActive(true);
            happyAnimator.enabled = true;
            // Normalized time 0 restarts the clip from its beginning even if it is already
            // playing.
            happyAnimator.Play("CharHappyState_309", -1, 0);
        }
        else
        {
            sadState.SetActive(true);
            sadAnimator.enabled = true;
            sadAnimator.Play("CharSadState_309", -1, 0);
        }

        idleState.SetActive(false);
    }

    public void SetIdleState(float in_randomElapsedTime)
    {
        // Only the reload interval changes here; the first wait uses whatever currentElapsedTime
        // holds, which ResetAllState sets to the previous interval.
        idleEyeElapsedTime = in_randomElapsedTime;
        idleState.SetActive(true);
        isIdle = true;
    }

    void PlayIdleEyeAnimation()
    {
        StartCoroutine(StartIdleEyeAnimation());
    }

    IEnumerator StartIdleEyeAnimation()
    {
        idleAnimator.enabled = true;
        idleAnimator.Play("CharIdleEyeMove_309", -1, 0);
        yield return new WaitForSeconds(3);
    }
}
