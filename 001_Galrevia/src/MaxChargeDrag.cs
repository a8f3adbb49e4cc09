/*
 * Handles the release of a dragged number card. A drop inside a fixed local rectangle uses up the
 * card: its value is copied into the slot display labels and into one of two value slots on the
 * shared GameManager_P298. A coroutine then slides battery objects into a row whose slot positions
 * depend on that value and on manager.whole1. A drop anywhere else snaps the card back to oripos.
 * All four coroutines read and set the manager's batteryboxopen flag. The first drop opens the
 * battery box and waits for it; once the flag is set, later drops skip both and place batteries at
 * once.
 */
using System.Collections;
using UnityEngine;

public class MaxChargeDrag : MonoBehaviour {

	/// <summary>
	/// Shared state for both slots: value labels, battery objects, the precomputed simplify1 and
	/// simplify2 strings, and the batteryboxopen flag that every coroutine here checks and sets.
	/// </summary>
	public GameManager_P298 manager;
	/// <summary>
	/// Both animators are played on every accepted drop, for fraction and whole-number cards alike.
	/// </summary>
	public Animator cardin, lightbulb;
	/// <summary>
	/// selflabel holds the card's integer value (the numerator for a fraction) and selflabel2 its
	/// denominator. wholelabel, toplabel and botlabel are the slot display the drop writes into. On
	/// a fraction drop selflabel must parse as an int, or int.Parse throws before the coroutine
	/// starts.
	/// </summary>
	public UILabel selflabel, selflabel2, wholelabel, toplabel, botlabel;
	/// <summary>
	/// dividesymbol is shown for a fraction card and hidden for a whole-number card; highlight is
	/// switched off on any accepted drop.
	/// </summary>
	public GameObject dividesymbol, highlight;

	/// <summary>
	/// fraction selects which OnPress branch runs. first selects the manager's ..1_1 labels with
	/// batteryappear1 or 3, or the ..2_1 labels with batteryappear2 or 4.
	/// </summary>
	public bool fraction, first;
	/// <summary>
	/// Local position the card returns to when it is released outside the drop rectangle.
	/// </summary>
	public Vector3 oripos;

	void Start () {

	}

