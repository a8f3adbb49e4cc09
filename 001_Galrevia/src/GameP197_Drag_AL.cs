/*
 * Lets a balloon be dragged into one of five stacked slots. On press it frees any slot it held by
 * setting the manager's matching empty flag. On release it picks a slot from its local x and y,
 * snaps there, copies its text into that slot's manager label (hidden) and records the slot in
 * space. A drop outside a free slot sends it back to the position saved in Start, and in the
 * tutorial its highlight is shown. The manager's empty1 to empty5 flags are the shared record of
 * which slots are taken.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameP197_Drag_AL : MonoBehaviour
{
    /// <summary>
    /// Holds the shared slot flags and slot labels, the hint hand and its timer, and the tutorial
    /// switch.
    /// </summary>
    public GameManager_P197_AL manager;

    // This script is applied to each of the 5 Balloon prefabs
    // That have separate text labels and will be dragged and dropped into their right place as per images

    // the object to enable when not answered in tutorial

    public GameObject highlight;


    /// <summary>
    /// The return point for a failed drop, captured once in Start.
    /// </summary>
    public Vector3 defaultpos;

    public UILabel childlabel;

    public UI2DSprite sprite;

    /// <summary>
    /// True while the balloon sits in a slot; on release, false turns the tutorial highlight on.
    /// </summary>
    public bool answeredin;

    /// <summary>
    /// The slot this balloon occupies, 1 to 5, or 0 when it is not placed.
    /// </summary>
    public int space;

    // Start is called before the first frame update
    void Start()
    {
        defaultpos = this.transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnPress(bool isPressed)
    {
        // stop hand motion on any press

        manager.handtimer = 0;

        manager.hand.SetActive(false);

        // scale this sprite to a little bigger on touching
        this.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);


        // free the place where this item was already there

        if (space == 1)
        {
            manager.empty1 = true;

            space = 0;
        }

        if (space == 2)
        {
            manager.empty2 = true;

            space = 0;
        }

        if (space == 3)
        {
            manager.empty3 = true;

            space = 0;
        }

        if (space == 4)
        {
            manager.empty4 = true;

            space = 0;

        }

        if (space == 5)
        {
            manager.empty5 = true;

            space = 0;
        }

        // On release basically
        if (isPressed == false)
        {
            manager.handtimer = 0;

            manager.hand.SetActive(false);

            // scale back this sprite to normal on release
            this.transform.localScale = new Vector3(1f, 1f, 1f);

            // check child position to correct drop location

            Debug.Log(this.transform.localPosition);


            // Only a drop inside this x column can land; each branch below also needs its slot to
            // be empty. The y bands do not overlap, so a drop over a taken slot ends in the last
            // else and goes home.
            if (this.transform.localPosition.x > -300f && this.transform.localPosition.x < 40f)

            {
                // For example, a release at y 700 over a free slot 5 snaps to y 775.
                if (this.transform.localPosition.y > 610f && this.transform.localPosition.y < 805f && manager.empty5 == true)
                {
                    manager.label5.text = childlabel.text;
                    manager.label5.enabled = false;
                    manager.empty5 = false;
                    this.transform.localPosition = new Vector3(0, 775, 0);

                    answeredin = true;
                    space = 5;

                    // Slot 5 draws at 12 and 13, down to slot 1 at 0 and 1, so a balloon in a
                    // lower-numbered slot draws under one in a higher-numbered slot; the label
                    // always sits one above its sprite.
                    sprite.depth = 12;
                    childlabel.depth = 13;
                    highlight.SetActive(false);
                }

                // 2 Balloon
                else if (this.transform.localPosition.y > 810f && this.transform.localPosition.y < 970f && manager.empty4 == true)
                {
                    manager.empty4 = false;
                    manager.label4.text = childlabel.text;
                    manager.label4.enabled = false;
                    this.transform.localPosition = new Vector3(0, 905, 0);

                    answeredin = true;
                    space = 4;

                    sprite.depth = 9;
                    childlabel.depth = 10;
                    highlight.SetActive(false);
                }


                // 3 Balloon
                else if (this.transform.localPosition.y > 970f && this.transform.localPosition.y < 1120f && manager.empty3 == true)
                {
                    manager.label3.enabled = false;
                    manager.empty3 = false;
                    manager.label3.text = childlabel.text;

                    this.transform.localPosition = new Vector3(0, 1031, 0);

                    answeredin = true;
                    space = 3;

                    sprite.depth = 6;
                    childlabel.depth = 7;
                    highlight.SetActive(false);
                }

                // 4 Balloon
                else if (this.transform.localPosition.y > 1120f && this.transform.localPosition.y < 1280f && this.transform.localPosition.y != 1276f && manager.empty2 == true)
                {
                    manager.label2.text = childlabel.text;
                    manager.empty2 = false;
                    manager.label2.enabled = false;
                    this.transform.localPosition = new Vector3(0, 1156, 0);

                    answeredin = true;
                    space = 2;

                    sprite.depth = 3;
                    childlabel.depth = 4;
                    highlight.SetActive(false);
                }

                // 5 Balloon
                else if (((this.transform.localPosition.y > 1290f && this.transform.localPosition.y < 1470f) || this.transform.localPosition.y == 1276f) && manager.empty1 == true)
                {
                    manager.label1.text = childlabel.text;
                    manager.empty1 = false;
                    manager.label1.enabled = false;
                    this.transform.localPosition = new Vector3(0, 1276, 0);
                    answeredin = true;
                    space = 1;

                    sprite.depth = 0;
                    childlabel.depth = 1;
                    highlight.SetActive(false);
                }

                else
                {
                    // An unplaced balloon draws at 51 and 52, above every placed one.
                    sprite.depth = 51;
                    childlabel.depth = 52;
                    this.transform.localPosition = defaultpos;
                    answeredin = false;
                }
            }
            else
            {
                sprite.depth = 51;
                childlabel.depth = 52;
                this.transform.localPosition = defaultpos;
                answeredin = false;
            }

            // The highlight stays hidden outside the tutorial, even after a missed drop.
            if (answeredin == false)
            {
                if (manager.istutorial == true)
                {
                    highlight.SetActive(true);
                }
            }
            


        }

    }

}
