/*
 * Drives one answer choice and, when marked as a star, a decorative twinkle. A SetUpOption
 * overload places the option, shows either a localized text value or a sprite, and sets the
 * matching flag. OnClickOption then reports the stored value to the manager, and
 * OnOffCollider(false) disables clicks and clears both flags. For stars, Update counts down a
 * random timer and hands off to a coroutine that fades the sprite out or in, rerolls the timers
 * and re-arms the countdown after the fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PrePostTest_OptionScript : MonoBehaviour
{
    [Header("Options")]
    public GameObject mainParent;
    public BoxCollider2D optionCollider;
    public UILabel buttonValueLabelClass;
    public UILabel valueLabelClass;
    public UI2DSprite valueSpriteClass;
    public bool isValueLabel;
    public bool isValueSprite;
    /// <summary>
    /// Holds the untranslated key, not the displayed text, so the manager receives the same value
    /// whatever the language.
    /// </summary>
    private string valueString;
    private string spriteString;
    public PrePostTest_Manager gameManager;

    [Header("Stars")]
    public bool isStar;
    /// <summary>
    /// Start never sets this, so the twinkle cycle only runs if it begins true, for example from
    /// the Inspector.
    /// </summary>
    public bool isShiningTimer;
    private bool isShining;
    private float timerToShine;
    private float timerToFade;
    private float durationOfTAlpha;

    // Start is called before the first frame update
    void Start()
    {
        // Stars start visible at alpha 0.7, so the first countdown used is the fade timer.
        if (isStar)
        {
            ResetStarTAlpha();
            isShining = true;
            gameObject.GetComponent<UI2DSprite>().alpha = 0.7f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isStar && isShiningTimer)
        {
            if (isShining)
            {
                timerToFade -= UnityEngine.Time.deltaTime;
                if (timerToFade <= 0)
                {
                    // Cleared at once so later frames neither keep counting nor start a second
                    // coroutine while this fade runs; the coroutine sets it back.
                    isShiningTimer = false;
                    StartStarTAlpha();
                }
            }
            else
            {
                timerToShine -= UnityEngine.Time.deltaTime;
                if (timerToShine <= 0)
                {
                    isShiningTimer = false;
                    StartStarTAlpha();
                }
            }
        }
    }

    public void OnClickOption()
    {
        // If both flags are set, because both overloads were called without OnOffCollider(false)
        // in between, the text value wins.
        if (isValueLabel)
        {
            gameManager.ClickedOption(valueString);
        }
        else if (isValueSprite)
        {
            gameManager.ClickedOption(valueSpriteClass.sprite2D, spriteString);
        }
        else
        {
            Debug.Log("error of click option");
        }

    }

    public void SetUpOption(string in_buttonValue, string in_optionValue, Vector3 in_optionPosition)
    {
        // handle position
        mainParent.transform.localPosition = in_optionPosition;

        // handle value
        buttonValueLabelClass.text = in_buttonValue;
        valueLabelClass.gameObject.SetActive(true);
        valueLabelClass.text = GameSetting.GetLocalizedString(in_optionValue);

        // handle sprite
        valueSpriteClass.gameObject.SetActive(false);
        valueString = in_optionValue;
        isValueLabel = true;
    }

    public void SetUpOption(string in_buttonValue, Sprite in_optionSprite, Vector3 in_optionPosition, string in_spriteURL)
    {
        // handle position
        mainParent.transform.localPosition = in_optionPosition;

        // handle value
        buttonValueLabelClass.text = in_buttonValue;
        valueLabelClass.gameObject.SetActive(false);

        // handle sprite
        valueSpriteClass.gameObject.SetActive(true);
        valueSpriteClass.sprite2D = in_optionSprite;
        // Free aspect lets MakePixelPerfect apply the sprite's native size; switching to
        // BasedOnWidth and then setting width 300 rescales the height to keep that ratio, e.g. a
        // 600x400 sprite ends at 300x200.
        valueSpriteClass.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        valueSpriteClass.MakePixelPerfect();
        valueSpriteClass.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
        valueSpriteClass.width = 300;
        spriteString = in_spriteURL;
        isValueSprite = true;

    }

    public void OnOffCollider(bool in_isOn)
    {
        optionCollider.enabled = in_isOn;
        // Clearing both flags makes a later click only log an error until SetUpOption is called
        // again.
        if(!in_isOn)
        {
            isValueLabel = false;
            isValueSprite = false;
        }
    }

    private void ResetStarTAlpha()
    {
        // Each phase gets a fresh 3–8 s wait and a 0.5–3 s fade per instance, so stars twinkle out
        // of step.
        timerToFade = UnityEngine.Random.Range(3.0f, 8.0f);
        timerToShine = UnityEngine.Random.Range(3.0f, 8.0f);
        durationOfTAlpha = UnityEngine.Random.Range(0.5f, 3.0f);
    }

    private void StartStarTAlpha()
    {
        StartCoroutine(RunStarTAlphaAnimation());
    }

    IEnumerator RunStarTAlphaAnimation()
    {
        if (isShining)
        {
            gameObject.GetComponent<UI2DSprite>().alpha = 0.7f;
            TweenAlpha TA = TweenAlpha.Begin(gameObject, durationOfTAlpha, 0.0f, 0.0f);
            TA.method = UITweener.Method.BounceIn;
            isShining = false;
        }
        else
        {
            gameObject.GetComponent<UI2DSprite>().alpha = 0.0f;
            TweenAlpha TA = TweenAlpha.Begin(gameObject, durationOfTAlpha, 0.7f, 0.0f);
            TA.method = UITweener.Method.BounceIn;
            isShining = true;
        }
        ResetStarTAlpha();

        // The extra 0.5 s after the fade length keeps the countdown off until the tween is over.
        yield return new WaitForSeconds(durationOfTAlpha + 0.5f);
        isShiningTimer = true;
        yield break;
    }

}
