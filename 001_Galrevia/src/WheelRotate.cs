/*
 * Turns a wheel to follow drags around its centre and accumulates signed degrees in totalRotation.
 * The total is clamped between minRevols full turns backward and maxRevols forward. Events report
 * each change in the whole-revolution count and each arrival at a limit, and hasDispatchMinMax
 * limits these to one dispatch until a drag moves back inside.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class WheelRotate : MonoBehaviour {

	private Transform mTrans;
	public float totalRotation;

	public int minRevols = 3;
	public int maxRevols = 3;
	private int totalCompleteRevs;
	private bool hasDispatchMinMax;
	public bool interactable = true;

	public CompleteRevolutionEvent onCompleteRevolution = new CompleteRevolutionEvent();
	public UnityEvent onReachMaxRevolution = new UnityEvent();
	public UnityEvent onReachMinRevolution = new UnityEvent();


	public class CompleteRevolutionEvent : UnityEvent<int>{

	};

    void Awake()
    {
        mTrans = transform;
		onCompleteRevolution.AddListener (OnCom);
    }
	void OnCom(int i){
		Debug.Log (i);
	}

	void OnPress(){
		if (!interactable) {
			return;
		}
	}



	void OnDrag(Vector2 delta)
	{
		if (!interactable) {
			return;
		}
		// Get the delta rotation
		Vector3 v = UICamera.currentCamera.ScreenToWorldPoint (UICamera.currentTouch.pos) - mTrans.position;
		v.z = 0;
		v.Normalize();
		// Signed angle between the pointer's direction from the centre and the wheel's current up
		// axis.
		float angle = GetAngle (v, mTrans.up);
		// Crossing the lower limit resets the wheel to identity rotation and pins the total; for
		// example, minRevols 3 pins it at -1080 and reports -3.
		if (angle < 0 && totalRotation + angle <= minRevols * -360) {
			angle = minRevols * -360 - (totalRotation + angle);
			mTrans.rotation = Quaternion.identity;
			totalRotation = minRevols * -360;
			totalCompleteRevs = (int)(totalRotation / 360);	
			if (!hasDispatchMinMax) {
				onCompleteRevolution.Invoke (totalCompleteRevs);
				onReachMinRevolution.Invoke ();
				hasDispatchMinMax = true;
			}
			return;
		}

		if (angle > 0 && totalRotation + angle >= maxRevols * 360)
		{
			angle = maxRevols * 360 - (totalRotation + angle);
			mTrans.rotation = Quaternion.identity;
			totalRotation = maxRevols * 360;
			totalCompleteRevs = (int)(totalRotation / 360);	
			if (!hasDispatchMinMax)
			{
				onCompleteRevolution.Invoke (totalCompleteRevs);
				onReachMaxRevolution.Invoke ();

				hasDispatchMinMax = true;
			}
			return;

		}
		if (hasDispatchMinMax) {
			hasDispatchMinMax = false;
		}
		Vector3 prevUp = mTrans.up;
		// Points up at the pointer: the angle from right times the sign of y gives the heading in
		// -180..180, and 90 is subtracted because up sits 90 degrees from right.
		mTrans.rotation = Quaternion.Euler (0, 0, Vector3.Angle(Vector3.right, v) * Mathf.Sign(v.y) - 90f);
		totalRotation += GetAngle (v, prevUp);

		// The cast truncates toward zero, so 370 counts as 1, -370 as -1, and anything strictly
		// between -360 and 360 as 0.
		if ((int)(totalRotation / 360) != totalCompleteRevs) {
			totalCompleteRevs = (int)(totalRotation / 360);	
			onCompleteRevolution.Invoke(totalCompleteRevs);
		}
	}


	public void ResetWheel(){
		mTrans.rotation = Quaternion.identity;
		totalRotation = 0;
		totalCompleteRevs = 0;
		hasDispatchMinMax = false;
        onCompleteRevolution.Invoke(0);
	}




	/// <summary>
	/// Returns the unsigned angle, positive when the cross product shows v2 counterclockwise of v1;
	/// parallel vectors get +1 from Mathf.Sign.
	/// </summary>
	private static float GetAngle (Vector2 v1, Vector2 v2)
	{
		// Doesn't matter what winding order is used here, just be consistent everywhere
		float sign = Mathf.Sign(v1.x * v2.y - v1.y * v2.x);
		return Vector2.Angle(v1, v2) * sign;
	}
}
