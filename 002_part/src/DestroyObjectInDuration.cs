/*
 * Destroys its game object delay seconds after the component wakes.
 */
using UnityEngine;

public class DestroyObjectInDuration : MonoBehaviour {
	public float delay = 0.3f;
	
	#region Unity Function(s)
	private void Awake () {
		Destroy (gameObject, delay);
	}
	#endregion
}
