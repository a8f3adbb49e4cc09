/*
 * Reads the first touch, or the left mouse button when no touch is present. It turns a press and
 * release pair into swipe callbacks and a press into tap callbacks. Swipes compare the release
 * with the stored press position and time; taps convert the press to world space and compare it
 * with a reference transform. Each direction of both gestures can be disabled, and Update runs the
 * two detectors independently, so one press may raise both a tap and a swipe. Awake keeps a single
 * instance.
 */
using System;
using Galrevia.Extension;
using UnityEngine;

public class InputManager : MonoBehaviour
{
	private static InputManager _instance;

	public bool enableDebugLog;

	/// <summary>
	/// Returns the instance set in Awake, or searches the scene for one if accessed earlier.
	/// </summary>
	public static InputManager Instance
	{
		get
		{
			if (_instance == null) {
				_instance = FindObjectOfType<InputManager>();
			}
			return _instance;
		}
	}
	private float pressTime;
	private float releaseTime;
	private Vector2 pressPos;
	private Vector2 releasePos;
	private float swipeDistance;
	private float swipeTime;
	private bool isSwipeable = false;

	[Header("Swipe property")]
	public float minimumSwipeDistance;
	public float maximumSwipeTime;
	public Action OnHorizontalSwipeToTrue;
	public Action OnHorizontalSwipeToFalse;
	public Action OnVerticalSwipeToTrue;
	public Action OnVerticalSwipeToFalse;

	/// <summary>
	/// Write-only: sets both horizontal flags and raises the matching callback on every assignment,
	/// even when the value is unchanged.
	/// </summary>
	public bool isEnableSwipeHorizontal {
		set {
			isEnableSwipeLeft = value;
			isEnableSwipeRight = value;

			if (value) {
				if (OnHorizontalSwipeToTrue != null) {
					OnHorizontalSwipeToTrue();
				}
			} else {
				if (OnHorizontalSwipeToFalse != null) {
					OnHorizontalSwipeToFalse();
				}
			}
		}
	}

	public bool isEnableSwipeVertical {
		set {
			isEnableSwipeUp = value;
			isEnableSwipeDown = value;

			if (value) {
				if (OnVerticalSwipeToTrue != null) {
					OnVerticalSwipeToTrue();
				}
			} else {
				if (OnVerticalSwipeToFalse != null) {
					OnVerticalSwipeToFalse();
				}
			}
		}
	}

	public bool isEnableSwipe;
	public bool isEnableSwipeUp;
	public bool isEnableSwipeDown;
	public bool isEnableSwipeLeft;
	public bool isEnableSwipeRight;
	public Action OnSwipeUp;
	public Action OnSwipeDown;
	public Action OnSwipeLeft;
	public Action OnSwipeRight;
	public Action OnSwipePress;
	public Action OnSwipeRelease;
	public Action OnSwipePlaySound;

	[Header("Tap property")]
	[SerializeField]
	private Camera cam;
	[SerializeField]
	private Transform tapObjectReference;

	public float minimumTapDistance = 0.2f;

	/// <summary>
	/// Unlike the swipe setters, these raise no callback.
	/// </summary>
	public bool isEnableTapHorizontal {
		set {
			isEnableTapLeft = value;
			isEnableTapRight = value;
		}
	}

	public bool isEnableTapVertical {
		set {
			isEnableTapUp = value;
			isEnableTapDown = value;
		}
	}

	public bool isEnableTap;
	public bool isEnableTapUp;
	public bool isEnableTapDown;
	public bool isEnableTapLeft;
	public bool isEnableTapRight;
	public Action OnTapUp;
	public Action OnTapDown;
	public Action OnTapLeft;
	public Action OnTapRight;
	public Action OnTapPress;
	public Action OnTapRelease;
	public Action OnTapPlaySound;

	/// <summary>
	/// On first use, falls back to the camera on the object tagged NGUICamera.
	/// </summary>
	private Camera TapCamera {
		get {
			if (this.cam == null) {
				this.cam = GameObject.FindGameObjectWithTag("NGUICamera").GetComponent<Camera>();
			}
			return this.cam;
		}
	}

