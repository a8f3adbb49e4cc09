// Stand-in for NGUI's UIGrid (global namespace, plug-in not shipped): places its children in rows or columns of fixed-size cells when asked (Reposition, repositionNow).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public delegate void OnReposition();

	public enum Arrangement
	{
		Horizontal,
		Vertical,
		CellSnap,
	}

	public enum Sorting
	{
		None,
		Alphabetic,
		Horizontal,
		Vertical,
		Custom,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool animateSmoothly = false;
	public bool hideInactive = false;
	public bool keepWithinPanel = false;

	public OnReposition onReposition;
	public System.Comparison<Transform> onCustomSort;

	protected bool mReposition = false;
	protected bool mInitDone = false;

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

	/// Children in layout order: inactive ones left out when hideInactive is set, and an item being dragged, then sorted.
	public List<Transform> GetChildList()
	{
		Transform myTrans = transform;
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if ((!hideInactive || (t != null && t.gameObject.activeSelf)) && !UIDragDropItem.IsDragged(t.gameObject)) children.Add(t);
		}
		// Sorting also runs under CellSnap here, which NGUI skips. The insertion sort below keeps
		// equal items in child order, which List.Sort, as used by NGUI, does not promise.
		if (sorting != Sorting.None)
		{
			System.Comparison<Transform> cmp = null;
			if (sorting == Sorting.Alphabetic) cmp = SortByName;
			else if (sorting == Sorting.Horizontal) cmp = SortHorizontal;
			else if (sorting == Sorting.Vertical) cmp = SortVertical;
			else if (onCustomSort != null) cmp = onCustomSort;
			if (cmp != null) StableSort(children, cmp);
		}
		return children;
	}

	static void StableSort(List<Transform> items, System.Comparison<Transform> cmp)
	{
		for (int i = 1; i < items.Count; ++i)
		{
			Transform item = items[i];
			int j = i - 1;
			while (j >= 0 && cmp(items[j], item) > 0)
			{
				items[j + 1] = items[j];
				--j;
			}
			items[j + 1] = item;
		}
	}

	public static int SortByName(Transform a, Transform b) { return string.Compare(a.name, b.name); }
	public static int SortHorizontal(Transform a, Transform b) { return a.localPosition.x.CompareTo(b.localPosition.x); }
	public static int SortVertical(Transform a, Transform b) { return b.localPosition.y.CompareTo(a.localPosition.y); }

	protected virtual void Init() { mInitDone = true; }

	protected virtual void Start()
	{
		if (!mInitDone) Init();
		// With animateSmoothly set, this first layout springs into place, while NGUI turns
		// animateSmoothly off for the Reposition made in Start.
		Reposition();
		enabled = false;
	}

	protected virtual void Update()
	{
		if (mReposition) Reposition();
		enabled = false;
	}

	public virtual void Reposition()
	{
		if (!mInitDone && gameObject.activeInHierarchy) Init();
		List<Transform> children = GetChildList();
		ResetPosition(children);
		// keepWithinPanel is never read, while NGUI constrains the grid to its panel after the
		// layout when keepWithinPanel is set.
		if (onReposition != null) onReposition();
	}

	protected virtual void ResetPosition(List<Transform> children)
	{
		mReposition = false;
		int col = 0, row = 0, maxCol = 0, maxRow = 0;

		for (int i = 0; i < children.Count; ++i)
		{
			Transform t = children[i];
			Vector3 pos = t.localPosition;
			float z = pos.z;

			if (arrangement == Arrangement.CellSnap)
			{
				if (cellWidth > 0f) pos.x = Mathf.Round(pos.x / cellWidth) * cellWidth;
				if (cellHeight > 0f) pos.y = Mathf.Round(pos.y / cellHeight) * cellHeight;
			}
			else if (arrangement == Arrangement.Horizontal) pos = new Vector3(cellWidth * col, -cellHeight * row, z);
			else pos = new Vector3(cellWidth * row, -cellHeight * col, z);

			if (animateSmoothly) SpringPosition.Begin(t.gameObject, pos, 15f).ignoreTimeScale = true;
			else t.localPosition = pos;

			if (col > maxCol) maxCol = col;
			if (row > maxRow) maxRow = row;
			++col;
			if (maxPerLine > 0 && col >= maxPerLine)
			{
				col = 0;
				++row;
			}
		}

		if (pivot == UIWidget.Pivot.TopLeft) return;

		// Shift everything so the block of cells sits on the pivot.
		Vector2 po = NGUIMath.GetPivotOffset(pivot);
		int across = arrangement == Arrangement.Horizontal ? maxCol : maxRow;
		int down = arrangement == Arrangement.Horizontal ? maxRow : maxCol;
		float fx = Mathf.Lerp(0f, across * cellWidth, po.x);
		float fy = Mathf.Lerp(-down * cellHeight, 0f, po.y);

		for (int i = 0; i < children.Count; ++i)
		{
			Transform t = children[i];
			SpringPosition sp = t.GetComponent<SpringPosition>();
			if (sp != null && sp.enabled)
			{
				sp.target.x -= fx;
				sp.target.y -= fy;
			}
			else
			{
				Vector3 pos = t.localPosition;
				pos.x -= fx;
				pos.y -= fy;
				t.localPosition = pos;
			}
		}
	}
}
