using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Row of labels that spells out a correct answer one character after another.
/// </summary>
public class AnimateLabelGroup_Cell_MusicalCells : MonoBehaviour
{
    public List<UILabel> labels = new List<UILabel>();
    public float popDuration = 0.2f;
    public float interval = 0.3f;

    private int shownCount;

    /// <summary>
    /// Puts one character of the answer on each label, e.g. "12." fills three labels; labels past
    /// the answer's length are hidden. All start shrunk to nothing, ready for PlayAnimation.
    /// </summary>
    public void Setup(string answer)
    {
        shownCount = Mathf.Min(answer.Length, labels.Count);

        for (int i = 0; i < labels.Count; i++)
        {
            bool isUsed = i < shownCount;
            labels[i].gameObject.SetActive(isUsed);

            if (isUsed)
            {
                labels[i].text = answer[i].ToString();
                labels[i].transform.localScale = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Pops the labels in one by one, interval seconds apart, and ends after the last one is in.
    /// </summary>
    public IEnumerator PlayAnimation()
    {
        for (int i = 0; i < shownCount; i++)
        {
            TweenScale.Begin(labels[i].gameObject, popDuration, Vector3.one);
            yield return new WaitForSeconds(interval);
        }

        yield return new WaitForSeconds(popDuration);
    }
}
