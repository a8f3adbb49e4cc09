/*
 * Holds one answer option of a question: SetUpOption loads its sprite and value, puts it at its
 * question position and clears its flags and glow, and ShowCorrectAnswer later reveals the result.
 * The glow child's TweenAlpha and TweenColor are cached in Start, so SetUpOption,
 * ShowCorrectAnswer and the OnOffGlow methods need Start to have run first. Turning a glow tween
 * off also resets the glow sprite to alpha 0 or white, so a stopped tween leaves no half-faded
 * glow.
 */
using UnityEngine;

public class P61_OptionScript_297 : MonoBehaviour
{
    public GameObject mainParent, glowSpriteObject;

    public UI2DSprite optionSpriteClass;

    public string optionValue;

    private TweenAlpha glowTAlphaClass;
    private TweenColor glowTColorClass;

    public Vector3 questionPosition;
    public Vector3 slotPosition;

    public int optionRowIndex;

    public bool isLocatedSlot, isCorrectAnswer;

    void Start()
    {
        glowTAlphaClass = glowSpriteObject.GetComponent<TweenAlpha>();
        glowTColorClass = glowSpriteObject.GetComponent<TweenColor>();
    }

    public void SetUpOption(string in_optionString, Sprite in_optionSprite, Vector3 in_questionPosition, Vector3 in_slotPosition, int in_optionRowIndex)
    {
        optionValue = in_optionString;

        optionSpriteClass.sprite2D=in_optionSprite;
		optionSpriteClass.MakePixelPerfect();
        optionSpriteClass.alpha = 1;

        mainParent.transform.localScale = Vector3.one;

        // Places the glow at half the sprite's pixel height, e.g. a 120-pixel-high sprite puts it
        // at y = 60; this runs after MakePixelPerfect, so height is the sprite's native size.
        glowSpriteObject.transform.localPosition = new Vector3(0, optionSpriteClass.height / 2f, 0);

        questionPosition = in_questionPosition;
        slotPosition = in_slotPosition;

        optionRowIndex = in_optionRowIndex;

        SetIsLocatedSlot(false);
        SetIsCorrectAnswer(false);
        mainParent.transform.localPosition = questionPosition;
        mainParent.transform.localScale = Vector3.one;

        OnOffGlowTColor(false);
        OnOffGlowTAlpha(false);
    }

    public void OnOffOptionCollider(bool in_isOn)
    {
        mainParent.GetComponent<BoxCollider2D>().enabled = in_isOn;
    }

    public void SetIsLocatedSlot(bool in_isLocated)
    {
        isLocatedSlot = in_isLocated;
    }

    public void OnOffGlowTAlpha(bool in_isOn)
    {
        glowTAlphaClass.enabled = in_isOn;

        if (!in_isOn) glowSpriteObject.GetComponent<UI2DSprite>().alpha = 0;
    }

    public void OnOffGlowTColor(bool in_isOn)
    {
        glowTColorClass.enabled = in_isOn;

        if (!in_isOn) glowSpriteObject.GetComponent<UI2DSprite>().color = Color.white;
    }

    public void SetIsCorrectAnswer(bool in_isCorrect)
    {
        isCorrectAnswer = in_isCorrect;
    }

    public void ShowCorrectAnswer()
    {
        // Every option first snaps back to its question position at full scale; then the correct
        // one glows and every other one is scaled to zero, which hides it without deactivating it.
        mainParent.transform.localPosition = questionPosition;
        mainParent.transform.localScale = Vector3.one;

        if (isCorrectAnswer)
        {
            OnOffGlowTAlpha(true);
            OnOffGlowTColor(true);
        }
        else
        {
            mainParent.transform.localScale = Vector3.zero;
        }
    }
}
