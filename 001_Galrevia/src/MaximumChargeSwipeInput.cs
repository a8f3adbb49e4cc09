using UnityEngine;

/// <summary>
/// Swipe card: on release, a drag of more than 100 past centre steps the value up (right) or down
/// (left). The fraction part then carries into or borrows from the whole label.
/// </summary>
public class MaximumChargeSwipeInput : MonoBehaviour {

	public BoxCollider2D selfcollider;
	public UILabel selflabel, wholelabel, denomlabel;

	public bool whole;

	void Start () {
		
	}

	void OnPress (bool isPressed) {
		if (!isPressed) {
			if (selfcollider.transform.localPosition.x > 100) {
				selflabel.text = (int.Parse (selflabel.text) + 1).ToString ();
			} 
			if (selfcollider.transform.localPosition.x < -100) {
				selflabel.text = (int.Parse (selflabel.text) - 1).ToString ();
			}
			// Borrow: with denominator 4, whole 2, fraction 0 becomes whole 1, fraction 3. When
			// whole is already 0 the fraction stays at 0.
			if (!whole && int.Parse (selflabel.text) < 0 && int.Parse(wholelabel.text) > 0) {
				selflabel.text = (int.Parse (denomlabel.text) - 1).ToString ();
				wholelabel.text = (int.Parse (wholelabel.text) - 1).ToString ();
			} 
			// Carry: reaching the denominator, e.g. 4 of 4, wraps to 0 and adds one to whole.
			// Wrapping gives 0 because 4/4 is an exact whole.
			if (!whole && int.Parse (selflabel.text) >= int.Parse (denomlabel.text)) {
				selflabel.text = "0";
				wholelabel.text = (int.Parse (wholelabel.text) + 1).ToString ();
			}
			if (int.Parse (selflabel.text) < 0) {
				selflabel.text = "0";
			}
			// Recentres the collider so the next swipe is measured from zero.
			selfcollider.transform.localPosition = new Vector3 (0, 0, 0);
		}
	}

	void Update () {

	}
}
