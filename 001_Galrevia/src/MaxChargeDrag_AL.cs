/*
 * Handles a draggable number card. When released inside a fixed rectangle, the card is moved
 * off-screen, shown on the target labels and copied into one of two slots on the manager. Battery
 * cells then light to match. OnPress does the hit test and the label updates, starts one of four
 * coroutines chosen by the fraction and first flags, and calls manager.BatteryAppear. Each
 * coroutine first opens the shared battery box once, guarded by manager.batteryboxopen, then
 * tweens whole cells and fraction pieces into one row at y -336. A release outside the rectangle
 * snaps the card back to oripos.
 */
using UnityEngine;
using System.Collections;

public class MaxChargeDrag_AL : MonoBehaviour {
    /// <summary>
    /// Shared game state: the slot labels, battery cells and pieces, box tweens, simplify1,
    /// simplify2, denom, whole1 and the hand hint panel are all read or written through this
    /// reference.
    /// </summary>
    public GameManager_P298_AL manager;
    /// <summary>
    /// Both animators are restarted on each successful drop, each given "New State" and then its
    /// own clip, in the same order in both branches of OnPress.
    /// </summary>
    public Animator cardin;
    public Animator lightbulb;
    /// <summary>
    /// The card's own value: the whole number for a whole card, the numerator for a fraction card.
    /// For fraction cards it must hold integer text, because OnPress passes it to int.Parse.
    /// </summary>
    public UILabel selflabel;
    /// <summary>
    /// Denominator of a fraction card; the whole-card branch never reads it.
    /// </summary>
    public UILabel selflabel2;
    /// <summary>
    /// Target display labels. A whole card fills wholelabel and clears the other two; a fraction
    /// card clears wholelabel and fills top and bottom.
    /// </summary>
    public UILabel wholelabel;
    public UILabel toplabel;
    public UILabel botlabel;
    /// <summary>
    /// Fraction bar, shown only by the fraction branch and hidden by the whole-card branch.
    /// </summary>
    public GameObject dividesymbol;
    public GameObject highlight;
    /// <summary>
    /// Picks the fraction branch in OnPress; together with first it decides which of the four
    /// battery coroutines runs.
    /// </summary>
    public bool fraction;
    /// <summary>
    /// True writes to the first slot (up1_1, bot1_1, whole1_1), false to the second (up2_1, bot2_1,
    /// whole2_1).
    /// </summary>
    public bool first;
    /// <summary>
    /// Where the card snaps back after a drop outside the target; nothing in this class assigns it.
    /// </summary>
    public Vector3 oripos;

