/*
 * Returns its object to PoolingSystem delay seconds after StartThis, which PoolObject.Process
 * calls on every spawn.
 */
using UnityEngine;

public class PoolObject_WaitToDestroy : MonoBehaviour
{
	[SerializeField]
	private float		delay;

	//================================================================================
	// Function
	//================================================================================

	//--------------------
	// General
	//--------------------
	public void StartThis()
	{
		// Invoke finds DestroyThis by its name.
		Invoke("DestroyThis", delay);
	}
	private void DestroyThis()
	{
		PoolingSystem.Instance.Destroy(gameObject);
	}
}
