/*
 * Removes this GameObject at Awake in non-debug builds, destroying or deactivating it per
 * objectRemovalMethod; debug builds leave it untouched.
 */
using UnityEngine;


public class DevOnlyObject : MonoBehaviour 
{
	public enum DestructionMethod { Destroy, Disable }
	
	public DestructionMethod objectRemovalMethod;
	
	void Awake()
	{
		if (!Debug.isDebugBuild)
		{
			switch (objectRemovalMethod) 
			{
			case DestructionMethod.Destroy:
				Destroy(gameObject);
				break;
			case DestructionMethod.Disable:
				gameObject.SetActive(false);
				break;
			}
		}
	}
}
