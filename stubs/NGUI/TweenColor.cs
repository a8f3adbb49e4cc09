// Stand-in for NGUI's TweenColor (global namespace, plug-in not shipped): blends the colour of the widget on the object from 'from' to 'to'.
using UnityEngine;

/// <summary>
/// Tweens a UIWidget's colour on or under the object; unlike NGUI, SpriteRenderer, Light and
/// material colours stay untouched.
/// </summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	bool mCached = false;
	UIWidget mWidget;
	Color mOwnColor = Color.white;

	void Cache()
	{
		mCached = true;
		mWidget = GetComponent<UIWidget>();
		if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>();
	}

	public Color value
	{
		get
		{
			if (!mCached) Cache();
			return mWidget != null ? mWidget.color : mOwnColor;
		}
		set
		{
			if (!mCached) Cache();
			if (mWidget != null) mWidget.color = value;
			else mOwnColor = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}

	public override void SetStartToCurrentValue() { from = value; }
	public override void SetEndToCurrentValue() { to = value; }
}
