/*
 * Drives one draggable zapple in a counting game and reports to the shared GameManager_P286_Proto.
 * Pressing freezes it and plays feedback tweens, and releasing restores gravity. In part 2, once
 * dragging is disabled, a press instead toggles a highlight and steps the manager's numeric label
 * up or down. Trigger contacts with the container reparent the zapple and adjust the manager's
 * moved count. A release outside the container, or a hit on the killbox, plays a vanish animation
 * and then parents the zapple to the pool. Start must run before any press, because it caches the
 * components those handlers use.
 */
using UnityEngine;
using System.Collections;

public class ZapplePie_Zapple_Proto : MonoBehaviour {
	public GameManager_P286_Proto gameManager;
	/// <summary>
	/// Gravity scale read in Start; it is restored after each release and after the vanish
	/// animation.
	/// </summary>
	private float oldGravity;
	public bool isHighlighted;
	/// <summary>
	/// Cleared on entering the container trigger and set again on leaving it; on release it decides
	/// whether the zapple vanishes.
	/// </summary>
	public bool isOutside;
	private Rigidbody2D rigidbody2d;
	private TweenAlpha tweenAlpha1;
	private TweenAlpha tweenAlpha3;
	private TweenScale tweenScale1;
	private TweenScale tweenScale2;
	private TweenScale tweenScale3;
	private UIDragObject uiDragObject;

	void Start () {
		isOutside = true;
		rigidbody2d = GetComponent <Rigidbody2D> ();
		oldGravity = rigidbody2d.gravityScale;
		// Child order matters: child 1 holds the vanish alpha and scale tweens, child 2 the
		// highlight scale, and child 3 the press-feedback alpha and scale.
		tweenAlpha1 = transform.GetChild (1).GetComponent <TweenAlpha> ();
		tweenAlpha1.ResetToBeginning ();
		tweenAlpha3 = transform.GetChild (3).GetComponent <TweenAlpha> ();
		tweenAlpha3.ResetToBeginning ();
		tweenScale1 = transform.GetChild (1).GetComponent <TweenScale> ();
		tweenScale1.ResetToBeginning ();
		tweenScale2 = transform.GetChild (2).GetComponent <TweenScale> ();
		tweenScale2.ResetToBeginning ();
		tweenScale3 = transform.GetChild (3).GetComponent <TweenScale> ();
		tweenScale3.ResetToBeginning ();
		uiDragObject = GetComponent <UIDragObject> ();
	}

	public void OnPressZapple () {
		gameManager.finger.SetActive (false);
		gameManager.handbool = true;
		gameManager.handtimer = 0f;
		if (!gameManager.bool_Submitting) {
			this.GetComponent <AudioSource>().PlayOneShot (gameManager.audio_ZapplePressed);
			this.GetComponent <Animator>().Play ("Null");
			if (gameManager.isPart2 && !uiDragObject.enabled) {
				gameManager.finger.SetActive(false);
				gameManager.handbool = false;
				if (!isHighlighted) {
					isHighlighted = true;
					// The label holds an integer as text, so "3" becomes "4"; int.Parse throws if
					// the label holds anything else.
					gameManager.a_Label.text = (int.Parse (gameManager.a_Label.text) + 1).ToString ();
					tweenScale2.PlayForward ();
				}
				else {
					isHighlighted = false;
					gameManager.a_Label.text = (int.Parse (gameManager.a_Label.text) - 1).ToString ();
					tweenScale2.PlayReverse ();
				}
				// The manager hears of the new count only when it is not zero.
				if (gameManager.a_Label.text != "0") {
					gameManager.ZappleMoved_OnPress ( int.Parse(gameManager.a_Label.text) );
				}
			}
			else {
				// Freezes the zapple while it is held; OnReleaseZapple puts oldGravity back.
				this.rigidbody2d.gravityScale = 0f;
				this.rigidbody2d.velocity = Vector2.zero;
				// Feedback plays only when the press fits the current instruction: a zapple
				// outside the container while the instruction contains Add, or one inside it while
				// it contains Remove.
				if ((transform.parent.gameObject != gameManager.container && gameManager.i_Label.text.Contains (GameSetting.GetLocalizedString ("Add"))) || (transform.parent.gameObject == gameManager.container && gameManager.i_Label.text.Contains (GameSetting.GetLocalizedString ("Remove")))) {
					tweenAlpha3.ResetToBeginning ();		
					tweenAlpha3.PlayForward ();		
					tweenScale3.ResetToBeginning ();
					tweenScale3.PlayForward ();
				}

			}
		}
	}

	public void OnReleaseZapple () {
		// Restored even while submitting, which undoes the freeze from OnPressZapple.
		this.rigidbody2d.gravityScale = this.oldGravity;
		if (!gameManager.bool_Submitting) {
			if (gameManager.isPart2) {
				gameManager.Anim_Numbers ();
			}
			else {
				if (isOutside) {
					StartCoroutine (Anim_Destroy ());
				}
				gameManager.ZappleMoved_Check ();
			}
			// No drag after +/- is pressed
			if (gameManager.i_Label.text.Contains (GameSetting.GetLocalizedString ("Add"))) {
				// With dragging off, later presses in part 2 take the highlight branch.
				uiDragObject.enabled = false;
			}
		}
	}

	private IEnumerator Anim_Destroy () {
		this.rigidbody2d.gravityScale = 0f;
		tweenScale1.ResetToBeginning ();
		tweenScale1.PlayForward ();
		tweenAlpha1.ResetToBeginning ();
		tweenAlpha1.PlayForward ();
		// Disabling the collider stops further triggers while the zapple fades under the
		// container.
		this.GetComponent <CircleCollider2D> ().enabled = false;
		this.transform.parent = gameManager.container.transform;
		this.transform.GetChild (0).gameObject.SetActive (false);
		this.transform.GetChild (1).gameObject.SetActive (true);
		this.GetComponent <AudioSource>().PlayOneShot (gameManager.audio_ZappleDisappear);
		yield return new WaitForSeconds (tweenScale1.duration);
		this.rigidbody2d.gravityScale = this.oldGravity;
		this.transform.parent = gameManager.zapple_Pool;
	}
	void OnTriggerEnter2D (Collider2D other) {
		if (other.gameObject == gameManager.container) {
			isOutside = false;
			this.transform.parent = other.transform;
			gameManager.noOfZapplesMoved++;
		}
		else if (other.name == "Killbox"){
			// Read before Anim_Destroy runs, because that coroutine reparents the zapple to the
			// container before its first yield.
			bool underSpawn = this.transform.parent == gameManager.zappleSpawn.transform;
			StartCoroutine (Anim_Destroy ());
			if (underSpawn) {
				gameManager.Respawn ();
			}
			else {
				gameManager.ZappleMoved_Check ();
			}
		}
	}

	void OnTriggerExit2D (Collider2D other) {
		// Exits count only while the container is active, so each one undoes the increment made on
		// entry.
		if (other.gameObject == gameManager.container && other.gameObject.activeSelf) {
			isOutside = true;
			// Leaving the container parents the zapple to the dispenser, not back to the spawn.
			this.transform.parent = gameManager.dispenser.transform;
			gameManager.noOfZapplesMoved--;
		}
	}
}
