/*
 * Controls one draggable answer token, drawn as a gear or a nut with a value label, for the game
 * variants chosen by the is231 and is237 flags. A setup method parses the value and sprite and
 * parks the token off screen, and PutOptionInScreen then pops it in at its question position.
 * Pressing lifts and enlarges the token and, if it sits on a slot, asks the manager to take it
 * out. Releasing either snaps it onto the slot that a slot trigger recorded in collidedObject and
 * isPlaceable, or tweens it back home.
 */
using System;
using UnityEngine;

public class P44_OptionScript_231_AL : MonoBehaviour
{
    public GameObject optionPanel;
    public GameObject optionSpriteObject;
    private UI2DSprite optionSpriteClass;
    public GameObject valueLabelObject;
    public GameObject outScreenPositionObject;
    public GameObject questionPositionObject;
    public Vector3 outScreenPosition;
    public Vector3 questionPosition;
    /// <summary>
    /// Holds the slot this token overlaps or occupies. A slot's trigger enter sets it, and lifting
    /// the token off a slot clears it.
    /// </summary>
    public GameObject collidedObject;
    /// <summary>
    /// Slot triggers set this true and false, and OnReleasingOption reads it to decide whether the
    /// token snaps to a slot.
    /// </summary>
    public bool isPlaceable;
    public bool isPlacedOnSlot;
    public string optionValue;
    public string optionSpriteType;
    public Sprite gearSprite;
    public Sprite nutSprite;
    public Sprite slotSprite;
    public bool is231;
    public bool is237;
    public P44_GameManager_231_AL gameManager231AL;
    public P44_GameManager_237_AL gameManager237AL;

    private void Start()
    {
    }

    public void OnPressingOption()
    {
        // Depth 19 draws the dragged token above the others. OnReleasingOption sets depth 18 when
        // the token goes back home.
        this.optionPanel.GetComponent<UIPanel>().depth = 19;
        TweenScale.Begin(this.optionSpriteObject, 0.1f, new Vector3(2f, 2f, 1f));
        // If both variant flags are true, both managers are told. If neither is true, only the
        // local state below changes.
        if (this.isPlacedOnSlot && this.collidedObject != null)
        {
            if (this.is231)
            {
                this.gameManager231AL.PutOptionOutSlot(base.gameObject, this.collidedObject);
            }
            if (this.is237)
            {
                this.gameManager237AL.PutOptionOutSlot(base.gameObject, this.collidedObject);
            }
            this.collidedObject = null;
            this.isPlacedOnSlot = false;
        }
    }

    public void OnReleasingOption()
    {
        if (this.isPlaceable)
        {
            Debug.Log("put option in slot");
            // Depends on collidedObject being set whenever isPlaceable is true, which the slot
            // trigger does in the same step.
            this.optionSpriteObject.transform.localPosition = this.collidedObject.transform.localPosition;
            if (this.is231)
            {
                this.gameManager231AL.PutOptionInSlotAndCheckIsCorrect(base.gameObject, this.collidedObject);
            }
            if (this.is237)
            {
                this.gameManager237AL.PutOptionInSlotAndCheckIsCorrect(base.gameObject, this.collidedObject);
            }
            this.isPlaceable = false;
            this.isPlacedOnSlot = true;
            return;
        }
        Debug.Log("put option back initial position");
        this.optionPanel.GetComponent<UIPanel>().depth = 18;
        // Eases back over 0.3 s to the position cached at setup, while the scale drops from 2 to
        // the resting 1.8.
        UITweener tween = TweenPosition.Begin(this.optionSpriteObject, 0.3f, this.questionPosition);
        tween.method = UITweener.Method.EaseInOut;
        TweenScale.Begin(this.optionSpriteObject, 0.1f, new Vector3(1.8f, 1.8f, 1f));
        this.isPlacedOnSlot = false;
    }

    public void SetUpOptionObject231(string in_optionString, GameObject in_questionPositionObject)
    {
        this.optionSpriteClass = this.optionSpriteObject.GetComponent<UI2DSprite>();
        this.isPlaceable = false;
        this.isPlacedOnSlot = false;
        this.AnalysisValueAndSpriteType(in_optionString);
        this.questionPositionObject = in_questionPositionObject;
        this.questionPosition = in_questionPositionObject.transform.localPosition;
        this.valueLabelObject.GetComponent<UILabel>().text = this.optionValue;
        this.SetUpSprite(this.optionSpriteType);
        // Order matters here. The type must be parsed before SetUpSprite runs, and the token goes
        // off screen last so it stays hidden until PutOptionInScreen.
        this.SetUpOptionSprite231();
        this.PutOptionOutScreen();
    }

