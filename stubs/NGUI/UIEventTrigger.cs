// Stand-in for NGUI's UIEventTrigger (global namespace, plug-in not shipped): calls its EventDelegate lists on the events UICamera sends (hover, press, release, click, drag...).
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	public static UIEventTrigger current;

	public List<EventDelegate> onHoverOver = new List<EventDelegate>();
	public List<EventDelegate> onHoverOut = new List<EventDelegate>();
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onSelect = new List<EventDelegate>();
	public List<EventDelegate> onDeselect = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public List<EventDelegate> onDoubleClick = new List<EventDelegate>();
	public List<EventDelegate> onDragStart = new List<EventDelegate>();
	public List<EventDelegate> onDragEnd = new List<EventDelegate>();
	public List<EventDelegate> onDragOver = new List<EventDelegate>();
	public List<EventDelegate> onDragOut = new List<EventDelegate>();
	public List<EventDelegate> onDrag = new List<EventDelegate>();

	/// Events are taken only while the object's collider is on.
	public bool isColliderEnabled
	{
		get
		{
			Collider c = GetComponent<Collider>();
			if (c != null) return c.enabled;
			Collider2D b = GetComponent<Collider2D>();
			return b != null && b.enabled;
		}
	}

	void Run(List<EventDelegate> list)
	{
		if (current != null || !isColliderEnabled) return;
		current = this;
		// Unlike NGUI, which clears current only after the list has run, this stub clears it in a
		// finally block. A delegate that throws therefore leaves no trigger stuck as current, and
		// later events are not skipped.
		try
		{
			EventDelegate.Execute(list);
		}
		finally
		{
			current = null;
		}
	}

	void OnHover(bool isOver) { Run(isOver ? onHoverOver : onHoverOut); }

	void OnPress(bool pressed) { Run(pressed ? onPress : onRelease); }

	void OnSelect(bool selected) { Run(selected ? onSelect : onDeselect); }

	void OnClick() { Run(onClick); }

	void OnDoubleClick() { Run(onDoubleClick); }

	void OnDragStart() { Run(onDragStart); }

	void OnDragEnd() { Run(onDragEnd); }

	void OnDragOver(GameObject go) { Run(onDragOver); }

	void OnDragOut(GameObject go) { Run(onDragOut); }

	void OnDrag(Vector2 delta) { Run(onDrag); }
}
