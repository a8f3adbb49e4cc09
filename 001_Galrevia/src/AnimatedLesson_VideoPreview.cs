/*
 * Represents one card in a video carousel: it holds a video name and scene, shows a sprite, and
 * switches between shown, half-shown at 0.8 scale, and hidden at zero scale. The Setup methods
 * apply a state instantly for the first layout. The other methods tween to the state from the
 * current values over 0.1 s, and FullyShow also centres the card in its scroll view.
 */
using UnityEngine;

public class AnimatedLesson_VideoPreview : MonoBehaviour
{
    // Animation Video Selection
    UIPanel scrollViewPanel;

    [Header("Information")]
    [SerializeField]
    string _name;
    [SerializeField]
    string _scene;

    // Animation Component
    [Header("Current Panel")]
    [SerializeField]
    UIPanel panel;
    /// <summary>
    /// The card being shown is raised to showDepth; every other state returns it to originalDepth.
    /// </summary>
    [SerializeField]
    int originalDepth;
    [SerializeField]
    int showDepth;
    [SerializeField]
    TweenAlpha tweenAlpha;
    [SerializeField]
    TweenScale tweenScale;
    [SerializeField]
    UI2DSprite previewSprite;

    public string VideoName
    {
        get { return _name; }
        set { _name = value; }
    }

    public string AnimationScene
    {
        get { return _scene; }
        set { _scene = value; }
    }

    public void SetScrollViewPanel(UIPanel panel)
    {
        scrollViewPanel = panel;
    }

    public void SetPreviewSprite(Sprite sprite)
    {
        previewSprite.sprite2D = sprite;
    }

    public void SetupFullyShow()
    {
        setupAlphaScale(1f, Vector3.one, showDepth);
    }

    public void SetupFullyHide()
    {
        setupAlphaScale(0f, Vector3.zero, originalDepth);
    }

    public void SetupPartiallyShow()
    {
        setupAlphaScale(0.5f, new Vector3(0.8f, 0.8f, 0.8f), originalDepth);
    }

   
    public void FullyHide()
    {
        panel.depth = originalDepth;
        playAlphaScale(0f, Vector3.zero);
    }

    public void PartiallyShow()
    {

        panel.depth = originalDepth;
        playAlphaScale(0.5f, new Vector3(0.8f, 0.8f, 0.8f));
    }

    public void FullyShow()
    {
        moveToCenter();    

        panel.depth = showDepth;
        playAlphaScale(1f, Vector3.one);
    }

    /// <summary>
    /// Both tweens restart from the panel's live scale and alpha, so a transition that is
    /// interrupted continues from where it is instead of jumping.
    /// </summary>
    void playAlphaScale(float targetAlpha, Vector3 targetScale,float duration = 0.1f)
    {
        tweenScale.ResetToBeginning();
        tweenScale.from = panel.cachedTransform.localScale;
        tweenScale.to = targetScale;

        tweenAlpha.ResetToBeginning();
        tweenAlpha.from = panel.alpha;
        tweenAlpha.to = targetAlpha;

        tweenScale.duration = tweenAlpha.duration = duration;
        tweenScale.PlayForward();
        tweenAlpha.PlayForward();
    }

    void setupAlphaScale(float targetAlpha, Vector3 targetScale, int depth)
    {
        panel.alpha = targetAlpha;
        panel.cachedTransform.localScale = targetScale;
        panel.depth = depth;
    }

    /// <summary>
    /// Prefers a UICenterOnChild on the scroll panel when one is present, and moves nothing if it
    /// is disabled. Without one, a clipped panel springs so that this card sits at the panel's
    /// origin.
    /// </summary>
    void moveToCenter()
    {
        UICenterOnChild center = scrollViewPanel.GetComponent<UICenterOnChild>();
        if (center != null)
        {
            if (center.enabled)
            {
                center.CenterOn(transform);
            }
        }
       
        // center
        else if (scrollViewPanel != null && scrollViewPanel.clipping != UIDrawCall.Clipping.None)
        {
            UIScrollView dv = scrollViewPanel.GetComponent<UIScrollView>();

            // Negating the card's position in the panel's own space gives the spring target; a
            // card 300 units right gives x = -300. Axes the scroll view cannot move keep their
            // current value, and 6 is the spring strength.
            Vector3 pos = -scrollViewPanel.cachedTransform.InverseTransformPoint(transform.position);

            if (!dv.canMoveHorizontally) pos.x = scrollViewPanel.cachedTransform.localPosition.x;
            if (!dv.canMoveVertically) pos.y = scrollViewPanel.cachedTransform.localPosition.y;

            SpringPanel.Begin(scrollViewPanel.cachedGameObject, pos, 6f);
        }
    }
}
