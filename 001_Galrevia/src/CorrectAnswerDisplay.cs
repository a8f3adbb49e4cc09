using System.Collections;
using UnityEngine;

/// <summary>
/// The panel that slides in after a wrong answer to show the question worked out with its
/// correct answer. Games set the question label and fill animStuff_Parent with their own
/// pieces, then slide the window in and out, either themselves through corrAnsUi_TweenPos() or
/// with PlayCorrectPanelIn and PlayCorrectPanelOut.
/// </summary>
public class CorrectAnswerDisplay : MonoBehaviour
{
    /// <summary>
    /// The panel holding the display; shown while the correct answer is on screen.
    /// </summary>
    public UIPanel panel;
    /// <summary>
    /// The window that slides across the screen; it carries the TweenPosition.
    /// </summary>
    public GameObject UI;
    /// <summary>
    /// The question label; games with several parts keep them as its children.
    /// </summary>
    public Transform q_Label;
    /// <summary>
    /// Parent of the game's own pieces that show the answer.
    /// </summary>
    public Transform animStuff_Parent;

    /// <summary>
    /// The window slides in from this x and out to its negative.
    /// </summary>
    private const float SLIDE_DISTANCE = 2000f;

    public TweenPosition corrAnsUi_TweenPos()
    {
        return UI.GetComponent<TweenPosition>();
    }

    public UILabel corrAnsUi_qLabel()
    {
        return q_Label.GetComponent<UILabel>();
    }

    /// <summary>
    /// Shows the panel and slides the window in from the right to the centre.
    /// </summary>
    public void PlayCorrectPanelIn()
    {
        StopAllCoroutines();
        panel.gameObject.SetActive(true);
        TweenPosition tweenPosition = corrAnsUi_TweenPos();
        tweenPosition.from = new Vector3(SLIDE_DISTANCE, 0f, 0f);
        tweenPosition.to = Vector3.zero;
        tweenPosition.ResetToBeginning();
        tweenPosition.PlayForward();
    }

    /// <summary>
    /// Slides the window out to the left, then hides the panel.
    /// </summary>
    public void PlayCorrectPanelOut()
    {
        TweenPosition tweenPosition = corrAnsUi_TweenPos();
        tweenPosition.from = Vector3.zero;
        tweenPosition.to = new Vector3(-SLIDE_DISTANCE, 0f, 0f);
        tweenPosition.ResetToBeginning();
        tweenPosition.PlayForward();
        StopAllCoroutines();
        if (isActiveAndEnabled)
        {
            StartCoroutine(HidePanelAfter(tweenPosition.duration));
        }
        else
        {
            panel.gameObject.SetActive(false);
        }
    }

    IEnumerator HidePanelAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        panel.gameObject.SetActive(false);
    }
}
