/*
 * Lets the player drag an orb into one of six answer slots held by a shared manager. NGUI calls
 * OnPress with true on touch and false on release. The press half lifts the orb out of any slot
 * and brings it to the front. The release half clears the slot it held, then tests the drop point
 * against six x ranges inside a y band. A hit on an empty slot writes ballcolor and ballnumber
 * into the manager's arrays at that index and parents the orb to that holder; a miss tweens it
 * back to its start.
 */
using UnityEngine;
using System;

public class OrbDrag_110 : MonoBehaviour
{
    /// <summary>
    /// Shared by every orb: answerstring, answercolor and mainorbshadow are indexed by slot 0–5,
    /// and an empty string in answerstring is what marks a slot free.
    /// </summary>
    public GameManager_P110 manager;
    /// <summary>
    /// Captured once in Start relative to the starting parent; every missed drop tweens back here.
    /// </summary>
    public Vector3 defaultpos;
    /// <summary>
    /// Reused for each return trip; from and to are rewritten and the tween reset before every
    /// play.
    /// </summary>
    public TweenPosition tweenpos;
    /// <summary>
    /// Index 0–5 of the slot this orb occupies, or -1 once freed; the release path clears manager
    /// entries at this index, so it must match the slot the orb really holds.
    /// </summary>
    public int answerpos;

    public int ball;//used to tell manager which of the orbs went in the wrong space of answerarea

    /// <summary>
    /// Written into manager.answercolor at the slot index on a successful drop, and cleared to
    /// empty when the orb leaves.
    /// </summary>
    public String ballcolor;
    public String ballnumber; // gets orb number  to send to manager

    /// <summary>
    /// Parents for slots a1 to a6 in order; a seated orb sits at local (0,154,0) under one of
    /// these.
    /// </summary>
    public GameObject orbholder1;
    public GameObject orbholder2;
    public GameObject orbholder3;
    public GameObject orbholder4;
    public GameObject orbholder5;
    public GameObject orbholder6;

    /// <summary>
    /// Parent while dragging and at rest; the drop ranges below are measured in this parent's local
    /// space.
    /// </summary>
    public GameObject defaultparent;
    /// <summary>
    /// The four sprites and the label change depth as a group: dragging 118–122, seated 98–102,
    /// resting 48–52, keeping shadow under glow2 under the orb under glow under the label in each
    /// state.
    /// </summary>
    public UI2DSprite selforb;
    public UI2DSprite shadow;
    public UI2DSprite glow;
    public UI2DSprite glow2;

    public UILabel selflabel;

    // Use this for initialization
    void Start()
    {
        // Stored before any drag so the return tween has a fixed home.
        defaultpos = gameObject.transform.localPosition;

    }



    void OnPress(bool isPressed)
    {
        // 154 is the local y every slot placement assigns, so this detects an orb still seated
        // under a holder; it runs on both press and release because OnPress fires for each.
        if (gameObject.transform.localPosition.y == 154)//IF THE ORB IS ALREADY ON ANSRA REGION
        {
            manager.chosenorb.Remove(gameObject.GetComponent<OrbDrag_110>());
        }
        // SetParent keeps the world position by default, so localPosition is now in
        // defaultparent's space, which the range checks below rely on.
        gameObject.transform.SetParent(defaultparent.transform);

        TweenAlpha.Begin(glow.gameObject, 0.15f, 1);

        // While held the orb is enlarged and its shadow hidden.
        gameObject.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
        shadow.gameObject.SetActive(false);

        // Above the seated and resting bands so the held orb draws over every other orb.
        selforb.depth = 120;
        glow.depth = 121;
        glow2.depth = 119;
        shadow.depth = 118;
        selflabel.depth = 122;

        // Release: everything below decides where the orb ends up.
        if (!(isPressed))
        {
            gameObject.transform.localScale = new Vector3(1, 1, 1);
          
            // Repeats the press-time reparent so the drop point is read in defaultparent space.
            gameObject.transform.SetParent(defaultparent.transform);

            // Freeing the old slot first lets an orb be dropped back into the slot it just left,
            // since that slot's answerstring is now empty.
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
                // With the -30 check, a drop counts only in the band -30 < y < 180; outside it the
                // orb goes home.
                if (transform.localPosition.y < 180)
                {
                    // Slot x ranges are open intervals with gaps: a1 (-540,-390), a2 (-320,-200),
                    // a3 (-120,0), a4 (30,180), a5 (210,360), a6 (380,530). A drop at x = -450, y
                    // = 100 fills a1 if answerstring[0] is empty; x = -350 falls in a gap and
                    // returns home, as does a slot another orb already holds.
                    if (transform.localPosition.x > -540 && transform.localPosition.x < -390 && manager.answerstring[0] == string.Empty)//a1
                    {
                        // The orb joins chosenorb on placement and leaves it on its next press via
                        // the y == 154 check.
                        manager.chosenorb.Add(gameObject.GetComponent<OrbDrag_110>());
                        manager.answercolor[0] = ballcolor;//registers the orb color to answeraray and position on answerarray
                      
                        manager.answerstring[0] = ballnumber;//registers the orbnumber to answeraray and position on answerarray                                 
                        manager.mainorbshadow[0].SetActive(true);
                        answerpos = 0;
                        // Parent plus a fixed local offset snaps the orb onto the slot wherever it
                        // was released.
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
                    }
                    else if (transform.localPosition.x > -320 && transform.localPosition.x < -200 && manager.answerstring[1] == string.Empty)//a2
                    {
                        // Same steps as a1 with index 1 and orbholder2; each branch must keep the
                        // array index, answerpos and holder in step.
                        manager.chosenorb.Add(gameObject.GetComponent<OrbDrag_110>());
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
                    }
                    else if (transform.localPosition.x > -120 && transform.localPosition.x < 0 && manager.answerstring[2] == string.Empty)//a3
                    {
                        manager.chosenorb.Add(gameObject.GetComponent<OrbDrag_110>());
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
                    }
                    else if (transform.localPosition.x > 30 && transform.localPosition.x < 180 && manager.answerstring[3] == string.Empty)//a4
                    {
                        manager.chosenorb.Add(gameObject.GetComponent<OrbDrag_110>());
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
                    }
                    else if (transform.localPosition.x > 210 && transform.localPosition.x < 360 && manager.answerstring[4] == string.Empty)//a5
                    {
                        manager.chosenorb.Add(gameObject.GetComponent<OrbDrag_110>());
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
                    }
                    else if (transform.localPosition.x > 380 && transform.localPosition.x < 530 && manager.answerstring[5] == string.Empty)//a6
                    {
                        manager.chosenorb.Add(gameObject.GetComponent<OrbDrag_110>());
                        manager.answercolor[5] = ballcolor;//registers the orb color to answeraray and position on answerarray
                      
                        manager.answerstring[5] = ballnumber;
                        manager.mainorbshadow[5].SetActive(true);
                        answerpos = 5;
                        // Slot a6 parents the orb to orbholder6.
                        gameObject.transform.SetParent(orbholder6.transform);
                        gameObject.transform.localPosition = new Vector3(0, 154, 0);
                        gameObject.transform.localScale = new Vector3(1.25f, 1.25f, 1f);
                        selforb.depth = 100;
                        glow.depth = 101;
                        glow2.depth = 99;
                        shadow.depth = 98;
                        selflabel.depth = 102;
                    }
                    else//IF MISSED SLOT
                    {
                        // Gap or taken slot: the tween runs from the release point back to
                        // defaultpos; ResetToBeginning before PlayForward restarts it even if it
                        // ran before.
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

                        // Glow fades out, undoing the fade-in started on press.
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
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
