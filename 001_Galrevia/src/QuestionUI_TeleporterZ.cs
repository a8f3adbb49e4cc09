/*
 * Moves the question panel on and off screen using NGUI tweens and toggles the answer buttons and
 * their indicators. ResetUI rewinds both tweens to their start positions and hides and disables
 * the buttons and indicators. PlayUIAnimation then slides in the number line and the question one
 * after the other, and only then shows and enables the buttons. HideUIAnimation rebuilds both
 * tweens with start and end swapped and plays them in reverse order. Because it leaves the tweens
 * pointing outward, ResetUI must run before the next PlayUIAnimation to restore the inward
 * direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class QuestionUI_TeleporterZ : MonoBehaviour
{
    [Header("Number Line")]
    public TweenPosition numberLineObject;
    public Vector3 numberLineStart, numberLineEnd;
    public float numberLineDuration;
    public UILabel[] numberLineLabels;

    [Header("Question")]
    public TweenPosition questionObject;
    public Vector3 questionStart, questionEnd;
    public float questionDuration;

    [Header("Question Label")]
    public UILabel questionLabel;

    [Header("Indicators")]
    public GameObject[] indicators;
    /// <summary>
    /// Indexed by position on the number line, not by indicator.
    /// </summary>
    public Vector3[] indicatorPosition;

    [Header("Buttons")]
    public Button_TeleporterZ[] buttons;

    /// <summary>
    /// For example, (0, 3) moves indicator 0 to the fourth number-line slot.
    /// </summary>
    public void SetIndicatorsPosition(int indicatorIndex, int positionIndex)
    {
        indicators[indicatorIndex].transform.localPosition = indicatorPosition[positionIndex];
    }

    /// <summary>
    /// Runs over the label widgets, so labels needs at least that many entries; any extra entries
    /// are ignored.
    /// </summary>
    public void SetUpNumberLineLabels(string[] labels)
    {
        for (int i = 0; i < numberLineLabels.Length; ++i)
        {
            numberLineLabels[i].text = labels[i];
        }
    }

    public void TweenSetup(TweenPosition tp, Vector3 start, Vector3 end, float duration)
    {
        // The tween is rewound and the object is moved to start at once, so it shows there before
        // PlayForward runs from start to end over duration seconds.
        tp.ResetToBeginning();
        tp.transform.localPosition = start;
        tp.from = start;
        tp.to = end;
        tp.duration = duration;
    }

    public void ResetUI()
    {
        TweenSetup(numberLineObject, numberLineStart, numberLineEnd, numberLineDuration);
        TweenSetup(questionObject, questionStart, questionEnd, questionDuration);
        SetNumberOfActiveButtons(buttons.Length, false);
        SetIndicatorStatus(indicators.Length, false);
        SetButtonsClickableStatus(false);
    }

    public void SetButtonsClickableStatus(bool enable)
    {
        foreach (Button_TeleporterZ _button in buttons)
        {
            _button.button.enabled = enable;
        }
    }

    public void SetNumberOfActiveButtons(int activeButtons, bool enable)
    {
        // Clamped so a count above the number of buttons touches every button; buttons past the
        // count are left as they are.
        if (activeButtons > buttons.Length)
        {
            activeButtons = buttons.Length;
        }
        for (int g = 0; g < activeButtons; ++g)
        {
            // Each affected button gets its scale tween rewound and set on or off, and its scale
            // reset to one.
            TweenScale _tween = buttons[g].GetComponent<TweenScale>();
            _tween.enabled = enable;
            _tween.ResetToBeginning();
            buttons[g].transform.localScale = Vector3.one;
            buttons[g].gameObject.SetActive(enable);
        }
    }

    public void SetIndicatorStatus(int activeIndicators, bool enable)
    {
        if (activeIndicators > buttons.Length)
        {
            activeIndicators = buttons.Length;
        }
        for (int g = 0; g < activeIndicators; ++g)
        {
            indicators[g].SetActive(enable);
        }
    }

    public IEnumerator PlayUIAnimation(int activeIndicators)
    {
        // Every button is hidden first, so only the first activeIndicators reappear at the end.
        buttons.ToList().ForEach(x => x.gameObject.SetActive(false));

        numberLineObject.PlayForward();
        // Each slide waits for its tween's duration, so the question starts only after the number
        // line has arrived.
        yield return new WaitForSeconds(numberLineObject.duration);

        questionObject.PlayForward();
        yield return new WaitForSeconds(questionObject.duration);

        SetIndicatorStatus(activeIndicators, true);
        SetNumberOfActiveButtons(activeIndicators, true);
        SetButtonsClickableStatus(true);
    }

    public IEnumerator HideUIAnimation()
    {
        // Start and end are swapped, so PlayForward now slides each object back out.
        TweenSetup(numberLineObject, numberLineEnd, numberLineStart, numberLineDuration);
        TweenSetup(questionObject, questionEnd, questionStart, questionDuration);

        SetIndicatorStatus(indicators.Length, false);
        SetButtonsClickableStatus(false);

        // The question leaves first and the number line second, the reverse of PlayUIAnimation.
        questionObject.PlayForward();
        yield return new WaitForSeconds(questionObject.duration);

        numberLineObject.PlayForward();
        yield return new WaitForSeconds(numberLineObject.duration);
    }
}
