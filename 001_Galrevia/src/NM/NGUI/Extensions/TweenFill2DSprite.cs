using UnityEngine;

namespace NM.NGUI.Extensions
{
    /// <summary>
    /// NGUI's TweenFill on a UI2DSprite: tweens the sprite's fill amount.
    /// </summary>
    [RequireComponent(typeof(UI2DSprite))]
    public class TweenFill2DSprite : TweenFill
    {
        /// <summary>
        /// Starts tweening the sprite on go from its current fill to fill over duration seconds.
        /// </summary>
        public static new TweenFill2DSprite Begin(GameObject go, float duration, float fill)
        {
            TweenFill2DSprite comp = UITweener.Begin<TweenFill2DSprite>(go, duration);
            comp.from = comp.value;
            comp.to = fill;

            if (duration <= 0f)
            {
                comp.Sample(1f, true);
                comp.enabled = false;
            }
            return comp;
        }
    }
}
