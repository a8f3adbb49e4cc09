/*
 * Moves the robot character between a starting point and indexed points, plays named Animator
 * states, and fakes wheel rolling. Each frame, Update measures how far the local position has
 * moved since the last swap, and once that reaches rollDistance it flips which of two wheel
 * objects is shown. MoveToPoint either snaps or tweens. AttachToParent lets the robot ride along
 * with another object, and Detach returns it to the parent captured in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class P7_Robot : MonoBehaviour {

    [SerializeField]
    private GameObject wheelOne;
    [SerializeField]
    private GameObject wheelTwo;
    [SerializeField]
    private Transform startingPoint;
    [SerializeField]
    private Transform[] movePointArray;
    [SerializeField]
    private float rollDistance = 1f;

    private Transform thisTransform;
    private Animator characterAnimation;
    private Vector3 lastPosition;
    private bool isRolled;
    private Transform originalParent;
    private bool isTappingEnabled;

    private void Awake()
    {
        thisTransform = transform;
        lastPosition = thisTransform.localPosition;
        originalParent = thisTransform.parent;
        characterAnimation = GetComponent<Animator>();
    }

    private void Update()
    {
        const bool _TRUE = true;

        Vector3 _deltaPosition = thisTransform.localPosition;

        Vector3 _subPosition = new Vector3(_deltaPosition.x - lastPosition.x, _deltaPosition.y - lastPosition.y, 0f);

        // Only x and y count toward the distance. Example: with rollDistance 1, a move of (0.6,
        // 0.8) gives a distance of 1, so the wheels swap and measuring restarts from the new spot.
        // While the robot rides a parent without moving locally, the wheels do not change.
        float _distance = Mathf.Sqrt(_subPosition.x * _subPosition.x + _subPosition.y * _subPosition.y);

        if (_distance >= rollDistance)
        {
            isRolled = !isRolled;

            wheelOne.SetActive(!isRolled);
            wheelTwo.SetActive(isRolled == _TRUE);

            lastPosition = thisTransform.localPosition;
        }
    }

    public void MoveToStartingPoint()
    {
        thisTransform.position = startingPoint.position;
    }

    public void MoveToPoint(int pointIndex, float moveDuration = 0f, EventDelegate.Callback onMoveCompleteCallback = null)
    {
        Debug.Log("MoveToPoint: " + pointIndex);

        // pointIndex must be a valid index into movePointArray.
        Vector3 _targetPosition = movePointArray[pointIndex].position;

        if (moveDuration > 0f)
        {
            TweenPosition tweenPosition = TweenPosition.Begin(gameObject, moveDuration, _targetPosition, true);
            tweenPosition.method = UITweener.Method.EaseInOut;

            if (onMoveCompleteCallback != null)
            {
                // The callback is hooked only to the tween. With no duration the robot snaps into
                // place and the callback is never called.
                tweenPosition.SetOnFinished(onMoveCompleteCallback);
            }
        }
        else
        {
            thisTransform.position = _targetPosition;
        }
    }

    public void AttachToParent(Transform targetParent)
    {
        transform.SetParent(targetParent, true);
    }

    public void Detach()
    {
        transform.SetParent(originalParent, true);
    }

#region Animation

    public void PlayIdle()
    {
        // These state names must match the Animator controller's states exactly.
        characterAnimation.Play("RobotCharacter Idle");
    }

    public void PlayWin()
    {
        characterAnimation.Play("RobotCharacter Win");
    }

    public void PlayLose()
    {
        characterAnimation.Play("RobotCharacter Lose");
    }

    public void PlayTapped()
    {
        // Tapping stays off until EnableTapping is called, so taps are ignored by default.
        if (isTappingEnabled == true)
        {
            characterAnimation.Play("RobotCharacter Tapped");
        }
    }

    public void StopAnimation()
    {
        characterAnimation.Play("Default");
    }

    public void EnableTapping()
    {
        isTappingEnabled = true;
    }

    public void DisableTapping()
    {
        isTappingEnabled = false;
    }

#endregion

}
