/*
 * Hands a shape that enters this trigger to the manager's list check for the left or right
 * container, depending on which one this object is.
 */
using UnityEngine;

public class DatalienThemePark_Container : MonoBehaviour
{
	public GameManager_DatalienThemePark_Proto1 manager;

	#region Unity_Events

	private void OnTriggerEnter2D(Collider2D other)
	{
		// Only colliders whose parent is named like a SpawnPoint and whose fade tween is not
		// running count; other colliders are ignored.
		if(other.transform.parent.name.Contains("SpawnPoint")  && !other.GetComponent<TweenAlpha>().enabled)
		{
			if(transform == manager.containerL)
			{
				manager.Check_ContainerLList(other.transform);
			}
			else if(transform == manager.containerR)
			{
				manager.Check_ContainerRList(other.transform);
			}
			else
			{
				Debug.Log("Script attached to wrong obj: " + name);
			}
		}
	}

	#endregion Unity_Events
}
