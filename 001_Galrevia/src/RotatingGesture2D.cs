using UnityEngine;
using System.Collections;

/// <summary>
/// Counts drag steps of degreeToIncrease degrees around this object's screen position; with
/// isValueResetUponRelease it spins back and zeroes the count on release.
/// </summary>
[AddComponentMenu ("Zap Zap Math/Gestures/Rotating Gesture 2D")]
[RequireComponent(typeof(UIEventTrigger))]
[RequireComponent(typeof(Collider2D))]
public class RotatingGesture2D : MonoBehaviour 
{
	// Camera used to detect gestures
	[SerializeField]
	private Camera mainCamera;
	// Reset the value and rotate back when released
	[SerializeField]
	private bool isValueResetUponRelease = false;
	// Degree that a direction need to rotate to be counted
	[SerializeField]
	private float degreeToIncrease = 45f;
	// Rotate limitation (prevent unexpectedly rotating caused by bad direction calculation sometimes)
	[SerializeField]
	private float rotatingSensitivity = 45f;
	// Auto rotating speed
	[SerializeField]
	private float autoRotatingSpeed = 360f;
	/// <summary>
	/// Caps the spin-back time; at 0 or below the spin-back always runs at autoRotatingSpeed.
	/// </summary>
	[SerializeField]
	private float autoRotatingMaximumDuration = 0;
	/// <summary>
	/// Negative means no target; otherwise the target is reached once the floored count passes this
	/// value.
	/// </summary>
	[SerializeField]
	private float targetValue = -1;
	/// <summary>
	/// When set, backward drags never lower the count and cannot go below the start.
	/// </summary>
	[SerializeField]
	private bool isOneDirection = false;

	// Is this controller allowed to respond to inputs
	private bool isEnabled = false;
	// Determine if there is any rotation
	private bool isDragging = false;
	// Angle at the start
	private float startAngle;
	/// <summary>
	/// Whole steps turned so far, the floor of lastValue.
	/// </summary>
	private float currentValue = 0;
	// Last detected value
	private float lastValue = 0;
	/// <summary>
	/// Degrees turned since the start; the step count is this divided by degreeToIncrease.
	/// </summary>
	private float accumulatedRotation = 0;
	// Rotation at the previous touch
	private float prevRotation;
	// Determine if previous rotation should be taken from the next move
	private bool shouldPrevRotationUpdate = false;

	// Determine if this controller is auto rotating
	private bool isAutoRotating = false;
	/// <summary>
	/// Once set, Update returns at once and the control stays still until this object is recreated.
	/// </summary>
	private bool isTargetAchieved = false;

	// Rotation of this transform at the start of a rotation
	private Quaternion startRotation = Quaternion.identity;
	private UIEventTrigger thisUiEventTrigger = null;

	/// <summary>
	/// Raised on the first frame of detection after a press.
	/// </summary>
	public System.Action OnRotatingBegin = null;
	public System.Action OnRotatingEnded = null;

	// On rotating update (current value)
	public System.Action<float> OnRotatingUpdate = null;
	// On rotating update (current value and animation duration)
	public System.Action<float, float> OnRotatingUpdateWithAnimation = null;

	/// <summary>
	/// Raised once, after the gesture has already released itself.
	/// </summary>
	public System.Action OnReachingTargetValue = null;

	// This transform
	private Transform thisTransform = null;

	void Awake ()
	{
		thisTransform = transform;
		thisUiEventTrigger = GetComponent<UIEventTrigger>();
	}

	// Use this for initialization
	void Start () 
	{
		// Dynamically find main camera if none specified. MUST NOT USING Camera.main to avoid looking for an inactive camera.
		if (mainCamera == null)
		{
			mainCamera = FindObjectOfType<Camera>();
		}

		// Attach to trigger events
		thisUiEventTrigger.onPress.Add(new EventDelegate(OnBeingPressed));
		thisUiEventTrigger.onRelease.Add(new EventDelegate(OnBeingReleased));

		// A serialized target of 0 is kept as is but still counts, since Update checks targetValue
		// >= 0.
		if (targetValue > 0)
		{
			SetTargetValue(targetValue);
		}

		ResetAccumulatedRotation();
	}

