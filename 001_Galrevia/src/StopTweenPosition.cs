/*
 * Disables the required TweenPosition on this object, halting its tweened movement.
 */
using UnityEngine;

[RequireComponent(typeof(TweenPosition))]

public class StopTweenPosition : MonoBehaviour
{
    public void StopTweenPos()
    {
        gameObject.GetComponent<TweenPosition>().enabled = false;
    }

}
