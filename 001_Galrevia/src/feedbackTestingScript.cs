using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a fixed sequence on start: correct card, shifted correct card, then wrong card, each shown
/// for 1.5 seconds.
/// </summary>
public class feedbackTestingScript : MonoBehaviour
{
    public FeedbackCardManager testingFeedback;
    IEnumerator TestRun() // A coroutine is a function than can suspend execution (using yield) and be resumed later at the same point
    {

        testingFeedback.EnableFeedbackCard();
        testingFeedback.SwitchCorrectSpriteAndText(0);
        yield return new WaitForSeconds(1.5f);
        testingFeedback.DisableFeedbackCard();

        yield return new WaitForSeconds(1.5f);

        testingFeedback.EnableFeedbackCard();
        // The offset is applied before the second card and never undone, so later cards keep the
        // shifted text.
        testingFeedback.OffsettingText(0);
        testingFeedback.SwitchCorrectSpriteAndText(1);
        yield return new WaitForSeconds(1.5f);
        testingFeedback.DisableFeedbackCard();

        yield return new WaitForSeconds(1.5f);

        testingFeedback.EnableFeedbackCard();
        testingFeedback.SwitchWrongSpriteAndText(0);
        yield return new WaitForSeconds(1.5f);
        testingFeedback.DisableFeedbackCard();
    }
    void Start()
    {
        StartCoroutine(TestRun());
    }

    // Update is called once per frame
    void Update()
    {

    }
}
