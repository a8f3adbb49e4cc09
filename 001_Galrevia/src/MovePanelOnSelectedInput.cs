/*
 * Each frame, tweens target over one second to _moveUpDistance above its starting local position
 * while this object's UIInput is selected, and back to that position otherwise.
 */
using UnityEngine;

[RequireComponent(typeof(UIInput))]
public class MovePanelOnSelectedInput : MonoBehaviour {

	[SerializeField]
	GameObject target;
	[SerializeField]
	float _moveUpDistance;

	private Vector3 targetOriPos;

	// Use this for initialization
	void Start () {
		// Captured once, so both the raised and resting positions are measured from the same base.
		targetOriPos = target.transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		if (this.gameObject.GetComponent<UIInput> ().isSelected) {
			Debug.Log("selecting :"+ this.gameObject.name);

			Vector3 moveUpPos = targetOriPos;
			moveUpPos.y += _moveUpDistance;

			TweenPosition.Begin(target , 1f , moveUpPos);
		} else {
			TweenPosition.Begin(target , 1f , targetOriPos);
		}
	}
}
