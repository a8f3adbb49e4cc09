/*
 * Extends NGUI's UILabel with its own OnFill: it prints the processed text into the vertex lists
 * with the label's tint, offsets it for the pivot, then adds effect copies. Shadow adds one offset
 * copy; Outline and Outline8 both add copies walking the edges of a rectangle sized by
 * effectDistance, so larger distances produce more copies.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICustomLabel : UILabel {

	bool isValid { get { return bitmapFont != null || trueTypeFont != null; } }

	public override void OnFill (List<Vector3> verts, List<Vector2> uvs, List<Color> cols) {
		if (!isValid) return;

		int indexOffset = verts.Count;
		Color col = color;
		col.a = finalAlpha;

		if (bitmapFont != null && bitmapFont.premultipliedAlphaShader) col = NGUITools.ApplyPMA(col);

		string text = processedText;
		int start = verts.Count;

		UpdateNGUIText();

		NGUIText.tint = col;
		NGUIText.Print(text, verts, uvs, cols);

		// NGUIText is shared static state; its font references are cleared after printing.
		NGUIText.bitmapFont = null;
		NGUIText.dynamicFont = null;

		Vector2 off = ApplyOffset(verts, start);

		// Packed-font labels skip the effects and the post-fill callback.
		if (bitmapFont != null && bitmapFont.packedFontShader) return;

		// Each ApplyShadow works on the vertices added since the previous call, from indexOffset
		// to end.
		if (effectStyle != Effect.None) {
			int end = verts.Count;
			off.x = effectDistance.x;
			off.y = effectDistance.y;
			ApplyShadow(verts, uvs, cols, indexOffset, end, off.x,  -off.y);

			if (effectStyle == Effect.Outline || effectStyle == Effect.Outline8) {
				indexOffset = end;
				end = verts.Count;
				ApplyShadow(verts, uvs, cols, indexOffset, end, -off.x, off.y);

				// Loop counts come from the distance: effectDistance (1,1) gives 13 ApplyShadow
				// calls in all, with edge offsets such as (1,0), (0,1), (-1,0) and (0,-1).
				for (int i = 0; i < off.x * 2; i++) {
					indexOffset = end;
					end = verts.Count;
					ApplyShadow(verts, uvs, cols, indexOffset, end, off.x - i, off.y);
				}

				indexOffset = end;
				end = verts.Count;
				ApplyShadow(verts, uvs, cols, indexOffset, end, off.x, off.y);

				for (int i = 0; i < off.y * 2; i++) {
					indexOffset = end;
					end = verts.Count;
					ApplyShadow(verts, uvs, cols, indexOffset, end, off.x, off.y - i);
				}

				indexOffset = end;
				end = verts.Count;
				ApplyShadow(verts, uvs, cols, indexOffset, end, off.x, -off.y);

				for (int i = 0; i < off.x * 2; i++) {
					indexOffset = end;
					end = verts.Count;
					ApplyShadow(verts, uvs, cols, indexOffset, end, off.x - i, -off.y);
				}

				indexOffset = end;
				end = verts.Count;
				ApplyShadow(verts, uvs, cols, indexOffset, end, -off.x, -off.y);

				for (int i = 0; i < off.y * 2; i++) {
					indexOffset = end;
					end = verts.Count;
					ApplyShadow(verts, uvs, cols, indexOffset, end, -off.x, off.y - i);
				}
			}
		}

		// indexOffset now marks the start of the last range added, not the first text vertex.
		if (onPostFill != null) onPostFill(this, indexOffset, verts, uvs, cols);
	}
}
