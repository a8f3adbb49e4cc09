/*
 * Drives one draggable answer option that shows a value on a gear or nut sprite, built on NGUI
 * widgets. SetUpOptionObject231 or SetUpOptionObject237 fills the label and sprite and parks the
 * option off screen, and PutOptionInScreen later pops it in at its question position. Pressing
 * lifts and enlarges it, pulling it out of a slot if it sits in one. Releasing either drops it
 * into the slot that P44_QuestionSlotScript's trigger recorded or tweens it back home. The is231
 * and is237 flags pick which game manager hears of each move.
 */
using System;
using UnityEngine;

public class P44_OptionScript : MonoBehaviour
{
    public GameObject optionPanel;
    public GameObject optionSpriteObject;
    private UI2DSprite optionSpriteClass;
    public GameObject valueLabelObject;
    public GameObject outScreenPositionObject;
    public GameObject questionPositionObject;
    public Vector3 outScreenPosition;
    public Vector3 questionPosition;
    public GameObject collidedObject;
    /// <summary>
    /// A slot's trigger callbacks set this while the option overlaps that slot and clear it when
    /// the overlap ends; it decides which branch OnReleasingOption takes.
    /// </summary>
    public bool isPlaceable;
    public bool isPlacedOnSlot;
    public String optionValue;
    public String optionSpriteType;
    
    public Sprite gearSprite;
    public Sprite nutSprite;
    public Sprite slotSprite;

    /// <summary>
    /// The two flags are checked independently, so if both are true both managers receive every
    /// call.
    /// </summary>
    public bool is231;
    public bool is237;


    public P44_GameManager_231_New scriptManager231;
    public P44_GameManager_237_New scriptManager237;

