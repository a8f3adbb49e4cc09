/*
 * Drives a character with three child poses (idle, happy and sad), each with its own Animator.
 * RegisterAnimator must run first: it finds the poses by tag and caches the animators that the
 * other public methods use. SetIdleState starts a countdown in Update that replays the eye
 * animation at each interval. SetResultState stops that countdown and shows the happy or sad pose,
 * and ResetAllState hides all three.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P62_CharacterScript_309_AL : MonoBehaviour
{
    public GameObject charMainParent;
    public GameObject idleState;
    public GameObject happyState;
    public GameObject sadState;
    public float idleEyeElapsedTime;
    public float currentElapsedTime;
    public bool isIdle;

    private Animator idleAnimator;
    private Animator happyAnimator;
    private Animator sadAnimator;

    void Start()
    {

    }

    void Update()
    {
        if(isIdle==true)
        {
            // For example, after ResetAllState with an interval of 2 and then SetIdleState(4), the
            // first eye move comes after 2 seconds and the later ones every 4 seconds, because
            // SetIdleState does not reset this timer.
            currentElapsedTime -= Time.deltaTime;
            if(currentElapsedTime<=0)
            {
                PlayIdleEyeAnimation();
                currentElapsedTime = idleEyeElapsedTime;
            }
        }
    }

    public void RegisterAnimator()
    {
        charMainParent = gameObject;
        // The results include this object itself; if several objects share a tag, the last one
        // found wins.
        Transform[] allTransform = gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform trans in allTransform)
        {
            if(trans.tag == "Top")
            {
                happyState = trans.gameObject;
            }
            else if(trans.tag=="Down")
            {
                sadState = trans.gameObject;
            }
            else if(trans.tag=="Left")
            {
                idleState = trans.gameObject;
            }
        }
        // The animators are cached only when all three poses are found; otherwise they stay null
        // and the other methods cannot use them.
        if(idleState!=null && happyState!=null && sadState!=null)
        {
            idleState.SetActive(true);
            happyState.SetActive(true);
            sadState.SetActive(true);
            idleAnimator = idleState.GetComponent<Animator>();
            happyAnimator = happyState.GetComponent<Animator>();
            sadAnimator = sadState.GetComponent<Animator>();

        }
        else
        {
            Debug.Log("missing state: " + gameObject.name
                + ", idleState: " + (idleState != null ? idleState.name : "null")
                + ", happyState: " + (happyState != null ? happyState.name : "null")
                + ", sadState: " + (sadState != null ? sadState.name : "null"));
        }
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
        if (in_isCorrect == true)
        {
            happyState.SetActive(true);
            happyAnimator.enabled = true;
            // Layer -1 with normalized time 0 restarts the clip from its beginning.
            happyAnimator.Play("CharHappyState_309", -1, 0);
        }
        else
        {
            sadState.SetActive(true);
            sadAnimator.enabled = true;
            sadAnimator.Play("CharSadState_309", -1, 0);
        }
        // The idle pose is hidden after the result pose is shown, and the idle countdown has
        // already stopped.
        idleState.SetActive(false);
    }

    public void SetIdleState(float in_randomElapsedTime)
    {
        idleEyeElapsedTime=in_randomElapsedTime;
        idleState.SetActive(true);
        isIdle = true;
    }

    private void PlayIdleEyeAnimation()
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
