/*
 * Slides a question bubble from start to end and back with a TweenPosition that Initialize creates
 * when none is assigned, so Initialize must run before the other methods.
 */
using System.Collections;
using UnityEngine;

public class Bubble_SnakesAndLadders : MonoBehaviour
{
    public TweenPosition tweenPos;
    public Vector3 start, end;
    public float duration;
    public UILabel questionLabel;

    public void Initialize()
    {
        if (tweenPos == null)
        {
            tweenPos = gameObject.AddComponent<TweenPosition>();
            tweenPos.enabled = false;
        }
    }

    public void ResetBubble()
    {
        tweenPos.ResetToBeginning();
        transform.localPosition = start;
        tweenPos.from = start;
        tweenPos.to = end;
        tweenPos.duration = duration;
    }

    public void SetLabel(string text)
    {
        // The text is treated as a localization key and looked up through GameSetting before
        // display.
        questionLabel.text = GameSetting.GetLocalizedString(text);
    }

    public IEnumerator RunShowBubble()
    {
        ResetBubble();
        tweenPos.PlayForward();
        yield return new WaitForSeconds(tweenPos.duration);
    }

    public IEnumerator RunHideBubble()
    {
        tweenPos.ResetToBeginning();
        // Snapping to end first makes hiding start from the shown position even if the show tween
        // never finished.
        transform.localPosition = end;
        tweenPos.from = end;
        tweenPos.to = start;
        tweenPos.duration = duration;
        tweenPos.PlayForward();
        yield return new WaitForSeconds(tweenPos.duration);
    }
}
