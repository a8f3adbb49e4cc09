/*
 * Lets a marker be dragged and then snapped to the nearest free point in the game manager's
 * coordinatePointList. On press it plays a drag sound, frees the point it occupied, stops the idle
 * animation and fires DragCallback. On each frame while held, it picks the closest unoccupied
 * point and shows that point's coordinate on the manager's display. On release it plays a drop
 * sound and resumes idle; on the next Update it hides the display, jumps onto the chosen point and
 * marks that point occupied. MoveToNearByPoint does the same placement with a tween instead of a
 * jump.
 */
using CaptainCoordinate.Manager;
using System;
using UnityEngine;

public class DraggablePoint_CaptainCoordinate : MonoBehaviour
{
    [HideInInspector]
    public float angle = 0f;
    public Vector2 currentPointPosition;

    Animator animator;
    public GameObject animatedPoint;
    public GameObject idleAnimatePoint;
    public GameManager_CaptainCoordinate gameManager;

    public TweenPosition tPos;

    public AudioClip s_Drag;
    public AudioClip s_Drop;

    public Action DragCallback;

    private bool isCheckingNearBy = false;
    private bool isSetToNearby = false;

    // Start is called before the first frame update
    void Start()
    {
        // Requires an object tagged GameManager that carries the manager component; every point
        // lookup below goes through it.
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager_CaptainCoordinate>();
        animatedPoint.SetActive(false);

        animator = GetComponentInChildren<Animator>();
        idleAnimatePoint.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if(isCheckingNearBy == true)
        {
            CheckNearByPoint();
            ShowCurrentCoordinate();
        }

        if (isSetToNearby == true)
        {
            HideCurrentCoordinate();
            SetNearByPoint();
        }
    }

    public void PlayIdleEffect()
    {
        if (animator != null)
        {
            animator.Play("Coord_Idle");
        }
    }

    public void StopIdleEffect()
    {
        if (animator != null)
            animator.Play("NULL");
    }

    void OnPress(bool isPressed)
    {
        if (isPressed == true)
        {
            GetComponent<AudioSource>().PlayOneShot(s_Drag);

            // Freeing the occupied point first makes it eligible in CheckNearByPoint, so a marker
            // dropped near where it started can return there.
            ClearCurrentPointPosition();
            isCheckingNearBy = true;
            StopIdleEffect();

            if (DragCallback != null)
            {
                // DragCallback is cleared after it runs, so it fires on the first press only until
                // it is assigned again.
                DragCallback();
                DragCallback = null;
            }
        }
        else
        {
            GetComponent<AudioSource>().PlayOneShot(s_Drop);

            isCheckingNearBy = false;
            isSetToNearby = true;
            PlayIdleEffect();
        }
    }

    public void DisableDrag()
    {
        GetComponent<BoxCollider2D>().enabled = false;
    }

    public void EnableDrag()
    {
        GetComponent<BoxCollider2D>().enabled = true;
    }

    public void ShowCurrentCoordinate()
    {
        // Shows the candidate point as text, e.g. coordinate (3,-2) displays as 3,-2.
        gameManager.currentPointDisplay.text = currentPointPosition.x + "," + currentPointPosition.y;
    }

    public void HideCurrentCoordinate()
    {
        gameManager.currentPointDisplay.text = "?";
    }

    public void ClearCurrentPointPosition()
    {
        // Turn of point on top in all coordinate
        foreach (CoordinatePoint_CaptainCoordinate coordinatePoint in gameManager.coordinatePointList)
        {
            // Matches by coordinate value, so only the first point with an equal coordinate is
            // freed.
            if (currentPointPosition == coordinatePoint.coordinate)
            {
                coordinatePoint.isPointOnTop = false;
                break;
            }
        }
    }

    public void CheckNearByPoint()
    {
        float minDistance = Mathf.Infinity;
        foreach (CoordinatePoint_CaptainCoordinate coordinatePoint in gameManager.coordinatePointList)
        {
            float distance = Vector2.Distance(coordinatePoint.transform.localPosition, gameObject.transform.localPosition);

            // With <=, the later point in the list wins a tie; occupied points are skipped, and if
            // every point is occupied currentPointPosition keeps its old value.
            if (distance <= minDistance && coordinatePoint.isPointOnTop == false)
            {
                minDistance = distance;
                currentPointPosition = coordinatePoint.coordinate;
            }
        }
    }

    public void SetNearByPoint()
    {
        foreach (CoordinatePoint_CaptainCoordinate coordinatePoint in gameManager.coordinatePointList)
        {
            if (currentPointPosition == coordinatePoint.coordinate)
            {
                // Snaps at once by setting localPosition; the occupied flag keeps other markers
                // from choosing this point.
                gameObject.transform.localPosition = coordinatePoint.transform.localPosition;
                coordinatePoint.isPointOnTop = true;

                break;
            }
        }

        // Cleared even when no point matched, so the snap is tried once per release.
        isSetToNearby = false;
    }

    public void MoveToNearByPoint()
    {
        foreach (CoordinatePoint_CaptainCoordinate coordinatePoint in gameManager.coordinatePointList)
        {
            if (currentPointPosition == coordinatePoint.coordinate)
            {
                // The tween runs from the marker's current spot to the matched point; if none
                // matches, from and to keep their previous values.
                tPos.from = gameObject.transform.localPosition;
                tPos.to = coordinatePoint.transform.localPosition;
                coordinatePoint.isPointOnTop = true;

                break;
            }
        }

        // Resetting before PlayForward restarts the tween from its start even if it has already
        // played.
        tPos.ResetToBeginning();
        tPos.PlayForward();
    }

    public void DisableTweenPos()
    {
        tPos.enabled = false;
    }

    public void EnableTweenPos()
    {
        tPos.enabled = true;
    }
}
