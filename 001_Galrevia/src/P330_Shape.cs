/*
 * Base for P330 shapes: subclasses map SetData values onto labels, while ResetFill empties the
 * fill sprite and PlayFill tweens it over 0.5 s to full or to wrongFillValue.
 */
using NM.NGUI.Extensions;
using System;
using UnityEngine;

public abstract class P330_Shape : MonoBehaviour
{
    [SerializeField] private UI2DSprite fill;
    [SerializeField] protected UILabel[] labels;
    
    public abstract void SetData(string h1, string w1, string h2 = "", string w2 = "");

    [Range(0.0f, 1.0f)]
    [SerializeField] private float wrongFillValue = 0.5f;

    public void ResetFill()
    {
        fill.fillAmount = 0.0f;
    }

    public void PlayFill(bool isCorrect)
    {
        TweenFill2DSprite.Begin(fill.gameObject, 0.5f, isCorrect? 1.0f : wrongFillValue);
    }
}