	/// <summary>
	/// Taps are measured against this transform unless another reference is assigned.
	/// </summary>
	private Transform TapObjectReference {
		get {
			if (this.tapObjectReference == null) {
				this.tapObjectReference = this.transform;
			}
			return this.tapObjectReference;
		}
	}

	void Awake()
	{
		// A later duplicate destroys its whole GameObject, not just this component.
		if (_instance == null) {
			_instance = this;
		} else if (_instance != this) {
			Destroy (this.gameObject);
		}
	}

	void Update()
	{
		if (isEnableSwipe) {
			this.DetectSwipe ();
		}

		if (this.isEnableTap) {
			this.DetectTap ();
		}
	}

	void SwipeOnPress(Vector3 touchpos)
	{
		this.pressTime = Time.time;
		this.pressPos = (Vector2)touchpos;

		if (this.OnSwipePress != null) {
			this.OnSwipePress ();
		}
	}

	/// <summary>
	/// OnSwipeRelease fires on every release, before the gesture is judged.
	/// </summary>
	void SwipeOnRelease(Vector3 touchpos)
	{
		if (this.OnSwipeRelease != null) {
			this.OnSwipeRelease ();
		}

		this.releaseTime = Time.time;
		this.releasePos = (Vector2)touchpos;
		this.swipeDistance = (this.releasePos - this.pressPos).magnitude;
		this.swipeTime = this.releaseTime - this.pressTime;

		// Both limits are strict. A press at (100,100) released at (300,150) 0.2 s later gives a
		// distance of about 206, which counts as a swipe if maximumSwipeTime exceeds 0.2 and
		// minimumSwipeDistance is below 206.
		if (this.swipeTime < this.maximumSwipeTime && this.swipeDistance > this.minimumSwipeDistance) {
			Swipe ();
		}
	}

	/// <summary>
	/// Only touch 0 is read, and only its Began and Ended phases; the mouse is checked only when no
	/// touch is present.
	/// </summary>
	private void DetectSwipe()
	{
		if (Input.touchCount > 0) {
			if (Input.GetTouch (0).phase == TouchPhase.Began) {
				SwipeOnPress(Input.GetTouch (0).position);
			} else if (Input.GetTouch (0).phase == TouchPhase.Ended) {
				SwipeOnRelease(Input.GetTouch (0).position);
			}
		}
		else if (Input.GetMouseButtonDown(0)){
			this.SwipeOnPress(Input.mousePosition);
		}
		else if(Input.GetMouseButtonUp(0)) {
			this.SwipeOnRelease(Input.mousePosition);
		}
	}

	private void Swipe()
	{
		Vector2 currentSwipe = this.releasePos - this.pressPos;

		// The larger axis decides the direction, so (200,50) is a right swipe, while an exact
		// diagonal such as (80,80) or zero movement fires nothing.
		if(Mathf.Abs(currentSwipe.x) > Mathf.Abs(currentSwipe.y))
		{
			DebugExtension.ConditionLog("Horizontal Swipe", enableDebugLog);

			if(currentSwipe.x > 0)
			{
				// A disabled direction returns before both its own callback and OnSwipePlaySound.
				if (!this.isEnableSwipeRight) return;

				DebugExtension.ConditionLog("Right Swipe", enableDebugLog);

				if(OnSwipeRight != null) {
					this.OnSwipeRight ();
				}

				if (OnSwipePlaySound != null) {
					this.OnSwipePlaySound ();
				}
			}
			else if(currentSwipe.x < 0)
			{
				if (!this.isEnableSwipeLeft) return;

				DebugExtension.ConditionLog("Left Swipe", enableDebugLog);

				if(OnSwipeLeft != null) {
					this.OnSwipeLeft ();
				}

				if (OnSwipePlaySound != null) {
					this.OnSwipePlaySound ();
				}
			}
		}
		else if(Mathf.Abs(currentSwipe.x) < Mathf.Abs(currentSwipe.y))
		{
			DebugExtension.ConditionLog("Verticle Swipe", enableDebugLog);

			if(currentSwipe.y > 0)
			{
				if (!this.isEnableSwipeUp) return;

				DebugExtension.ConditionLog ("Up Swipe", enableDebugLog);

				if(OnSwipeUp != null) {
					this.OnSwipeUp ();
				}

				if (OnSwipePlaySound != null) {
					this.OnSwipePlaySound ();
				}
			}
			else if(currentSwipe.y < 0)
			{
				if (!this.isEnableSwipeDown) return;

				DebugExtension.ConditionLog("Down Swipe", enableDebugLog);

				if(OnSwipeDown != null) {
					this.OnSwipeDown ();
				}

				if (OnSwipePlaySound != null) {
					this.OnSwipePlaySound ();
				}
			}
		}
	}