    void Start () {
	    
	}
    /// <summary>
    /// Runs on both press and release, but only release goes past the hint reset. A drop counts
    /// only if the card's local position lies within x -264 to 276 and y 131 to 485, bounds
    /// inclusive. For example, (0, 300) is a hit, while (300, 300) fails the x &lt;= 276 test and
    /// snaps back to oripos.
    /// </summary>
    void OnPress(bool isPressed)
    {
        // Hides the hand hint and zeroes its timer at the start of every press and release.
        manager.handpanel.enabled = false;
        manager.handtimer = 0f;
        if (isPressed == false)
        {

            // Both branches use the same bounds, parking spot, animations and sound; they differ
            // only in which labels are filled and which coroutine starts.
            if (fraction == true)
            {
                if (transform.localPosition.y >= 131)
                {
                    if (transform.localPosition.y <= 485)
                    {
                        if (transform.localPosition.x >= -264)
                        {
                            if (transform.localPosition.x <= 276)
                            {
                                // Moves the card far out of view instead of deactivating it, so
                                // this component and its object stay active.
                                gameObject.transform.localPosition = new Vector3(1500f, 1500f, 0f);
                                wholelabel.text = "";
                                toplabel.text = selflabel.text;
                                botlabel.text = selflabel2.text;
                                dividesymbol.SetActive(true);
                                cardin.Play("New State");
                                cardin.Play("CardIn");
                                // The drop sound is played on every successful drop of either card
                                // type.
                                manager.GetSoundManager().PlaySoundEffect(manager.cardin, 1);
                                lightbulb.Play("New State");
                                lightbulb.Play("LightBulb");
                                highlight.SetActive(false);
                                // Slot 1 first takes the card's numerator and denominator
                                // unchanged.
                                if (first == true)
                                {
                                    manager.up1_1.text = selflabel.text;
                                    manager.bot1_1.text = selflabel2.text;
                                    // int.Parse throws on text that is not an integer. When the
                                    // numerator is strictly greater than manager.denom, slot 1
                                    // instead shows manager.simplify1 as its whole part and
                                    // simplify2 as its numerator. For example, with denom 4, a
                                    // numerator of 5 takes this path, while 3 or 4 keep the card's
                                    // own values.
                                    if (int.Parse(selflabel.text) > manager.denom)
                                    {
                                        manager.whole1_1.text = manager.simplify1;
                                        manager.up1_1.text = manager.simplify2;
                                    }
                                    // The slot-1 fraction coroutine reads simplify1 and whole1
                                    // from the manager, not this card's labels.
                                    StartCoroutine(batteryappear1());
                                }
                                else if (first == false)
                                {
                                    manager.up2_1.text = selflabel.text;
                                    manager.bot2_1.text = selflabel2.text;
                                    if (int.Parse(selflabel.text) > manager.denom)
                                    {
                                        manager.whole2_1.text = manager.simplify1;
                                        manager.up2_1.text = manager.simplify2;
                                    }
                                    StartCoroutine(batteryappear2());
                                }
                                // StartCoroutine runs the coroutine up to its first yield at once.
                                // If the box is already open, the cells are placed before this
                                // call; otherwise this call runs during the half-second wait.
                                manager.BatteryAppear();
                            }
                            else
                            {
                                transform.localPosition = oripos;
                            }
                        }
                        else
                        {
                            transform.localPosition = oripos;
                        }
                    }
                    else
                    {
                        transform.localPosition = oripos;
                    }
                }
                else
                {
                    transform.localPosition = oripos;
                }
            }
            else
            {
                // Whole-card branch: the same rectangle test as above, with no parsing of the card
                // text.
                if (transform.localPosition.y >= 131)
                {
                    if (transform.localPosition.y <= 485)
                    {
                        if (transform.localPosition.x >= -264)
                        {
                            if (transform.localPosition.x <= 276)
                            {
                                gameObject.transform.localPosition = new Vector3(1500f, 1500f, 0f);
                                // The card value goes to wholelabel, and the fraction labels and
                                // bar are cleared.
                                wholelabel.text = selflabel.text;
                                toplabel.text = "";
                                botlabel.text = "";
                                dividesymbol.SetActive(false);
                                cardin.Play("New State");
                                cardin.Play("CardIn");
                                manager.GetSoundManager().PlaySoundEffect(manager.cardin, 1);
                                lightbulb.Play("New State");
                                lightbulb.Play("LightBulb");
                                highlight.SetActive(false);
                                if (first == true)
                                {
                                    // The text is copied as-is; batteryappear3 then compares it to
                                    // "1" through "4" as strings.
                                    manager.whole1_1.text = selflabel.text;
                                    StartCoroutine(batteryappear3());
                                }
                                else if (first == false)
                                {
                                    // Slot 2 copies the value the same way; batteryappear4
                                    // combines it with manager.whole1 to pick the cells.
                                    manager.whole2_1.text = selflabel.text;
                                    StartCoroutine(batteryappear4());
                                }
                                manager.BatteryAppear();
                            }
                            else
                            {
                                transform.localPosition = oripos;
                            }
                        }
                        else
                        {
                            transform.localPosition = oripos;
                        }
                    }
                    else
                    {
                        transform.localPosition = oripos;
                    }
                }
                else
                {
                    transform.localPosition = oripos;
                }
            }
            // These two lines sit inside the release block, so they repeat the hint reset only
            // after the drop logic on release.
            manager.handpanel.enabled = false;
        manager.handtimer = 0f;
    }
    }
    void Update () {
	
	}

