// Stand-in for NGUI's UITable (global namespace, plug-in not shipped): places its children in columns by the size of their widgets when asked (Reposition, repositionNow).
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
	public delegate void OnReposition();

	public enum Direction
	{
		Down,
		Up,
	}

	public enum Sorting
	{
		None,
		Alphabetic,
		Horizontal,
		Vertical,
		Custom,
	}

	public int columns = 0;
	public Direction direction = Direction.Down;
	public Sorting sorting = Sorting.None;
	public bool hideInactive = true;
	/// <summary>
	/// keepWithinPanel is never read in this stub, so the table is not held inside its panel as it
	/// is in NGUI.
	/// </summary>
	public bool keepWithinPanel = false;
	public Vector2 padding = Vector2.zero;

	public OnReposition onReposition;

	protected bool mReposition = false;

	public bool repositionNow
	{
		set
		{
			if (value)
			{
				mReposition = true;
				enabled = true;
			}
		}
	}

	public List<Transform> GetChildList()
	{
		Transform myTrans = transform;
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (!hideInactive || (t != null && t.gameObject.activeSelf)) children.Add(t);
		}
		// Sorting.Custom leaves the child order unchanged in this stub, whereas NGUI's table calls
		// its overridable Sort method for it.
		if (sorting == Sorting.Alphabetic) children.Sort(UIGrid.SortByName);
		else if (sorting == Sorting.Horizontal) children.Sort(UIGrid.SortHorizontal);
		else if (sorting == Sorting.Vertical) children.Sort(UIGrid.SortVertical);
		return children;
	}

	protected virtual void Start()
	{
		Reposition();
		enabled = false;
	}

	protected virtual void LateUpdate()
	{
		if (mReposition) Reposition();
		enabled = false;
	}

	/// Cells are as wide as the widest child of their column and as tall as the tallest of their row.
	public virtual void Reposition()
	{
		mReposition = false;
		List<Transform> children = GetChildList();
		int count = children.Count;
		int cols = columns > 0 ? columns : count;
		if (cols == 0) { if (onReposition != null) onReposition(); return; }
		int rows = (count + cols - 1) / cols;

		Bounds[] bounds = new Bounds[count];
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[rows];
		for (int i = 0; i < count; ++i)
		{
			bounds[i] = NGUIMath.CalculateRelativeWidgetBounds(children[i], children[i]);
			int c = i % cols, r = i / cols;
			colWidth[c] = Mathf.Max(colWidth[c], bounds[i].size.x);
			rowHeight[r] = Mathf.Max(rowHeight[r], bounds[i].size.y);
		}

		float y = 0f;
		for (int r = 0; r < rows; ++r)
		{
			float x = 0f;
			for (int c = 0; c < cols; ++c)
			{
				int i = r * cols + c;
				if (i >= count) break;
				Transform t = children[i];
				Bounds b = bounds[i];
				Vector3 pos = t.localPosition;
				pos.x = x + padding.x - b.min.x;
				if (direction == Direction.Down) pos.y = -(y + padding.y) - b.max.y;
				else pos.y = y + padding.y - b.min.y;
				t.localPosition = pos;
				x += colWidth[c] + padding.x * 2f;
			}
			y += rowHeight[r] + padding.y * 2f;
		}

		if (onReposition != null) onReposition();
	}
}
