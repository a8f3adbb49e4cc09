/*
 * Handles pressing and releasing a draggable number card whose value is the integer in selflabel,
 * and uses it to fill pairs of plank slots held by the manager. On press, the card's sprite is
 * stretched in proportion to the value over manager.size, the label moves onto the card, the hint
 * child of every still-disabled plank from 3 to 12 is shown, and the number is voiced. On release,
 * the card's local position is tested against a y band and four x ranges. If the drop lands on a
 * free slot, the next empty plank of that slot's pair is enabled, sized, colored and stacked
 * against its partner, and the card is parked offscreen. Otherwise the card returns to oripos; in
 * every release case the hints are hidden again, and each plank's enabled flag serves as its
 * "already filled" marker.
 */
using UnityEngine;

/// <summary>
/// Both halves of a drag arrive through the single OnPress(bool) message, so all drag state is
/// handled in that one method.
/// </summary>
public class RailFixDrag_1 : MonoBehaviour
{
	/// <summary>
	/// Holds every plank, label, slot flag, animator and sound that the drop logic writes; a plank
	/// whose enabled is true counts as filled.
	/// </summary>
	public GameManager_P285_1 manager;
	public TweenPosition tweenpos;
	/// <summary>
	/// self is the card's own sprite, resized while dragging; child is the sprite the label
	/// normally sits under, hidden during a drag.
	/// </summary>
	public UI2DSprite self, child;
	public UILabel selflabel;
	/// <summary>
	/// Local position the card returns to when a drop misses every slot or lands on a full pair.
	/// </summary>
	public Vector3 oripos;
	/// <summary>
	/// Parent that a placed plank's label is moved under, used only by the slot 3, 4 and 5
	/// branches.
	/// </summary>
	public GameObject labelparent;
	public QuestionAudioListScript questionAudioListScript;
	void Start()
	{
	}

