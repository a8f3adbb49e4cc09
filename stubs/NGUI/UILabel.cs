// Stand-in for NGUI's UILabel and UIFont (global namespace, plug-in not shipped): a text widget that keeps its text, font settings and effect; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public bool premultipliedAlphaShader;
	public bool packedFontShader;
}

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
		Outline8,
	}

	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	public enum Crispness
	{
		Never,
		OnDesktop,
		Always,
	}

	[SerializeField] UIFont mFont;
	[SerializeField] Font mTrueTypeFont;
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] FontStyle mFontStyle = FontStyle.Normal;
	[SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] Vector2 mEffectDistance = Vector2.one;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] int mMaxLineCount = 0;
	[SerializeField] int mSpacingX = 0;
	[SerializeField] int mSpacingY = 0;

	public bool supportEncoding = true;

	[System.NonSerialized] string mProcessedText;
	[System.NonSerialized] Vector2 mPrintedSize = Vector2.zero;
	[System.NonSerialized] bool mShouldProcess = true;

	public string text
	{
		get { return mText; }
		set
		{
			if (value == null) value = "";
			if (mText == value) return;
			mText = value;
			mShouldProcess = true;
			MarkAsChanged();
			if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight) ProcessText();
		}
	}

	public UIFont bitmapFont
	{
		get { return mFont; }
		set { if (mFont != value) { mFont = value; mShouldProcess = true; MarkAsChanged(); } }
	}

	public Font trueTypeFont
	{
		get { return mTrueTypeFont; }
		set { if (mTrueTypeFont != value) { mTrueTypeFont = value; mShouldProcess = true; MarkAsChanged(); } }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set
		{
			value = Mathf.Clamp(value, 0, 256);
			if (mFontSize != value) { mFontSize = value; mShouldProcess = true; MarkAsChanged(); }
		}
	}

	public FontStyle fontStyle
	{
		get { return mFontStyle; }
		set { if (mFontStyle != value) { mFontStyle = value; mShouldProcess = true; MarkAsChanged(); } }
	}

	public NGUIText.Alignment alignment
	{
		get { return mAlignment; }
		set { if (mAlignment != value) { mAlignment = value; MarkAsChanged(); } }
	}

	public Effect effectStyle
	{
		get { return mEffectStyle; }
		set { if (mEffectStyle != value) { mEffectStyle = value; MarkAsChanged(); } }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { if (mEffectColor != value) { mEffectColor = value; MarkAsChanged(); } }
	}

	public Vector2 effectDistance
	{
		get { return mEffectDistance; }
		set { if (mEffectDistance != value) { mEffectDistance = value; MarkAsChanged(); } }
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set { if (mOverflow != value) { mOverflow = value; mShouldProcess = true; MarkAsChanged(); } }
	}

	public int maxLineCount
	{
		get { return mMaxLineCount; }
		set { if (mMaxLineCount != value) { mMaxLineCount = Mathf.Max(value, 0); mShouldProcess = true; MarkAsChanged(); } }
	}

	public bool multiLine
	{
		get { return mMaxLineCount != 1; }
		set { if ((mMaxLineCount != 1) != value) { mMaxLineCount = value ? 0 : 1; mShouldProcess = true; MarkAsChanged(); } }
	}

	public int spacingX
	{
		get { return mSpacingX; }
		set { if (mSpacingX != value) { mSpacingX = value; mShouldProcess = true; MarkAsChanged(); } }
	}

	public int spacingY
	{
		get { return mSpacingY; }
		set { if (mSpacingY != value) { mSpacingY = value; mShouldProcess = true; MarkAsChanged(); } }
	}

	/// The text as printed: encoding stripped when it is not supported and lines cut to maxLineCount.
	public string processedText
	{
		get
		{
			if (mShouldProcess) ProcessText();
			return mProcessedText;
		}
	}

	public Vector2 printedSize
	{
		get
		{
			if (mShouldProcess) ProcessText();
			return mPrintedSize;
		}
	}

	public override Vector4 drawingDimensions
	{
		get
		{
			if (mShouldProcess) ProcessText();
			return base.drawingDimensions;
		}
	}

	public void ProcessText()
	{
		mShouldProcess = false;
		UpdateNGUIText();
		string s = mText ?? "";
		if (!supportEncoding) s = NGUIText.StripSymbols(s);
		// Text is only split at newlines and cut to maxLineCount. NGUI also wraps lines to the
		// widget's width, shrinks the font under ShrinkContent and drops text that does not fit
		// under ClampContent.
		string[] lines = s.Split('\n');
		if (mMaxLineCount > 0 && lines.Length > mMaxLineCount)
		{
			System.Array.Resize(ref lines, mMaxLineCount);
			s = string.Join("\n", lines);
		}
		mProcessedText = s;
		mPrintedSize = NGUIText.CalculatePrintedSize(s);
		NGUIText.bitmapFont = null;
		NGUIText.dynamicFont = null;

		if (mOverflow == Overflow.ResizeFreely)
		{
			int w = Mathf.Max(minWidth, Mathf.RoundToInt(mPrintedSize.x));
			int h = Mathf.Max(minHeight, Mathf.RoundToInt(mPrintedSize.y));
			if ((w & 1) == 1) ++w;
			if ((h & 1) == 1) ++h;
			SetDimensions(w, h);
		}
		else if (mOverflow == Overflow.ResizeHeight)
		{
			int h = Mathf.Max(minHeight, Mathf.RoundToInt(mPrintedSize.y));
			if ((h & 1) == 1) ++h;
			SetDimensions(mWidth, h);
		}
	}

	public override void MarkAsChanged()
	{
		mShouldProcess = true;
		base.MarkAsChanged();
	}

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight) ProcessText();
	}

	/// Passes this label's settings to NGUIText, which prints with them.
	public void UpdateNGUIText()
	{
		NGUIText.fontSize = mFontSize;
		NGUIText.fontStyle = mFontStyle;
		NGUIText.rectWidth = mWidth;
		NGUIText.rectHeight = mHeight;
		NGUIText.spacingX = mSpacingX;
		NGUIText.spacingY = mSpacingY;
		NGUIText.maxLines = mMaxLineCount;
		NGUIText.encoding = supportEncoding;
		NGUIText.alignment = mAlignment;
		NGUIText.tint = color;
		NGUIText.bitmapFont = mFont;
		NGUIText.dynamicFont = mTrueTypeFont;
	}

	/// Moves the printed vertices from start on by the pivot, and returns the offset.
	public Vector2 ApplyOffset(List<Vector3> verts, int start)
	{
		Vector2 po = pivotOffset;
		float fx = Mathf.Lerp(0f, -mWidth, po.x);
		float fy = Mathf.Lerp(mHeight, 0f, po.y);
		for (int i = start; i < verts.Count; ++i)
		{
			Vector3 v = verts[i];
			v.x += fx;
			v.y += fy;
			verts[i] = v;
		}
		return new Vector2(fx, fy);
	}

	/// Appends a copy of vertices [start, end), moved by (x, y) and tinted with the effect colour.
	public void ApplyShadow(List<Vector3> verts, List<Vector2> uvs, List<Color> cols, int start, int end, float x, float y)
	{
		// The moved copies are appended after the text. NGUI instead moves the originals and
		// appends unmoved copies, so the shadow vertices come first, and it applies premultiplied
		// alpha for a premultipliedAlphaShader font.
		Color c = mEffectColor;
		c.a *= finalAlpha;
		for (int i = start; i < end; ++i)
		{
			Vector3 v = verts[i];
			v.x += x;
			v.y += y;
			verts.Add(v);
			uvs.Add(uvs[i]);
			Color col = cols[i];
			if (col.a == 1f) cols.Add(c);
			else
			{
				Color fc = c;
				fc.a = col.a * c.a;
				cols.Add(fc);
			}
		}
	}

	public override void OnFill(List<Vector3> verts, List<Vector2> uvs, List<Color> cols)
	{
		if (bitmapFont == null && trueTypeFont == null) return;
		int offset = verts.Count;
		Color col = color;
		col.a = finalAlpha;
		string s = processedText;
		UpdateNGUIText();
		NGUIText.tint = col;
		NGUIText.Print(s, verts, uvs, cols);
		NGUIText.bitmapFont = null;
		NGUIText.dynamicFont = null;
		ApplyOffset(verts, offset);
		if (mEffectStyle != Effect.None)
		{
			int end = verts.Count;
			// Outline and Outline8 get only this one shadow here, while NGUI adds three or seven
			// more offsets around the text for them.
			ApplyShadow(verts, uvs, cols, offset, end, mEffectDistance.x, -mEffectDistance.y);
		}
		if (onPostFill != null) onPostFill(this, offset, verts, uvs, cols);
	}

	/// NGUI's handler a popup list's change calls in a scene: the label shows the list's current selection.
	public void SetCurrentSelection()
	{
		// Shows the selection as it is, while NGUI first looks it up in Localization when the
		// popup list is localized.
		if (UIPopupList.current != null) text = UIPopupList.current.value;
	}
}