	private void TapOnPress(Vector3 touchPos)
	{
		// The screen point keeps the z of the input position, which is 0 for both the mouse
		// position and the converted touch position.
		Vector3 gameObjPos = this.TapCamera.ScreenToWorldPoint(touchPos);
		Vector3 objPos = this.TapObjectReference.transform.position;

		float distance = Vector3.Distance(objPos, gameObjPos);

		// Presses closer to the reference than minimumTapDistance are dropped before OnTapPress
		// and raise no direction callbacks.
		if (distance < minimumTapDistance) {
			return;
		}

		if(OnTapPress != null)
		{
			OnTapPress ();
		}

		// Direction comes from the world offset to the reference object, with the larger axis
		// winning as for swipes; equal offsets raise only OnTapPress.
		if(Mathf.Abs(gameObjPos.x - objPos.x) > Mathf.Abs(gameObjPos.y - objPos.y))
		{
			DebugExtension.ConditionLog("Horizontal Tap", enableDebugLog);

			if(gameObjPos.x > objPos.x)
			{
				if (!this.isEnableTapRight) return;

				// Unlike swipes, the direction log is written only when its callback is set, while
				// the sound callback fires either way.
				if(OnTapRight != null) {
					DebugExtension.ConditionLog("Right Tap", enableDebugLog);
					this.OnTapRight ();
				}

				if(OnTapPlaySound != null) {
					this.OnTapPlaySound ();
				}
			}
			else if(gameObjPos.x < objPos.x)
			{
				if (!this.isEnableTapLeft) return;

				if(OnTapLeft != null) {
					DebugExtension.ConditionLog("Left Tap", enableDebugLog);
					this.OnTapLeft ();
				}

				if(OnTapPlaySound != null) {
					this.OnTapPlaySound ();
				}
			}
		}
		else if(Mathf.Abs(gameObjPos.x - objPos.x) < Mathf.Abs(gameObjPos.y - objPos.y))
		{
			DebugExtension.ConditionLog("Vertical Tap", enableDebugLog);

			if(gameObjPos.y > objPos.y)
			{
				if (!this.isEnableTapUp) return;

				if(OnTapUp != null) {
					DebugExtension.ConditionLog ("Up Tap", enableDebugLog);
					this.OnTapUp ();
				}

				if(OnTapPlaySound != null) {
					this.OnTapPlaySound ();
				}
			}
			else if(gameObjPos.y < objPos.y)
			{
				if (!this.isEnableTapDown) return;

				if(OnTapDown != null) {
					DebugExtension.ConditionLog("Down Tap", enableDebugLog);
					this.OnTapDown ();
				}

				if(OnTapPlaySound != null) {
					this.OnTapPlaySound ();
				}
			}
		}
	}

	/// <summary>
	/// Fires on every release, whether or not the press passed the distance check.
	/// </summary>
	private void TapOnRelease()
	{
		if(OnTapRelease != null) {
			this.OnTapRelease ();
		}
	}

	private void DetectTap()
	{
		if (Input.touchCount > 0) {
			if (Input.GetTouch (0).phase == TouchPhase.Began) {
				TapOnPress(Input.GetTouch (0).position);
			} else if (Input.GetTouch (0).phase == TouchPhase.Ended) {
				TapOnRelease();
			}
		}
		else if (Input.GetMouseButtonDown(0)){
			this.TapOnPress(Input.mousePosition);
		}
		else if(Input.GetMouseButtonUp(0)) {
			this.TapOnRelease();
		}
	}
}
