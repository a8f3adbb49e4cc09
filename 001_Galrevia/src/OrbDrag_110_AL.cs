/*
 * Lets the player drag an orb into one of six answer slots held by a shared manager, while driving
 * the manager's hint hand and per-slot particle objects. NGUI calls OnPress with true on touch and
 * false on release; any press or release resets manager.handtimer and hides manager.hand, and each
 * release ends by setting manager.handbool. The press half lifts the orb out of any slot and
 * brings it to the front. The release half frees the held slot, then tests the drop point against
 * six x ranges inside a y band. A hit on an empty slot records ballcolor and ballnumber at that
 * index and re-enables that slot's particle object; a miss tweens the orb back to its start.
 */
using UnityEngine;
using System;

public class OrbDrag_110_AL : MonoBehaviour
{
    /// <summary>
    /// Shared by every orb: answerstring, answercolor, mainorbshadow and particle are indexed by
    /// slot 0–5, and an empty answerstring entry marks a slot free.
    /// </summary>
    public GameManager_P110_AL manager;
    /// <summary>
    /// Set in Start relative to the starting parent and used as the target of every return tween.
    /// </summary>
    public Vector3 defaultpos;
    /// <summary>
    /// Rewritten and reset before each return so it always starts from the current release point.
    /// </summary>
    public TweenPosition tweenpos;
    /// <summary>
    /// Slot index 0–5 this orb holds, or -1 after release frees it; the manager entries at this
    /// index are cleared on every release.
    /// </summary>
    public int answerpos;

    public int ball;//used to tell manager which of the orbs went in the wrong space of answerarea

    /// <summary>
    /// Copied into manager.answercolor at the chosen slot, alongside ballnumber in answerstring.
    /// </summary>
    public String ballcolor;
    public String ballnumber; // gets orb number  to send to manager

    /// <summary>
    /// Holders for slots a1 to a6 in order; a seated orb is placed at local (0,154,0) under one of
    /// these.
    /// </summary>
    public GameObject orbholder1;
    public GameObject orbholder2;
    public GameObject orbholder3;
    public GameObject orbholder4;
    public GameObject orbholder5;
    public GameObject orbholder6;

    /// <summary>
    /// Parent while held and at rest; drop ranges are tested in its local space.
    /// </summary>
    public GameObject defaultparent;
    /// <summary>
    /// Depth bands per state: held 118–122, seated 98–102, resting 48–52, with the same order of
    /// shadow, glow2, orb, glow and label in each.
    /// </summary>
    public UI2DSprite selforb;
    public UI2DSprite shadow;
    public UI2DSprite glow;
    public UI2DSprite glow2;

    public UILabel selflabel;

    // Use this for initialization
    void Start()
    {
        // Recorded before any drag so misses return to a fixed spot.
        defaultpos = gameObject.transform.localPosition;

    }