    /// <summary>
    /// Slot 1 fraction card. After opening the box if needed, it lights simplify1 whole cells from
    /// the left when manager.whole1 reads "0", then always shows fraction piece 1. Cells sit 140
    /// apart: cell 1 at x -350, 2 at -210, 3 at -70, 4 at 70; fraction pieces 1 and 2 at 210 and
    /// 350. For example, simplify1 "3" lights cells 1 to 3, while a simplify1 outside "1" to "4"
    /// lights none.
    /// </summary>
    IEnumerator batteryappear1()
    {
        // The box opens only once across all cards, because every coroutine checks and sets this
        // same flag. Only the first drop waits half a second, letting the replayed box tweens run
        // before cells move in; later drops place cells in the same frame.
        if (manager.batteryboxopen == false)
        {
            // ResetToBeginning before PlayForward makes each box tween replay from its start.
            manager.batteryboxtop.ResetToBeginning();
            manager.batteryboxtop.PlayForward();
            manager.batteryboxbot.ResetToBeginning();
            manager.batteryboxbot.PlayForward();
            manager.batteryboxopen = true;
            yield return new WaitForSeconds(.5f);
        }
        // These four checks are separate ifs, but at most one can match since simplify1 holds a
        // single value.
        if (manager.simplify1 == "1" && manager.whole1.text == "0")
        {
            manager.batterywhole1.gameObject.SetActive(true);
            // TweenPosition.Begin moves the cell to its row spot over 0.6 seconds, and EaseOut
            // slows it near the end.
            var tw = TweenPosition.Begin(manager.batterywhole1.gameObject, .6f, new Vector3(-350, -336));
            tw.method = UITweener.Method.EaseOut;
        }
        if (manager.simplify1 == "2" && manager.whole1.text == "0")
        {
            manager.batterywhole1.gameObject.SetActive(true);
            manager.batterywhole2.gameObject.SetActive(true);
            var tw = TweenPosition.Begin(manager.batterywhole1.gameObject, .6f, new Vector3(-350, -336));
            tw.method = UITweener.Method.EaseOut;
            var tw2 = TweenPosition.Begin(manager.batterywhole2.gameObject, .6f, new Vector3(-210, -336));
            tw2.method = UITweener.Method.EaseOut;
        }
        if (manager.simplify1 == "3" && manager.whole1.text == "0")
        {
            manager.batterywhole1.gameObject.SetActive(true);
            manager.batterywhole2.gameObject.SetActive(true);
            manager.batterywhole3.gameObject.SetActive(true);
            var tw = TweenPosition.Begin(manager.batterywhole1.gameObject, .6f, new Vector3(-350, -336));
            tw.method = UITweener.Method.EaseOut;
            var tw2 = TweenPosition.Begin(manager.batterywhole2.gameObject, .6f, new Vector3(-210, -336));
            tw2.method = UITweener.Method.EaseOut;
            var tw3 = TweenPosition.Begin(manager.batterywhole3.gameObject, .6f, new Vector3(-70, -336));
            tw3.method = UITweener.Method.EaseOut;
        }
        if (manager.simplify1 == "4" && manager.whole1.text == "0")
        {
            manager.batterywhole1.gameObject.SetActive(true);
            manager.batterywhole2.gameObject.SetActive(true);
            manager.batterywhole3.gameObject.SetActive(true);
            manager.batterywhole4.gameObject.SetActive(true);
            var tw = TweenPosition.Begin(manager.batterywhole1.gameObject, .6f, new Vector3(-350, -336));
            tw.method = UITweener.Method.EaseOut;
            var tw2 = TweenPosition.Begin(manager.batterywhole2.gameObject, .6f, new Vector3(-210, -336));
            tw2.method = UITweener.Method.EaseOut;
            var tw3 = TweenPosition.Begin(manager.batterywhole3.gameObject, .6f, new Vector3(-70, -336));
            tw3.method = UITweener.Method.EaseOut;
            var tw4 = TweenPosition.Begin(manager.batterywhole4.gameObject, .6f, new Vector3(70, -336));
            tw4.method = UITweener.Method.EaseOut;
        }
        // Reached whether or not any cell was lit, so fraction piece 1 and its divider always
        // appear after a slot-1 fraction drop.
        manager.divide1_1.SetActive(true);
        manager.batteryfraction1.gameObject.SetActive(true);
        var tw10 = TweenPosition.Begin(manager.batteryfraction1.gameObject, .6f, new Vector3(210, -336));
        tw10.method = UITweener.Method.EaseOut;
    }

