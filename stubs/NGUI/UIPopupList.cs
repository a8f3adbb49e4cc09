// Stand-in for NGUI's UIPopupList (global namespace, plug-in not shipped): a drop-down that keeps its items and chosen value and calls onChange; no list is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : UIWidgetContainer
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<object> itemData = new List<object>();

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected string mSelectedItem;

	[System.NonSerialized] bool mExecuting = false;
	[System.NonSerialized] bool mStarted = false;

	public bool isOpen { get { return false; } }

	public string value
	{
		get { return mSelectedItem; }
		set { Set(value, true); }
	}

	public object data
	{
		get
		{
			int index = items.IndexOf(mSelectedItem);
			return index > -1 && index < itemData.Count ? itemData[index] : null;
		}
	}

	public void Set(string value, bool notify = true)
	{
		if (mSelectedItem == value) return;
		mSelectedItem = value;
		if (mSelectedItem == null) return;
		if (notify) TriggerCallbacks();
	}

	protected void TriggerCallbacks()
	{
		if (mExecuting) return;
		mExecuting = true;
		UIPopupList before = current;
		current = this;
		try
		{
			EventDelegate.Execute(onChange);
		}
		finally
		{
			current = before;
			mExecuting = false;
		}
	}

	public virtual void Clear()
	{
		items.Clear();
		itemData.Clear();
	}

	public virtual void AddItem(string text)
	{
		items.Add(text);
		itemData.Add(null);
	}

	public virtual void AddItem(string text, object data)
	{
		items.Add(text);
		itemData.Add(data);
	}

	public virtual void RemoveItem(string text)
	{
		int index = items.IndexOf(text);
		if (index == -1) return;
		items.RemoveAt(index);
		if (index < itemData.Count) itemData.RemoveAt(index);
	}

	/// At start the popup announces its value: the one set, or else its first item.
	protected virtual void Start()
	{
		if (mStarted) return;
		mStarted = true;
		if (string.IsNullOrEmpty(mSelectedItem))
		{
			if (items.Count > 0) value = items[0];
		}
		else
		{
			string s = mSelectedItem;
			mSelectedItem = null;
			value = s;
		}
	}
}

/// Stand-in for the scrollable variant of NGUI's popup list (an NGUI add-on): the same list and value.
public class UIScrollablePopupList : UIPopupList { }
