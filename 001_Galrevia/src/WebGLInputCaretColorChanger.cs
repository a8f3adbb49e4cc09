/*
 * Keeps a caret color, black by default, as a serialized inspector field.
 */
using UnityEngine;

public class WebGLInputCaretColorChanger : MonoBehaviour
{
	[SerializeField]
	private Color caretColor = new Color(0f, 0f, 0f);

}
