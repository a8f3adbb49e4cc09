/*
 * Lets the player drag an orb, using NGUI press events, into one of five answer slots owned by the
 * shared manager. On press it hides the manager's hint hand, lifts the orb onto the default parent
 * and draws it above everything else. On release it clears any slot the orb held, then tests the
 * drop point against five x ranges inside one y band. If the matching slot's entry in
 * manager.answerstring is empty, the orb writes its color and number there, joins
 * manager.chosenorb and is seated in that slot's holder. Otherwise it tweens back to the position
 * captured in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrbDrag_121_AL : MonoBehaviour
{
    public GameManager_P121_AL manager;
    public Vector3 defaultpos;
    public TweenPosition tweenpos;
    /// <summary>
    /// Index 0–4 of the slot this orb fills; set to -1 when a release clears it.
    /// </summary>
    public int answerpos;

    public int ball;
    /// <summary>
    /// ballcolor and ballnumber are copied into manager.answercolor and manager.answerstring for
    /// the slot the orb lands in.
    /// </summary>
    public string ballcolor;
    public string ballnumber;

    /// <summary>
    /// orbholder1 to orbholder5 are the parents for slots 0 to 4; a seated orb sits at local (0,
    /// 154, 0) inside one of them.
    /// </summary>
    public GameObject orbholder1;
    public GameObject orbholder2;
    public GameObject orbholder3;
    public GameObject orbholder4;
    public GameObject orbholder5;
    public GameObject defaultparent;

    public UI2DSprite selforb;
    public UI2DSprite shadow;
    public UI2DSprite glow;
    public UI2DSprite glow2;

    public UILabel selflabel;

    // Start is called before the first frame update
    void Start()
    {
        // Target of the return tween; taken in the local space of the orb's parent at Start.
        defaultpos = transform.localPosition;
    }

    void OnPress(bool isPressed)
    {
        // Any press or release hides the hint hand and restarts its timer; handbool is set back to
        // true only at the end of a release.
        manager.handbool = false;
        manager.handtimer = 0f;
        manager.hand.SetActive(false);
        // A local y of exactly 154 means the orb is still seated in a holder, set by the seating
        // branches below, so picking it up removes it from the chosen list before it is
        // reparented.
        if (transform.localPosition.y == 154f)
        {
            manager.chosenorb.Remove(gameObject.GetComponent<OrbDrag_121_AL>());
        }
        this.transform.SetParent(defaultparent.transform);
        // Fades the glow to full alpha over 0.15 seconds while the orb is held.
        TweenAlpha.Begin(glow.gameObject, 0.15f, 1f, 0f);
        this.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
        // Orbs taken from slot 1 or 3 get a negative x scale, so they are drawn mirrored while
        // held.
        if (answerpos == 1 || answerpos == 3)
        {
            this.transform.localScale = new Vector3(-1.4f, 1.4f, 1.4f);
        }
        // Depths 118–122 draw the held orb above seated orbs (98–102) and resting orbs (48–52).
        // Each group keeps the same order: shadow, glow2, orb, glow, label.
        selforb.depth = 120;
        glow.depth = 121;
        glow2.depth = 119;
        shadow.depth = 118;
        selflabel.depth = 122;
        shadow.gameObject.SetActive(false);
        if (isPressed == false)
        {
            this.transform.SetParent(defaultparent.transform);
            this.transform.localScale = new Vector3(1f, 1f, 1f);
            // Frees the slot this orb held so it can be filled again. Because this runs before the
            // drop test, dropping an orb back on its own slot still finds that slot empty.
            if (answerpos >= 0)
            {
                manager.answercolor[answerpos] = string.Empty;
                manager.answerstring[answerpos] = string.Empty;
                manager.mainorbshadow[answerpos].SetActive(false);
                answerpos = -1;
            }
            // Drop zone in the default parent's local space: y must be strictly between -30 and
            // 180. For example, x = -400 selects slot 0, while x = -300 falls in the gap between
            // slot 0 (up to -320) and slot 1 (from -270), so the orb goes home.
            if (transform.localPosition.y > -30f && transform.localPosition.y < 180f)
            {
                if (transform.localPosition.x > -450f && transform.localPosition.x < -320f && manager.answerstring[0] == string.Empty)
                {
                    // The slot's particle object is switched off and back on, so it is enabled
                    // again each time an orb lands there.
                    manager.particle[0].gameObject.SetActive(false);
                    // Entries added here are removed again at the top of OnPress when the orb is
                    // picked up from its seat.
                    manager.chosenorb.Add(gameObject.GetComponent<OrbDrag_121_AL>());
                    manager.answercolor[0] = ballcolor;
                    manager.answerstring[0] = ballnumber;
                    manager.mainorbshadow[0].SetActive(true);
                    answerpos = 0;
                    this.transform.SetParent(orbholder1.transform);
                    // Seats the orb at y 154, the value the press check at the top uses to detect
                    // a seated orb.
                    this.transform.localPosition = new Vector3(0f, 154f, 0f);
                    selforb.depth = 100;
                    glow.depth = 101;
                    glow2.depth = 99;
                    shadow.depth = 98;
                    selflabel.depth = 102;
                    manager.particle[0].gameObject.SetActive(true);
                }
                else if (transform.localPosition.x > -270f && transform.localPosition.x < -130f && manager.answerstring[1] == string.Empty)
                {
                    manager.particle[1].gameObject.SetActive(false);
                    // Slots 1 and 3 set scale 1 again here, undoing the mirroring applied when an
                    // orb from those slots was picked up.
                    this.transform.localScale = new Vector3(1f, 1f, 1f);
                    manager.chosenorb.Add(gameObject.GetComponent<OrbDrag_121_AL>());
                    manager.answercolor[1] = ballcolor;
                    manager.answerstring[1] = ballnumber;
                    manager.mainorbshadow[1].SetActive(true);
                    answerpos = 1;
                    this.transform.SetParent(orbholder2.transform);
                    this.transform.localPosition = new Vector3(0f, 154f, 0f);
                    selforb.depth = 100;
                    glow.depth = 101;
                    glow2.depth = 99;
                    shadow.depth = 98;
                    selflabel.depth = 102;
                    manager.particle[1].gameObject.SetActive(true);
                }
                else if (transform.localPosition.x > -75f && transform.localPosition.x < 75f && manager.answerstring[2] == string.Empty)
                {
                    manager.particle[2].gameObject.SetActive(false);
                    manager.chosenorb.Add(gameObject.GetComponent<OrbDrag_121_AL>());
                    manager.answercolor[2] = ballcolor;
                    manager.answerstring[2] = ballnumber;
                    manager.mainorbshadow[2].SetActive(true);
                    answerpos = 2;
                    this.transform.SetParent(orbholder3.transform);
                    this.transform.localPosition = new Vector3(0f, 154f, 0f);
                    selforb.depth = 100;
                    glow.depth = 101;
                    glow2.depth = 99;
                    shadow.depth = 98;
                    selflabel.depth = 102;
                    manager.particle[2].gameObject.SetActive(true);
                }
                else if (transform.localPosition.x > 125f && transform.localPosition.x < 270f && manager.answerstring[3] == string.Empty)
                {
                    manager.particle[3].gameObject.SetActive(false);
                    this.transform.localScale = new Vector3(1f, 1f, 1f);
                    manager.chosenorb.Add(gameObject.GetComponent<OrbDrag_121_AL>());
                    manager.answercolor[3] = ballcolor;
                    manager.answerstring[3] = ballnumber;
                    manager.mainorbshadow[3].SetActive(true);
                    answerpos = 3;
                    this.transform.SetParent(orbholder4.transform);
                    this.transform.localPosition = new Vector3(0f, 154f, 0f);
                    selforb.depth = 100;
                    glow.depth = 101;
                    glow2.depth = 99;
                    shadow.depth = 98;
                    selflabel.depth = 102;
                    manager.particle[3].gameObject.SetActive(true);
                }
                else if (transform.localPosition.x > 330f && transform.localPosition.x < 500f && manager.answerstring[4] == string.Empty)
                {
                    manager.particle[4].gameObject.SetActive(false);
                    manager.chosenorb.Add(gameObject.GetComponent<OrbDrag_121_AL>());
                    manager.answercolor[4] = ballcolor;
                    manager.answerstring[4] = ballnumber;
                    manager.mainorbshadow[4].SetActive(true);
                    answerpos = 4;
                    this.transform.SetParent(orbholder5.transform);
                    this.transform.localPosition = new Vector3(0f, 154f, 0f);
                    selforb.depth = 100;
                    glow.depth = 101;
                    glow2.depth = 99;
                    shadow.depth = 98;
                    selflabel.depth = 102;
                    manager.particle[4].gameObject.SetActive(true);
                }
                else
                {
                    // Reached when the matching slot is taken or x lies in a gap. The orb tweens
                    // from where it was dropped back to defaultpos, gets its shadow back, loses
                    // its glow and returns to the resting depths.
                    tweenpos.to = defaultpos;
                    tweenpos.from = transform.localPosition;
                    tweenpos.ResetToBeginning();
                    tweenpos.PlayForward();
                    shadow.gameObject.SetActive(true);
                    TweenAlpha.Begin(glow.gameObject, 0.15f, 0f, 0f);
                    selforb.depth = 50;
                    glow.depth = 51;
                    glow2.depth = 49;
                    shadow.depth = 48;
                    selflabel.depth = 52;
                }
            }
            else
            {
                // Drops outside the y band return home the same way, whatever their x.
                tweenpos.to = defaultpos;
                tweenpos.from = transform.localPosition;
                tweenpos.ResetToBeginning();
                tweenpos.PlayForward();
                shadow.gameObject.SetActive(true);
                TweenAlpha.Begin(glow.gameObject, 0.15f, 0f, 0f);
                selforb.depth = 50;
                glow.depth = 51;
                glow2.depth = 49;
                shadow.depth = 48;
                selflabel.depth = 52;
            }
            // Lets the manager show the hint hand again, but only after a release, never during a
            // drag.
            manager.handbool = true;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
