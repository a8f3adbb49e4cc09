/*
 * Runs one grid cell that is either a fixed question piece showing a value on a gear or nut, or an
 * empty slot that accepts a dragged option. The SetUpQuestionObject and SetUpOptionSlot methods
 * pick the role, and of the two only the slot setups turn the collider on. While a slot overlaps a
 * collider tagged "One", it marks the P44_OptionScript on that collider's parent as placeable and
 * points it at this slot; the option reads both on release. The slot setups and ResetData clear
 * the user answer fields and the isFilled and isCorrect flags.
 */
using System;
using UnityEngine;

public class P44_QuestionSlotScript : MonoBehaviour
{
    public GameObject questionOptionParent;
    public GameObject optionSpriteObject;
    private UI2DSprite optionSpriteClass;
    public GameObject valueLabelObject;
    public GameObject collidedObject;
    public String optionValue;
    public String optionSpriteType;
    public String userInputValue; //ユーザーが選んだ答え
    public String userSpriteType; //ユーザーが選んだ答えの種類

    public bool isSlot;
    public bool isFilled;
    public bool isCorrect;

    public Sprite gearSprite;
    public Sprite nutSprite;
    public Sprite slotSprite;




    void Start ()
    {
        // The rotation tween stays off until something enables it, and every setup method turns it
        // off again.
        optionSpriteObject.GetComponent<TweenRotation>().enabled = false;
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    void OnTriggerEnter2D(Collider2D in_object)
    {
        // Only colliders tagged "One" count. Their parent object must carry a P44_OptionScript for
        // the two assignments below.
        if (in_object.gameObject.tag == "One")
        {
            Debug.Log("slot detect an option" );
            collidedObject = in_object.gameObject;
            in_object.gameObject.transform.parent.gameObject.GetComponent<P44_OptionScript>().isPlaceable = true;
            // The option keeps this slot as collidedObject even after the exit callback, and
            // OnPressingOption uses it to take a placed option back out of the slot.
            in_object.gameObject.transform.parent.gameObject.GetComponent<P44_OptionScript>().collidedObject = this.gameObject;
        }
    }

    void OnTriggerExit2D(Collider2D in_object)
    {
        if (in_object.gameObject.tag == "One")
        {
            Debug.Log("slot exit an option");
            collidedObject = null;
            // Clearing isPlaceable makes a release away from the slot send the option back to its
            // question position.
            in_object.gameObject.transform.parent.gameObject.GetComponent<P44_OptionScript>().isPlaceable = false;
            
            
        }
    }
    
    

    

    /// <summary>
    /// 問題場面（ステージ１）データにセットアップ
    /// </summary>
    public void SetUpQuestionObject231(string in_optionString)
    {
        optionSpriteClass = optionSpriteObject.GetComponent<UI2DSprite>();

        isSlot = false;

        AnalysisValueAndSpriteType(in_optionString);
        // Question cells take no drops, so the collider is switched off.
        OnOffCollider(false);
        optionSpriteObject.GetComponent<TweenRotation>().enabled = false;
        Quaternion newQu = Quaternion.Euler(0f, 0f, 0f);
        // Clears any angle left by an earlier rotation tween before the value is shown.
        optionSpriteObject.transform.localRotation = newQu;
        valueLabelObject.GetComponent<UILabel>().text = optionValue;


        // With neither G nor N in the string, optionSpriteType keeps its old value, so the sprite
        // may stay as it was.
        SetUpSprite(optionSpriteType);
    }

    /// <summary>
    /// 問題場面（ステージ１）データにセットアップ
    /// </summary>
    public void SetUpOptionSlot231(string in_optionString)
    {
        optionSpriteClass = optionSpriteObject.GetComponent<UI2DSprite>();

        isSlot = true;
        isFilled = false;
        isCorrect = false;
        // An empty slot starts with answer "0" and no sprite type; ResetData restores the same
        // defaults.
        userInputValue = "0";
        userSpriteType = string.Empty;

        // The expected value and type are parsed but not shown: the label is blanked and the slot
        // sprite is drawn at a fixed 150x150.
        AnalysisValueAndSpriteType(in_optionString);
        OnOffCollider(true);
        optionSpriteClass.sprite2D = slotSprite;
        valueLabelObject.GetComponent<UILabel>().text = string.Empty;

        SetUpSpriteSize(optionSpriteObject, 150, 150);
        optionSpriteObject.GetComponent<TweenRotation>().enabled = false;
    }

    /// <summary>
    /// 問題場面（ステージ２）データにセットアップ
    /// </summary>
    public void SetUpQuestionObject237(string in_optionString)
    {
        optionSpriteClass = optionSpriteObject.GetComponent<UI2DSprite>();

        isSlot = false;

        // Stage 2 strings are stored whole without parsing, and the sprite is always the nut.
        optionValue = in_optionString;

        OnOffCollider(false);
        optionSpriteObject.GetComponent<TweenRotation>().enabled = false;
        Quaternion newQu = Quaternion.Euler(0f, 0f, 0f);
        optionSpriteObject.transform.localRotation = newQu;
        valueLabelObject.GetComponent<UILabel>().text = optionValue;


        SetUpSprite("N");
    }

    /// <summary>
    /// 問題場面（ステージ2）データにセットアップ
    /// </summary>
    public void SetUpOptionSlot237(string in_optionString)
    {
        optionSpriteClass = optionSpriteObject.GetComponent<UI2DSprite>();

        isSlot = true;
        isFilled = false;
        isCorrect = false;
        userInputValue = "0";
        userSpriteType = string.Empty;

        // Stored whole, without type parsing, as in SetUpQuestionObject237.
        optionValue = in_optionString;
        OnOffCollider(true);
        optionSpriteClass.sprite2D = slotSprite;
        valueLabelObject.GetComponent<UILabel>().text = string.Empty;

        SetUpSpriteSize(optionSpriteObject, 150, 150);
        optionSpriteObject.GetComponent<TweenRotation>().enabled = false;
    }

    public void SetUpSlotSprite231()
    {
        optionSpriteClass.MakePixelPerfect();
        optionSpriteObject.transform.localScale = new Vector3(1.8f, 1.8f, 1f);
    }

    public void SetUpSlotSprite237()
    {
        // Replaces whatever sprite is set, including the slot sprite, with the nut before sizing.
        optionSpriteClass.sprite2D = nutSprite;
        optionSpriteClass.MakePixelPerfect();
        optionSpriteObject.transform.localScale = new Vector3(1.8f, 1.8f, 1f);
    }

    /// <summary>
    /// 入力値　が入った文字列によって
    /// 数値と種類に分析
    /// </summary>
    /// <param name="in_optionString"></param>
    public void AnalysisValueAndSpriteType(String in_optionString)
    {
        String optionString = in_optionString;
        // The parsing matches P44_OptionScript: "g7" gives type "G" and value "7".
        if (optionString.Contains("G") || optionString.Contains("g"))
        {
            optionSpriteType = "G";
            optionString = optionString.Replace("G", string.Empty);
            optionString = optionString.Replace("g", string.Empty);
        }
        else if (optionString.Contains("N") || optionString.Contains("n"))
        {
            optionSpriteType = "N";
            optionString = optionString.Replace("N", string.Empty);
            optionString = optionString.Replace("n", string.Empty);
        }

        optionValue = optionString;
    }

    /// <summary>
    /// 種類によってSpriteを変更する
    /// </summary>
    /// <param name="in_spriteType"></param>
    private void SetUpSprite(String in_spriteType)
    {
        optionSpriteClass.enabled = true;
        if (in_spriteType == "G" || in_spriteType == "g")
        {
            optionSpriteClass.sprite2D = gearSprite;
            SetUpSpriteSize(optionSpriteObject, 180, 192);
        }
        else if (in_spriteType == "N" || in_spriteType == "n")
        {
            optionSpriteClass.sprite2D = nutSprite;
            SetUpSpriteSize(optionSpriteObject, 180, 173);
        }
    }

    public void OnOffCollider(bool in_isOnOff)
    {
        // Toggles the collider on questionOptionParent rather than on the sprite object.
        questionOptionParent.GetComponent<BoxCollider2D>().enabled = in_isOnOff;
    }

    private void SetUpSpriteSize(GameObject in_spriteObject, int in_width, int in_height)
    {
        in_spriteObject.GetComponent<UI2DSprite>().width = in_width;
        in_spriteObject.GetComponent<UI2DSprite>().height = in_height;
    }

    public void MakeSpritePixelPerfect()
    {
        optionSpriteClass.MakePixelPerfect();
    }

    /// <summary>
    /// ユーザーの入力データ・判定データをリセットする
    /// </summary>
    public void ResetData()
    {
        // Also clears isSlot, so the cell stops counting as a slot until SetUpOptionSlot231 or
        // SetUpOptionSlot237 runs again.
        isSlot = false;
        isFilled = false;
        isCorrect = false;
        userInputValue = "0";
        userSpriteType = string.Empty;
    }
}
