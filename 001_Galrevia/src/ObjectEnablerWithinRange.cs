/*
 * Each frame, after all Update calls, sets every listed object active or inactive by whether its
 * world or local position lies inside rectObjectActive. objectState chooses whether inside means
 * active or inactive.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectEnablerWithinRange : MonoBehaviour
{
	public enum TransformCheck
	{
		World,
		Local
	}
	
	public enum ObjectState
	{
		Enable,
		Disable
	}

	public Rect rectObjectActive;
	public TransformCheck transformCheck;
	public ObjectState objectState;
	
	public List<GameObject> listObject = new List<GameObject>();

	void LateUpdate() 
	{
		foreach(GameObject x in listObject)
		{
			switch(transformCheck)
			{
			case TransformCheck.World:
				// Comparisons are strict, so an object exactly on an edge counts as outside.
				SetState(x, (x.transform.position.x < rectObjectActive.xMax 
					&& x.transform.position.x > rectObjectActive.xMin 
						&& x.transform.position.y < rectObjectActive.yMax 
						&& x.transform.position.y > rectObjectActive.yMin) );
				break;
			case TransformCheck.Local:
				SetState(x, (x.transform.localPosition.x < rectObjectActive.xMax 
					&& x.transform.localPosition.x > rectObjectActive.xMin 
						&& x.transform.localPosition.y < rectObjectActive.yMax 
						&& x.transform.localPosition.y > rectObjectActive.yMin) );
				break;
			}	
		}
    }

	/// <summary>
	/// Calls SetActive only when the current state differs from the wanted one. For example, in
	/// Disable mode an inactive object outside the box is reactivated.
	/// </summary>
	private void SetState(GameObject o, bool isInBox)
	{
		switch(objectState)
		{
		case ObjectState.Enable:
			if(!o.activeSelf && isInBox)
			{
				o.SetActive(true);
			}
			else if(o.activeSelf && !isInBox)
			{
				o.SetActive(false);
			}
			break;
		case ObjectState.Disable:
			if(o.activeSelf && isInBox)
			{
				o.SetActive(false);
			}
			else if(!o.activeSelf && !isInBox)
			{
				o.SetActive(true);
			}
			break;
		}
	}
}
