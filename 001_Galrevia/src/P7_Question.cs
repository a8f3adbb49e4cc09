/*
 * Shows a question either as one text label or as a layout of four upper and lower labels plus an
 * equation, then plays a short pop animation unless showcorrect is set. Each label is written only
 * if it is assigned. The equation text decides the layout: an empty equation shows one fraction
 * centred, and any other text shows both fractions with the first shifted left. Clear empties
 * every label and hides both fractions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P7_Question : MonoBehaviour {

    [SerializeField]
    private GameObject questionContainer;
    [SerializeField]
    private UILabel questionLabel;
    [SerializeField]
    private UILabel questionUpsideLabelOne;
    [SerializeField]
    private UILabel questionUpsideLabelTwo;
    [SerializeField]
    private UILabel questionDownsideLabelOne;
    [SerializeField]
    private UILabel questionDownsideLabelTwo;
    [SerializeField]
    private UILabel questionEquation;
    [SerializeField]
    private GameObject fractionOne;
    [SerializeField]
    private GameObject fractionTwo;
    /// <summary>
    /// When true, ShowQuestion only writes text and skips the pop animation.
    /// </summary>
    [SerializeField]
    private bool showcorrect;

    public void ShowQuestion(string questionText)
    {
        if (questionLabel != null)
        {
            questionLabel.text = questionText;
        }
        if (showcorrect == false)
        {
            StartCoroutine(RunAnimation());
        }
    }

    public void ShowQuestion(string upsideTextOne, string upsideTextTwo, string downsideTextOne, string downsideTextTwo, string equationText)
    {
        if (questionUpsideLabelOne != null)
        {
            questionUpsideLabelOne.text = upsideTextOne;
        }

        if (questionUpsideLabelTwo != null)
        {
            questionUpsideLabelTwo.text = upsideTextTwo;
        }

        if (questionDownsideLabelOne != null)
        {
            questionDownsideLabelOne.text = downsideTextOne;
        }

        if (questionDownsideLabelTwo != null)
        {
            questionDownsideLabelTwo.text = downsideTextTwo;
        }

        if (questionEquation != null)
        {
            questionEquation.text = equationText;
        }

        // Reads questionEquation unconditionally, so this overload needs that label assigned.
        // Example: an empty equationText leaves fractionOne alone at the local origin, while any
        // other text puts fractionOne at x = -80 and also shows fractionTwo.
        if (questionEquation.text == string.Empty)
        {
            fractionOne.SetActive(true);
            fractionOne.transform.localPosition = Vector3.zero;
            fractionTwo.SetActive(false);
        }
        else
        {
            fractionOne.SetActive(true);
            fractionOne.transform.localPosition = new Vector3(-80f, 0f, 0f);
            fractionTwo.SetActive(true);
        }

        if (showcorrect == false)
        {
            StartCoroutine(RunAnimation());
        }
    }

    private IEnumerator RunAnimation()
    {
        // Scales the container up to 1.5 over 0.3 s, waits out that tween, then scales it back to
        // 1 over another 0.3 s. The whole pop takes about 0.6 s.
        TweenScale.Begin(questionContainer, 0.3f, new Vector3(1.5f, 1.5f, 1f));

        yield return new WaitForSeconds(0.3f);

        TweenScale.Begin(questionContainer, 0.3f, new Vector3(1f, 1f, 1f));
    }

    public void Clear()
    {
        if (questionLabel != null)
        {
            questionLabel.text = string.Empty;
        }

        if (questionUpsideLabelOne != null)
        {
            questionUpsideLabelOne.text = string.Empty;
        }

        if (questionUpsideLabelTwo != null)
        {
            questionUpsideLabelTwo.text = string.Empty;
        }

        if (questionDownsideLabelOne != null)
        {
            questionDownsideLabelOne.text = string.Empty;
        }

        if (questionDownsideLabelTwo != null)
        {
            questionDownsideLabelTwo.text = string.Empty;
        }

        if (questionEquation != null)
        {
            questionEquation.text = string.Empty;
        }

        // Unlike the labels, the fraction objects are hidden rather than emptied. The next
        // ShowQuestion with fractions turns them back on.
        if (fractionOne != null)
        {
            fractionOne.SetActive(false);
        }

        if (fractionTwo != null)
        {
            fractionTwo.SetActive(false);
        }
    }

}
