/*
 * Handles dropping one numbered piece onto a rail of paired planks held by GameManager_P285. NGUI
 * calls OnPress with true when the piece is grabbed and with false when it is let go. On both
 * calls the piece is stretched to a height in proportion to its number, and the hint children of
 * every empty plank from 3 to 12 are shown. On release, the piece's local position picks one of
 * four slots. If that slot's flag on the manager is clear and one of its two planks is still
 * disabled, that plank takes the number, is sized, joined to its partner and shown, and the piece
 * is parked at (2000, 2000); every other release sends the piece back to oripos, and each release
 * path ends in HidePlankChildren.
 */
using UnityEngine;

/// <summary>
/// Sits on the draggable piece itself: its transform's local position is what gets tested against
/// the slot bands, and its own sprite and label are what get resized and moved.
/// </summary>
public class RailFixDrag : MonoBehaviour
{
    /// <summary>
    /// Supplies the planks, their labels, the slot flags, size, the button animators and the sound
    /// manager; every call of OnPress reads it, so it must be assigned before the first press.
    /// </summary>
    public GameManager_P285 manager;
    public TweenPosition tweenpos;
    /// <summary>
    /// Sprite of the piece: its height is 40 at rest and grows to the number's share of 1496 while
    /// held.
    /// </summary>
    public UI2DSprite self;
    /// <summary>
    /// Sprite shown while the piece rests; it is hidden while the piece is held, and it is the
    /// label's parent whenever the piece is not being dragged.
    /// </summary>
    public UI2DSprite child;
    /// <summary>
    /// Its text must parse as an int, because every press and every placement runs int.Parse on it,
    /// and a non-numeric text throws FormatException.
    /// </summary>
    public UILabel selflabel;
    /// <summary>
    /// Local position the piece returns to when a release does not place it.
    /// </summary>
    public Vector3 oripos;
	/// <summary>
	/// New parent for a plank's number label once that plank is filled in slots 3 to 5.
	/// </summary>
	public GameObject labelparent;
    public QuestionAudioListScript questionAudioListScript;
    private bool isPlayingQuestionAudio;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Runs on both press and release. The part before the isPressed check runs both times, so on
    /// release the resize and hint display happen once more before the placement logic, and the
    /// reset or placement steps then undo them.
    /// </summary>
    void OnPress(bool isPressed)
	{
        // Integer arithmetic: with text "3" and size 6 the height is 1496 * 3 / 6 = 748. A size of
        // 0 throws DivideByZeroException, and a number above size gives more than 1496, which the
        // next check clamps.
        self.height = 1496 * int.Parse(selflabel.text) / this.manager.size;
        if (self.height >= 1496)
		{
            self.height = 1496;
		}
        // Hides the rest sprite and moves the label onto the piece's own transform at its centre,
        // so the number travels with the stretched sprite while it is dragged.
        child.enabled = false;
        selflabel.transform.SetParent(transform);
        selflabel.transform.localPosition = new Vector3(0, 0, 0);
        // Shows the hint child of each plank that is still disabled, so only empty planks are
        // marked as targets while the piece is held; filled planks keep their hints hidden.
        if (!manager.plank3.enabled)
		{
            manager.plankchild3.gameObject.SetActive(true);
        }
        if (!manager.plank4.enabled)
        {
            manager.plankchild4.gameObject.SetActive(true);
        }
        if (!manager.plank5.enabled)
        {
            manager.plankchild5.gameObject.SetActive(true);
        }
        if (!manager.plank6.enabled)
        {
            manager.plankchild6.gameObject.SetActive(true);
        }
        if (!manager.plank7.enabled)
        {
            manager.plankchild7.gameObject.SetActive(true);
        }
        if (!manager.plank8.enabled)
        {
            manager.plankchild8.gameObject.SetActive(true);
        }
        if (!manager.plank9.enabled)
        {
            manager.plankchild9.gameObject.SetActive(true);
        }
        if (!manager.plank10.enabled)
        {
            manager.plankchild10.gameObject.SetActive(true);
        }
        if (!manager.plank11.enabled)
        {
            manager.plankchild11.gameObject.SetActive(true);
        }
        if (!manager.plank12.enabled)
        {
            manager.plankchild12.gameObject.SetActive(true);
        }

        // Only a release reaches the placement logic; a press ends here, with the piece stretched
        // and the hints showing.
        if (!isPressed)
		{
            // All four slots share one vertical band, 388 to 1200 in local units; a release
            // outside it skips straight to the reset at the end.
            if (this.transform.localPosition.y >= 388)
			{
                if (this.transform.localPosition.y <= 1200)
                {
                    // Band for slot 6, planks 11 and 12. If slot6filled is set, control falls
                    // through to the later bands, and because 287 to 323 lies inside slot 5's band
                    // of 213 to 347, such a drop can then land in plank 9 or 10.
                    if (this.transform.localPosition.x >= 287)
                    {
                        if (this.transform.localPosition.x <= 323)
                        {
                            if (!manager.slot6filled)
                            {
                                // In this slot plank 12 is filled first and plank 11 second, the
                                // reverse of slots 3 to 5, where the odd plank comes first.
                                if (!manager.plank12.enabled)
                                {
                                    // The submit and reset buttons both play the same clip on
                                    // every successful placement.
                                    manager.submitbuttonanim.Play("SubmitAppear");
                                    manager.resetbuttonanim.Play("SubmitAppear");
                                    manager.plank12.enabled = true;
                                    // NGUI's pivot setter moves the transform so the widget stays
                                    // in place, so the transform then marks the chosen edge.
                                    // Copying plank 11's Bottom point to plank 12's Top point
                                    // butts plank 12's top edge against plank 11's bottom edge,
                                    // and plank 11 is then set back to Center unmoved.
                                    manager.plank12.pivot = UIWidget.Pivot.Top;
                                    manager.label12.text = selflabel.text;
                                    manager.plank11.pivot = UIWidget.Pivot.Bottom;
                                    manager.plank12.transform.position = manager.plank11.transform.position;
                                    manager.plank11.pivot = UIWidget.Pivot.Center;
                                    // Planks use a full height of 1207 rather than the piece's
                                    // 1496, again with integer division: text "2" with size 8
                                    // gives 1207 * 2 / 8 = 301. The pivot is still Top here, so
                                    // the top edge stays at the joint while the plank grows
                                    // downward.
                                    manager.plank12.height = 1207 * int.Parse(selflabel.text) / this.manager.size;
                                    if (manager.plank12.height >= 1207)
                                    {
                                        manager.plank12.height = 1207;
                                    }
                                    // Back to Center once placed, so later position reads or
                                    // writes of this plank refer to its middle.
                                    manager.plank12.pivot = UIWidget.Pivot.Center;
                                    // A fixed blue tint marks the plank as filled.
                                    manager.plank12.color = new Vector4(0, 0.62f, 0.984f, 1);
                                    // The piece is parked at (2000, 2000) instead of oripos, so
                                    // once placed it stays away from the drop area; its label then
                                    // goes back under child and its height back to the rest value
                                    // of 40.
                                    this.transform.localPosition = new Vector3(2000, 2000, 0);
                                    selflabel.transform.SetParent(child.transform);
                                    selflabel.transform.localPosition = new Vector3(0, 0, 0);
                                    self.height = 40;
                                    child.enabled = true;

                                }
                                else if (!manager.plank11.enabled)
                                {
                                    // Second drop into slot 6: plank 11 goes above plank 12, with
                                    // its bottom edge on plank 12's top edge, and it grows upward
                                    // from there because its pivot is Bottom while the height is
                                    // set.
                                    manager.submitbuttonanim.Play("SubmitAppear");
                                    manager.resetbuttonanim.Play("SubmitAppear");
                                    manager.plank11.enabled = true;
                                    manager.plank11.pivot = UIWidget.Pivot.Bottom;
                                    manager.label11.text = selflabel.text;
                                    manager.plank12.pivot = UIWidget.Pivot.Top;
                                    manager.plank11.transform.position = manager.plank12.transform.position;
                                    manager.plank12.pivot = UIWidget.Pivot.Center;
                                    manager.plank11.height = 1207 * int.Parse(selflabel.text) / this.manager.size;
                                    if (manager.plank11.height >= 1207)
                                    {
                                        manager.plank11.height = 1207;
                                    }
                                    manager.plank11.pivot = UIWidget.Pivot.Center;
                                    this.transform.localPosition = new Vector3(2000, 2000, 0);
                                    manager.plank11.color = new Vector4(0, 0.62f, 0.984f, 1);
                                    selflabel.transform.SetParent(child.transform);
                                    selflabel.transform.localPosition = new Vector3(0, 0, 0);
                                    self.height = 40;
                                    child.enabled = true;
                                }
                                else
                                {
                                    // Both planks of the slot are already enabled, so the piece
                                    // goes back to oripos as if it had been dropped nowhere.
                                    self.height = 514;
                                    this.transform.localPosition = oripos;
                                    selflabel.transform.SetParent(child.transform);
                                    selflabel.transform.localPosition = new Vector3(0, 0, 0);
                                    self.height = 40;
                                    child.enabled = true;
                                }
                                // Reached by all three outcomes above, so the hints are cleared
                                // and the remaining band checks are skipped.
                                HidePlankChildren();
                                return;
                            }
                        }
                    }

                    // Band for slot 4, planks 7 and 8; it is reached only when the slot 6 checks
                    // did not return.
                    if (this.transform.localPosition.x >= 29)
                    {
                        if (this.transform.localPosition.x <= 147)
                        {
                            if (!manager.slot4filled)
                            {
                                // Plank 7 is filled first and sits on top of plank 8: its bottom
                                // edge goes to plank 8's top edge, and with its pivot still Bottom
                                // the new height grows upward.
                                if (!manager.plank7.enabled)
                                {
                                    manager.submitbuttonanim.Play("SubmitAppear");
                                    manager.resetbuttonanim.Play("SubmitAppear");
                                    manager.plank7.enabled = true;
                                    manager.plank7.pivot = UIWidget.Pivot.Bottom;
                                    manager.label7.text = selflabel.text;
                                    manager.plank8.pivot = UIWidget.Pivot.Top;
                                    manager.plank7.transform.position = manager.plank8.transform.position;
                                    manager.plank8.pivot = UIWidget.Pivot.Center;
                                    manager.plank7.height = 1207 * int.Parse(selflabel.text) / this.manager.size;
                                    if (manager.plank7.height >= 1207)
                                    {
                                        manager.plank7.height = 1207;
                                    }
                                    manager.plank7.pivot = UIWidget.Pivot.Center;
                                    this.transform.localPosition = new Vector3(2000, 2000, 0);
                                    manager.plank7.color = new Vector4(0, 0.62f, 0.984f, 1);
                                    selflabel.transform.SetParent(child.transform);
                                    selflabel.transform.localPosition = new Vector3(0, 0, 0);
                                    self.height = 40;
                                    // Moves the plank's number label under labelparent; slot 6
                                    // leaves its labels where they are.
                                    manager.label7.transform.SetParent(labelparent.transform);
                                    child.enabled = true;
                                    // The pivot goes back to Bottom before the scale tween, so
                                    // plank 7 scales out from its joint with plank 8 rather than
                                    // from its middle.
                                    manager.plank7.pivot = UIWidget.Pivot.Bottom;
                                    TweenScale ts = manager.plank7.GetComponent<TweenScale>();
                                    ts.enabled = true;
                                    ts.PlayForward();
                                    // The label's tween is aimed at full scale (1, 1, 1) and
                                    // restarted from its start value, so it plays in full each
                                    // time, whatever state an earlier run left it in.
                                    ts = manager.label7.GetComponent<TweenScale>();
                                    ts.to = new Vector3(1, 1, 1);
                                    ts.ResetToBeginning();
                                    ts.enabled = true;
                                    // Slots 3 to 5 play this click and both tweens; slot 6 does
                                    // neither.
                                    manager.GetSoundManager().PlaySoundEffect(manager.clicksound, 1);

                                }
                                else if (!manager.plank8.enabled)
                                {
                                    // Second drop into slot 4: plank 8 hangs below plank 7 with
                                    // its top edge on plank 7's bottom edge, and the later Top
                                    // pivot makes it scale out from that top edge.
                                    manager.submitbuttonanim.Play("SubmitAppear");
                                    manager.resetbuttonanim.Play("SubmitAppear");
                                    manager.plank8.enabled = true;
                                    manager.plank8.pivot = UIWidget.Pivot.Top;
                                    manager.label8.text = selflabel.text;
                                    manager.plank7.pivot = UIWidget.Pivot.Bottom;
                                    manager.plank8.transform.position = manager.plank7.transform.position;
                                    manager.plank7.pivot = UIWidget.Pivot.Center;
                                    manager.plank8.height = 1207 * int.Parse(selflabel.text) / this.manager.size;
                                    if (manager.plank8.height >= 1207)
                                    {
                                        manager.plank8.height = 1207;
                                    }
                                    manager.plank8.pivot = UIWidget.Pivot.Center;
                                    this.transform.localPosition = new Vector3(2000, 2000, 0);
                                    manager.plank8.color = new Vector4(0, 0.62f, 0.984f, 1);
                                    selflabel.transform.SetParent(child.transform);
                                    selflabel.transform.localPosition = new Vector3(0, 0, 0);
                                    self.height = 40;
                                    manager.label8.transform.SetParent(labelparent.transform);
                                    child.enabled = true;
                                    manager.plank8.pivot = UIWidget.Pivot.Top;
                                    TweenScale ts = manager.plank8.GetComponent<TweenScale>();
                                    ts.enabled = true;
                                    ts.PlayForward();
                                    ts = manager.label8.GetComponent<TweenScale>();
                                    ts.to = new Vector3(1, 1, 1);
                                    ts.ResetToBeginning();
                                    ts.enabled = true;
                                    manager.GetSoundManager().PlaySoundEffect(manager.clicksound, 1);
                                }
                                else
                                {
                                    // Slot 4 already holds both planks, so the piece is sent back
                                    // to its rest place.
                                    self.height = 514;
                                    this.transform.localPosition = oripos;
                                    selflabel.transform.SetParent(child.transform);
                                    selflabel.transform.localPosition = new Vector3(0, 0, 0);
                                    self.height = 40;
                                    child.enabled = true;
                                }
                                HidePlankChildren();
                                return;
                            }
                        }
                    }

                    // Band for slot 3, planks 5 and 6, which lies at negative x, to the left of
                    // the parent's origin.
                    if (this.transform.localPosition.x >= -173)
                    {
                        if (this.transform.localPosition.x <= -31)
                        {
                            if (!manager.slot3filled)
                            {
                                // Same steps as in slot 4, moved to planks 5 and 6: plank 5 is
                                // filled first, above plank 6, and it scales out upward from their
                                // joint.
                                if (!manager.plank5.enabled)
                                {
                                    manager.submitbuttonanim.Play("SubmitAppear");
                                    manager.resetbuttonanim.Play("SubmitAppear");
                                    manager.plank5.enabled = true;
                                    manager.plank5.pivot = UIWidget.Pivot.Bottom;
                                    manager.label5.text = selflabel.text;
                                    manager.plank6.pivot = UIWidget.Pivot.Top;
                                    manager.plank5.transform.position = manager.plank6.transform.position;
                                    manager.plank6.pivot = UIWidget.Pivot.Center;
                                    manager.plank5.height = 1207 * int.Parse(selflabel.text) / this.manager.size;
                                    if (manager.plank5.height >= 1207)
                                    {
                                        manager.plank5.height = 1207;
                                    }
                                    manager.plank5.pivot = UIWidget.Pivot.Center;
                                    this.transform.localPosition = new Vector3(2000, 2000, 0);
                                    manager.plank5.color = new Vector4(0, 0.62f, 0.984f, 1);
                                    selflabel.transform.SetParent(child.transform);
                                    selflabel.transform.localPosition = new Vector3(0, 0, 0);
                                    self.height = 40;
                                    child.enabled = true;
                                    manager.label5.transform.SetParent(labelparent.transform);
                                    manager.plank5.pivot = UIWidget.Pivot.Bottom;
                                    TweenScale ts = manager.plank5.GetComponent<TweenScale>();
                                    ts.enabled = true;
                                    ts.PlayForward();
                                    ts = manager.label5.GetComponent<TweenScale>();
                                    ts.to = new Vector3(1, 1, 1);
                                    ts.ResetToBeginning();
                                    ts.enabled = true;
                                    manager.GetSoundManager().PlaySoundEffect(manager.clicksound, 1);

                                }
                                else if (!manager.plank6.enabled)
                                {
                                    // Plank 5 is already filled, so plank 6 hangs below it, with
                                    // its top edge on plank 5's bottom edge.
                                    manager.submitbuttonanim.Play("SubmitAppear");
                                    manager.resetbuttonanim.Play("SubmitAppear");
                                    manager.plank6.enabled = true;
                                    manager.plank6.pivot = UIWidget.Pivot.Top;
                                    manager.label6.text = selflabel.text;
                                    manager.plank5.pivot = UIWidget.Pivot.Bottom;
                                    manager.plank6.transform.position = manager.plank5.transform.position;
                                    manager.plank5.pivot = UIWidget.Pivot.Center;
                                    manager.plank6.height = 1207 * int.Parse(selflabel.text) / this.manager.size;
                                    if (manager.plank6.height >= 1207)
                                    {
                                        manager.plank6.height = 1207;
                                    }
                                    manager.plank6.pivot = UIWidget.Pivot.Center;
                                    this.transform.localPosition = new Vector3(2000, 2000, 0);
                                    manager.plank6.color = new Vector4(0, 0.62f, 0.984f, 1);
                                    selflabel.transform.SetParent(child.transform);
                                    selflabel.transform.localPosition = new Vector3(0, 0, 0);
                                    self.height = 40;
                                    child.enabled = true;
                                    manager.label6.transform.SetParent(labelparent.transform);
                                    manager.plank6.pivot = UIWidget.Pivot.Top;
                                    TweenScale ts = manager.plank6.GetComponent<TweenScale>();
                                    ts.enabled = true;
                                    ts.PlayForward();
                                    ts = manager.label6.GetComponent<TweenScale>();
                                    ts.to = new Vector3(1, 1, 1);
                                    ts.ResetToBeginning();
                                    ts.enabled = true;
                                    manager.GetSoundManager().PlaySoundEffect(manager.clicksound, 1);
                                }
                                else
                                {
                                    // Slot 3 already holds both planks, so the piece goes back to
                                    // oripos.
                                    self.height = 514;
                                    this.transform.localPosition = oripos;
                                    selflabel.transform.SetParent(child.transform);
                                    selflabel.transform.localPosition = new Vector3(0, 0, 0);
                                    self.height = 40;
                                    child.enabled = true;
                                }
                                HidePlankChildren();
                                return;
                            }
                        }
                    }

                    // Band for slot 5, planks 9 and 10. It is wider than slot 6's band and
                    // contains it, so slot 6 has to be tested first for a drop at x 300 to reach
                    // planks 11 and 12.
                    if (this.transform.localPosition.x >= 213)
                    {
                        if (this.transform.localPosition.x <= 347)
                        {
                            if (!manager.slot5filled)
                            {
                                // Plank 9 is filled first, on top of plank 10; it is anchored and
                                // scaled from its bottom edge.
                                if (!manager.plank9.enabled)
                                {
                                    manager.submitbuttonanim.Play("SubmitAppear");
                                    manager.resetbuttonanim.Play("SubmitAppear");
                                    manager.plank9.enabled = true;
                                    manager.plank9.pivot = UIWidget.Pivot.Bottom;
                                    manager.label9.text = selflabel.text;
                                    manager.plank10.pivot = UIWidget.Pivot.Top;
                                    manager.plank9.transform.position = manager.plank10.transform.position;
                                    manager.plank10.pivot = UIWidget.Pivot.Center;
                                    manager.plank9.height = 1207 * int.Parse(selflabel.text) / this.manager.size;
                                    if (manager.plank9.height >= 1207)
                                    {
                                        manager.plank9.height = 1207;
                                    }
                                    manager.plank9.pivot = UIWidget.Pivot.Center;
                                    this.transform.localPosition = new Vector3(2000, 2000, 0);
                                    manager.plank9.color = new Vector4(0, 0.62f, 0.984f, 1);
                                    selflabel.transform.SetParent(child.transform);
                                    selflabel.transform.localPosition = new Vector3(0, 0, 0);
                                    self.height = 40;
                                    child.enabled = true;
                                    manager.label9.transform.SetParent(labelparent.transform);
                                    manager.plank9.pivot = UIWidget.Pivot.Bottom;
                                    TweenScale ts = manager.plank9.GetComponent<TweenScale>();
                                    ts.enabled = true;
                                    ts.PlayForward();
                                    ts = manager.label9.GetComponent<TweenScale>();
                                    ts.to = new Vector3(1, 1, 1);
                                    ts.ResetToBeginning();
                                    ts.enabled = true;
                                    manager.GetSoundManager().PlaySoundEffect(manager.clicksound, 1);
                                }
                                else if (!manager.plank10.enabled)
                                {
                                    // Plank 9 is already filled, so plank 10 hangs below it,
                                    // anchored and scaled from its top edge.
                                    manager.submitbuttonanim.Play("SubmitAppear");
                                    manager.resetbuttonanim.Play("SubmitAppear");
                                    manager.plank10.enabled = true;
                                    manager.plank10.pivot = UIWidget.Pivot.Top;
                                    manager.label10.text = selflabel.text;
                                    manager.plank9.pivot = UIWidget.Pivot.Bottom;
                                    manager.plank10.transform.position = manager.plank9.transform.position;
                                    manager.plank9.pivot = UIWidget.Pivot.Center;
                                    manager.plank10.height = 1207 * int.Parse(selflabel.text) / this.manager.size;
                                    if (manager.plank10.height >= 1207)
                                    {
                                        manager.plank10.height = 1207;
                                    }
                                    manager.plank10.pivot = UIWidget.Pivot.Center;
                                    this.transform.localPosition = new Vector3(2000, 2000, 0);
                                    manager.plank10.color = new Vector4(0, 0.62f, 0.984f, 1);
                                    selflabel.transform.SetParent(child.transform);
                                    selflabel.transform.localPosition = new Vector3(0, 0, 0);
                                    self.height = 40;
                                    child.enabled = true;
                                    manager.label10.transform.SetParent(labelparent.transform);
                                    manager.plank10.pivot = UIWidget.Pivot.Top;
                                    TweenScale ts = manager.plank10.GetComponent<TweenScale>();
                                    ts.enabled = true;
                                    ts.PlayForward();
                                    ts = manager.label10.GetComponent<TweenScale>();
                                    ts.to = new Vector3(1, 1, 1);
                                    ts.ResetToBeginning();
                                    ts.enabled = true;
                                    manager.GetSoundManager().PlaySoundEffect(manager.clicksound, 1);
                                }
                                else
                                {
                                    // Slot 5 already holds both planks, so the piece goes back to
                                    // its rest place.
                                    self.height = 514;
                                    this.transform.localPosition = oripos;
                                    selflabel.transform.SetParent(child.transform);
                                    selflabel.transform.localPosition = new Vector3(0, 0, 0);
                                    self.height = 40;
                                    child.enabled = true;
                                }
                                HidePlankChildren();
                                return;
                            }
                        }
                    }

                    // Inside the vertical band but in no slot band, or in a band whose slot flag
                    // is set: the piece goes back to oripos with its label under child.
                    self.height = 514;
                    this.transform.localPosition = oripos;
                    selflabel.transform.SetParent(child.transform);
                    selflabel.transform.localPosition = new Vector3(0, 0, 0);
                    self.height = 40;
                    child.enabled = true;
                    HidePlankChildren();
                    return;
                }



            }
            // Below 388 or above 1200: the same reset as above, ending in hiding the hints.
            self.height = 514;
            this.transform.localPosition = oripos;
            selflabel.transform.SetParent(child.transform);
            selflabel.transform.localPosition = new Vector3(0, 0, 0);
            self.height = 40;
            child.enabled = true;
            HidePlankChildren();
            return;
        }
    }

    /// <summary>
    /// Hides all ten plank hints, 3 to 12, without checking whether each plank is enabled. This
    /// undoes the display made at the start of OnPress, and each release path calls it before
    /// returning.
    /// </summary>
    void HidePlankChildren()
    {
        manager.plankchild3.gameObject.SetActive(false);
        manager.plankchild4.gameObject.SetActive(false);
        manager.plankchild5.gameObject.SetActive(false);
        manager.plankchild6.gameObject.SetActive(false);
        manager.plankchild7.gameObject.SetActive(false);
        manager.plankchild8.gameObject.SetActive(false);
        manager.plankchild9.gameObject.SetActive(false);
        manager.plankchild10.gameObject.SetActive(false);
        manager.plankchild11.gameObject.SetActive(false);
        manager.plankchild12.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
