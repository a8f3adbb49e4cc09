/*
 * Lets the player drag a number piece onto one of the manager's slots, snapping it in place and
 * copying its label into that slot. On any press or release it first frees the slot it held. On
 * release it tests its local position against fixed drop zones and either snaps to a free slot or
 * returns to defaultpos. The manager's curdiff decides which three slots are in play.
 */
using UnityEngine;

public class NewBridgeDrag_AL : MonoBehaviour
{
    public GameManager_P203_AL manager;
    public Vector3 defaultpos;
    public UILabel childlabel;
    public UI2DSprite sprite;
    /// <summary>
    /// Slot currently held by this piece (1, 2, 3 or 5), or 0 when the piece is not in a slot.
    /// </summary>
    public int step;
    bool rememberpos;
    private void Start()
    {
    }
    private void Update()
    {

    }

    /// <summary>
    /// NGUI press callback, called on both press and release; either one hides the manager's hint
    /// hand and stops its timer.
    /// </summary>
    private void OnPress(bool isPressed)
    {
        manager.handtimer = 0f;
        manager.handbool = false;
        manager.hand.SetActive(false);
        // Leaving a slot, whether by picking the piece up or by dropping it, clears that slot's
        // text and marks it empty, so a placed piece can be moved again.
        if(step == 1)
        {
            
            manager.step1num.text = string.Empty;
            manager.Step1empty = true;
            
        }
        if(step == 2)
        {
            manager.step2num.text = string.Empty;
            manager.Step2empty = true;
        }
        if(step == 3)
        {
            
            manager.step3num.text = string.Empty;
            manager.Step3empty = true;
          
        }
        if(step == 5)
        {
            
            manager.step5num.text = string.Empty;
            manager.Step5empty = true;
           
        }
        step = 0;
        if (!isPressed)
        {
            // Drop zones lie in a band of local y from 720 to 920 and are split by x; a drop
            // outside the band or outside every zone sends the piece back to defaultpos.
            if (transform.localPosition.y >= 720 && transform.localPosition.y <= 920 )
            {
                // Levels 1 and 2 use slots 1, 2 and 3; for example a release at local (300, 800)
                // snaps to slot 2 if that slot is empty.
                if (manager.curdiff == 1 || manager.curdiff == 2)
                {
                    if (transform.localPosition.x >= -20 && transform.localPosition.x <= 120 && manager.Step1empty == true)
                    {
                        // Snaps to the slot's world position, while the zone tests use local
                        // coordinates.
                        transform.position = manager.step1.transform.position;
                        manager.Step1empty = false;
                        manager.step1num.text = childlabel.text;
                        step = 1;
                    }
                    else if (transform.localPosition.x >= 220 && transform.localPosition.x <= 360 && manager.Step2empty == true)
                    {
                        transform.position = manager.step2.transform.position;
                        manager.Step2empty = false;
                        manager.step2num.text = childlabel.text;
                        step = 2;
                    }
                    else if (transform.localPosition.x >= 440 && transform.localPosition.x <= 600 && manager.Step3empty == true)
                    {
                        transform.position = manager.step3.transform.position;
                        manager.Step3empty = false;
                        manager.step3num.text = childlabel.text;
                        step = 3;
                    }
                    else
                    {
                        transform.localPosition = defaultpos;
                    }
                }
                else if (manager.curdiff == 3 || manager.curdiff == 4 || manager.curdiff == 5)
                {
                    if (transform.localPosition.x >= -50 && transform.localPosition.x <= 80 && manager.Step1empty == true)
                    {
                        transform.position = manager.step1.transform.position;
                        manager.Step1empty = false;
                        manager.step1num.text = childlabel.text;
                        step = 1;
                    }
                    else if (transform.localPosition.x >= 230 && transform.localPosition.x <= 350 && manager.Step3empty == true)
                    {
                        transform.position = manager.step3.transform.position;
                        manager.Step3empty = false;
                        manager.step3num.text = childlabel.text;
                        step = 3;
                    }
                    else if (transform.localPosition.x >= 500 && transform.localPosition.x <= 610 && manager.Step5empty == true)
                    {
                        transform.position = manager.step5.transform.position;
                        manager.Step5empty = false;
                        manager.step5num.text = childlabel.text;
                        step = 5;
                    }
                    else
                    {
                        transform.localPosition = defaultpos;
                    }
                }
                else
                {
                    transform.localPosition = defaultpos;
                }
            }
            else
            {
                transform.localPosition = defaultpos;
            }
            // Restarts the manager's idle hint timer after every release.
            manager.handbool = true;
        }
       
    }
}
