/*
 * Keeps a Vector3 modifier in a private field that Unity serializes for the inspector.
 */
using UnityEngine;

public class WebGLModifyTransform : MonoBehaviour
{

	[SerializeField]
	private Vector3 transformModifier;

}
