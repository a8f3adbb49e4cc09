/*
 * Lets a point be dragged over the grid of P320_CoordinatePoint entries held by GameManager_P320.
 * While the point is pressed, each frame picks the nearest free coordinate and shows its value. On
 * release, the point snaps to that coordinate and marks it occupied, and pressing again clears
 * that mark. In tutorial mode, a release also checks whether this point landed on the coordinate
 * expected for the current tutorial step and, if so, advances the tutorial.
 */
using UnityEngine;

public class P320_DraggablePoint : MonoBehaviour
{
    public int tutorialID;
    [HideInInspector]
    public float angle;
    public Vector2 currentPointPosition;
    private Animator animator;
    public GameObject animatedPoint;
    public GameObject idleAnimatePoint;
    public GameManager_P320 gameManager;
    private TweenPosition tPos;

    public AudioClip s_Drag;
    public AudioClip s_Drop;

    // Start is called before the first frame update
    void Start()
    {
        // Needs an object tagged "GameManager" carrying GameManager_P320; otherwise GetComponent
        // is called on null and Start throws.
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager_P320>();
        animatedPoint.SetActive(false);

        tPos = GetComponent<TweenPosition>();
        animator = GetComponentInChildren<Animator>();

        idleAnimatePoint.SetActive(true);
    }

    /// <summary>
    /// These flags link OnPress to Update: the nearest-point check runs every frame while the point
    /// is held, and the snap runs once after release.
    /// </summary>
    bool isCheckingNearBy = false;
    bool isSetToNearby = false;

    // Update is called once per frame
    void Update()
    {
        if (isCheckingNearBy)
        {
            CheckNearByPoint();
            ShowCurrentCoordinate();
        }
        // SetNearByPoint clears isSetToNearby, so the snap happens in a single frame.
        if (isSetToNearby)
        {
            HideCurrentCoordinate();
            SetNearByPoint();
        }

        if (gameManager.isTutorial)
        {
            animator.Play("Coord_Selected");
        }
        else
        {
            animator.Play("Coord_Idle");
        }
    }
    

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            GetComponent<AudioSource>().PlayOneShot(s_Drag);
            // Frees the coordinate this point sat on, so it can be chosen again, including by this
            // point.
            ClearCurrentPointPosition();
            isCheckingNearBy = true;
            idleAnimatePoint.SetActive(false);

            if (gameManager.isTutorial)
            {
                animatedPoint.SetActive(false);
            }
        }
        else
        {
            GetComponent<AudioSource>().PlayOneShot(s_Drop);
            isCheckingNearBy = false;
            isSetToNearby = true;

            if (gameManager.isTutorial)
            {
                animatedPoint.SetActive(true);

                CheckIsOnTutorialPoint();
            }
            else
            {
                idleAnimatePoint.SetActive(true);
            }

        }
    }

    void CheckIsOnTutorialPoint()
    {
        // tutorialID is 1-based against currentQuestionVector; for example, tutorialID 2 is
        // compared with element 1. Only the point whose ID matches tutorialIndex is checked.
        if (tutorialID == gameManager.tutorialIndex)
        {
            if (gameManager.currentQuestionVector[tutorialID - 1] == currentPointPosition)
            {
                // Turns off the collider so the point no longer receives presses once its step is
                // done.
                DisableDrag();
                animatedPoint.SetActive(false);

                gameManager.GoToNextTutorialStep();
            }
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
        gameManager.currentPointDisplay.text = currentPointPosition.x + "," + currentPointPosition.y;
    }

    public void HideCurrentCoordinate()
    {
        gameManager.currentPointDisplay.text = "?";
    }

    public void ClearCurrentPointPosition()
    {
        foreach (P320_CoordinatePoint point in gameManager.coordinatePointList)
        {
            if (currentPointPosition == point.coordinate)
            {
                point.isPointOnTop = false;
                break;
            }
        }
    }

    public void CheckNearByPoint()
    {
        float minDist = Mathf.Infinity;

        foreach (P320_CoordinatePoint point in gameManager.coordinatePointList)
        {
            // Distances are taken in local coordinates, so they are only comparable when the
            // points and this object share the same parent space.
            float nearbyDist = Vector2.Distance(point.transform.localPosition, gameObject.transform.localPosition);
            // Because of <=, the later entry wins when two distances are equal. Occupied entries
            // are skipped, and if every entry is occupied, currentPointPosition keeps its old
            // value.
            if (nearbyDist <= minDist && !point.isPointOnTop)
            {
                minDist = nearbyDist;
                currentPointPosition = point.coordinate;
            }
        }
    }

    public void SetNearByPoint()
    {
        foreach (P320_CoordinatePoint point in gameManager.coordinatePointList)
        {
            // Matches by coordinate value and stops at the first match.
            if (currentPointPosition == point.coordinate)
            {
                gameObject.transform.localPosition = point.transform.localPosition;
                point.isPointOnTop = true;
                break;
            }
        }
        isSetToNearby = false; 
    }

    /// <summary>
    /// Like SetNearByPoint, but it tweens to the target instead of jumping. If no coordinate
    /// matches, the tween replays with its previous from and to values.
    /// </summary>
    public void MoveToNearByPoint()
    {
        foreach (P320_CoordinatePoint point in gameManager.coordinatePointList)
        {
            if (currentPointPosition == point.coordinate)
            {
                tPos.from = gameObject.transform.localPosition;
                tPos.to = point.transform.localPosition;
                point.isPointOnTop = true;
                break;
            }
        }

        // Rewinds first so the tween replays from the start each time.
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
