/*
 * Controls one question slot in the scrolling bar. It records its starting look, shows a correct
 * or wrong mark with pop-in scale tweens, and can restore its starting look so the slot can be
 * reused.
 */
using UnityEngine;

public class ProgressionStatus_QS : MonoBehaviour {

    public Sprite correctConditionSprite;
    public Sprite wrongConditionSprite;
    public Sprite highlightSprite;
    public Sprite originalHighlightSprite;
    public UI2DSprite background;
    public UI2DSprite condition;
    public UI2DSprite highlightBackground;
    public TweenScale backgroundScale;
    public TweenScale conditionScale;
    public Color originalColor;
    public Color originalHighlightColor;
    public bool isHideInside;
    public int currentIndex;

    /// <summary>
    /// Values captured here overwrite whatever the public fields held, so reset returns the slot to
    /// its look at scene start.
    /// </summary>
    private void Start () {
        originalColor = background.color;
        condition.sprite2D = null;
        originalHighlightSprite = highlightBackground.sprite2D;
        originalHighlightColor = highlightBackground.color;
    }

    private void Update () {

    }

    public void isCorrectOrWrong (bool boolCondition) {
        background.color = Color.white;
        highlightBackground.sprite2D = highlightSprite;
        highlightBackground.color = Color.white;
        if (boolCondition) {
            condition.sprite2D = correctConditionSprite;
        } else {
            condition.sprite2D = wrongConditionSprite;
        }
        backgroundScale.PlayForward ();
        conditionScale.PlayForward ();
    }

    /// <summary>
    /// Undoes isCorrectOrWrong; ProgressionBar_QS calls it before a slot scrolls back in at the
    /// right end.
    /// </summary>
    public void reset () {
        background.color = originalColor;
        backgroundScale.ResetToBeginning ();
        conditionScale.ResetToBeginning ();
        condition.sprite2D = null;
        highlightBackground.sprite2D = originalHighlightSprite;
        highlightBackground.color = originalHighlightColor;
    }
}