	/// <summary>
	/// NGUI press callback; only the release (isPressed false) does anything. The card's local
	/// position at release is tested against x -264..276 and y 131..485. The bounds are inclusive,
	/// so a release at (276, 485) is still accepted.
	/// </summary>
	void OnPress (bool isPressed) {
		if (!isPressed) {
			if (fraction) {
				if (this.transform.localPosition.y >= 131 && this.transform.localPosition.y <= 485) {
					if (this.transform.localPosition.x >= -264 && this.transform.localPosition.x <= 276) {
						// Parking the card at (1500, 1500) hides it but keeps its GameObject
						// active. Deactivating the object would stop the coroutine started from
						// this component below.
						this.gameObject.transform.localPosition = new Vector3 (1500, 1500, 0); 
						// Fraction card: the slot shows it as top over bottom, with the whole part
						// cleared.
						wholelabel.text = string.Empty;
						toplabel.text = selflabel.text;
						botlabel.text = selflabel2.text;
						dividesymbol.SetActive (true);

						cardin.Play ("New State");
						cardin.Play ("CardIn");
						manager.GetSoundManager ().PlaySoundEffect (manager.cardin);

						lightbulb.Play ("New State");
						lightbulb.Play ("LightBulb");

						// The highlight is cleared only on an accepted drop; snapping back leaves
						// it as it was.
						highlight.SetActive (false);

						if (first) {
							manager.up1_1.text = selflabel.text;
							manager.bot1_1.text = selflabel2.text;
							// When the numerator exceeds manager.denom, the manager's precomputed
							// parts replace the raw value: simplify1 goes to the whole label and
							// simplify2 to the numerator. If the manager holds "1" and "1", a 5
							// over 4 card shows whole 1, top 1. A numerator equal to denom, such
							// as 4 over 4, is not greater, so it stays as written.
							if (int.Parse (selflabel.text) > manager.denom) {
								manager.whole1_1.text = manager.simplify1;
								manager.up1_1.text = manager.simplify2;
							}
							// StartCoroutine runs batteryappear1 at once up to its first yield. If
							// the box is already open, the whole routine finishes before
							// manager.BatteryAppear below is called.
							StartCoroutine (batteryappear1 ());
						} else if (!first) {
							// The second slot mirrors the first using the ..2_1 labels, and it
							// takes its whole part from the same simplify1.
							manager.up2_1.text = selflabel.text;
							manager.bot2_1.text = selflabel2.text;
							if (int.Parse (selflabel.text) > manager.denom) {
								manager.whole2_1.text = manager.simplify1;
								manager.up2_1.text = manager.simplify2;
							}
							StartCoroutine (batteryappear2 ());
						}
						// Called right after the coroutine starts, so while a first drop is still
						// waiting 0.5 s for the box, this call has already run.
						manager.BatteryAppear ();
					} else {
						// A release inside the y band but outside the x band snaps the card back.
						// The else below handles any y outside 131..485.
						this.transform.localPosition = oripos;
					}
				} else {
					this.transform.localPosition = oripos;
				}
			} else {
				// Whole-number card: its value goes to the whole label, and the fraction labels
				// and the divide symbol are cleared.
				if (this.transform.localPosition.y >= 131 && this.transform.localPosition.y <= 485) {
					if (this.transform.localPosition.x >= -264 && this.transform.localPosition.x <= 276) {
						this.gameObject.transform.localPosition = new Vector3 (1500, 1500, 0); 
						wholelabel.text = selflabel.text;
						toplabel.text = string.Empty;
						botlabel.text = string.Empty;
						dividesymbol.SetActive (false);

						cardin.Play ("New State");
						cardin.Play ("CardIn");
						manager.GetSoundManager ().PlaySoundEffect (manager.cardin);

						lightbulb.Play ("New State");
						lightbulb.Play ("LightBulb");

						highlight.SetActive (false);

						// Only the chosen slot's whole label on the manager is written; that
						// slot's numerator and denominator labels are left unchanged.
						if (first) {
							manager.whole1_1.text = selflabel.text;
							StartCoroutine (batteryappear3 ());
						} else if (!first) {
							manager.whole2_1.text = selflabel.text;
							StartCoroutine (batteryappear4 ());
						}
						manager.BatteryAppear ();
					} else {
						this.transform.localPosition = oripos;
					}
				} else {
					this.transform.localPosition = oripos;
				}
			}
		}
	}

	void Update () {

	}

