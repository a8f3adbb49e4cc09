/*
 * Maps a horizontal drag onto an integer value from startValue to startValue+valueQuantity-1 and
 * scrolls a clipped panel to show it. While DraggingOn is in effect, the panel follows the box
 * directly. Otherwise the box offset becomes whole steps, the panel eases toward
 * currentValue*offsetPerValue, and the box is recentered. Start must find a UIScrollView on this
 * object.
 */
using UnityEngine;

public class AnswerSlider_JunkRecycler : MonoBehaviour {

	[HideInInspector]public int currentValue;
	public int startValue;

	public GameObject draggableBox;
	UIScrollView scrollView;

	public int valueQuantity = 9;
	public float offsetPerValue = 100;

	bool isDragging;

	void Start(){
		scrollView = GetComponent<UIScrollView> ();
	}

	void Update () {

		if (isDragging && draggableBox.activeSelf) {
			float offset = offsetPerValue * currentValue + draggableBox.transform.localPosition.x;
			scrollView.transform.localPosition = Vector3.left * offset;
			scrollView.GetComponent<UIPanel>().clipOffset = Vector2.right * offset;
		} else {
			// Only offsets beyond one step count. With offsetPerValue 100, a release at x=-160
			// rounds -1.6 to -2 steps.
			if (Mathf.Abs (draggableBox.transform.localPosition.x) > offsetPerValue) {
				currentValue += Mathf.RoundToInt (draggableBox.transform.localPosition.x / offsetPerValue);
			}

			float offset = offsetPerValue * currentValue;
			scrollView.transform.localPosition = Vector3.Lerp (scrollView.transform.localPosition, Vector3.left * offset, Time.deltaTime * 16);
			scrollView.GetComponent<UIPanel>().clipOffset = Vector3.Lerp(scrollView.GetComponent<UIPanel>().clipOffset, Vector2.right * offset, Time.deltaTime * 16);
			draggableBox.transform.localPosition = Vector3.zero;
		}

		// Clamps after stepping. For example, startValue 1 and valueQuantity 9 keep the value
		// between 1 and 9.
		if (currentValue < startValue) {
			currentValue = startValue;
		}

		if (currentValue >= (valueQuantity + startValue)) {
			currentValue = valueQuantity - 1 + startValue;
		}

	}

	public void DraggingOn(){
		isDragging = true;
	}

	public void DraggingOff(){
		isDragging = false;
	}

	public void EnableScrolling(){
		draggableBox.SetActive (true);
	}

	public void DisableScrolling(){
		draggableBox.SetActive (false);
	}
}
