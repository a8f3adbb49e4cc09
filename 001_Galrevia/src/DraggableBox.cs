/*
 * Stores the object's starting local position on Awake and a drag flag that IsDraggingOn and
 * IsDraggingOff toggle.
 */
using UnityEngine;

public class DraggableBox : MonoBehaviour
{
	[HideInInspector]
	public bool isBeingDragged;
	[HideInInspector]
	public Vector3 startPosition;
	
	void Awake()
	{
		startPosition = transform.localPosition;
	}
	
	public void IsDraggingOn()
	{
		isBeingDragged = true;
	}
	
	public void IsDraggingOff()
	{
		isBeingDragged = false;
	}
}
