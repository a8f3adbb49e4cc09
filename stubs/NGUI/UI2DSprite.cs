// Stand-in for NGUI's UI2DSprite (global namespace, plug-in not shipped): a widget that shows a Unity Sprite; keeps the sprite, border and shader set on it.
using UnityEngine;

public class UI2DSprite : UIBasicSprite
{
	[SerializeField] Sprite mSprite;
	[SerializeField] Shader mShader;
	[SerializeField] Vector4 mBorder = Vector4.zero;
	[SerializeField] bool mFixedAspect = false;
	[SerializeField] float mPixelSize = 1f;

	/// Sprite swapped in on the next frame, as NGUI does.
	public Sprite nextSprite;

	public Sprite sprite2D
	{
		get { return mSprite; }
		set
		{
			if (mSprite != value)
			{
				mSprite = value;
				nextSprite = null;
				MarkAsChanged();
			}
		}
	}

	public override Shader shader
	{
		get { return mShader; }
		set { if (mShader != value) { mShader = value; MarkAsChanged(); } }
	}

	public override Vector4 border
	{
		get { return mBorder; }
		set { if (mBorder != value) { mBorder = value; MarkAsChanged(); } }
	}

	public bool fixedAspect
	{
		get { return mFixedAspect; }
		set { if (mFixedAspect != value) { mFixedAspect = value; MarkAsChanged(); } }
	}

	public override float pixelSize { get { return mPixelSize; } }

	public override Texture mainTexture
	{
		get { return mSprite != null ? mSprite.texture : null; }
		set { }
	}

	protected virtual void LateUpdate()
	{
		if (nextSprite != null)
		{
			if (nextSprite != mSprite) sprite2D = nextSprite;
			nextSprite = null;
		}
	}

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mSprite == null) return;
		Rect rect = mSprite.rect;
		int w = Mathf.RoundToInt(rect.width * mPixelSize);
		int h = Mathf.RoundToInt(rect.height * mPixelSize);
		if ((w & 1) == 1) ++w;
		if ((h & 1) == 1) ++h;
		if (w > 0 && h > 0) SetDimensions(w, h);
	}
}