	/// <summary>
	/// Both box halves restart their tweens from the beginning, and batteryopen is set before the
	/// 0.5 s wait. A second drop during that wait sees the flag, skips the box, and places its
	/// batteries at once.
	/// </summary>
	IEnumerator batteryappear1(){
		if (!manager.batteryboxopen) {
			manager.batteryboxtop.ResetToBeginning ();
			manager.batteryboxtop.PlayForward ();
			manager.batteryboxbot.ResetToBeginning ();
			manager.batteryboxbot.PlayForward ();
			manager.batteryboxopen = true;
			yield return new WaitForSeconds (0.5f);
		}
		// Whole batteries use four fixed slots 140 apart on y -336, at x -350, -210, -70 and 70.
		// Each slides there with a 0.6 s ease-in-out tween. Here they are placed only when
		// manager.whole1 reads "0", filling from slot 1: simplify1 "3" lights slots 1 to 3. A
		// simplify1 outside "1" to "4" places no whole battery.
		if (manager.simplify1 == "1" && manager.whole1.text == "0") {
			manager.batterywhole1.gameObject.SetActive (true);
			var wholetweentween = TweenPosition.Begin (manager.batterywhole1.gameObject, 0.6f, new Vector3 (-350, -336, 0));
			wholetweentween.method = UITweener.Method.EaseInOut;
		} 
		if (manager.simplify1 == "2" && manager.whole1.text == "0") {
			manager.batterywhole1.gameObject.SetActive (true);
			manager.batterywhole2.gameObject.SetActive (true);
			var wholetween = TweenPosition.Begin (manager.batterywhole1.gameObject, 0.6f, new Vector3 (-350, -336, 0));
			wholetween.method = UITweener.Method.EaseInOut;
			var w2tween = TweenPosition.Begin (manager.batterywhole2.gameObject, 0.6f, new Vector3 (-210, -336, 0));
			w2tween.method = UITweener.Method.EaseInOut;
		}
		if (manager.simplify1 == "3" && manager.whole1.text == "0") {
			manager.batterywhole1.gameObject.SetActive (true);
			manager.batterywhole2.gameObject.SetActive (true);
			manager.batterywhole3.gameObject.SetActive (true);
			var wholetween = TweenPosition.Begin (manager.batterywhole1.gameObject, 0.6f, new Vector3 (-350, -336, 0));
			wholetween.method = UITweener.Method.EaseInOut;
			var w2tween = TweenPosition.Begin (manager.batterywhole2.gameObject, 0.6f, new Vector3 (-210, -336, 0));
			w2tween.method = UITweener.Method.EaseInOut;
			var w3tween = TweenPosition.Begin (manager.batterywhole3.gameObject, 0.6f, new Vector3 (-70, -336, 0));
			w3tween.method = UITweener.Method.EaseInOut;
		}
		if (manager.simplify1 == "4" && manager.whole1.text == "0") {
			manager.batterywhole1.gameObject.SetActive (true);
			manager.batterywhole2.gameObject.SetActive (true);
			manager.batterywhole3.gameObject.SetActive (true);
			manager.batterywhole4.gameObject.SetActive (true);
			var wholetween = TweenPosition.Begin (manager.batterywhole1.gameObject, 0.6f, new Vector3 (-350, -336, 0));
			wholetween.method = UITweener.Method.EaseInOut;
			var w2tween = TweenPosition.Begin (manager.batterywhole2.gameObject, 0.6f, new Vector3 (-210, -336, 0));
			w2tween.method = UITweener.Method.EaseInOut;
			var w3tween = TweenPosition.Begin (manager.batterywhole3.gameObject, 0.6f, new Vector3 (-70, -336, 0));
			w3tween.method = UITweener.Method.EaseInOut;
			var w4tween = TweenPosition.Begin (manager.batterywhole4.gameObject, 0.6f, new Vector3 (70, -336, 0));
			w4tween.method = UITweener.Method.EaseInOut;
		} 
		// The divider and the fraction battery always appear, whatever the whole-battery checks
		// found. This slot's fraction battery sits at x 210, just right of the four whole slots.
		manager.divide1_1.SetActive (true);
		manager.batteryfraction1.gameObject.SetActive (true);
		var tween10 = TweenPosition.Begin (manager.batteryfraction1.gameObject, 0.6f, new Vector3 (210, -336, 0));
		tween10.method = UITweener.Method.EaseInOut;
	}

