using UnityEngine;
using System.Collections;

[AddComponentMenu("Zap Zap Math/UI/Turning Indicator 2D")]
public class TurningIndicator2D : MonoBehaviour 
{
	[SerializeField]
	private bool isReversed = false;
	[SerializeField]
	private float turningIndicatorSpeed = 360.0f;
	[SerializeField]
	private float turningIndicatorMaxAngle = 360.0f;
	[SerializeField]
	private float turningIndicatorDelay = 1.0f;
	[SerializeField]
	private bool playOnAwake = true;

	// game Object
	private GameObject thisGameObject;
	// transform of this object
	private Transform thisTransform;

	// Evaluate default values
	void Awake ()
	{
		// The object hides itself on Awake, so it is only shown again by ShowTurningIndicator
		// after the delay.
		thisGameObject = gameObject;
		thisTransform = transform;

		// Only hide turning indicator at awake because it will be pulled from pooling system all the time
		thisGameObject.SetActive(false);

		if (playOnAwake)
		{
			// Only call, dont invoke to make sure the turning indicator will start running right after awaking
			CallToShowTurningIndicator();
		}
	}


	// This is a function call to delay showing up turning indicator 
	public void CallToShowTurningIndicator ()
	{
		HideTurningIndicator();

		// Restarting cancels any pending show first, so repeated calls show it only once, one
		// delay after the last call.
		Invoke("ShowTurningIndicator", turningIndicatorDelay);
	}

	// Show the turning indicator
	public void ShowTurningIndicator()
	{
		thisGameObject.SetActive(true);
		thisTransform.localEulerAngles = Vector3.zero;

		// Prevent overlapping calling if the user calls it many times
		StopCoroutine("RunTurningIndicatorAnimation");

		// Run turning indicator animation
		StartCoroutine("RunTurningIndicatorAnimation");
	}

	/// <summary>
	/// Turns one maxAngle sweep, then hides and shows again after the delay, looping while the
	/// object is in use.
	/// </summary>
	private IEnumerator RunTurningIndicatorAnimation ()
	{
		float _angle = 0.0f;

		// Spin clockwise
		if (!isReversed)
		{
			// Change angle to angle below turning max angle
			while (_angle > -turningIndicatorMaxAngle)
			{
				// angle changes to angle - turningIndicatorSpeed
				_angle -= turningIndicatorSpeed*Time.deltaTime;

				// Change rotation
				thisTransform.localEulerAngles = new Vector3(0, 0, _angle);
				yield return null;
			}
		}
		// Spin counter clockwise
		else
		{
			// Change rotation up to the max angle
			while (_angle < turningIndicatorMaxAngle)
			{
				// angle changes to angle + turningIndicatorSpeed
				_angle += turningIndicatorSpeed*Time.deltaTime;

				// Change rotation
				thisTransform.localEulerAngles = new Vector3(0, 0, _angle);
				yield return null;
			}
		}
		// Spinning done, hide the indicator
		HideTurningIndicator(true);
	}

	// Hide the turning indicator
	public void HideTurningIndicator()
	{
		HideTurningIndicator (false);
	}

	public void HideTurningIndicator(bool needToRepeat)
	{
		// Stop delayed showing up invokation
		CancelInvoke("ShowTurningIndicator");

		// Stop turning indicator animation
		StopCoroutine("RunTurningIndicatorAnimation");

		// Deactivate the indicator
		thisGameObject.SetActive(false);

		// Call to delay showing up the indicator
		if (needToRepeat)
			CallToShowTurningIndicator();
	}
}
