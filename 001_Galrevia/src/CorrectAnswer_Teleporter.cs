/*
 * Shows at most one creature from three pools of scene objects, picked by a type string and index,
 * and starts its animation. Types 1 and 3 swap the "Empty" clip through a new override controller
 * for the matching idle clip; type 2 sets a random idle variant and plays "Appear". The Type2
 * coroutine repeats the type 2 path one frame after activation.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CorrectAnswer_Teleporter : MonoBehaviour
{
    public Transform[] type1Mathlings;
    public Transform[] type2Mathlings;
    public Transform[] type3Mathlings;
    public AnimationClip[] type1IdleClips;
    public AnimationClip[] type2IdleClips;
    public AnimationClip[] type3IdleClips;
    public Animator animator;
    AnimatorOverrideController animatorOverrideController;

    public void SetUp(string type, int index)
    {
        // Hiding every entry first means repeated calls leave only the latest choice visible; a
        // type other than "1", "2" or "3" leaves all hidden.
        type1Mathlings.ToList().ForEach(x => { x.gameObject.SetActive(false); });
        type2Mathlings.ToList().ForEach(x => { x.gameObject.SetActive(false); });
        type3Mathlings.ToList().ForEach(x => { x.gameObject.SetActive(false); });
        if (type == "1")
        {
            type1Mathlings[index].gameObject.SetActive(true);
            animator = type1Mathlings[index].GetChild(0).GetComponent<Animator>();
            animator.Play("Idle");
            animatorOverrideController = new AnimatorOverrideController(animator.runtimeAnimatorController);
            animator.runtimeAnimatorController = animatorOverrideController;
            // Index picks both the object and its clip, so the object and clip arrays must line
            // up.
            animatorOverrideController["Empty"] = type1IdleClips[index];
        }
        else if (type == "2")
        {
            type2Mathlings[index].gameObject.SetActive(true);
            animator = type2Mathlings[index].GetChild(0).GetComponent<Animator>();
            // The integer Random.Range excludes its upper bound, so Idle gets 1 to 4.
            animator.SetInteger("Idle", Random.Range(1, 5));
            animator.Play("Appear");
        }
        else if (type == "3")
        {
            type3Mathlings[index].gameObject.SetActive(true);
            animator = type3Mathlings[index].GetChild(0).GetComponent<Animator>();
            animator.Play("Idle");
            animatorOverrideController = new AnimatorOverrideController(animator.runtimeAnimatorController);
            animator.runtimeAnimatorController = animatorOverrideController;
            animatorOverrideController["Empty"] = type3IdleClips[index];
        }
    }

    IEnumerator Type2(int index)
    {
        type2Mathlings[index].gameObject.SetActive(true);
        yield return null;
        animator = type2Mathlings[index].GetChild(0).GetComponent<Animator>();
        animator.SetInteger("Idle", Random.Range(1, 5));
        animator.Play("Appear");
    }
}
