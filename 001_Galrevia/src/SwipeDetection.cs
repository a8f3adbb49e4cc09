using UnityEngine;
using System;

#if UNITY_EDITOR || UNITY_WEBGL
[ExecuteInEditMode]
#endif
public class SwipeDetection : MonoBehaviour
{
    public UICamera uiCamera;
    public BoxCollider2D boxCollider2D;
    [Header("Swipe property")]
    public float minimumSwipeDistance;
    public float maximumSwipeTime;

    private float pressTime;
    private float releaseTime;
    private Vector2 pressPos;
    private Vector2 releasePos;

    [SerializeField]
    private float swipeDistance;
    [SerializeField]
    private float swipeTime;

    public Action OnSwipeUp;
    public Action OnSwipeDown;
    public Action OnSwipeLeft;
    public Action OnSwipeRight;

    public Action OnSwipePress;
    public Action OnSwipeRelease;

    private void Start()
    {
        uiCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<UICamera>();
    }

    public float GetSwipeDistance()
    {
        return swipeDistance;
    }

    private void Update()
    {
        Vector2 worldPoint = uiCamera.cachedCamera.ScreenToWorldPoint(Input.mousePosition);
        RaycastHit2D hit = Physics2D.Raycast(worldPoint, Vector2.zero);

        if (hit.collider != boxCollider2D)
        {
            return;
        }

        Swipe_OnPC();
        Swipe_OnMobile();
    }

    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    [System.Diagnostics.Conditional("UNITY_WEBGL")]
    private void Swipe_OnPC()
    {
        if (Input.touchCount > 0)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            SwipeOnPress(Input.mousePosition);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            SwipeOnRelease(Input.mousePosition);
        }
    }

    [System.Diagnostics.Conditional("UNITY_ANDROID")]
    [System.Diagnostics.Conditional("UNITY_IOS")]
    private void Swipe_OnMobile()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                SwipeOnPress(Input.GetTouch(0).position);
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                SwipeOnRelease(Input.GetTouch(0).position);
            }
        }
    }

    private void SwipeOnPress(Vector3 touchpos)
    {
        pressTime = Time.time;
        pressPos = touchpos;

        if (OnSwipePress != null)
        {
            OnSwipePress();
        }
    }

    private void SwipeOnRelease(Vector3 touchpos)
    {
        if (OnSwipeRelease != null)
        {
            OnSwipeRelease();
        }

        releaseTime = Time.time;
        releasePos = touchpos;

        //--Calulation--//
        swipeDistance = (releasePos - pressPos).magnitude;
        swipeTime = releaseTime - pressTime;

        if (swipeTime < maximumSwipeTime && swipeDistance > minimumSwipeDistance)//valid Swipe
        {
            Swipe();
        }
    }

    private void Swipe()
    {
        Vector2 swipeDirection = releasePos - pressPos;

        if (Mathf.Abs(swipeDirection.x) > Mathf.Abs(swipeDirection.y))
        {
            if (swipeDirection.x > 0)
            {
                if (OnSwipeRight != null)
                {
                    OnSwipeRight();
                }
            }
            else if (swipeDirection.x < 0)
            {
                if (OnSwipeLeft != null)
                {
                    OnSwipeLeft();
                }
            }
        }
        else if (Mathf.Abs(swipeDirection.x) < Mathf.Abs(swipeDirection.y))
        {
            if (swipeDirection.y > 0)
            {
                if (OnSwipeUp != null)
                {
                    OnSwipeUp();
                }
            }
            else if (swipeDirection.y < 0)
            {
                if (OnSwipeDown != null)
                {
                    OnSwipeDown();
                }
            }
        }
    }
}