	/// <summary>
	/// Second-slot placement: the fraction battery goes to x 350, then whole batteries fill the
	/// slots after those counted by manager.whole1.
	/// </summary>
	IEnumerator batteryappear2(){
		if (!manager.batteryboxopen) {
			manager.batteryboxtop.ResetToBeginning ();
			manager.batteryboxtop.PlayForward ();
			manager.batteryboxbot.ResetToBeginning ();
			manager.batteryboxbot.PlayForward ();
			manager.batteryboxopen = true;
			yield return new WaitForSeconds (0.5f);
		}
		manager.divide2_1.SetActive (true);
		manager.batteryfraction2.gameObject.SetActive (true);
		var tween1 = TweenPosition.Begin (manager.batteryfraction2.gameObject, 0.6f, new Vector3 (350, -336, 0));
		tween1.method = UITweener.Method.EaseInOut;
		// Whole batteries start after the whole1 count: whole1 "1" with simplify1 "2" fills slots
		// 2 and 3 (x -210 and -70). Only pairs that sum to 4 or less have a branch, so whole1 "2"
		// with simplify1 "3" places none.
		if (manager.whole1.text == "0" && manager.simplify1 == "1") {
			manager.batterywhole1.gameObject.SetActive (true);
			var wholetweentween = TweenPosition.Begin (manager.batterywhole1.gameObject, 0.6f, new Vector3 (-350, -336, 0));
			wholetweentween.method = UITweener.Method.EaseInOut;
		} 
		if (manager.whole1.text == "0" && manager.simplify1 == "2") {
			manager.batterywhole1.gameObject.SetActive (true);
			manager.batterywhole2.gameObject.SetActive (true);
			var wholetween = TweenPosition.Begin (manager.batterywhole1.gameObject, 0.6f, new Vector3 (-350, -336, 0));
			wholetween.method = UITweener.Method.EaseInOut;
			var w2tween = TweenPosition.Begin (manager.batterywhole2.gameObject, 0.6f, new Vector3 (-210, -336, 0));
			w2tween.method = UITweener.Method.EaseInOut;
		}
		if (manager.whole1.text == "0" && manager.simplify1 == "3") {
			manager.batterywhole1.gameObject.SetActive (true);
			manager.batterywhole2.gameObject.SetActive (true);
			manager.batterywhole3.gameObject.SetActive (true);
			var wholetween = TweenPosition.Begin (manager.batterywhole1.gameObject, 0.6f, new Vector3 (-350, -336, 0));
			wholetween.method = UITweener.Method.EaseInOut;
			var w2tween = TweenPosition.Begin (manager.batterywhole2.gameObject, 0.6f, new Vector3 (-210, -336, 0));
			w2tween.method = UITweener.Method.EaseInOut;
			var w3tween = TweenPosition.Begin (manager.batterywhole3.gameObject, 0.6f, new Vector3 (-70, -336, 0));
			w3tween.method = UITweener.Method.EaseInOut;
		}
		if (manager.whole1.text == "0" && manager.simplify1 == "4") {
			manager.batterywhole1.gameObject.SetActive (true);
			manager.batterywhole2.gameObject.SetActive (true);
			manager.batterywhole3.gameObject.SetActive (true);
			manager.batterywhole4.gameObject.SetActive (true);
			var wholetween = TweenPosition.Begin (manager.batterywhole1.gameObject, 0.6f, new Vector3 (-350, -336, 0));
			wholetween.method = UITweener.Method.EaseInOut;
			var w2tween = TweenPosition.Begin (manager.batterywhole2.gameObject, 0.6f, new Vector3 (-210, -336, 0));
			w2tween.method = UITweener.Method.EaseInOut;
			var w3tween = TweenPosition.Begin (manager.batterywhole3.gameObject, 0.6f, new Vector3 (-70, -336, 0));
			w3tween.method = UITweener.Method.EaseInOut;
			var w4tween = TweenPosition.Begin (manager.batterywhole4.gameObject, 0.6f, new Vector3 (70, -336, 0));
			w4tween.method = UITweener.Method.EaseInOut;
		} 
		if (manager.whole1.text == "1" && manager.simplify1 == "1") {
			manager.batterywhole2.gameObject.SetActive (true);
			var w2tween = TweenPosition.Begin (manager.batterywhole2.gameObject, 0.6f, new Vector3 (-210, -336, 0));
			w2tween.method = UITweener.Method.EaseInOut;
		} 
		if (manager.whole1.text == "1" && manager.simplify1 == "2") {
			manager.batterywhole2.gameObject.SetActive (true);
			manager.batterywhole3.gameObject.SetActive (true);
			var w2tween = TweenPosition.Begin (manager.batterywhole2.gameObject, 0.6f, new Vector3 (-210, -336, 0));
			w2tween.method = UITweener.Method.EaseInOut;
			var w3tween = TweenPosition.Begin (manager.batterywhole3.gameObject, 0.6f, new Vector3 (-70, -336, 0));
			w3tween.method = UITweener.Method.EaseInOut;
		}
		if (manager.whole1.text == "1" && manager.simplify1 == "3") {
			manager.batterywhole2.gameObject.SetActive (true);
			manager.batterywhole3.gameObject.SetActive (true);
			manager.batterywhole4.gameObject.SetActive (true);
			var w2tween = TweenPosition.Begin (manager.batterywhole2.gameObject, 0.6f, new Vector3 (-210, -336, 0));
			w2tween.method = UITweener.Method.EaseInOut;
			var w3tween = TweenPosition.Begin (manager.batterywhole3.gameObject, 0.6f, new Vector3 (-70, -336, 0));
			w3tween.method = UITweener.Method.EaseInOut;
			var w4tween = TweenPosition.Begin (manager.batterywhole4.gameObject, 0.6f, new Vector3 (70, -336, 0));
			w4tween.method = UITweener.Method.EaseInOut;
		}
		if (manager.whole1.text == "2" && manager.simplify1 == "1") {
			manager.batterywhole3.gameObject.SetActive (true);
			var w3tween = TweenPosition.Begin (manager.batterywhole3.gameObject, 0.6f, new Vector3 (-70, -336, 0));
			w3tween.method = UITweener.Method.EaseInOut;
		} 
		if (manager.whole1.text == "2" && manager.simplify1 == "2") {
			manager.batterywhole3.gameObject.SetActive (true);
			manager.batterywhole4.gameObject.SetActive (true);
			var w3tween = TweenPosition.Begin (manager.batterywhole3.gameObject, 0.6f, new Vector3 (-70, -336, 0));
			w3tween.method = UITweener.Method.EaseInOut;
			var w4tween = TweenPosition.Begin (manager.batterywhole4.gameObject, 0.6f, new Vector3 (70, -336, 0));
			w4tween.method = UITweener.Method.EaseInOut;
		}
		if (manager.whole1.text == "3" && manager.simplify1 == "1") {
			manager.batterywhole4.gameObject.SetActive (true);
			var w4tween = TweenPosition.Begin (manager.batterywhole4.gameObject, 0.6f, new Vector3 (70, -336, 0));
			w4tween.method = UITweener.Method.EaseInOut;
		} 
	}

