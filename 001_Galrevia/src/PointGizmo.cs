/*
 * Draws a wire sphere of radius 0.07 at the object's position in the Scene view, so the point can
 * be seen while editing.
 */
using UnityEngine;

public class PointGizmo : MonoBehaviour {

	void OnDrawGizmos()
	{
		Gizmos.DrawWireSphere(transform.position, 0.07f);
	}
}
