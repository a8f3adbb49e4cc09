/*
 * Lets a dragged UI piece drop into slots owned by the GameManager_P203_AL manager, snapping it
 * there and copying its child label's text into that slot's label. On each press or release it
 * first frees the slot it held, recorded in step. On release, its local position picks a slot:
 * curdiff chooses the slot set (1, 2, 3 or 1, 3, 5) and its x ranges. A taken slot or a drop
 * outside every range sends it back to defaultpos.
 */
using UnityEngine;

public class NewBridgeDrag : MonoBehaviour
{
    public GameManager_P203_AL manager;
    public Vector3 defaultpos;
    public UILabel childlabel;
    public UI2DSprite sprite;
    /// <summary>
    /// Slot the piece fills: 1, 2, 3 or 5, or 0 when it is in none.
    /// </summary>
    public int step;
    private bool rememberpos;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Receives both the press (true) and the release (false) of the piece.
    /// </summary>
    void OnPress(bool isPressed)
    {
        // Clearing runs on press too, so picking a piece up empties its slot at once and lets it
        // drop back into the same slot.
        if (step == 1)
        {
            manager.step1num.text = string.Empty;
            manager.Step1empty = true;
        }
        if (step == 2)
        {
            manager.step2num.text = string.Empty;
            manager.Step2empty = true;
        }
        if (step == 3)
        {
            manager.step3num.text = string.Empty;
            manager.Step3empty = true;
        }
        if (step == 5)
        {
            manager.step5num.text = string.Empty;
            manager.Step5empty = true;
        }
        step = 0;
        if (!isPressed)
        {

            // Only local y from 720 to 920 can reach a slot; for example y 800 and x 300 on
            // curdiff 1 fills slot 2 if it is free.
            if (this.transform.localPosition.y >= 720f && this.transform.localPosition.y <= 920f)
            {
                if (manager.curdiff == 1 || manager.curdiff == 2)
                {
                    if (this.transform.localPosition.x >= -20f && this.transform.localPosition.x <= 120f && manager.Step1empty)
                    {
                        // The ranges test local position, but the snap copies the slot object's
                        // world position.
                        this.transform.position = manager.step1.transform.position;
                        manager.Step1empty = false;
                        manager.step1num.text = childlabel.text;
                        step = 1;
                    }
                    else if (this.transform.localPosition.x >= 220f && this.transform.localPosition.x <= 360f && manager.Step2empty)
                    {
                        this.transform.position = manager.step2.transform.position;
                        manager.Step2empty = false;
                        manager.step2num.text = childlabel.text;
                        step = 2;
                    }
                    else if (this.transform.localPosition.x >= 440f && this.transform.localPosition.x <= 600f && manager.Step3empty)
                    {
                        this.transform.position = manager.step3.transform.position;
                        manager.Step3empty = false;
                        manager.step3num.text = childlabel.text;
                        step = 3;
                    }
                    else
                    {
                        this.transform.localPosition = defaultpos;
                    }
                }
                else if (manager.curdiff == 3 || manager.curdiff == 4 || manager.curdiff == 5)
                {
                    if (this.transform.localPosition.x >= -50f && this.transform.localPosition.x <= 80f && manager.Step1empty)
                    {
                        this.transform.position = manager.step1.transform.position;
                        manager.Step1empty = false;
                        manager.step1num.text = childlabel.text;
                        step = 1;
                    }
                    else if (this.transform.localPosition.x >= 230f && this.transform.localPosition.x <= 350f && manager.Step3empty)
                    {
                        this.transform.position = manager.step3.transform.position;
                        manager.Step3empty = false;
                        manager.step3num.text = childlabel.text;
                        step = 3;
                    }
                    else if (this.transform.localPosition.x >= 500f && this.transform.localPosition.x <= 610f && manager.Step5empty)
                    {
                        this.transform.position = manager.step5.transform.position;
                        manager.Step5empty = false;
                        manager.step5num.text = childlabel.text;
                        step = 5;
                    }
                    else
                    {
                        this.transform.localPosition = defaultpos;
                    }
                }
                else
                {
                    this.transform.localPosition = defaultpos;
                }
            }
            else
            {
                this.transform.localPosition = defaultpos;
            }


        }

    }
}
