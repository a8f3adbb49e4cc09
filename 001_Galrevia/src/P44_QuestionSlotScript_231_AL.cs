/*
 * Controls one place in a question row, which is either a fixed display tile showing a gear or nut
 * with its value, or an empty slot that takes a dropped answer token. Trigger events from
 * colliders tagged One tell the token's option script, found on the collider's parent, whether it
 * may snap here. On release, the token reports the placement to its game manager. The 231 setups
 * parse a type letter from the string, while the 237 setups always draw a nut and keep the string
 * whole.
 */
using System;
using UnityEngine;

public class P44_QuestionSlotScript_231_AL : MonoBehaviour
{
    public GameObject questionOptionParent;
    public GameObject optionSpriteObject;
    private UI2DSprite optionSpriteClass;
    public GameObject valueLabelObject;
    public GameObject collidedObject;
    public string optionValue;
    public string optionSpriteType;
    /// <summary>
    /// The slot setups and ResetData set the user input to "0" and the user sprite type to empty.
    /// </summary>
    public string userInputValue;
    public string userSpriteType;
    public bool isSlot;
    public bool isFilled;
    public bool isCorrect;
    public Sprite gearSprite;
    public Sprite nutSprite;
    public Sprite slotSprite;

    private void Start()
    {
        // The rotation tween starts switched off, and every setup method switches it off again.
        this.optionSpriteObject.GetComponent<TweenRotation>().enabled = false;
    }

    private void OnTriggerEnter2D(Collider2D in_object)
    {
        // Only colliders tagged One count, and their parent must carry P44_OptionScript_231_AL.
        // The token learns which slot it touches so that a release can snap it there.
        if (in_object.gameObject.tag == "One")
        {
            Debug.Log("slot detect an option");
            this.collidedObject = in_object.gameObject;
            in_object.gameObject.transform.parent.gameObject.GetComponent<P44_OptionScript_231_AL>().isPlaceable = true;
            in_object.gameObject.transform.parent.gameObject.GetComponent<P44_OptionScript_231_AL>().collidedObject = base.gameObject;
        }
    }

    private void OnTriggerExit2D(Collider2D in_object)
    {
        if (in_object.gameObject.tag == "One")
        {
            Debug.Log("slot exit an option");
            // Only isPlaceable is cleared on the token. Its collidedObject still names this slot,
            // but OnReleasingOption skips the snap because isPlaceable is false.
            this.collidedObject = null;
            in_object.gameObject.transform.parent.gameObject.GetComponent<P44_OptionScript_231_AL>().isPlaceable = false;
        }
    }

    public void SetUpQuestionObject231(string in_optionString)
    {
        this.optionSpriteClass = this.optionSpriteObject.GetComponent<UI2DSprite>();
        this.isSlot = false;
        this.AnalysisValueAndSpriteType(in_optionString);
        // Display tiles turn off the collider so tokens do not register on them. The rotation
        // tween is stopped and the rotation reset to zero.
        this.OnOffCollider(false);
        this.optionSpriteObject.GetComponent<TweenRotation>().enabled = false;
        Quaternion localRotation = Quaternion.Euler(0f, 0f, 0f);
        this.optionSpriteObject.transform.localRotation = localRotation;
        this.valueLabelObject.GetComponent<UILabel>().text = this.optionValue;
        this.SetUpSprite(this.optionSpriteType);
    }

    public void SetUpOptionSlot231(string in_optionString)
    {
        this.optionSpriteClass = this.optionSpriteObject.GetComponent<UI2DSprite>();
        this.isSlot = true;
        this.isFilled = false;
        this.isCorrect = false;
        // A fresh slot is empty, not correct, with input "0". It is drawn with the slot sprite at
        // 150 by 150 and a blank label, while optionValue keeps the parsed value.
        this.userInputValue = "0";
        this.userSpriteType = string.Empty;
        this.AnalysisValueAndSpriteType(in_optionString);
        this.OnOffCollider(true);
        this.optionSpriteClass.sprite2D = this.slotSprite;
        this.valueLabelObject.GetComponent<UILabel>().text = string.Empty;
        this.SetUpSpriteSize(this.optionSpriteObject, 150, 150);
        this.optionSpriteObject.GetComponent<TweenRotation>().enabled = false;
    }

    public void SetUpQuestionObject237(string in_optionString)
    {
        this.optionSpriteClass = this.optionSpriteObject.GetComponent<UI2DSprite>();
        this.isSlot = false;
        // Unlike the 231 setup, the string is kept whole and the tile is always drawn as a nut.
        this.optionValue = in_optionString;
        this.OnOffCollider(false);
        this.optionSpriteObject.GetComponent<TweenRotation>().enabled = false;
        Quaternion localRotation = Quaternion.Euler(0f, 0f, 0f);
        this.optionSpriteObject.transform.localRotation = localRotation;
        this.valueLabelObject.GetComponent<UILabel>().text = this.optionValue;
        this.SetUpSprite("N");
    }

    public void SetUpOptionSlot237(string in_optionString)
    {
        this.optionSpriteClass = this.optionSpriteObject.GetComponent<UI2DSprite>();
        this.isSlot = true;
        this.isFilled = false;
        this.isCorrect = false;
        this.userInputValue = "0";
        this.userSpriteType = string.Empty;
        this.optionValue = in_optionString;
        this.OnOffCollider(true);
        this.optionSpriteClass.sprite2D = this.slotSprite;
        this.valueLabelObject.GetComponent<UILabel>().text = string.Empty;
        this.SetUpSpriteSize(this.optionSpriteObject, 150, 150);
        this.optionSpriteObject.GetComponent<TweenRotation>().enabled = false;
    }

    public void SetUpSlotSprite231()
    {
        // Resizes the sprite to its native pixel size, then scales it by 1.8. The 237 version
        // below switches to the nut sprite first.
        this.optionSpriteClass.MakePixelPerfect();
        this.optionSpriteObject.transform.localScale = new Vector3(1.8f, 1.8f, 1f);
    }

    public void SetUpSlotSprite237()
    {
        this.optionSpriteClass.sprite2D = this.nutSprite;
        this.optionSpriteClass.MakePixelPerfect();
        this.optionSpriteObject.transform.localScale = new Vector3(1.8f, 1.8f, 1f);
    }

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
        // The collider switched here is on questionOptionParent, not on the sprite object as in
        // the option script.
        this.questionOptionParent.GetComponent<BoxCollider2D>().enabled = in_isOnOff;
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

    public void ResetData()
    {
        // Clears slot and answer state only. Sprites, label text, the collider and optionValue
        // keep their current values.
        this.isSlot = false;
        this.isFilled = false;
        this.isCorrect = false;
        this.userInputValue = "0";
        this.userSpriteType = string.Empty;
    }
}
