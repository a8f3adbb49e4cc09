/*
 * Holds a collision radius and draws it as a green wire sphere while selected.
 */
using UnityEngine;

namespace UnityChan
{
	public class SpringCollider : MonoBehaviour 
	{
		public float		radius		= 0.5f;					// 当たり判定の大きさ.

		void OnDrawGizmosSelected()
		{
			Gizmos.color = Color.green;
			Gizmos.DrawWireSphere( transform.position, radius );
		}
	}
}
