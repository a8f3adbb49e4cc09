/*
 * Pop-up that grows its panelBase from zero to full scale each time it is enabled, and on Close
 * shrinks it back and deactivates itself. isAbleToClose is false during each 0.33 s animation, so
 * Close does nothing until opening has finished, and repeated calls while closing are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopUpMessageBox : MonoBehaviour
{
    [SerializeField] private GameObject panelBase;

    private bool isAbleToClose;

    //--------------------

    void OnEnable()
    {
        // Recentered on every enable, then the opening animation starts.
        transform.localPosition = Vector3.zero;

        StartCoroutine(RunShowing());
    }

    IEnumerator RunShowing()
    {
        if (panelBase != null)
        {
            isAbleToClose = false;

            panelBase.transform.localScale = Vector3.zero;
            panelBase.transform.localPosition = Vector3.zero;

            UITweener scaleTween = TweenScale.Begin(panelBase, 0.25f, Vector3.one);
            scaleTween.method = UITweener.Method.EaseInOut;

            // The 0.33 s wait uses scaled time and outlasts the 0.25 s tween before closing is
            // allowed.
            yield return new WaitForSeconds(0.33f);

            isAbleToClose = true;
        }
    }

    public void Close()
    {
        if (gameObject.activeInHierarchy && isAbleToClose)
        {
            isAbleToClose = false;

            StartCoroutine(RunClosing());
        }
    }

    IEnumerator RunClosing()
    {
        if (panelBase != null)
        {
            UITweener scaleTween = TweenScale.Begin(panelBase, 0.25f, Vector3.zero);
            scaleTween.method = UITweener.Method.EaseInOut;
        }

        yield return new WaitForSeconds(0.33f);

        // Deactivation ends the cycle, so the next OnEnable replays the opening animation.
        gameObject.SetActive(false);
    }
}