    /// <summary>
    /// Slot 2 fraction card. Fraction piece 2 goes to x 350, then simplify1 cells are lit starting
    /// just after the first whole1 cells; for example, whole1 "1" with simplify1 "2" lights cells 2
    /// and 3. The listed pairs are exactly those whose sum is at most 4; any other pair lights no
    /// cells. Cells shown earlier are never hidden here.
    /// </summary>
    IEnumerator batteryappear2()
    {
        if (manager.batteryboxopen == false)
        {
            manager.batteryboxtop.ResetToBeginning();
            manager.batteryboxtop.PlayForward();
            manager.batteryboxbot.ResetToBeginning();
            manager.batteryboxbot.PlayForward();
            manager.batteryboxopen = true;
            yield return new WaitForSeconds(.5f);
        }
        // Unlike slot 1, the fraction piece starts before the cell checks, but with no yield in
        // between all tweens begin in the same frame.
        manager.divide2_1.SetActive(true);
        manager.batteryfraction2.gameObject.SetActive(true);
        var tw1 = TweenPosition.Begin(manager.batteryfraction2.gameObject, .6f, new Vector3(350, -336));
        tw1.method = UITweener.Method.EaseOut;
        // With whole1 "0" the cells start at cell 1, the same layout batteryappear1 uses.
        if (manager.whole1.text == "0" && manager.simplify1 == "1")
        {
            manager.batterywhole1.gameObject.SetActive(true);
            var tw = TweenPosition.Begin(manager.batterywhole1.gameObject, .6f, new Vector3(-350, -336));
            tw.method = UITweener.Method.EaseOut;
        }
        if (manager.whole1.text == "0" && manager.simplify1 == "2")
        {
            manager.batterywhole1.gameObject.SetActive(true);
            manager.batterywhole2.gameObject.SetActive(true);
            var tw = TweenPosition.Begin(manager.batterywhole1.gameObject, .6f, new Vector3(-350, -336));
            tw.method = UITweener.Method.EaseOut;
            var tw2 = TweenPosition.Begin(manager.batterywhole2.gameObject, .6f, new Vector3(-210, -336));
            tw2.method = UITweener.Method.EaseOut;
        }
        if (manager.whole1.text == "0" && manager.simplify1 == "3")
        {
            manager.batterywhole1.gameObject.SetActive(true);
            manager.batterywhole2.gameObject.SetActive(true);
            manager.batterywhole3.gameObject.SetActive(true);
            var tw = TweenPosition.Begin(manager.batterywhole1.gameObject, .6f, new Vector3(-350, -336));
            tw.method = UITweener.Method.EaseOut;
            var tw2 = TweenPosition.Begin(manager.batterywhole2.gameObject, .6f, new Vector3(-210, -336));
            tw2.method = UITweener.Method.EaseOut;
            var tw3 = TweenPosition.Begin(manager.batterywhole3.gameObject, .6f, new Vector3(-70, -336));
            tw3.method = UITweener.Method.EaseOut;
        }
        if (manager.whole1.text == "0" && manager.simplify1 == "4")
        {
            manager.batterywhole1.gameObject.SetActive(true);
            manager.batterywhole2.gameObject.SetActive(true);
            manager.batterywhole3.gameObject.SetActive(true);
            manager.batterywhole4.gameObject.SetActive(true);
            var tw = TweenPosition.Begin(manager.batterywhole1.gameObject, .6f, new Vector3(-350, -336));
            tw.method = UITweener.Method.EaseOut;
            var tw2 = TweenPosition.Begin(manager.batterywhole2.gameObject, .6f, new Vector3(-210, -336));
            tw2.method = UITweener.Method.EaseOut;
            var tw3 = TweenPosition.Begin(manager.batterywhole3.gameObject, .6f, new Vector3(-70, -336));
            tw3.method = UITweener.Method.EaseOut;
            var tw4 = TweenPosition.Begin(manager.batterywhole4.gameObject, .6f, new Vector3(70, -336));
            tw4.method = UITweener.Method.EaseOut;
        }
        // From here on the first whole1 cells are skipped: whole1 "1" starts at cell 2, "2" at
        // cell 3, "3" at cell 4.
        if (manager.whole1.text == "1" && manager.simplify1 == "1")
        {
            manager.batterywhole2.gameObject.SetActive(true);
            var tw2 = TweenPosition.Begin(manager.batterywhole2.gameObject, .6f, new Vector3(-210, -336));
            tw2.method = UITweener.Method.EaseOut;
        }
        if (manager.whole1.text == "1" && manager.simplify1 == "2")
        {
            manager.batterywhole2.gameObject.SetActive(true);
            manager.batterywhole3.gameObject.SetActive(true);
            var tw2 = TweenPosition.Begin(manager.batterywhole2.gameObject, .6f, new Vector3(-210, -336));
            tw2.method = UITweener.Method.EaseOut;
            var tw3 = TweenPosition.Begin(manager.batterywhole3.gameObject, .6f, new Vector3(-70, -336));
            tw3.method = UITweener.Method.EaseOut;
        }
        if (manager.whole1.text == "1" && manager.simplify1 == "3")
        {
            manager.batterywhole2.gameObject.SetActive(true);
            manager.batterywhole3.gameObject.SetActive(true);
            manager.batterywhole4.gameObject.SetActive(true);
            var tw2 = TweenPosition.Begin(manager.batterywhole2.gameObject, .6f, new Vector3(-210, -336));
            tw2.method = UITweener.Method.EaseOut;
            var tw3 = TweenPosition.Begin(manager.batterywhole3.gameObject, .6f, new Vector3(-70, -336));
            tw3.method = UITweener.Method.EaseOut;
            var tw4 = TweenPosition.Begin(manager.batterywhole4.gameObject, .6f, new Vector3(70, -336));
            tw4.method = UITweener.Method.EaseOut;
        }
        if (manager.whole1.text == "2" && manager.simplify1 == "1")
        {
            manager.batterywhole3.gameObject.SetActive(true);
            var tw3 = TweenPosition.Begin(manager.batterywhole3.gameObject, .6f, new Vector3(-70, -336));
            tw3.method = UITweener.Method.EaseOut;
        }
        if (manager.whole1.text == "2" && manager.simplify1 == "2")
        {
            manager.batterywhole3.gameObject.SetActive(true);
            manager.batterywhole4.gameObject.SetActive(true);
            var tw3 = TweenPosition.Begin(manager.batterywhole3.gameObject, .6f, new Vector3(-70, -336));
            tw3.method = UITweener.Method.EaseOut;
            var tw4 = TweenPosition.Begin(manager.batterywhole4.gameObject, .6f, new Vector3(70, -336));
            tw4.method = UITweener.Method.EaseOut;
        }
        // Only one cell is left after three, so simplify1 "1" is the only case for whole1 "3".
        if (manager.whole1.text == "3" && manager.simplify1 == "1")
        {
            manager.batterywhole4.gameObject.SetActive(true);
            var tw = TweenPosition.Begin(manager.batterywhole4.gameObject, .6f, new Vector3(70, -336));
            tw.method = UITweener.Method.EaseOut;
        }
    }
    /// <summary>
    /// Slot 1 whole card. It lights cells 1 through the card's value, compared as text "1" to "4".
    /// Any other text, such as "0" or "5", lights no cells, and no fraction piece is shown for
    /// whole cards.
    /// </summary>
    IEnumerator batteryappear3()
    {
        // Same one-time box opening and half-second wait as the other coroutines.
        if (manager.batteryboxopen == false)
        {
            manager.batteryboxtop.ResetToBeginning();
            manager.batteryboxtop.PlayForward();
            manager.batteryboxbot.ResetToBeginning();
            manager.batteryboxbot.PlayForward();
            manager.batteryboxopen = true;
            yield return new WaitForSeconds(.5f);
        }
        if (selflabel.text == "1")
        {
            manager.batterywhole1.gameObject.SetActive(true);
            var tw = TweenPosition.Begin(manager.batterywhole1.gameObject, .6f, new Vector3(-350, -336));
            tw.method = UITweener.Method.EaseOut;
        }
        if (selflabel.text == "2")
        {
            manager.batterywhole1.gameObject.SetActive(true);
            manager.batterywhole2.gameObject.SetActive(true);
            var tw = TweenPosition.Begin(manager.batterywhole1.gameObject, .6f, new Vector3(-350, -336));
            tw.method = UITweener.Method.EaseOut;
            var tw2 = TweenPosition.Begin(manager.batterywhole2.gameObject, .6f, new Vector3(-210, -336));
            tw2.method = UITweener.Method.EaseOut;
        }
        if (selflabel.text == "3")
        {
            manager.batterywhole1.gameObject.SetActive(true);
            manager.batterywhole2.gameObject.SetActive(true);
            manager.batterywhole3.gameObject.SetActive(true);
            var tw = TweenPosition.Begin(manager.batterywhole1.gameObject, .6f, new Vector3(-350, -336));
            tw.method = UITweener.Method.EaseOut;
            var tw2 = TweenPosition.Begin(manager.batterywhole2.gameObject, .6f, new Vector3(-210, -336));
            tw2.method = UITweener.Method.EaseOut;
            var tw3 = TweenPosition.Begin(manager.batterywhole3.gameObject, .6f, new Vector3(-70, -336));
            tw3.method = UITweener.Method.EaseOut;
        }
        if (selflabel.text == "4")
        {
            manager.batterywhole1.gameObject.SetActive(true);
            manager.batterywhole2.gameObject.SetActive(true);
            manager.batterywhole3.gameObject.SetActive(true);
            manager.batterywhole4.gameObject.SetActive(true);
            var tw = TweenPosition.Begin(manager.batterywhole1.gameObject, .6f, new Vector3(-350, -336));
            tw.method = UITweener.Method.EaseOut;
            var tw2 = TweenPosition.Begin(manager.batterywhole2.gameObject, .6f, new Vector3(-210, -336));
            tw2.method = UITweener.Method.EaseOut;
            var tw3 = TweenPosition.Begin(manager.batterywhole3.gameObject, .6f, new Vector3(-70, -336));
            tw3.method = UITweener.Method.EaseOut;
            var tw4 = TweenPosition.Begin(manager.batterywhole4.gameObject, .6f, new Vector3(70, -336));
            tw4.method = UITweener.Method.EaseOut;
        }
    }
    /// <summary>
    /// Slot 2 with a whole-number card. It lights the cells after the whole1 cells, e.g. card "2"
    /// with whole1 "1" lights cells 2 and 3. A card of "4" lights all four whatever whole1 reads.
    /// With whole1 "0" a card lights cells 1 to its value. Pairs not listed, such as whole1 "2" with card "3", add no cells.
    /// </summary>
    IEnumerator batteryappear4()
    {
        if (manager.batteryboxopen == false)
        {
            manager.batteryboxtop.ResetToBeginning();
            manager.batteryboxtop.PlayForward();
            manager.batteryboxbot.ResetToBeginning();
            manager.batteryboxbot.PlayForward();
            manager.batteryboxopen = true;
            yield return new WaitForSeconds(.5f);
        }
        // Each pair below adds the card's cells right after whole1's cells. For example, card "1"
        // with whole1 "3" lights only cell 4.
        if (selflabel.text == "1" && manager.whole1.text == "3")
        {
            manager.batterywhole4.gameObject.SetActive(true);
            var tw = TweenPosition.Begin(manager.batterywhole4.gameObject, .6f, new Vector3(70, -336));
            tw.method = UITweener.Method.EaseOut;
        }
        if (selflabel.text == "1" && manager.whole1.text == "2")
        {
            manager.batterywhole3.gameObject.SetActive(true);
            var tw = TweenPosition.Begin(manager.batterywhole3.gameObject, .6f, new Vector3(-70, -336));
            tw.method = UITweener.Method.EaseOut;
        }
        if (selflabel.text == "1" && manager.whole1.text == "1")
        {
            manager.batterywhole2.gameObject.SetActive(true);
            var tw = TweenPosition.Begin(manager.batterywhole2.gameObject, .6f, new Vector3(-210, -336));
            tw.method = UITweener.Method.EaseOut;
        }
        if (selflabel.text == "2" && manager.whole1.text == "2")
        {
            manager.batterywhole3.gameObject.SetActive(true);
            manager.batterywhole4.gameObject.SetActive(true);
            var tw = TweenPosition.Begin(manager.batterywhole3.gameObject, .6f, new Vector3(-70, -336));
            tw.method = UITweener.Method.EaseOut;
            var tw2 = TweenPosition.Begin(manager.batterywhole4.gameObject, .6f, new Vector3(70, -336));
            tw2.method = UITweener.Method.EaseOut;
        }
        if (selflabel.text == "2" && manager.whole1.text == "1")
        {
            manager.batterywhole3.gameObject.SetActive(true);
            manager.batterywhole2.gameObject.SetActive(true);
            var tw = TweenPosition.Begin(manager.batterywhole2.gameObject, .6f, new Vector3(-210, -336));
            tw.method = UITweener.Method.EaseOut;
            var tw2 = TweenPosition.Begin(manager.batterywhole3.gameObject, .6f, new Vector3(-70, -336));
            tw2.method = UITweener.Method.EaseOut;
        }
        if (selflabel.text == "3" && manager.whole1.text == "1")
        {
            manager.batterywhole2.gameObject.SetActive(true);
            manager.batterywhole3.gameObject.SetActive(true);
            manager.batterywhole4.gameObject.SetActive(true);
            var tw = TweenPosition.Begin(manager.batterywhole2.gameObject, .6f, new Vector3(-210, -336));
            tw.method = UITweener.Method.EaseOut;
            var tw2 = TweenPosition.Begin(manager.batterywhole3.gameObject, .6f, new Vector3(-70, -336));
            tw2.method = UITweener.Method.EaseOut;
            var tw3 = TweenPosition.Begin(manager.batterywhole4.gameObject, .6f, new Vector3(70, -336));
            tw3.method = UITweener.Method.EaseOut;
        }
        // With whole1 "0", cells are added step by step. Cell 1 lights for any card "1" to "3",
        // cell 2 unless the card is "1", and cell 3 only for "3". For example, card "2" gives
        // cells 1 and 2.
        if (manager.whole1.text == "0" && (selflabel.text == "1" || selflabel.text == "2" || selflabel.text == "3"))
        {
            manager.batterywhole1.gameObject.SetActive(true);
            var tw = TweenPosition.Begin(manager.batterywhole1.gameObject, .6f, new Vector3(-350, -336));
            tw.method = UITweener.Method.EaseOut;
            if (selflabel.text != "1")
            {
                manager.batterywhole2.gameObject.SetActive(true);
                var tw2 = TweenPosition.Begin(manager.batterywhole2.gameObject, .6f, new Vector3(-210, -336));
                tw2.method = UITweener.Method.EaseOut;
            }
            if (selflabel.text == "3")
            {
                manager.batterywhole3.gameObject.SetActive(true);
                var tw3 = TweenPosition.Begin(manager.batterywhole3.gameObject, .6f, new Vector3(-70, -336));
                tw3.method = UITweener.Method.EaseOut;
            }
        }
        // This check ignores whole1, so it also restarts tweens for cells already shown; those end
        // at the same row spots they already hold.
        if (selflabel.text == "4")
        {
            manager.batterywhole1.gameObject.SetActive(true);
            manager.batterywhole2.gameObject.SetActive(true);
            manager.batterywhole3.gameObject.SetActive(true);
            manager.batterywhole4.gameObject.SetActive(true);
            var tw = TweenPosition.Begin(manager.batterywhole1.gameObject, .6f, new Vector3(-350, -336));
            tw.method = UITweener.Method.EaseOut;
            var tw2 = TweenPosition.Begin(manager.batterywhole2.gameObject, .6f, new Vector3(-210, -336));
            tw2.method = UITweener.Method.EaseOut;
            var tw3 = TweenPosition.Begin(manager.batterywhole3.gameObject, .6f, new Vector3(-70, -336));
            tw3.method = UITweener.Method.EaseOut;
            var tw4 = TweenPosition.Begin(manager.batterywhole4.gameObject, .6f, new Vector3(70, -336));
            tw4.method = UITweener.Method.EaseOut;
        }
    }
}
