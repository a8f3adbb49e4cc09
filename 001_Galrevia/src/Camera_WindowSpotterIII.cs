using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Window Spotter III camera: swipes pan it to a target position over a short tween. Its move and
/// stop callbacks let the game lock input while it pans.
/// </summary>
public class Camera_WindowSpotterIII : MonoBehaviour
{
    // Used when MoveCameraToTarget is given a negative duration.
    public float defaultMoveDuration = 0.3f;

    public Action OnCameraMove;
    public Action OnCameraStop;

    private Vector3 startPosition;
    private bool isMoving;

    public void Initialize()
    {
        startPosition = transform.localPosition;
    }

    /// <summary>
    /// Puts the camera straight back where it was when initialized.
    /// </summary>
    public void ResetCamera()
    {
        StopAllCoroutines();
        isMoving = false;
        transform.localPosition = startPosition;
    }

    /// <summary>
    /// Pans to the target; a move asked for while one is running is ignored.
    /// </summary>
    public void MoveCameraToTarget(Vector3 in_target, float in_duration)
    {
        if (isMoving)
        {
            return;
        }

        StartCoroutine(RunMove(in_target, in_duration < 0f ? defaultMoveDuration : in_duration));
    }

    private IEnumerator RunMove(Vector3 in_target, float in_duration)
    {
        isMoving = true;

        if (OnCameraMove != null)
        {
            OnCameraMove();
        }

        TweenPosition.Begin(gameObject, in_duration, in_target);
        yield return new WaitForSeconds(in_duration);
        transform.localPosition = in_target;

        isMoving = false;

        if (OnCameraStop != null)
        {
            OnCameraStop();
        }
    }
}
