// Stand-in for NGUI's UITexture (global namespace, plug-in not shipped): a widget that shows a texture; keeps the texture, uvRect and shader set on it.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);
	[SerializeField] Texture mTexture;
	[SerializeField] Shader mShader;
	[SerializeField] Material mMat;
	[SerializeField] Vector4 mBorder = Vector4.zero;

	public override Texture mainTexture
	{
		// Only the texture set here is returned. NGUI's UITexture falls back to its material's
		// main texture when no texture is set.
		get { return mTexture; }
		set { if (mTexture != value) { mTexture = value; MarkAsChanged(); } }
	}

	public override Material material
	{
		get { return mMat; }
		set { if (mMat != value) { mMat = value; MarkAsChanged(); } }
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

	public Rect uvRect
	{
		get { return mRect; }
		set { if (mRect != value) { mRect = value; MarkAsChanged(); } }
	}

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mTexture == null) return;
		int w = Mathf.RoundToInt(mTexture.width * mRect.width);
		int h = Mathf.RoundToInt(mTexture.height * mRect.height);
		if ((w & 1) == 1) ++w;
		if ((h & 1) == 1) ++h;
		if (w > 0 && h > 0) SetDimensions(w, h);
	}
}
