/*
 * Stores minimum and maximum X position override values as serialized inspector fields.
 */
using UnityEngine;

public class WebGLParallaxModifier : MonoBehaviour
{
	[SerializeField]
	private float minimumXPosOverride;
	[SerializeField]
	private float maximumXPosOverride;
}
