using UnityEngine;
using System;

/// <summary>
/// Five-slot variant of the orb drag. Orbs that sit in slots a2 and a4 are mirrored horizontally
/// while held.
/// </summary>
public class OrbDrag_121 : MonoBehaviour
{
    public GameManager_P121 manager;
    public Vector3 defaultpos;
    public TweenPosition tweenpos;
    public int answerpos;

    public int ball;//used to tell manager which of the orbs went in the wrong space of answerarea

    public String ballcolor;
    public String ballnumber; // gets orb number  to send to manager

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


    // Use this for initialization
    void Start()
    {
        // The start position becomes the fixed home that every missed drop slides back to.
        defaultpos = gameObject.transform.localPosition;

    }



    void OnPress(bool isPressed)
    {
        // Only a placed orb sits at exactly local y 154, so this removes it from chosenorb before
        // it moves.
        if (gameObject.transform.localPosition.y == 154)//IF THE ORB IS ALREADY ON ANSRA REGION
        {
            manager.chosenorb.Remove(gameObject.GetComponent<OrbDrag_121>());
        }
        gameObject.transform.SetParent(defaultparent.transform);

        TweenAlpha.Begin(glow.gameObject, 0.15f, 1);

        gameObject.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
        // answerpos still holds the previous slot at this point, so an orb lifted from a2 or a4 is
        // shown at negative x scale while held.
        if (answerpos == 1 || answerpos == 3)
        {
            gameObject.transform.localScale = new Vector3(-1.4f, 1.4f, 1.4f);
        }
        selforb.depth = 120;
        glow.depth = 121;
        glow2.depth = 119;
        shadow.depth = 118;
        selflabel.depth = 122;
        shadow.gameObject.SetActive(false);

        // Release ends with scale 1 and no further scale change in this variant, unlike the
        // six-slot one.
        if (!(isPressed))
        {
            gameObject.transform.SetParent(defaultparent.transform);
            gameObject.transform.localScale = new Vector3(1, 1, 1);
            // The previous slot is freed first, so re-dropping on it finds it empty.
            if (answerpos >= 0)
            {
                manager.answercolor[answerpos] = string.Empty;//deregisters the orb color from answeraray and position on answerarray
                manager.answerstring[answerpos] = string.Empty;//deregisters the orbstring from answeraray and position on answerarray
                manager.mainorbshadow[answerpos].SetActive(false);
                answerpos = -1;//make it so manager recognizes thot this one orb slot is free
            }

            //IF ANSWER LOCATIONS ARE IN GREEN AREA
            if (transform.localPosition.y > -30) // to set a lower window to make it easier for tutorial  
            {
                if (transform.localPosition.y < 180)
                {
                    // Slot x ranges here are exclusive: -450..-320, -270..-130, -75..75, 125..270,
                    // 330..500, all within local y -30..180.
                    if (transform.localPosition.x > -450 && transform.localPosition.x < -320 && manager.answerstring[0] == string.Empty)//a1
                    {
                        manager.chosenorb.Add(gameObject.GetComponent<OrbDrag_121>());
                        manager.answercolor[0] = ballcolor;//registers the orb color to answeraray and position on answerarray

                        manager.answerstring[0] = ballnumber;//registers the orbnumber to answeraray and position on answerarray                                 
                        manager.mainorbshadow[0].SetActive(true);
                        answerpos = 0;
                        gameObject.transform.SetParent(orbholder1.transform);
                        // The y of 154 must stay equal to the value tested at the top of OnPress.
                        gameObject.transform.localPosition = new Vector3(0, 154, 0);
                 
                        //set these orbs to tiptop depth
                        selforb.depth = 100;
                        glow.depth = 101;
                        glow2.depth = 99;
                        shadow.depth = 98;
                        selflabel.depth = 102;
                    }
                    else if (transform.localPosition.x > -270 && transform.localPosition.x < -130 && manager.answerstring[1] == string.Empty)//a2
                    {
                        // This repeats the unit scale already set on release, so a2 and a4 end
                        // unmirrored.
                        gameObject.transform.localScale = new Vector3(1, 1, 1);
                        manager.chosenorb.Add(gameObject.GetComponent<OrbDrag_121>());
                        manager.answercolor[1] = ballcolor;//registers the orb color to answeraray and position on answerarray

                        manager.answerstring[1] = ballnumber;
                        manager.mainorbshadow[1].SetActive(true);
                        answerpos = 1;
                        gameObject.transform.SetParent(orbholder2.transform);
                        gameObject.transform.localPosition = new Vector3(0, 154, 0);

                        //set these orbs to tiptop depth
                        selforb.depth = 100;
                        glow.depth = 101;
                        glow2.depth = 99;
                        shadow.depth = 98;
                        selflabel.depth = 102;
                    }
                    else if (transform.localPosition.x > -75 && transform.localPosition.x < 75 && manager.answerstring[2] == string.Empty)//a3
                    {
                        manager.chosenorb.Add(gameObject.GetComponent<OrbDrag_121>());
                        manager.answercolor[2] = ballcolor;//registers the orb color to answeraray and position on answerarray

                        manager.answerstring[2] = ballnumber;
                        manager.mainorbshadow[2].SetActive(true);
                        answerpos = 2;
                        gameObject.transform.SetParent(orbholder3.transform);
                        gameObject.transform.localPosition = new Vector3(0, 154, 0);
                     
                        //set these orbs to tiptop depth
                        selforb.depth = 100;
                        glow.depth = 101;
                        glow2.depth = 99;
                        shadow.depth = 98;
                        selflabel.depth = 102;
                    }
                    else if (transform.localPosition.x > 125 && transform.localPosition.x < 270 && manager.answerstring[3] == string.Empty)//a4
                    {
                        gameObject.transform.localScale = new Vector3(1, 1, 1);
                        manager.chosenorb.Add(gameObject.GetComponent<OrbDrag_121>());
                        manager.answercolor[3] = ballcolor;
                        //registers the orb color to answeraray and position on answerarray

                        manager.answerstring[3] = ballnumber;
                        manager.mainorbshadow[3].SetActive(true);
                        answerpos = 3;
                        gameObject.transform.SetParent(orbholder4.transform);
                        gameObject.transform.localPosition = new Vector3(0, 154, 0);
                        selforb.depth = 100;
                        glow.depth = 101;
                        glow2.depth = 99;
                        shadow.depth = 98;
                        selflabel.depth = 102;
                    }
                    else if (transform.localPosition.x > 330 && transform.localPosition.x < 500 && manager.answerstring[4] == string.Empty)//a5
                    {
                        manager.chosenorb.Add(gameObject.GetComponent<OrbDrag_121>());
                        manager.answercolor[4] = ballcolor;//registers the orb color to answeraray and position on answerarray

                        manager.answerstring[4] = ballnumber;
                        manager.mainorbshadow[4].SetActive(true);
                        answerpos = 4;
                        gameObject.transform.SetParent(orbholder5.transform);
                        gameObject.transform.localPosition = new Vector3(0, 154, 0);
                        selforb.depth = 100;
                        glow.depth = 101;
                        glow2.depth = 99;
                        shadow.depth = 98;
                        selflabel.depth = 102;
                    }
                    else
                    {
                        // A miss tweens the orb from its drop point back home and restores home
                        // depths 48 to 52. Scale stays at 1.
                        tweenpos.to = defaultpos;
                        tweenpos.from = gameObject.transform.localPosition;
                        tweenpos.ResetToBeginning();
                        tweenpos.PlayForward();

                        shadow.gameObject.SetActive(true);
                        TweenAlpha.Begin(glow.gameObject, 0.15f, 0);
                        selforb.depth = 50;
                        glow.depth = 51;
                        glow2.depth = 49;
                        shadow.depth = 48;
                        selflabel.depth = 52;
                    }

                }
                else
                {
                    tweenpos.to = defaultpos;
                    tweenpos.from = gameObject.transform.localPosition;
                    tweenpos.ResetToBeginning();
                    tweenpos.PlayForward();

                    shadow.gameObject.SetActive(true);
                    TweenAlpha.Begin(glow.gameObject, 0.15f, 0);
                    selforb.depth = 50;
                    glow.depth = 51;
                    glow2.depth = 49;
                    shadow.depth = 48;
                    selflabel.depth = 52;
                }
            }
            else // if dropped below the answer area
            {
                tweenpos.to = defaultpos;
                tweenpos.from = gameObject.transform.localPosition;
                tweenpos.ResetToBeginning();
                tweenpos.PlayForward();

                shadow.gameObject.SetActive(true);
                TweenAlpha.Begin(glow.gameObject, 0.15f, 0);
                selforb.depth = 50;
                glow.depth = 51;
                glow2.depth = 49;
                shadow.depth = 48;
                selflabel.depth = 52;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
