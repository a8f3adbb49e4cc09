using UnityEngine;

/// <summary>
/// Returns itself to the pool when no camera renders it any more.
/// </summary>
public class SampleObject : MonoBehaviour
{
	//================================================================================
	// Functions
	//================================================================================
	
	//--------------------
	// General
	//--------------------
	private void OnBecameInvisible()
	{
		// During teardown the pool may already be gone.
		if(PoolingSystem.Instance != null)			// Add this line to avoid error when exiting Play Mode...
		{
			PoolingSystem.Instance.Destroy(gameObject);
		}
	}
}