    /// <summary>
    /// NGUI fires this twice per drag, once with true on touch and once with false on release, so
    /// the code above the isPressed check runs both times.
    /// </summary>
    void OnPress(bool isPressed)
    {
        // Any touch on an orb restarts the manager's hand timer and hides the hand at once.
        manager.handtimer = 0;
        manager.hand.SetActive(false);
        // Only a seated orb sits at local y 154, so this removes it from chosenorb when it is
        // picked up.
        if (gameObject.transform.localPosition.y == 154)//IF THE ORB IS ALREADY ON ANSRA REGION
        {
            manager.chosenorb.Remove(gameObject.GetComponent<OrbDrag_110_AL>());
        }
        // Default SetParent keeps the world position, so localPosition becomes relative to
        // defaultparent.
        gameObject.transform.SetParent(defaultparent.transform);

        // Glow fades in over 0.15 seconds while held, and is faded back to 0 on a miss.
        TweenAlpha.Begin(glow.gameObject, 0.15f, 1);

        gameObject.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
        shadow.gameObject.SetActive(false);

        // Drawn above seated and resting orbs while dragged.
        selforb.depth = 120;
        glow.depth = 121;
        glow2.depth = 119;
        shadow.depth = 118;
        selflabel.depth = 122;

        // Release: decide between a slot and returning home.
        if (!(isPressed))
        {
            gameObject.transform.localScale = new Vector3(1, 1, 1);
          
            // Ensures the drop point is read in defaultparent space before the range checks.
            gameObject.transform.SetParent(defaultparent.transform);

            // Clearing the old slot first lets the orb land back in the slot it just left, since
            // its answerstring entry is now empty.
            if(answerpos >= 0)
            {
                manager.answercolor[answerpos] = string.Empty;//deregisters the orb color from answeraray and position on answerarray
                manager.answerstring[answerpos] = string.Empty;//deregisters the orbstring from answeraray and position on answerarray
                manager.mainorbshadow[answerpos].SetActive(false);
                answerpos = -1;//make it so manager recognizes thot this one orb slot is free
            }

            //IF ANSWER LOCATIONS ARE IN GREEN AREA
            if (transform.localPosition.y > -30) // to set a lower window to make it easier for tutorial  
            {
                // Drops count only in the band -30 < y < 180; outside it the orb returns home.
                if (transform.localPosition.y < 180)
                {
                    // Slot x ranges are open and leave gaps: a1 (-540,-390), a2 (-320,-200), a3
                    // (-120,0), a4 (30,180), a5 (210,360), a6 (380,530). A release at x = 100, y =
                    // 50 fills a4 if answerstring[3] is empty; x = 15 sits in a gap and returns
                    // home, as does a slot already taken.
                    if (transform.localPosition.x > -540 && transform.localPosition.x < -390 && manager.answerstring[0] == string.Empty)//a1
                    {
						// Switched off here and on again at the end of the branch, so the slot's
						// effect object is re-enabled on every placement even if it was already
						// active.
						manager.particle[0].gameObject.SetActive(false);
                        // Added on placement, removed on the orb's next press through the y == 154
                        // check.
                        manager.chosenorb.Add(gameObject.GetComponent<OrbDrag_110_AL>());
                        manager.answercolor[0] = ballcolor;//registers the orb color to answeraray and position on answerarray
                      
                        manager.answerstring[0] = ballnumber;//registers the orbnumber to answeraray and position on answerarray                                 
                        manager.mainorbshadow[0].SetActive(true);
                        answerpos = 0;
                        // Parent and fixed offset snap the orb onto the slot regardless of the
                        // release point.
                        gameObject.transform.SetParent(orbholder1.transform);
                        gameObject.transform.localPosition = new Vector3(0, 154, 0);
                        // 1.25 marks a seated orb, between held 1.4 and resting 0.9.
                        gameObject.transform.localScale = new Vector3(1.25f, 1.25f, 1f);
     
                        //set these orbs to tiptop depth
                        selforb.depth = 100;
                        glow.depth = 101;
                        glow2.depth = 99;
                        shadow.depth = 98;
                        selflabel.depth = 102;
						// Re-enabled only after the orb is seated and its depths set.
						manager.particle[0].gameObject.SetActive(true);
                    }
                    else if (transform.localPosition.x > -320 && transform.localPosition.x < -200 && manager.answerstring[1] == string.Empty)//a2
                    {
						// Same steps as a1 with index 1 and orbholder2; the particle index, array
						// index, answerpos and holder must all agree in each branch.
						manager.particle[1].gameObject.SetActive(false);
                        manager.chosenorb.Add(gameObject.GetComponent<OrbDrag_110_AL>());
                        manager.answercolor[1] = ballcolor;//registers the orb color to answeraray and position on answerarray
                     
                        manager.answerstring[1] = ballnumber;
                        manager.mainorbshadow[1].SetActive(true);
                        answerpos = 1;
                        gameObject.transform.SetParent(orbholder2.transform);
                        gameObject.transform.localPosition = new Vector3(0, 154, 0);
                        gameObject.transform.localScale = new Vector3(1.25f, 1.25f, 1f);

                        //set these orbs to tiptop depth
                        selforb.depth = 100;
                        glow.depth = 101;
                        glow2.depth = 99;
                        shadow.depth = 98;
                        selflabel.depth = 102;
						manager.particle[1].gameObject.SetActive(true);
                    }
                    else if (transform.localPosition.x > -120 && transform.localPosition.x < 0 && manager.answerstring[2] == string.Empty)//a3
                    {
						manager.particle[2].gameObject.SetActive(false);
                        manager.chosenorb.Add(gameObject.GetComponent<OrbDrag_110_AL>());
                        manager.answercolor[2] = ballcolor;//registers the orb color to answeraray and position on answerarray
                       
                        manager.answerstring[2] = ballnumber;
                        manager.mainorbshadow[2].SetActive(true);
                        answerpos = 2;
                        gameObject.transform.SetParent(orbholder3.transform);
                        gameObject.transform.localPosition = new Vector3(0, 154, 0);
                        gameObject.transform.localScale = new Vector3(1.25f, 1.25f, 1f);
                        //set these orbs to tiptop depth
                        selforb.depth = 100;
                        glow.depth = 101;
                        glow2.depth = 99;
                        shadow.depth = 98;
                        selflabel.depth = 102;
						manager.particle[2].gameObject.SetActive(true);
                    }
                    else if (transform.localPosition.x > 30 && transform.localPosition.x < 180 && manager.answerstring[3] == string.Empty)//a4
                    {
						manager.particle[3].gameObject.SetActive(false);
                        manager.chosenorb.Add(gameObject.GetComponent<OrbDrag_110_AL>());
                        manager.answercolor[3] = ballcolor;
                        //registers the orb color to answeraray and position on answerarray
                       
                        manager.answerstring[3] = ballnumber;
                        manager.mainorbshadow[3].SetActive(true);
                        answerpos = 3;
                        gameObject.transform.SetParent(orbholder4.transform);
                        gameObject.transform.localPosition = new Vector3(0, 154, 0);
                        gameObject.transform.localScale = new Vector3(1.25f, 1.25f, 1f);
                        selforb.depth = 100;
                        glow.depth = 101;
                        glow2.depth = 99;
                        shadow.depth = 98;
                        selflabel.depth = 102;
						manager.particle[3].gameObject.SetActive(true);
                    }
                    else if (transform.localPosition.x > 210 && transform.localPosition.x < 360 && manager.answerstring[4] == string.Empty)//a5
                    {
						manager.particle[4].gameObject.SetActive(false);
                        manager.chosenorb.Add(gameObject.GetComponent<OrbDrag_110_AL>());
                        manager.answercolor[4] = ballcolor;//registers the orb color to answeraray and position on answerarray
                      
                        manager.answerstring[4] = ballnumber;
                        manager.mainorbshadow[4].SetActive(true);
                        answerpos = 4;
                        gameObject.transform.SetParent(orbholder5.transform);
                        gameObject.transform.localPosition = new Vector3(0, 154, 0);
                        gameObject.transform.localScale = new Vector3(1.25f, 1.25f, 1f);
                        selforb.depth = 100;
                        glow.depth = 101;
                        glow2.depth = 99;
                        shadow.depth = 98;
                        selflabel.depth = 102;
						manager.particle[4].gameObject.SetActive(true);
                    }
                    else if (transform.localPosition.x > 380 && transform.localPosition.x < 530 && manager.answerstring[5] == string.Empty)//a6
                    {
						manager.particle[5].gameObject.SetActive(false);
                        manager.chosenorb.Add(gameObject.GetComponent<OrbDrag_110_AL>());
                        manager.answercolor[5] = ballcolor;//registers the orb color to answeraray and position on answerarray
                      
                        manager.answerstring[5] = ballnumber;
                        manager.mainorbshadow[5].SetActive(true);
                        answerpos = 5;
                        // Slot a6 uses orbholder6 as its parent.
                        gameObject.transform.SetParent(orbholder6.transform);
                        gameObject.transform.localPosition = new Vector3(0, 154, 0);
                        gameObject.transform.localScale = new Vector3(1.25f, 1.25f, 1f);
                        selforb.depth = 100;
                        glow.depth = 101;
                        glow2.depth = 99;
                        shadow.depth = 98;
                        selflabel.depth = 102;
						manager.particle[5].gameObject.SetActive(true);
                    }
                    else//IF MISSED SLOT
                    {
                        // Gap or taken slot: tween from the release point back to defaultpos,
                        // restarted from the beginning each time.
                        tweenpos.to = defaultpos;
                        tweenpos.from = gameObject.transform.localPosition;
                        tweenpos.ResetToBeginning();
                        tweenpos.PlayForward();


                        // Resting look: smaller scale, shadow back on, lowest depth band.
                        gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
                        shadow.gameObject.SetActive(true);
                        selforb.depth = 50;
                        glow.depth = 51;
                        glow2.depth = 49;
                        shadow.depth = 48;
                        selflabel.depth = 52;

                        TweenAlpha.Begin(glow.gameObject, 0.15f, 0);
                    }

                }
                else
                {
                // Released at or above y 180: same return as a miss.
                tweenpos.to = defaultpos;
                    tweenpos.from = gameObject.transform.localPosition;
                    tweenpos.ResetToBeginning();
                    tweenpos.PlayForward();


                gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
                    shadow.gameObject.SetActive(true);
                    selforb.depth = 50;
                    glow.depth = 51;
                    glow2.depth = 49;
                    shadow.depth = 48;
                    selflabel.depth = 52;
                    TweenAlpha.Begin(glow.gameObject, 0.15f, 0);
                }
                }
            else // if dropped below the answer area
            {
                // Released at or below y -30: same return, same resting look.
                tweenpos.to = defaultpos;
                tweenpos.from = gameObject.transform.localPosition;
                tweenpos.ResetToBeginning();
                tweenpos.PlayForward();


            gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
                shadow.gameObject.SetActive(true);
                selforb.depth = 50;
                glow.depth = 51;
                glow2.depth = 49;
                shadow.depth = 48;
                selflabel.depth = 52;
                TweenAlpha.Begin(glow.gameObject, 0.15f, 0);
            }
			// Set after every release, whether the orb was seated or sent home.
			manager.handbool = true;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
