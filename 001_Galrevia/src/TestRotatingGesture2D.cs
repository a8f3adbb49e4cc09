/*
 * Shows a RotatingGesture2D's target and live value on two labels, and activates a message object
 * once the target is reached.
 */
using UnityEngine;

public class TestRotatingGesture2D : MonoBehaviour 
{
	public GameObject messageObj = null;

	public RotatingGesture2D targetRotatingGesture = null;
	public UILabel targetLabel = null;
	public UILabel valueLabel = null;

	// Use this for initialization
	void Start () 
	{
		// Plain assignment replaces any handler already set on these delegate fields instead of
		// adding to it.
		targetRotatingGesture.OnRotatingUpdate = OnRotatingUpdate;
		targetRotatingGesture.OnReachingTargetValue = OnReachingTargetValue;

		targetLabel.text = "Target: " + targetRotatingGesture.GetTargetValue();
	}

	void OnRotatingUpdate (float _value)
	{
		valueLabel.text = _value.ToString();
	}

	void OnReachingTargetValue ()
	{
		// Called once the gesture's floored value passes the target, after it clamps the value and
		// releases.
		messageObj.SetActive(true);
	}
		
}
