/*
 * A station that slides from its start to its end position through a tween. ResetObject rewinds
 * the tween and sets its endpoints and duration before each Move. Initialize caches the mathling's
 * animator, so it must run before PlayMathlingFeedback.
 */
using UnityEngine;

public class Station_ChooChooDelivery : MonoBehaviour
{

    public Vector3 stationStartPos;
    public Vector3 stationEndPos;
    public float stationDuration;

    public TweenPosition tweenPos;

    public GameObject mathling;

    private Animator mathlingAnimator;

    public void Initialize()
    {
        mathlingAnimator = mathling.GetComponentInChildren<Animator>();
    }

    public void ResetObject()
    {
        tweenPos.ResetToBeginning();
        // The object is snapped to the start as well as the tween being rewound, so the station
        // shows in place before Move runs.
        transform.localPosition = stationStartPos;

        tweenPos.from = stationStartPos;
        tweenPos.to = stationEndPos;
        tweenPos.duration = stationDuration;
    }

    public void Move()
    {
        tweenPos.PlayForward();
    }

    public void PlayMathlingFeedback(string anim)
    {
        mathlingAnimator.Play(anim);
    }
}