	/// <summary>
	/// Runs on both press and release, so the sizing, label and hint steps before the isPressed
	/// checks also run on release; every release branch then puts the label back and hides the
	/// hints.
	/// </summary>
	void OnPress (bool isPressed)
	{
		// Integer math scales the value against manager.size: value 3 with size 10 gives 4488 / 10
		// = 448. int.Parse throws if the label is not an integer, and a size of 0 throws
		// DivideByZeroException.
		self.height = 1496 * int.Parse(selflabel.text) / manager.size;
		// The cap of 1496 is reached once the value is at least manager.size.
		if(self.height >= 1496)
			self.height = 1496;
		child.enabled = false;
		// Moving the label onto the card keeps it visible while child is disabled; each release
		// path moves it back under child at the origin.
		selflabel.transform.SetParent (this.transform);
		selflabel.transform.localPosition = new Vector3 (0f, 0f, 0f);

		// A hint is shown only for a plank that is still empty, so filled planks show none while
		// the card is held.
		if(manager.plank3.enabled == false)
		{
			manager.plankchild3.gameObject.SetActive (true);
		}
		if(manager.plank4.enabled == false)
		{
			manager.plankchild4.gameObject.SetActive (true);
		}	
		if(manager.plank5.enabled == false)
		{
			manager.plankchild5.gameObject.SetActive (true);
		}
		if(manager.plank6.enabled == false)
		{
			manager.plankchild6.gameObject.SetActive (true);
		}
		if(manager.plank7.enabled == false)
		{
			manager.plankchild7.gameObject.SetActive (true);
		}
		if(manager.plank8.enabled == false)
		{
			manager.plankchild8.gameObject.SetActive (true);
		}	
		if(manager.plank9.enabled == false)
		{
			manager.plankchild9.gameObject.SetActive (true);
		}
		if(manager.plank10.enabled == false)
		{
			manager.plankchild10.gameObject.SetActive (true);
		}
		if(manager.plank11.enabled == false)
		{
			manager.plankchild11.gameObject.SetActive (true);
		}
		if(manager.plank12.enabled == false)
		{
			manager.plankchild12.gameObject.SetActive (true);
		}	

		if (isPressed){
			// The raw label text is passed as the voice-over context, so it must match whatever
			// keys the handler expects for numbers.
			manager.numberVoiceOverHandler.PlayVoiceOverByContext (selflabel.text);
		}
		// On release, y must lie in 388..1200; then x ranges are tried in the order slot 6, 4, 3,
		// 5. Slot 6's 287..323 lies inside slot 5's 213..347, so x = 300 goes to slot 6 while
		// slot6filled is false and to slot 5 otherwise.
		if (!isPressed) {
			if (this.transform.localPosition.y >= 388f && this.transform.localPosition.y <= 1200f) {
				if (this.transform.localPosition.x >= 287f && this.transform.localPosition.x <= 323f && manager.slot6filled == false) {
					// Slot 6 fills plank12 first and plank11 second, the reverse of the other
					// pairs; once both are enabled, a later card falls to the else branch and
					// returns to oripos.
					if (manager.plank12.enabled == false) {
						// Both button animators play the same clip on every successful placement,
						// including repeated ones.
						manager.submitbuttonanim.Play ("SubmitAppear");
						manager.resetbuttonanim.Play ("SubmitAppear");
						manager.plank12.enabled = true;
						manager.plank12.pivot = UIWidget.Pivot.Top;
						manager.label12.text = selflabel.text;
						// The partner plank's pivot is switched only while its position is read,
						// then set back to Center, so plank12 is placed at the point of plank11
						// that the Bottom pivot marks.
						manager.plank11.pivot = UIWidget.Pivot.Bottom;
						manager.plank12.transform.position = manager.plank11.transform.position;
						manager.plank11.pivot = UIWidget.Pivot.Center;
						// Planks use 1207 rather than the card's 1496: value 3 with size 10 gives
						// 3621 / 10 = 362, capped at 1207 once the value reaches size.
						manager.plank12.height = 1207 * int.Parse (selflabel.text) / manager.size;
						if (manager.plank12.height >= 1207)
							manager.plank12.height = 1207;
						manager.plank12.pivot = UIWidget.Pivot.Center;
						// Vector4 converts implicitly to Color, giving an opaque blue from 0, 158
						// and 251 out of 255.
						manager.plank12.color = new Vector4 (0f, 158f / 255f, 251f / 255f, 1f);
						// The used card is moved far off to (2000, 2000) rather than back to
						// oripos, so it stays in the scene but out of view.
						this.transform.localPosition = new Vector3 (2000f, 2000f, 0f);
						selflabel.transform.SetParent (child.transform);
						selflabel.transform.localPosition = new Vector3 (0f, 0f, 0f);
						// The card's height goes back to 40 and child is shown again, restoring
						// its resting look.
						self.height = 40;
						child.enabled = true;
					} else if (manager.plank11.enabled == false) {
						manager.submitbuttonanim.Play ("SubmitAppear");
						manager.resetbuttonanim.Play ("SubmitAppear");
						manager.plank11.enabled = true;
						manager.plank11.pivot = UIWidget.Pivot.Bottom;
						manager.label11.text = selflabel.text;
						manager.plank12.pivot = UIWidget.Pivot.Top;
						manager.plank11.transform.position = manager.plank12.transform.position;
						manager.plank12.pivot = UIWidget.Pivot.Center;
						manager.plank11.height = 1207 * int.Parse (selflabel.text) / manager.size;
						if (manager.plank11.height >= 1207)
							manager.plank11.height = 1207;
						manager.plank11.pivot = UIWidget.Pivot.Center;
						this.transform.localPosition = new Vector3 (2000f, 2000f, 0f);
						manager.plank11.color = new Vector4 (0f, 158f / 255f, 251f / 255f, 1f);
						selflabel.transform.SetParent (child.transform);
						selflabel.transform.localPosition = new Vector3 (0f, 0f, 0f);
						self.height = 40;
						child.enabled = true;
					} else {
						self.height = 514;
						this.transform.localPosition = oripos;
						selflabel.transform.SetParent (child.transform);
						selflabel.transform.localPosition = new Vector3 (0f, 0f, 0f);
						self.height = 40;
						child.enabled = true;
					}
				} else if (this.transform.localPosition.x >= 29f && this.transform.localPosition.x <= 147f && manager.slot4filled == false) {
					if (manager.plank7.enabled == false) {
						manager.submitbuttonanim.Play ("SubmitAppear");
						manager.resetbuttonanim.Play ("SubmitAppear");
						manager.plank7.enabled = true;
						manager.plank7.pivot = UIWidget.Pivot.Bottom;
						manager.label7.text = selflabel.text;
						manager.plank8.pivot = UIWidget.Pivot.Top;
						manager.plank7.transform.position = manager.plank8.transform.position;
						manager.plank8.pivot = UIWidget.Pivot.Center;
						manager.plank7.height = 1207 * int.Parse (selflabel.text) / manager.size;
						if (manager.plank7.height >= 1207)
							manager.plank7.height = 1207;
						manager.plank7.pivot = UIWidget.Pivot.Center;
						this.transform.localPosition = new Vector3 (2000f, 2000f, 0f);
						manager.plank7.color = new Vector4 (0f, 158f / 255f, 251f / 255f, 1f);
						selflabel.transform.SetParent (child.transform);
						selflabel.transform.localPosition = new Vector3 (0f, 0f, 0f);
						self.height = 40;
						// In slots 3, 4 and 5, the filled plank's label leaves the plank for
						// labelparent before the scale tweens start.
						manager.label7.transform.SetParent (labelparent.transform);
						child.enabled = true;
						// The pivot is left on the edge that meets plank8 rather than Center, and
						// the plank keeps it while its TweenScale plays.
						manager.plank7.pivot = UIWidget.Pivot.Bottom;
						// Both the plank and its label need a TweenScale component; without one,
						// GetComponent yields null and the next line throws.
						TweenScale tw = manager.plank7.GetComponent<TweenScale> ();
						tw.enabled = true;
						tw.PlayForward ();
						// The label tween gets an end scale of 1 and is rewound before being
						// enabled, so it replays from its start scale on each placement.
						tw = manager.label7.GetComponent<TweenScale> ();
						tw.to = new Vector3 (1f, 1f, 1f);
						tw.ResetToBeginning ();
						tw.enabled = true;
						// Only slots 3, 4 and 5 play the click sound and tweens; a slot 6
						// placement has neither.
						manager.GetSoundManager().PlaySoundEffect(manager.clicksound,1f);
					} else if (manager.plank8.enabled == false) {
						manager.submitbuttonanim.Play ("SubmitAppear");
						manager.resetbuttonanim.Play ("SubmitAppear");
						manager.plank8.enabled = true;
						manager.plank8.pivot = UIWidget.Pivot.Top;
						manager.label8.text = selflabel.text;
						manager.plank7.pivot = UIWidget.Pivot.Bottom;
						manager.plank8.transform.position = manager.plank7.transform.position;
						manager.plank7.pivot = UIWidget.Pivot.Center;
						manager.plank8.height = 1207 * int.Parse (selflabel.text) / manager.size;
						if (manager.plank8.height >= 1207)
							manager.plank8.height = 1207;
						manager.plank8.pivot = UIWidget.Pivot.Center;
						this.transform.localPosition = new Vector3 (2000f, 2000f, 0f);
						manager.plank8.color = new Vector4 (0f, 158f / 255f, 251f / 255f, 1f);
						selflabel.transform.SetParent (child.transform);
						selflabel.transform.localPosition = new Vector3 (0f, 0f, 0f);
						self.height = 40;
						manager.label8.transform.SetParent (labelparent.transform);
						child.enabled = true;
						// plank8 keeps its Top pivot, the edge touching plank7, during its tween.
						manager.plank8.pivot = UIWidget.Pivot.Top;
						TweenScale tw = manager.plank8.GetComponent<TweenScale> ();
						tw.enabled = true;
						tw.PlayForward ();
						tw = manager.label8.GetComponent<TweenScale> ();
						tw.to = new Vector3 (1f, 1f, 1f);
						tw.ResetToBeginning ();
						tw.enabled = true;
						manager.GetSoundManager().PlaySoundEffect(manager.clicksound,1f);
					} else {
						self.height = 514;
						this.transform.localPosition = oripos;
						selflabel.transform.SetParent (child.transform);
						selflabel.transform.localPosition = new Vector3 (0f, 0f, 0f);
						self.height = 40;
						child.enabled = true;
					}
				} else if (this.transform.localPosition.x >= -173f && this.transform.localPosition.x <= -31f && manager.slot3filled == false) {
					if (manager.plank5.enabled == false) {
						manager.submitbuttonanim.Play ("SubmitAppear");
						manager.resetbuttonanim.Play ("SubmitAppear");
						manager.plank5.enabled = true;
						manager.plank5.pivot = UIWidget.Pivot.Bottom;
						manager.label5.text = selflabel.text;
						manager.plank6.pivot = UIWidget.Pivot.Top;
						manager.plank5.transform.position = manager.plank6.transform.position;
						manager.plank6.pivot = UIWidget.Pivot.Center;
						manager.plank5.height = 1207 * int.Parse (selflabel.text) / manager.size;
						if (manager.plank5.height >= 1207)
							manager.plank5.height = 1207;
						manager.plank5.pivot = UIWidget.Pivot.Center;
						this.transform.localPosition = new Vector3 (2000f, 2000f, 0f);
manager.plank5.color = new Vector4 (0f, 158f / 255f, 251f / 255f, 1f);
						selflabel.transform.SetParent (child.transform);
						selflabel.transform.localPosition = new Vector3 (0f, 0f, 0f);
						self.height = 40;
						child.enabled = true;
						manager.label5.transform.SetParent (labelparent.transform);
						manager.plank5.pivot = UIWidget.Pivot.Bottom;
						TweenScale tw = manager.plank5.GetComponent<TweenScale> ();
						tw.enabled = true;
						tw.PlayForward ();
						tw = manager.label5.GetComponent<TweenScale> ();
						tw.to = new Vector3 (1f, 1f, 1f);
						tw.ResetToBeginning ();
						tw.enabled = true;
						manager.GetSoundManager().PlaySoundEffect(manager.clicksound,1f);
					} else if (manager.plank6.enabled == false) {
						manager.submitbuttonanim.Play ("SubmitAppear");
						manager.resetbuttonanim.Play ("SubmitAppear");
						manager.plank6.enabled = true;
						manager.plank6.pivot = UIWidget.Pivot.Top;
						manager.label6.text = selflabel.text;
						manager.plank5.pivot = UIWidget.Pivot.Bottom;
						manager.plank6.transform.position = manager.plank5.transform.position;
						manager.plank5.pivot = UIWidget.Pivot.Center;
						manager.plank6.height = 1207 * int.Parse (selflabel.text) / manager.size;
						if (manager.plank6.height >= 1207)
							manager.plank6.height = 1207;
						manager.plank6.pivot = UIWidget.Pivot.Center;
						this.transform.localPosition = new Vector3 (2000f, 2000f, 0f);
						manager.plank6.color = new Vector4 (0f, 158f / 255f, 251f / 255f, 1f);
						selflabel.transform.SetParent (child.transform);
						selflabel.transform.localPosition = new Vector3 (0f, 0f, 0f);
						self.height = 40;
						child.enabled = true;
						manager.label6.transform.SetParent (labelparent.transform);
						manager.plank6.pivot = UIWidget.Pivot.Top;
						TweenScale tw = manager.plank6.GetComponent<TweenScale> ();
						tw.enabled = true;
						tw.PlayForward ();
						tw = manager.label6.GetComponent<TweenScale> ();
						tw.to = new Vector3 (1f, 1f, 1f);
						tw.ResetToBeginning ();
						tw.enabled = true;
						manager.GetSoundManager().PlaySoundEffect(manager.clicksound,1f);
					} else {
						self.height = 514;
						this.transform.localPosition = oripos;
						selflabel.transform.SetParent (child.transform);
						selflabel.transform.localPosition = new Vector3 (0f, 0f, 0f);
						self.height = 40;
						child.enabled = true;
					}
				} else if (this.transform.localPosition.x >= 213f && this.transform.localPosition.x <= 347f && manager.slot5filled == false) {
					if (manager.plank9.enabled == false) {
						manager.submitbuttonanim.Play ("SubmitAppear");
						manager.resetbuttonanim.Play ("SubmitAppear");
						manager.plank9.enabled = true;
						manager.plank9.pivot = UIWidget.Pivot.Bottom;
						manager.label9.text = selflabel.text;
						manager.plank10.pivot = UIWidget.Pivot.Top;
						manager.plank9.transform.position = manager.plank10.transform.position;
						manager.plank10.pivot = UIWidget.Pivot.Center;
						manager.plank9.height = 1207 * int.Parse (selflabel.text) / manager.size;
						if (manager.plank9.height >= 1207)
							manager.plank9.height = 1207;
						manager.plank9.pivot = UIWidget.Pivot.Center;
						this.transform.localPosition = new Vector3 (2000f, 2000f, 0f);
						manager.plank9.color = new Vector4 (0f, 158f / 255f, 251f / 255f, 1f);
						selflabel.transform.SetParent (child.transform);
						selflabel.transform.localPosition = new Vector3 (0f, 0f, 0f);
						self.height = 40;
						child.enabled = true;
						manager.label9.transform.SetParent (labelparent.transform);
						manager.plank9.pivot = UIWidget.Pivot.Bottom;
						TweenScale tw = manager.plank9.GetComponent<TweenScale> ();
						tw.enabled = true;
						tw.PlayForward ();
						tw = manager.label9.GetComponent<TweenScale> ();
						tw.to = new Vector3 (1f, 1f, 1f);
						tw.ResetToBeginning ();
						tw.enabled = true;
						manager.GetSoundManager().PlaySoundEffect(manager.clicksound,1f);
					} else if (manager.plank10.enabled == false) {
						manager.submitbuttonanim.Play ("SubmitAppear");
						manager.resetbuttonanim.Play ("SubmitAppear");
						manager.plank10.enabled = true;
						manager.plank10.pivot = UIWidget.Pivot.Top;
						manager.label10.text = selflabel.text;
						manager.plank9.pivot = UIWidget.Pivot.Bottom;
						manager.plank10.transform.position = manager.plank9.transform.position;
						manager.plank9.pivot = UIWidget.Pivot.Center;
						manager.plank10.height = 1207 * int.Parse (selflabel.text) / manager.size;
						if (manager.plank10.height >= 1207)
							manager.plank10.height = 1207;
						manager.plank10.pivot = UIWidget.Pivot.Center;
						this.transform.localPosition = new Vector3 (2000f, 2000f, 0f);
						manager.plank10.color = new Vector4 (0f, 158f / 255f, 251f / 255f, 1f);
						selflabel.transform.SetParent (child.transform);
						selflabel.transform.localPosition = new Vector3 (0f, 0f, 0f);
						self.height = 40;
						child.enabled = true;
						manager.label10.transform.SetParent (labelparent.transform);
						manager.plank10.pivot = UIWidget.Pivot.Top;
						TweenScale tw = manager.plank10.GetComponent<TweenScale> ();
						tw.enabled = true;
						tw.PlayForward ();
						tw = manager.label10.GetComponent<TweenScale> ();
						tw.to = new Vector3 (1f, 1f, 1f);
						tw.ResetToBeginning ();
						tw.enabled = true;
						manager.GetSoundManager().PlaySoundEffect(manager.clicksound,1f);
					} else {
						self.height = 514;
						this.transform.localPosition = oripos;
						selflabel.transform.SetParent (child.transform);
						selflabel.transform.localPosition = new Vector3 (0f, 0f, 0f);
						self.height = 40;
						child.enabled = true;
					}
				} else {
					self.height = 514;
					this.transform.localPosition = oripos;
					selflabel.transform.SetParent (child.transform);
					selflabel.transform.localPosition = new Vector3 (0f, 0f, 0f);
					self.height = 40;
					child.enabled = true;
				}
			} else {
				self.height = 514;
				this.transform.localPosition = oripos;
				selflabel.transform.SetParent (child.transform);
				selflabel.transform.localPosition = new Vector3 (0f, 0f, 0f);
				self.height = 40;
				child.enabled = true;
			}
			// All ten hints are hidden on every release, whichever branch ran.
			manager.plankchild3.gameObject.SetActive (false);
			manager.plankchild4.gameObject.SetActive (false);
			manager.plankchild5.gameObject.SetActive (false);
			manager.plankchild6.gameObject.SetActive (false);
			manager.plankchild7.gameObject.SetActive (false);
			manager.plankchild8.gameObject.SetActive (false);
			manager.plankchild9.gameObject.SetActive (false);
			manager.plankchild10.gameObject.SetActive (false);
			manager.plankchild11.gameObject.SetActive (false);
			manager.plankchild12.gameObject.SetActive (false);
		}
	}
	void Update()
	{
	}
}
