/*
 * Holds from and to Vector3 offsets as serialized fields set in the inspector.
 */
using UnityEngine;

public class WebGLTweenPosModifier : MonoBehaviour 
{
	[SerializeField]
	private Vector3 fromModifier;
	[SerializeField]
	private Vector3 toModifier;
}
