// Stand-in for NGUI's NGUIText (global namespace, plug-in not shipped): the label printer's settings, and a printer that lays each character out as a quad on a fixed-pitch grid (no font is read).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class NGUIText
{
	public enum Alignment
	{
		Automatic,
		Left,
		Center,
		Right,
		Justified,
	}

	public static UIFont bitmapFont;
	public static Font dynamicFont;
	public static int fontSize = 16;
	public static FontStyle fontStyle = FontStyle.Normal;
	public static Alignment alignment = Alignment.Left;
	public static Color tint = Color.white;
	public static int rectWidth = 1000000;
	public static int rectHeight = 1000000;
	public static int maxLines = 0;
	public static float spacingX = 0f;
	public static float spacingY = 0f;
	public static bool encoding = false;

	/// Width of one character cell: half the font size plus the spacing.
	static float CharWidth { get { return fontSize * 0.5f + spacingX; } }
	static float LineHeight { get { return fontSize + spacingY; } }

	public static string StripSymbols(string text)
	{
		if (text == null) return null;
		StringBuilder sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; ++i)
		{
			char c = text[i];
			if (c == '[')
			{
				int close = text.IndexOf(']', i + 1);
				if (close > i && close - i <= 9)
				{
					i = close;
					continue;
				}
			}
			sb.Append(c);
		}
		return sb.ToString();
	}

	public static Vector2 CalculatePrintedSize(string text)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		string[] lines = text.Split('\n');
		int longest = 0;
		for (int i = 0; i < lines.Length; ++i) longest = Mathf.Max(longest, lines[i].Length);
		float w = longest * CharWidth - (longest > 0 ? spacingX : 0f);
		float h = lines.Length * LineHeight - spacingY;
		return new Vector2(Mathf.Max(0f, w), Mathf.Max(0f, h));
	}

	/// Appends four vertices per visible character, top-left origin, y going down line by line.
	public static void Print(string text, List<Vector3> verts, List<Vector2> uvs, List<Color> cols)
	{
		if (string.IsNullOrEmpty(text)) return;
		float x = 0f, y = 0f;
		float cw = fontSize * 0.5f;
		for (int i = 0; i < text.Length; ++i)
		{
			char c = text[i];
			if (c == '\n')
			{
				x = 0f;
				y -= LineHeight;
				continue;
			}
			if (!char.IsWhiteSpace(c))
			{
				verts.Add(new Vector3(x, y - fontSize));
				verts.Add(new Vector3(x, y));
				verts.Add(new Vector3(x + cw, y));
				verts.Add(new Vector3(x + cw, y - fontSize));
				uvs.Add(new Vector2(0f, 0f));
				uvs.Add(new Vector2(0f, 1f));
				uvs.Add(new Vector2(1f, 1f));
				uvs.Add(new Vector2(1f, 0f));
				for (int k = 0; k < 4; ++k) cols.Add(tint);
			}
			x += CharWidth;
		}
	}
}
