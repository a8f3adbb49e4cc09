/*
 * Base for drag-driven wheels. A press records the pointer's direction from the wheel's centre,
 * and each drag adds the signed angle since the previous direction to totalRotation and passes it
 * to the subclass through OnRotate. Each full turn in either direction is taken off the total and
 * reported as +1 or -1.
 */
using System;
using UnityEngine;
using UnityEngine.Events;


public abstract class WheelRotateBase : MonoBehaviour
{
    protected Transform mTrans;
    public float totalRotation = 0;

    Vector3 startUp;
    Vector3 startDragPos;

    public abstract void OnRotate(float angle);

    public class CompleteRevolutionEvent : UnityEvent<int> {

    };
    public CompleteRevolutionEvent onCompleteRevolution = new CompleteRevolutionEvent();
    public bool interactable = true;


    protected virtual void Awake()
    {
        mTrans = transform;
    }


    /// <summary>
    /// Must run before drags so startUp holds a real direction; otherwise the first drag measures
    /// against the default zero vector.
    /// </summary>
    protected virtual void OnPress(bool isPressed)
    {
	    if (!interactable)
	    {
		    return;
	    }
        startDragPos = UICamera.currentCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
        startUp = startDragPos - mTrans.position;
        startUp.z = 0;
        startUp.Normalize();
    }

    protected virtual void OnDrag(Vector2 delta)
    {
        if (!interactable)
        {
            return;
        }
        // Get the delta rotation
        Vector3 v = UICamera.currentCamera.ScreenToWorldPoint(UICamera.currentTouch.pos) - mTrans.position;
        v.z = 0;
        v.Normalize();
        float angle = GetAngle(v, startUp);
        totalRotation += angle;
        OnRotate(angle);
        // Storing the new direction makes the next drag measure only its own step.
        startUp = v;

        // For example, -365 gives direction -1, and subtracting -360 leaves -5, so the extra
        // degrees carry into the next turn.
        if (Mathf.Abs(totalRotation) >= 360)
        {
            int direction = (int)Mathf.Sign(totalRotation);
            OnInternalCompleteRevolution(direction);
        }
    }


    protected virtual void OnInternalCompleteRevolution(int direction)
    {
        totalRotation -= 360 * direction;
        onCompleteRevolution.Invoke(direction);
    }



    private static float GetAngle(Vector2 v1, Vector2 v2)
    {
        // Doesn't matter what winding order is used here, just be consistent everywhere
        float sign = Mathf.Sign(v1.x * v2.y - v1.y * v2.x);
        return Vector2.Angle(v1, v2) * sign;
    }
}
