/*
 * Shows one numbered, colored block and drives all its scale animations through one TweenScale
 * that Show, ShowWrong and ShowInitial each reconfigure. PrepareForInitialShow must come before
 * ShowInitial, which does not rewind the tween. StopAnyAnimation restores full scale and hides the
 * red highlight. SetData(int) draws a random color, while the Color overload copies the one it is
 * given.
 */
using TMPro;
using UnityEngine;

using NM.PoolingSystem;

public class P334_GameBlock : Poolable
{
    [SerializeField]
    private UILabel label;
    [SerializeField]
    private UI2DSprite block;
    [SerializeField]
    private UI2DSprite redHighlight;

    [SerializeField]
    private AnimationCurve appearCurve;
    [SerializeField]
    private AnimationCurve wrongCurve;

    [SerializeField]
    private TweenScale tScale;

    public Color[] possibleColors;

    /// <summary>
    /// Static, so it is shared by every block: consecutive random picks on any instances never
    /// repeat an index, and because it starts at 0 the first pick is never index 0.
    /// </summary>
    private static int prevGeneratedColorIndex = 0;

    public Color blockColor { get { return block.color; } }
    public int storedValue { get; private set; }

    public void SetData(int val)
    {
        storedValue = val;
        label.text = val.ToString();

        int randomColorsIndex = -1;
        do
        {
            // Random.Range with int bounds excludes the max, so any color in possibleColors may be
            // picked; the loop needs at least two colors or it never exits.
            randomColorsIndex = Random.Range(0, possibleColors.Length);

        } while (prevGeneratedColorIndex == randomColorsIndex);

        prevGeneratedColorIndex = randomColorsIndex;

        block.color = possibleColors[prevGeneratedColorIndex];
    }

    /// <summary>
    /// Leaves prevGeneratedColorIndex untouched; the board uses this overload to give a landed
    /// block the falling token's color.
    /// </summary>
    public void SetData(int val, Color blockColor)
    {
        storedValue = val;
        label.text = val.ToString();

        block.color = blockColor;
    }
    public void Show()
    {
        tScale.style = UITweener.Style.Once;
        tScale.animationCurve = appearCurve;
        tScale.duration = 0.125f;
        tScale.from = Vector3.zero;
        tScale.to = Vector3.one;
        tScale.ResetToBeginning();
        tScale.PlayForward();
    }

    /// <summary>
    /// Ping-pong style swings the scale between 1 and 0.8 with the red highlight on, and keeps
    /// going until StopAnyAnimation disables the tween.
    /// </summary>
    public void ShowWrong()
    {
        tScale.tweenFactor = 0f;
        redHighlight.gameObject.SetActive(true);

        tScale.style = UITweener.Style.PingPong;
        tScale.animationCurve = wrongCurve;
        tScale.duration = 0.25f;

        tScale.from = Vector3.one;
        tScale.to = Vector3.one * 0.8f;

        tScale.ResetToBeginning();
        tScale.PlayForward();
    }

    public void PrepareForInitialShow()
    {
        block.transform.localScale = Vector3.zero;
        redHighlight.gameObject.SetActive(false);
        tScale.enabled = false;
        tScale.tweenFactor = 0;
    }

    public void ShowInitial()
    {
        redHighlight.gameObject.SetActive(false);

        tScale.style = UITweener.Style.Once;

        tScale.animationCurve = wrongCurve;
        tScale.duration = 0.333f;

        tScale.from = Vector3.zero;
        tScale.to = Vector3.one;

        tScale.PlayForward();
    }

    public void StopAnyAnimation()
    {
        tScale.enabled = false;
        tScale.tweenFactor = 0;
        tScale.ResetToBeginning();

        redHighlight.gameObject.SetActive(false);

        block.transform.localScale = Vector3.one;
    }
}
