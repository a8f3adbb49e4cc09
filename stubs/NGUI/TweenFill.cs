// Stand-in for NGUI's TweenFill and TweenOrthoSize (global namespace, plug-in not shipped): change a sprite's fill amount or a camera's orthographic size.
using UnityEngine;

public class TweenFill : UITweener
{
	[Range(0f, 1f)] public float from = 1f;
	[Range(0f, 1f)] public float to = 1f;

	UIBasicSprite mSprite;
	float mOwnValue = 1f;

	public float value
	{
		get
		{
			if (mSprite == null) mSprite = GetComponent<UIBasicSprite>();
			// In this stub, with no UIBasicSprite, the value is kept in mOwnValue (starting at 1),
			// so a tween still changes what value returns. NGUI's TweenFill reads 0 and drops
			// writes when there is no sprite.
			return mSprite != null ? mSprite.fillAmount : mOwnValue;
		}
		set
		{
			if (mSprite == null) mSprite = GetComponent<UIBasicSprite>();
			if (mSprite != null) mSprite.fillAmount = value;
			else mOwnValue = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	public static TweenFill Begin(GameObject go, float duration, float fill)
	{
		TweenFill comp = UITweener.Begin<TweenFill>(go, duration);
		comp.from = comp.value;
		comp.to = fill;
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

[RequireComponent(typeof(Camera))]
public class TweenOrthoSize : UITweener
{
	public float from = 1f;
	public float to = 1f;

	Camera mCam;

	public Camera cachedCamera { get { if (mCam == null) mCam = GetComponent<Camera>(); return mCam; } }

	public float value
	{
		get { return cachedCamera.orthographicSize; }
		set { cachedCamera.orthographicSize = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

	public static TweenOrthoSize Begin(GameObject go, float duration, float to)
	{
		TweenOrthoSize comp = UITweener.Begin<TweenOrthoSize>(go, duration);
		comp.from = comp.value;
		comp.to = to;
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