	/// <summary>
	/// Whole-number card in slot 1: the card's own value, "1" to "4", lights that many batteries
	/// from slot 1. Any other value lights none, and no fraction battery or divider is shown.
	/// </summary>
	IEnumerator batteryappear3 (){
		if (!manager.batteryboxopen) {
			manager.batteryboxtop.ResetToBeginning ();
			manager.batteryboxtop.PlayForward ();
			manager.batteryboxbot.ResetToBeginning ();
			manager.batteryboxbot.PlayForward ();
			manager.batteryboxopen = true;
			yield return new WaitForSeconds (0.5f);
		}
		if (selflabel.text == "1") {
			manager.batterywhole1.gameObject.SetActive (true);
			var w1tween = TweenPosition.Begin (manager.batterywhole1.gameObject, 0.6f, new Vector3 (-350, -336, 0));
			w1tween.method = UITweener.Method.EaseInOut;
		}
		if (selflabel.text == "2") {
			manager.batterywhole1.gameObject.SetActive (true);
			manager.batterywhole2.gameObject.SetActive (true);
			var w1tween = TweenPosition.Begin (manager.batterywhole1.gameObject, 0.6f, new Vector3 (-350, -336, 0));
			w1tween.method = UITweener.Method.EaseInOut;
			var w2tween = TweenPosition.Begin (manager.batterywhole2.gameObject, 0.6f, new Vector3 (-210, -336, 0));
			w2tween.method = UITweener.Method.EaseInOut;
		}
		if (selflabel.text == "3") {
			manager.batterywhole1.gameObject.SetActive (true);
			manager.batterywhole2.gameObject.SetActive (true);
			manager.batterywhole3.gameObject.SetActive (true);
			var w1tween = TweenPosition.Begin (manager.batterywhole1.gameObject, 0.6f, new Vector3 (-350, -336, 0));
			w1tween.method = UITweener.Method.EaseInOut;
			var w2tween = TweenPosition.Begin (manager.batterywhole2.gameObject, 0.6f, new Vector3 (-210, -336, 0));
			w2tween.method = UITweener.Method.EaseInOut;
			var w3tween = TweenPosition.Begin (manager.batterywhole3.gameObject, 0.6f, new Vector3 (-70, -336, 0));
			w3tween.method = UITweener.Method.EaseInOut;
		}
		if (selflabel.text == "4") {
			manager.batterywhole1.gameObject.SetActive (true);
			manager.batterywhole2.gameObject.SetActive (true);
			manager.batterywhole3.gameObject.SetActive (true);
			manager.batterywhole4.gameObject.SetActive (true);
			var w1tween = TweenPosition.Begin (manager.batterywhole1.gameObject, 0.6f, new Vector3 (-350, -336, 0));
			w1tween.method = UITweener.Method.EaseInOut;
			var w2tween = TweenPosition.Begin (manager.batterywhole2.gameObject, 0.6f, new Vector3 (-210, -336, 0));
			w2tween.method = UITweener.Method.EaseInOut;
			var w3tween = TweenPosition.Begin (manager.batterywhole3.gameObject, 0.6f, new Vector3 (-70, -336, 0));
			w3tween.method = UITweener.Method.EaseInOut;
			var w4tween = TweenPosition.Begin (manager.batterywhole4.gameObject, 0.6f, new Vector3 (70, -336, 0));
			w4tween.method = UITweener.Method.EaseInOut;
		}
	}

