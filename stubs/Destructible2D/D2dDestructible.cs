// Stand-in for the Destructible2D plug-in's D2dDestructible (cuts sprites' pixels; no renderer or sprite pixels here, not rebuilt): keeps the slices asked for, cuts nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Destructible2D
{
	public class D2dDestructible : MonoBehaviour
	{
		/// <summary>
		/// One cut asked of SliceAll.
		/// </summary>
		public struct Slice
		{
			public Vector2 StartPos;
			public Vector2 EndPos;
			public float Thickness;
			public Texture2D StampTex;
			public float Hardness;
			public int LayerMask;
		}

		private static readonly List<Slice> slices = new List<Slice>();

		/// <summary>
		/// Stand-in only: the cuts asked for so far, oldest first.
		/// </summary>
		public static IList<Slice> Slices
		{
			get { return slices.AsReadOnly(); }
		}

		/// <summary>
		/// Cuts every destructible sprite on the layers along the line from startPos to endPos.
		/// Here the cut is only kept.
		/// </summary>
		public static void SliceAll(Vector2 startPos, Vector2 endPos, float thickness, Texture2D stampTex, float hardness, int layerMask = -1)
		{
			slices.Add(new Slice
			{
				StartPos = startPos,
				EndPos = endPos,
				Thickness = thickness,
				StampTex = stampTex,
				Hardness = hardness,
				LayerMask = layerMask
			});
		}
	}
}
