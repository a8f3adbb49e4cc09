/*
 * Keeps integer width and height modifiers as serialized fields editable in the inspector.
 */
using UnityEngine;

public class WebGLUIPanelModifier : MonoBehaviour 
{
	[SerializeField]
	private int widthModifier;
	[SerializeField]
	private int heightModifier;

}