    void Start ()
    {
        
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    /// <summary>
    /// カスタム　Oninputボタン（ボタンメソッド）
    /// </summary>
    public void OnPressingOption()
    {
        // Depth 19 raises this panel above the resting depth of 18 so the held option draws on
        // top; the go-home branch of OnReleasingOption sets it back to 18.
        optionPanel.GetComponent<UIPanel>().depth = 19;
        TweenScale.Begin(optionSpriteObject, 0.1f, new Vector3(2f, 2f, 1f));
        // When the option already sits in a slot, the manager is told to empty that slot before
        // the link is cleared, so one press both lifts and detaches the option.
        if (isPlacedOnSlot && collidedObject != null)
        {
            if (is231)
            {
                scriptManager231.PutOptionOutSlot(this.gameObject, collidedObject);
            }

            if (is237)
            {
                scriptManager237.PutOptionOutSlot(this.gameObject, collidedObject);
            }

            collidedObject = null;
            isPlacedOnSlot = false;
        }
        
    }

    public void OnReleasingOption()
    {
        // isPlaceable is true only while a slot's trigger reports an overlap, and that same
        // trigger set collidedObject to the slot.
        if (isPlaceable)
        {
            Debug.Log("put option in slot");
            // Snaps onto the slot's local position; the enlarged scale of 2 from the press is
            // kept.
            optionSpriteObject.transform.localPosition = collidedObject.transform.localPosition;
            if (is231)
            {
                scriptManager231.PutOptionInSlotAndCheckIsCorrect(this.gameObject, collidedObject);
            }

            if (is237)
            {
                scriptManager237.PutOptionInSlotAndCheckIsCorrect(this.gameObject, collidedObject);
            }
            isPlaceable = false;
            isPlacedOnSlot = true;
        }
        else
        {
            // Nothing overlapped, so the option eases back to the position cached at setup and
            // shrinks from 2 to its resting 1.8 scale.
            Debug.Log("put option back initial position");
            optionPanel.GetComponent<UIPanel>().depth = 18;
            UITweener tween = TweenPosition.Begin(optionSpriteObject, 0.3f, questionPosition);
            tween.method = UITweener.Method.EaseInOut;
            TweenScale.Begin(optionSpriteObject, 0.1f, new Vector3(1.8f, 1.8f, 1f));

            isPlacedOnSlot = false;
        }
        
    }

    /// <summary>
    /// 問題場面（ステージ１）データにセットアップ
    /// </summary>
    public void SetUpOptionObject231(string in_optionString, GameObject in_questionPositionObject)
    {
        optionSpriteClass = optionSpriteObject.GetComponent<UI2DSprite>();

        isPlaceable = false;
        isPlacedOnSlot = false;

        AnalysisValueAndSpriteType(in_optionString);
        questionPositionObject = in_questionPositionObject;
        questionPosition = in_questionPositionObject.transform.localPosition;
        valueLabelObject.GetComponent<UILabel>().text = optionValue;

        SetUpSprite(optionSpriteType);

        // Runs after SetUpSprite, so MakePixelPerfect acts on the gear or nut sprite just chosen,
        // and 1.8 becomes the resting scale.
        SetUpOptionSprite231();


        PutOptionOutScreen();
    }

    /// <summary>
    /// 問題場面（ステージ２）データにセットアップ
    /// </summary>
    public void SetUpOptionObject237(string in_optionString, GameObject in_questionPositionObject)
    {
        optionSpriteClass = optionSpriteObject.GetComponent<UI2DSprite>();

        isPlaceable = false;
        isPlacedOnSlot = false;

        // The type is not parsed from in_optionString here. The nut sprite is set first, and
        // SetUpSprite below swaps it only if optionSpriteType already holds G or N from before.
        SetUpOptionSprite237();
        optionValue = in_optionString;
       
        questionPositionObject = in_questionPositionObject;
        questionPosition = in_questionPositionObject.transform.localPosition;
        valueLabelObject.GetComponent<UILabel>().text = optionValue;

        SetUpSprite(optionSpriteType);

     
        PutOptionOutScreen();
    }

  
    private void SetUpOptionSprite231()
    {
        optionSpriteClass.MakePixelPerfect();
        optionSpriteObject.transform.localScale = new Vector3(1.8f, 1.8f, 1f);
        valueLabelObject.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
    }

    private void SetUpOptionSprite237()
    {
        optionSpriteClass.sprite2D = nutSprite;
        optionSpriteClass.MakePixelPerfect();
        optionSpriteObject.transform.localScale = new Vector3(1.8f, 1.8f, 1f);
        valueLabelObject.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
    }

    /// <summary>
    /// 入力値　が入った文字列によって
    /// 数値と種類に分析
    /// </summary>
    /// <param name="in_optionString"></param>
    public void AnalysisValueAndSpriteType(String in_optionString)
    {
        // Example: "G12" sets type "G" and value "12", and "n5" gives "N" and "5". G is tested
        // first, so "G3N" gives "G" and "3N". With neither letter, the whole string becomes the
        // value and optionSpriteType keeps its old value.
        String optionString = in_optionString;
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

        // Any other type leaves the sprite and its size unchanged, although the sprite is still
        // enabled.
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
        optionSpriteObject.GetComponent<BoxCollider2D>().enabled = in_isOnOff;
    }

    /// <summary>
    /// ゲーム開始前はオブジェクトを画面の外に置く
    /// </summary>
    public void PutOptionOutScreen()
    {
        // Local x -1300 keeps the option out of view until PutOptionInScreen runs.
        optionSpriteObject.transform.localPosition = new Vector3(-1300f,0f,0f);
    }

    /// <summary>
    /// ゲーム開始フラッグが入れたあと真ん中のところに現れる
    /// </summary>
    public void PutOptionInScreen()
    {
        // Starts tiny at the question object's current position and grows to 1.8 over 0.2 seconds.
        // Turning the sprite's collider on here allows trigger contacts with it.
        optionSpriteObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        optionSpriteObject.transform.localPosition = questionPositionObject.transform.localPosition;
        OnOffCollider(true);
        TweenScale.Begin(optionSpriteObject, 0.2f, new Vector3(1.8f, 1.8f, 1.8f));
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
}
