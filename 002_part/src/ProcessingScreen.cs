/*
 * Restarts its scale tween from the beginning and plays it forward each time the screen is
 * enabled.
 */
using UnityEngine;

public class ProcessingScreen : MonoBehaviour
{
    [SerializeField] private TweenScale scalingTween;

    void OnEnable()
    {
        scalingTween.ResetToBeginning();
        scalingTween.PlayForward();
    }
}
