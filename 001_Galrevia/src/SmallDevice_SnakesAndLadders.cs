/*
 * Slides a submit device between two local positions with a TweenPosition and enables its button
 * only once it has fully arrived; clicks are forwarded to SubmitAnswerCallback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class SmallDevice_SnakesAndLadders : MonoBehaviour
{

    public TweenPosition tweenPos;
    public Vector3 start;
    public Vector3 end;
    public float duration;
    public UIButton button;

    public Action SubmitAnswerCallback;


    public void Initialize() {

        if (tweenPos == null)
        {
            tweenPos = gameObject.AddComponent<TweenPosition>();
            // A component added here starts disabled so it does not play before a show is
            // requested.
            tweenPos.enabled = false;
        }

        // The click handler is bound by method name, so renaming SubmitAnswer breaks the link.
        EventDelegate methodToCall = new EventDelegate(this,"SubmitAnswer");

        button.onClick.Add(methodToCall);

        ResetDevice();
    }

    public void SubmitAnswer() {

        if(SubmitAnswerCallback != null)
        {
            SubmitAnswerCallback();
        }
    }

    public void ResetDevice() {

        tweenPos.ResetToBeginning();
        transform.localPosition = start;
        tweenPos.from = start;
        tweenPos.to = end;
        tweenPos.duration = duration;

        button.enabled = false;
    }




    public IEnumerator RunShowDevice()
    {
        ResetDevice();
        tweenPos.PlayForward();
        yield return new WaitForSeconds(tweenPos.duration);
        button.enabled = true;
    }

    public IEnumerator RunHideDevice()
    {
        // Disables the button before retreating so no click arrives mid-slide; the tween then runs
        // from end to start.
        button.enabled = false;
     

        tweenPos.ResetToBeginning();
        transform.localPosition = end;
        tweenPos.from = end;
        tweenPos.to = start;
        tweenPos.duration = duration;
        tweenPos.PlayForward();
        yield return new WaitForSeconds(tweenPos.duration);
      


    }

}
