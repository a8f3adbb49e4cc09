/*
 * Represents one draggable box-plot marker: a press records its start cell and position and raises
 * onPickedUp, each drag adds a screen-scaled horizontal offset and raises onPipMovedHorizontally,
 * and release takes the last index the listener approved and raises onDropped. While held, index
 * is -1, and the listener reports acceptable cells through SetPossibleIndexIfDropped.
 */
using UnityEngine;
using UnityEngine.Events;

public class P335_BoxPlotPip : MonoBehaviour {
	/// <summary>
	/// The values double as grid codes for a cell holding that pip, so changing them changes what
	/// the controller's movement checks accept.
	/// </summary>
	public enum P335_PipType {
		MIN = 1,
		FIRSTQ = 2,
		MEDIAN = 3,
		THIRDQ = 4,
		MAX = 5
	}

	public class P335_PipHorizontalTranslationEvent : UnityEvent<P335_BoxPlotPip, float> { }
	public class P335_PipPickedUpEvent : UnityEvent<P335_BoxPlotPip> {}
	public class P335_PipDroppedEvent : UnityEvent<P335_BoxPlotPip> {}

	public GameObject onPip;
	public GameObject offPip;
	public UILabel label;
	public TweenScale bubble;

	public P335_PipType type;
	public int lastIndexWhenPickedUp {get; private set; }
	public int index;
	public Vector2 initialPosition;
	public Vector2 cumulativeDrag;
	public P335_PipHorizontalTranslationEvent onPipMovedHorizontally = new P335_PipHorizontalTranslationEvent ();
	public P335_PipPickedUpEvent onPickedUp = new P335_PipPickedUpEvent ();
	public P335_PipDroppedEvent onDropped = new P335_PipDroppedEvent ();

	BoxCollider bCollider;

	bool _interactable = true;
	public bool interactable {
		get { return _interactable; }
		// Swaps the on and off visuals and the collider; the collider is fetched on demand in case
		// the setter runs before Awake.
		set {
			_interactable = value;
			onPip.gameObject.SetActive (value);
			offPip.gameObject.SetActive (!value);
			if(!bCollider) {
				bCollider = GetComponent<BoxCollider> ();
			}
			bCollider.enabled = value;
		}
	}
	bool wasPressed;
	float screenFactor = 1;

	int lastPossibleIndexWhenPickedUp = -1;

	void Awake () {
		// Scales drag deltas to a 1920-high reference: on a 1080-high screen a 10-pixel drag
		// counts as about 17.8 units.
		screenFactor = 1920.0f / Screen.height;
		bubble.transform.localScale = Vector3.zero;
		bCollider = GetComponent<BoxCollider> ();
	}

	public void OnPress(bool pressed) {
		if (!interactable) {
			return;
		}

		if (pressed) {
			wasPressed = true;
			initialPosition = transform.localPosition;
			cumulativeDrag = Vector2.zero;
			lastIndexWhenPickedUp = index;
			lastPossibleIndexWhenPickedUp = lastIndexWhenPickedUp;
			// -1 marks the pip as held until release restores index from the last approved cell.
			index = -1;
			bubble.PlayForward ();
			onPickedUp.Invoke (this);
		} else {
			wasPressed = false;
			cumulativeDrag = Vector2.zero;
			index = lastPossibleIndexWhenPickedUp;
			bubble.PlayReverse ();
			onDropped.Invoke (this);
		}
	}

	public void OnDrag(Vector2 delta) {
		if (!interactable) {
			return;
		}
		if (!wasPressed) {
			return;
		}

		delta.x *= screenFactor;

		cumulativeDrag.x += delta.x;
		cumulativeDrag.y = 0;

		// Passes the negated total drag, which the listener subtracts from initialPosition.
		onPipMovedHorizontally.Invoke (this, -cumulativeDrag.x);
	}

	public void SetPossibleIndexIfDropped (int index) {
		lastPossibleIndexWhenPickedUp = index;
	}

	public void ShowBubble (int number) {
		label.text = number.ToString ();
	}
}
