using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Teleporter camera: it stands at one floor of the scale at a time, and a swipe moves it one floor
/// up or down. The game manager hooks its callbacks to hide the question while the camera runs,
/// play the teleport out and in, and show the question again at the new floor.
/// </summary>
public class Camera_Teleporter : MonoBehaviour
{
    // Camera height (local y) at each floor, in the order of the question's scale.
    public float[] floorHeights;
    public float moveDuration = 0.5f;

    public int currentIndex;

    public Action OnCameraRun;
    public Action<int> OnCameraStop;
    public Func<IEnumerator> OnIEnumeratorRun;
    public Func<IEnumerator> OnIEnumeratorFinish;
    public Action OnGoUp;
    public Action OnGoDown;

    private bool isMoving;

    public void Initialize()
    {
        StopAllCoroutines();
        isMoving = false;
        SetUp(0);
    }

    /// <summary>
    /// Puts the camera straight at the floor of the given index, e.g. the question's starting value.
    /// </summary>
    public void SetUp(int in_index)
    {
        currentIndex = in_index;
        Vector3 position = transform.localPosition;
        transform.localPosition = new Vector3(position.x, floorHeights[in_index], position.z);
    }

    public void MoveUp()
    {
        if (!isMoving && currentIndex < floorHeights.Length - 1)
        {
            StartCoroutine(RunMove(1));
        }
    }

    public void MoveDown()
    {
        if (!isMoving && currentIndex > 0)
        {
            StartCoroutine(RunMove(-1));
        }
    }

    private IEnumerator RunMove(int in_step)
    {
        isMoving = true;

        if (OnCameraRun != null)
        {
            OnCameraRun();
        }

        if (OnIEnumeratorRun != null)
        {
            yield return StartCoroutine(OnIEnumeratorRun());
        }

        currentIndex += in_step;
        Vector3 position = transform.localPosition;
        TweenPosition.Begin(gameObject, moveDuration, new Vector3(position.x, floorHeights[currentIndex], position.z));
        yield return new WaitForSeconds(moveDuration);

        Action onGo = in_step > 0 ? OnGoUp : OnGoDown;
        if (onGo != null)
        {
            onGo();
        }

        if (OnIEnumeratorFinish != null)
        {
            yield return StartCoroutine(OnIEnumeratorFinish());
        }

        isMoving = false;

        if (OnCameraStop != null)
        {
            OnCameraStop(currentIndex);
        }
    }
}
