using UnityEngine;

namespace NM.NGUI.Extensions
{
    /// <summary>
    /// Tweens the fill amount of a UI2DSprite, as TweenAlpha does its alpha.
    /// </summary>
    [RequireComponent(typeof(UI2DSprite))]
    public class TweenFill2DSprite : UITweener
    {
        [Range(0f, 1f)] public float from = 1f;
        [Range(0f, 1f)] public float to = 1f;

        private UI2DSprite mSprite;

        public UI2DSprite cachedSprite
        {
            get
            {
                if (mSprite == null)
                {
                    mSprite = GetComponent<UI2DSprite>();
                }
                return mSprite;
            }
        }

        public float value
        {
            get { return cachedSprite.fillAmount; }
            set { cachedSprite.fillAmount = value; }
        }

        protected override void OnUpdate(float factor, bool isFinished)
        {
            value = Mathf.Lerp(from, to, factor);
        }

        /// <summary>
        /// Starts tweening the sprite on go from its current fill to fill over duration seconds.
        /// </summary>
        public static TweenFill2DSprite Begin(GameObject go, float duration, float fill)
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
