/*
 * Holds an Image reference plus a replacement sprite, color and Image.Type; the last three are set
 * in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;


public class WebGLSetImage : MonoBehaviour
{
	private Image image;

	[SerializeField]
	private Sprite replacementSprite;
	[SerializeField]
	private Color replacementColor;
	[SerializeField]
	private Image.Type imageType;
}