	IEnumerator batteryappear4 (){
		if (!manager.batteryboxopen) {
			manager.batteryboxtop.ResetToBeginning ();
			manager.batteryboxtop.PlayForward ();
			manager.batteryboxbot.ResetToBeginning ();
			manager.batteryboxbot.PlayForward ();
			manager.batteryboxopen = true;
			yield return new WaitForSeconds (0.5f);
		}
		// Second whole card: its value is stacked after the whole1 count, so card "2" with whole1
		// "1" fills slots 2 and 3. Pairs that run past four slots, such as card "2" with whole1
		// "3", match no branch.
		if (selflabel.text == "1" && manager.whole1.text == "3") {
			manager.batterywhole4.gameObject.SetActive (true);
			var w4tween = TweenPosition.Begin (manager.batterywhole4.gameObject, 0.6f, new Vector3 (70, -336, 0));
			w4tween.method = UITweener.Method.EaseInOut;
		}
		if (selflabel.text == "1" && manager.whole1.text == "2") {
			manager.batterywhole3.gameObject.SetActive (true);
			var w3tween = TweenPosition.Begin (manager.batterywhole3.gameObject, 0.6f, new Vector3 (-70, -336, 0));
			w3tween.method = UITweener.Method.EaseInOut;
		}
		if (selflabel.text == "1" && manager.whole1.text == "1") {
			manager.batterywhole2.gameObject.SetActive (true);
			var w2tween = TweenPosition.Begin (manager.batterywhole2.gameObject, 0.6f, new Vector3 (-210, -336, 0));
			w2tween.method = UITweener.Method.EaseInOut;
		}
		if (selflabel.text == "2" && manager.whole1.text == "2") {
			manager.batterywhole3.gameObject.SetActive (true);
			manager.batterywhole4.gameObject.SetActive (true);
			var w3tween = TweenPosition.Begin (manager.batterywhole3.gameObject, 0.6f, new Vector3 (-70, -336, 0));
			w3tween.method = UITweener.Method.EaseInOut;
			var w4tween = TweenPosition.Begin (manager.batterywhole4.gameObject, 0.6f, new Vector3 (70, -336, 0));
			w4tween.method = UITweener.Method.EaseInOut;
		} 
		if (selflabel.text == "2" && manager.whole1.text == "1") {
			manager.batterywhole3.gameObject.SetActive (true);
			manager.batterywhole2.gameObject.SetActive (true);
			var w2tween = TweenPosition.Begin (manager.batterywhole2.gameObject, 0.6f, new Vector3 (-210, -336, 0));
			w2tween.method = UITweener.Method.EaseInOut;
			var w3tween = TweenPosition.Begin (manager.batterywhole3.gameObject, 0.6f, new Vector3 (-70, -336, 0));
			w3tween.method = UITweener.Method.EaseInOut;
		} 
		if (selflabel.text == "3" && manager.whole1.text == "1") {
			manager.batterywhole2.gameObject.SetActive (true);
			manager.batterywhole3.gameObject.SetActive (true);
			manager.batterywhole4.gameObject.SetActive (true);
			var w2tween = TweenPosition.Begin (manager.batterywhole2.gameObject, 0.6f, new Vector3 (-210, -336, 0));
			w2tween.method = UITweener.Method.EaseInOut;
			var w3tween = TweenPosition.Begin (manager.batterywhole3.gameObject, 0.6f, new Vector3 (-70, -336, 0));
			w3tween.method = UITweener.Method.EaseInOut;
			var w4tween = TweenPosition.Begin (manager.batterywhole4.gameObject, 0.6f, new Vector3 (70, -336, 0));
			w4tween.method = UITweener.Method.EaseInOut;
		}
		// With whole1 "0" and a card of 1 to 3, batteries fill from slot 1, so card "2" lights
		// slots 1 and 2.
		if (manager.whole1.text == "0" && (selflabel.text == "1" || selflabel.text == "2" || selflabel.text == "3")) {
			manager.batterywhole1.gameObject.SetActive (true);
			var w1tween = TweenPosition.Begin (manager.batterywhole1.gameObject, 0.6f, new Vector3 (-350, -336, 0));
			w1tween.method = UITweener.Method.EaseInOut;
			if (selflabel.text != "1") {
				manager.batterywhole2.gameObject.SetActive (true);
				var w2tween = TweenPosition.Begin (manager.batterywhole2.gameObject, 0.6f, new Vector3 (-210, -336, 0));
				w2tween.method = UITweener.Method.EaseInOut;
			}
			if (selflabel.text == "3") {
				manager.batterywhole3.gameObject.SetActive (true);
				var w3tween = TweenPosition.Begin (manager.batterywhole3.gameObject, 0.6f, new Vector3 (-70, -336, 0));
				w3tween.method = UITweener.Method.EaseInOut;
			}
		}
		// Card "4" lights all four slots whatever whole1 reads.
		if (selflabel.text == "4") {
			manager.batterywhole1.gameObject.SetActive (true);
			manager.batterywhole2.gameObject.SetActive (true);
			manager.batterywhole3.gameObject.SetActive (true);
			manager.batterywhole4.gameObject.SetActive (true);
			var w1tween = TweenPosition.Begin (manager.batterywhole1.gameObject, 0.6f, new Vector3 (-350, -336, 0));
			w1tween.method = UITweener.Method.EaseInOut;
			var w2tween = TweenPosition.Begin (manager.batterywhole2.gameObject, 0.6f, new Vector3 (-210, -336, 0));
			w2tween.method = UITweener.Method.EaseInOut;
			var w3tween = TweenPosition.Begin (manager.batterywhole3.gameObject, 0.6f, new Vector3 (-70, -336, 0));
			w3tween.method = UITweener.Method.EaseInOut;
			var w4tween = TweenPosition.Begin (manager.batterywhole4.gameObject, 0.6f, new Vector3 (70, -336, 0));
			w4tween.method = UITweener.Method.EaseInOut;
		}
	}
}