    public void SetUpOptionObject237(string in_optionString, GameObject in_questionPositionObject)
    {
        this.optionSpriteClass = this.optionSpriteObject.GetComponent<UI2DSprite>();
        this.isPlaceable = false;
        this.isPlacedOnSlot = false;
        // The nut sprite is set first and the whole string becomes the value. SetUpSprite below
        // replaces the sprite only if optionSpriteType holds G or N.
        this.SetUpOptionSprite237();
        this.optionValue = in_optionString;
        this.questionPositionObject = in_questionPositionObject;
        this.questionPosition = in_questionPositionObject.transform.localPosition;
        this.valueLabelObject.GetComponent<UILabel>().text = this.optionValue;
        this.SetUpSprite(this.optionSpriteType);
        this.PutOptionOutScreen();
    }

    private void SetUpOptionSprite231()
    {
        this.optionSpriteClass.MakePixelPerfect();
        this.optionSpriteObject.transform.localScale = new Vector3(1.8f, 1.8f, 1f);
        this.valueLabelObject.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
    }

    private void SetUpOptionSprite237()
    {
        this.optionSpriteClass.sprite2D = this.nutSprite;
        this.optionSpriteClass.MakePixelPerfect();
        this.optionSpriteObject.transform.localScale = new Vector3(1.8f, 1.8f, 1f);
        this.valueLabelObject.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
    }

    /// <summary>
    /// "5G" gives type G and value "5", and "3n" gives N and "3". "7" leaves the type unchanged
    /// with value "7". G is checked first, so "2gn" gives G with value "2n".
    /// </summary>
    public void AnalysisValueAndSpriteType(string in_optionString)
    {
        string optionString = in_optionString;
        if (optionString.Contains("G") || optionString.Contains("g"))
        {
                this.optionSpriteType = "G";
            optionString = optionString.Replace("G", string.Empty);
            optionString = optionString.Replace("g", string.Empty);
        }
        else if (optionString.Contains("N") || optionString.Contains("n"))
        {
                this.optionSpriteType = "N";
            optionString = optionString.Replace("N", string.Empty);
            optionString = optionString.Replace("n", string.Empty);
        }
        this.optionValue = optionString;
    }

    private void SetUpSprite(string in_spriteType)
    {
        this.optionSpriteClass.enabled = true;
        if (in_spriteType == "G" || in_spriteType == "g")
        {
            this.optionSpriteClass.sprite2D = this.gearSprite;
            // Gear sprites get a fixed size of 180 by 192 and nut sprites 180 by 173. Any other
            // type still enables the sprite but leaves its image and size unchanged.
            this.SetUpSpriteSize(this.optionSpriteObject, 180, 192);
            return;
        }
        if (in_spriteType == "N" || in_spriteType == "n")
        {
            this.optionSpriteClass.sprite2D = this.nutSprite;
            this.SetUpSpriteSize(this.optionSpriteObject, 180, 173);
        }
    }

    public void OnOffCollider(bool in_isOnOff)
    {
        this.optionSpriteObject.GetComponent<BoxCollider2D>().enabled = in_isOnOff;
    }

    public void PutOptionOutScreen()
    {
        // Parks the token at x = -1300 in its parent's space, out of view until it is shown.
        this.optionSpriteObject.transform.localPosition = new Vector3(-1300f, 0f, 0f);
    }

    public void PutOptionInScreen()
    {
        // Starts at 0.1 scale at the question object's current position and turns on the collider
        // used for drag hits. It then grows to 1.8 over 0.2 s.
        this.optionSpriteObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        this.optionSpriteObject.transform.localPosition = this.questionPositionObject.transform.localPosition;
        this.OnOffCollider(true);
        TweenScale.Begin(this.optionSpriteObject, 0.2f, new Vector3(1.8f, 1.8f, 1.8f));
    }

    private void SetUpSpriteSize(GameObject in_spriteObject, int in_width, int in_height)
    {
        in_spriteObject.GetComponent<UI2DSprite>().width = in_width;
        in_spriteObject.GetComponent<UI2DSprite>().height = in_height;
    }

    public void MakeSpritePixelPerfect()
    {
        this.optionSpriteClass.MakePixelPerfect();
    }
}
