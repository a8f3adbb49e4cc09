using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Turns a quick touch release into a down, left or right fling event.
/// </summary>
public class P334_Controller : MonoBehaviour
{
	public float maxFlingDuration = 0.3f;
	public float maxNormalizedHorizontalThresholdToSwipeDown = 0.4f;//A value of 1 means 100% of the joystick size. If too small, player will tend to move to side instead of down

	public UnityEvent onFlingDown = new UnityEvent();
	public UnityEvent onFlingLeft = new UnityEvent();
	public UnityEvent onFlingRight = new UnityEvent();

	/// <summary>
	/// A 3D collider takes precedence. Returns false when neither a 3D nor a 2D collider exists.
	/// </summary>
	public bool isColliderEnabled
	{
		get
		{
			Collider col3d = GetComponent<Collider>();
			if (col3d != null)
			{
				return col3d.enabled;
			}
			else
			{
				Collider2D col2d = GetComponent<Collider2D>();
				return col2d != null && col2d.enabled;
			}
		}
	}

	private void OnPress(bool isPressed)
	{
		if (!isColliderEnabled)
		{
			return;
		}
		//First, detect if it can be considered as a swipe or drag
		if (isPressed)
		{
			//We're not tracking the finger press/lift.
		}
		else
		{
			// A release counts as a fling only when the touch's deltaTime is under
			// maxFlingDuration; slower releases are ignored.
			if (UICamera.currentTouch.deltaTime < maxFlingDuration)
			{
				//If it's a swipe, get the direction
				Vector2 normalisedDelta = UICamera.currentTouch.totalDelta.normalized;

				//If it's less than the threshold in the horizontal axis, it's tossed DOWN or IN
				if (Mathf.Abs(normalisedDelta.x) <= maxNormalizedHorizontalThresholdToSwipeDown)
				{
					// A mostly vertical fling must also travel down more than a tenth of the
					// screen height, 192 px on a 1920-high screen. Shorter or upward ones fire
					// nothing.
					if (UICamera.currentTouch.totalDelta.y < -Screen.height / 10f)
					{
						onFlingDown.Invoke();
					}
				}
				else
				{
					//If it's more to the side, then find which side it is.
					if (normalisedDelta.x > 0)
					{
						onFlingRight.Invoke();
					}
					else if (normalisedDelta.x < 0)
					{
						onFlingLeft.Invoke();
					}
				}
			}
		}
	}
}
