/*
 * Keeps a Vector3 modifier in a private field that Unity serializes for the inspector.
 */
using UnityEngine;

public class WebGLModifyTransformScale : MonoBehaviour 
{

	[SerializeField]
	private Vector3 transformModifier;

}
