/*
 * Turns vertical drags on a collider into stepping through a circular list of answer strings. Each
 * frame, Update adds the drag offset to currentAdjustment, snaps the box back, and spins the knob
 * sprite. Once the total passes ±0.5, it moves the index one step with wraparound, plays a tick,
 * enables the submit animator, flips the bar sprite, refreshes the labels through SetStrings and
 * clears the total.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnswerKnob_P268_AL : MonoBehaviour {
    AudioSource audioSource;
    public float dragRequirementToSwitch;
    public float currentAdjustment;
    public float spriteKnobRotationMultiplier = -1;
    public List<string> list_AnswerStrings = new List<string>();
    public GameManager_P268_AL manager;

    public UILabel node_Label;
    public UI2DSprite spriteKnob;
    public UI2DSprite spriteBar;
    public BoxCollider2D draggableBox;

    public AudioClip audio_Tick;

    int listInt;
    public Sprite[] spriteBarSpritesheet;

    //single structure style, rotating list
    UILabel lab1, lab2, lab3;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();

        // The three labels are the first three children of the fourth child, so the hierarchy
        // order must match.
        lab1 = transform.GetChild(3).GetChild(0).GetComponent<UILabel>();
        lab2 = transform.GetChild(3).GetChild(1).GetComponent<UILabel>();
        lab3 = transform.GetChild(3).GetChild(2).GetComponent<UILabel>();
    }

    // Update is called once per frame
    void Update()
    {
        // The offset becomes a fraction of a switch, e.g. y of 20 with dragRequirementToSwitch 80
        // adds 0.25.
        currentAdjustment += draggableBox.transform.localPosition.y / dragRequirementToSwitch;
        // Recentering makes the next frame's offset a fresh delta; otherwise the same offset would
        // be added every frame.
        draggableBox.transform.localPosition = Vector3.zero;

        //rotate knob sprite to indicate progress
        if (spriteKnob != null)
        {
            // One unit of adjustment is a full turn, e.g. 0.25 with multiplier -1 gives -90
            // degrees.
            spriteKnob.transform.rotation = Quaternion.Euler(0, 0, currentAdjustment * (360) * spriteKnobRotationMultiplier);
        }
        //if currentAdjustment is enough, progress to next string
        if (spriteBar != null)
        {
            // Switching is only checked when spriteBar is assigned.
            if (currentAdjustment > 0.5f || currentAdjustment < -0.5f)
            {
                //rotating list sub-program
                if (currentAdjustment > 0.5f)
                {
                    // Positive adjustment steps backward, wrapping from index 0 to the last.
                    if (listInt - 1 < 0)
                    {
                        listInt = list_AnswerStrings.Count - 1;
                    }
                    else
                    {
                        listInt--;
                    }

                    // The first answer change turns the submit animator on.
                    if (manager.buttonSubmit_Animator.enabled == false)
                    {
                        manager.buttonSubmit_Animator.enabled = true;
                    }

                    audioSource.PlayOneShot(audio_Tick);

                } else if (currentAdjustment < -0.5f)
                {
                    // Negative adjustment steps forward, wrapping from the last index to 0.
                    if (listInt + 1 > list_AnswerStrings.Count - 1)
                    {
                        listInt = 0;
                    }
                    else
                    {
                        listInt++;
                    }

                    if (manager.buttonSubmit_Animator.enabled == false)
                    {
                        manager.buttonSubmit_Animator.enabled = true;
                    }

                    audioSource.PlayOneShot(audio_Tick);
                }
                //END rotating list
                if (spriteBarSpritesheet[0] != null && spriteBar.sprite2D == spriteBarSpritesheet[1])
                {
                    spriteBar.sprite2D = spriteBarSpritesheet[0];
                }
                else if (spriteBarSpritesheet[1] != null && spriteBar.sprite2D == spriteBarSpritesheet[0])
                {
                    spriteBar.sprite2D = spriteBarSpritesheet[1];
                }
                SetStrings(listInt);
                // Clearing the total allows one step per crossing, so 0.7 still gives one step.
                currentAdjustment = 0;
            }
        }
    }

    /// <summary>
    /// Wraps only one place past either end: Count returns item 0 and -1 returns the last item.
    /// </summary>
    string GetStringFromList(int i)
    {
        if (i > list_AnswerStrings.Count - 1)
        {
            return list_AnswerStrings[0];
        }
        else if (i < 0)
        {
            return list_AnswerStrings[list_AnswerStrings.Count - 1];
        }
        else
        {
            return list_AnswerStrings[i];
        }
    }

    /// <summary>
    /// With three items and i = 0, lab1 shows item 1, lab2 item 0 and lab3 item 2.
    /// </summary>
    public void SetStrings(int i)
    {
        lab1.text = GetStringFromList(i + 1);
        lab2.text = GetStringFromList(i);
        lab3.text = GetStringFromList(i - 1);
        node_Label.text = lab2.text;

        node_Label.color = new Color(3f / 255f, 45f / 255f, 0f / 255f);
    }

    /// <summary>
    /// Leaves listInt and the labels unchanged.
    /// </summary>
    public void Reset()
    {
        currentAdjustment = 0f;
        draggableBox.transform.localPosition = Vector3.zero;
    }
}