	// Update is called once per frame
	void Update () 
	{
		// A reached target freezes the control; Reset does not clear this flag.
		if (isTargetAchieved)
		{
			return;
		}

		// If this rotating controller is ready and allowed to respond
		if (isEnabled && !isAutoRotating)
		{
			// Dynamically find main camera if none specified. MUST NOT USING Camera.main to avoid looking for an inactive camera.
			if (mainCamera == null)
			{
				mainCamera = FindObjectOfType<Camera>();
			}

			// Temporary variable that quantifies the rotation
			float rotationChanged = 0;

			// Still not dragging
			if(!isDragging)
			{
				isDragging = true;
				// Later frames rotate relative to this pose, so the object follows the finger from
				// where it was.
				startRotation = transform.rotation;

				// These code just make sure it counts only when the player moves their finger, so it won't accidentally count if the player just taps
				Vector3 _thisObjectPosition = mainCamera.WorldToScreenPoint(transform.position);
				Vector3 _positionDifference = Input.mousePosition - _thisObjectPosition;

				// Degree difference between this objects position and the position the player tapped
				startAngle = prevRotation = Mathf.Atan2 (_positionDifference.y, _positionDifference.x) * Mathf.Rad2Deg;

				if (isValueResetUponRelease)
				{
					// Each press counts from 0, wherever the finger lands; the first move sets
					// prevRotation from the same angle sum.
					accumulatedRotation = 0;
					shouldPrevRotationUpdate = true;
				}
				else
				{
					// The first move sets prevRotation from the same angle sum, so a tap or press
					// gives no jump.
					shouldPrevRotationUpdate = true;

					if (isOneDirection)
					{
						// Carries on from the previous count; e.g. lastValue 2.5 with 45 degrees
						// per step restarts at 112.5 degrees.
						accumulatedRotation = lastValue * degreeToIncrease;
					}
				}

				// On beginning rotating
				if (OnRotatingBegin != null)
				{
					OnRotatingBegin();
				}
			}
			// Means already started detecting rotation (This means that not the first touch)
			else
			{
				Vector3 thisObjectViewportPosition = mainCamera.WorldToScreenPoint(transform.position);
				Vector3 thisObjectToMousePositionDifference = Input.mousePosition - thisObjectViewportPosition;
				thisObjectToMousePositionDifference.Normalize();

				// Angle in between
				float angle = Mathf.Atan2(thisObjectToMousePositionDifference.y, thisObjectToMousePositionDifference.x) * Mathf.Rad2Deg;

				// Caculate the rotation between this object's current rotation and the previous rotation
				Quaternion quaRotationYZ = Quaternion.AngleAxis(angle - startAngle, transform.forward);

				// Dropping the Y part leaves the quaternion unnormalised; the Z-only euler reset
				// on the next line rebuilds it.
				quaRotationYZ.y = 0;

				// Keep only the rotation around the Z axis
				quaRotationYZ.eulerAngles = new Vector3(0, 0, quaRotationYZ.eulerAngles.z);

				Quaternion targetRotation = startRotation * quaRotationYZ;

				// Get current rotation of this object
				float targeteulerAnglesZ = targetRotation.eulerAngles.z;

				if (targeteulerAnglesZ < 0)
				{
					// Z is smaller than 0 so we use the Abs
					targeteulerAnglesZ = Mathf.Abs(targeteulerAnglesZ);
				}
				else if (targeteulerAnglesZ > 0)
				{
					// Mirrors the angle so that dragging clockwise increases it; e.g. 30 becomes
					// 330 and 300 becomes 60.
					targeteulerAnglesZ = 180 + (180 - targeteulerAnglesZ);
				}

				float eulerAnglesZ = targeteulerAnglesZ;

				// If it's the first move then the previous rotation will update with the current so it wont accidentally update
				if (shouldPrevRotationUpdate)
				{
					prevRotation = eulerAnglesZ;
					shouldPrevRotationUpdate = false;
				}

				// Caculate the current rotation it rotated
				rotationChanged = eulerAnglesZ - prevRotation;

				// Handle wrapping around 0/360 degrees
				if (prevRotation > 270 && eulerAnglesZ < 90)
				{
					// Crossing 360 to 0; e.g. prev 350 and now 10 gives +20, not -340.
					rotationChanged = eulerAnglesZ + 360 - prevRotation;
				}
				else if (prevRotation < 90 && eulerAnglesZ > 270)
				{
					// Crossing 0 to 360; e.g. prev 10 and now 350 gives -20.
					rotationChanged = eulerAnglesZ - (prevRotation + 360);
				}

				bool isRotatingWithinRange = true;

				// If the rotation changed is too fast then the change will be reset to 0 (FOR THAT TURN)
				if (Mathf.Abs(rotationChanged) > rotatingSensitivity)
				{
					// A jump larger than rotatingSensitivity is ignored for this frame and the
					// object does not move.
					rotationChanged = 0;

					// Temporary changed direction flag (it will unflagged at the next turn)
					isRotatingWithinRange = false;
				}

				// Accumulate this turn's rotation
				accumulatedRotation += rotationChanged;

				// If there was any roation (Not negative)
				if (accumulatedRotation >= 0)
				{
					// If in range
					if (isRotatingWithinRange)
					{
						// Determined if it has rotate the minimumm degree to create a change in the value
						bool hasRotatedEnoughDegree = false;

						// Number of steps rotated
						float lastLoop = accumulatedRotation / degreeToIncrease;

						if (isOneDirection)
						{
							// Change from that loop to another
							if (lastLoop > lastValue || lastValue <= 0)
							{
								hasRotatedEnoughDegree = true;
							}
						}
						else
						{
							hasRotatedEnoughDegree = true;
						}

						if (hasRotatedEnoughDegree)
						{
							// Current value is the integer part of the number of rotation
							currentValue = Mathf.FloorToInt(lastLoop);

							// Change rotation (Not only local rotation but both local, world and relative rotations)
							thisTransform.rotation = targetRotation;

							// Kept as a fraction so a later one-direction drag can resume from the
							// exact angle.
							lastValue = lastLoop;

							// Only updated when the object moves, so ignored frames are measured
							// from the last shown angle.
							prevRotation = eulerAnglesZ;
						}
					}
				}
				// Went back past the start so need to reset unless it's one direction
				else 
				{
					// Turning back past the start zeroes the count and the pose.
					if (!isOneDirection)
					{
						// Reset all values and rotation
						Reset();	
					}
					else
					{
						// Restore the changed rotation so it wont go negative
						accumulatedRotation -= rotationChanged;
					}
				}

				if (isOneDirection)
				{
					prevRotation = eulerAnglesZ;
				}

				// Reach target number when the value counts past the target number
				if (targetValue >= 0 && currentValue > targetValue)
				{
					isTargetAchieved = true;
					// Clamped so listeners see the target, never the value past it.
					currentValue = targetValue;
				}
				
				// After changed its value, immediately notify that change to the script
				if (OnRotatingUpdate != null)
				{
					OnRotatingUpdate(currentValue);
				}

				// After changed its value, immediately notify that change to the script with rotating speed
				if (OnRotatingUpdateWithAnimation != null)
				{
					OnRotatingUpdateWithAnimation(currentValue, 0);
				}

				// If target is achieved
				if (isTargetAchieved)
				{
					// Ends detection before the target event, so OnRotatingEnded fires before
					// OnReachingTargetValue.
					OnBeingReleased ();

					if (OnReachingTargetValue != null)
					{
						OnReachingTargetValue();
					}
				}
			}  
		}
		else
		{
			// Releasing or a running spin-back makes the next enabled frame a fresh start.
			isDragging = false;
		}
	}

