/*
 * Moves the platform through one of three serialized lists of points, chosen by MoveToTop,
 * MoveToMiddle or MoveToBottom. Each point is reached by an eased world-space tween whose finish
 * calls MoveToNextPoint again, so the list is walked in order. The stored callback runs once the
 * index passes the end of the list.
 */
using UnityEngine;

public class P7_MovingPlatform : MonoBehaviour {

    /// <summary>
    /// Pairs a target transform with how long the move to it takes. It is serializable so the
    /// arrays can be filled in the inspector.
    /// </summary>
    [System.Serializable]
    public class MovePointData
    {
        [SerializeField]
        private Transform movePoint;
        [SerializeField]
        private float moveDuration;

        public MovePointData(Transform movePoint, float moveDuration)
        {
            this.movePoint = movePoint;
            this.moveDuration = moveDuration;
        }

        public Transform GetMovePoint()
        {
            return (movePoint);
        }

        public float GetMoveDuration()
        {
            return (moveDuration);
        }
    }

    [SerializeField]
    private Transform startingPoint;
    [SerializeField]
    private MovePointData[] movePointArrayForTop;
    [SerializeField]
    private MovePointData[] movePointArrayForMiddle;
    [SerializeField]
    private MovePointData[] movePointArrayForBottom;

    private MovePointData[] currentMovePointArray;
    private int currentMovePointIndex;
    private System.Action onMoveCompleteCallback;

    public void MoveToStartingPoint()
    {
        transform.position = startingPoint.position;
    }

    public void MoveToTop(System.Action onMoveCompleteCallback)
    {
        currentMovePointArray = movePointArrayForTop;

        StartMove(onMoveCompleteCallback);
    }

    public void MoveToMiddle(System.Action onMoveCompleteCallback)
    {
        currentMovePointArray = movePointArrayForMiddle;

        StartMove(onMoveCompleteCallback);
    }

    public void MoveToBottom(System.Action onMoveCompleteCallback)
    {
        currentMovePointArray = movePointArrayForBottom;

        StartMove(onMoveCompleteCallback);
    }

    private void StartMove(System.Action onMoveCompleteCallback)
    {
        this.onMoveCompleteCallback = onMoveCompleteCallback;

        // Starts at -1 because MoveToNextPoint increments before reading, so the first move
        // targets index 0.
        currentMovePointIndex = -1;

        MoveToNextPoint();
    }

    public void MoveToNextPoint()
    {
        currentMovePointIndex++;
        // An empty list runs the callback at once. A null callback simply ends the sequence.
        if (currentMovePointIndex >= currentMovePointArray.Length)
        {
            if (onMoveCompleteCallback != null)
            {
                onMoveCompleteCallback.Invoke();
            }

            return;
        }

        MovePointData _movePointData = currentMovePointArray[currentMovePointIndex];
        Vector3 _targetPosition = _movePointData.GetMovePoint().position;
        float _duration = _movePointData.GetMoveDuration();

        if (_duration > 0f)
        {
            TweenPosition tweenPosition = TweenPosition.Begin(gameObject, _movePointData.GetMoveDuration(), _targetPosition, true);
            tweenPosition.method = UITweener.Method.EaseOut;
            tweenPosition.SetOnFinished(MoveToNextPoint);
        }
        else
        {
            // A zero or negative duration snaps to the point and recurses straight away. A list
            // made only of such points therefore finishes, callback included, before the starting
            // call returns.
            transform.position = _targetPosition;

            MoveToNextPoint();
        }
    }

}
