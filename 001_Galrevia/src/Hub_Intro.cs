/*
 * Keeps the intro animator off until the GetUserMap API call reports ready. It then opens the
 * circle blocker and enables the animator once the tween's duration has passed.
 */
using System.Collections;
using UnityEngine;

public class Hub_Intro : MonoBehaviour
{
    public Animator animator;
    public TweenScale circleBlocker;

    void Start()
    {
        animator.enabled = false;
        StartCoroutine(Anim_Start());
    }

    #region Animation

    private IEnumerator Anim_Start()
    {
        Hub_GetAPI.GetUserMap();
        yield return new WaitUntil(() => Hub_GetAPI.isApiReady == true);
        circleBlocker.PlayForward();
        yield return new WaitForSeconds(circleBlocker.duration);
        animator.enabled = true;
    }

    #endregion
}