	private void OnBeingPressed()
	{
		EnableDetection ();
	}

	private void OnBeingReleased()
	{
		DisableDetection ();

		// If dont achieve the goal and need to reset when released
		if(!isTargetAchieved && isValueResetUponRelease)
		{
			float currentRotatingSpeed = autoRotatingSpeed;

			// Caculate the remaining animation time
			float animationSpeed = accumulatedRotation / currentRotatingSpeed;

			// Check if rotating duration has reached the maximum rotating duration and adjust them if it did reach
			// Reaches the maximum duration
			if (autoRotatingMaximumDuration > 0 && animationSpeed > autoRotatingMaximumDuration)
			{
				// Speeds up so the spin-back fits the cap; e.g. 720 degrees with a 1 second cap
				// runs at 720 per second.
				currentRotatingSpeed = accumulatedRotation / autoRotatingMaximumDuration;
				animationSpeed = autoRotatingMaximumDuration;
			}

			// A count of 0 snaps back at once with no spin-back.
			if(this.currentValue > 0)
			{
				isAutoRotating = true;
				StartCoroutine(RunAutoRotating(currentRotatingSpeed));
			}
			else
			{
				// Leaves accumulatedRotation unchanged, and the next press overwrites it.
				thisTransform.localEulerAngles = Vector3.zero;
			}

			// Reset its value
			currentValue = 0;
			lastValue = 0;

			// After changed its value, immediately notify that change to the script
			if (OnRotatingUpdate != null)
			{
				OnRotatingUpdate(currentValue);
			}

			// After changed its value, notify the remaining time of the animation
			if (OnRotatingUpdateWithAnimation != null)
			{
				OnRotatingUpdateWithAnimation(currentValue, animationSpeed);
			}
		}

		if (OnRotatingEnded != null)
		{
			OnRotatingEnded();
		}
	}

	IEnumerator RunAutoRotating (float currentRotatingSpeed)
	{
		// Turns by increasing Z and stops once accumulatedRotation is used up, then snaps to zero.
		float currentAngle = thisTransform.eulerAngles.z;

		while (accumulatedRotation > 0)
		{
			// Waits a frame before the first step, so the release frame does not move the object.
			yield return null;

			float rotationChanged = currentRotatingSpeed * Time.deltaTime;
			currentAngle += rotationChanged;
			thisTransform.eulerAngles = new Vector3(0, 0, currentAngle);
			accumulatedRotation -= rotationChanged;
		}		

		thisTransform.eulerAngles = Vector3.zero;
		accumulatedRotation = 0;

		// Able to do something after done doing autos things
		OnAutoRotatingComplete ();
	}

	public void EnableDetection()
	{
		isEnabled = true;
	}

	public void DisableDetection()
	{
		isEnabled = false;
	}

	private void OnAutoRotatingComplete()
	{
		isAutoRotating = false;
	}

	public float GetCurrentValue()
	{
		return currentValue;
	}
	
	public void SetTargetValue (float targetValue)
	{
		this.targetValue = targetValue;
	}

	public float GetTargetValue ()
	{
		return targetValue;
	}

	private void ResetAccumulatedRotation()
	{
		accumulatedRotation = 0;
	}

	public void Reset()
	{
		currentValue = 0f;
		lastValue = 0;
		accumulatedRotation = 0;
		// Clears the world rotation, not only the local one.
		thisTransform.rotation = Quaternion.identity;
	}
}
