/*
 * Keeps inspector-filled lists of NGUI tweens, one list per tween type. TutorialReset calls
 * ResetToBeginning on every non-null entry in each list.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialTweenReset : MonoBehaviour
{
    /// <summary>
    /// The lists start empty rather than null, so TutorialReset can loop over a list that has no
    /// assigned tweens.
    /// </summary>
    public List<TweenAlpha> list_TweensAlp = new List<TweenAlpha>();
    public List<TweenColor> list_TweensCol = new List<TweenColor>();
    public List<TweenPosition> list_TweenPos = new List<TweenPosition>();
    public List<TweenRotation> list_TweensRot = new List<TweenRotation>();
    public List<TweenScale> list_TweenSca = new List<TweenScale>();
    public List<TweenHeight> list_TweenHei = new List<TweenHeight>();
    public List<TweenWidth> list_TweenWid = new List<TweenWidth>();

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Each list is handled on its own, so a tween needs to be in the list that matches its type to
    /// be reset.
    /// </summary>
    public void TutorialReset()
    {
        Debug.Log("Tutorial Reset");
        foreach (var tween in list_TweensAlp)
        {
            // Skips empty inspector slots and destroyed components, which Unity's overloaded
            // equality treats as null.
            if (tween != null)
                tween.ResetToBeginning();
        }
        foreach (var tween in list_TweensCol)
        {
            if (tween != null)
                tween.ResetToBeginning();
        }
        foreach (var tween in list_TweenPos)
        {
            if (tween != null)
                tween.ResetToBeginning();
        }
        foreach (var tween in list_TweensRot)
        {
            if (tween != null)
                tween.ResetToBeginning();
        }
        foreach (var tween in list_TweenSca)
        {
            if (tween != null)
                tween.ResetToBeginning();
        }
        foreach (var tween in list_TweenHei)
        {
            if (tween != null)
                tween.ResetToBeginning();
        }
        foreach (var tween in list_TweenWid)
        {
            if (tween != null)
                tween.ResetToBeginning();
        }
    }
}
