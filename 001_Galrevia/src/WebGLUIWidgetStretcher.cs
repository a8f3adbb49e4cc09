/*
 * Serializes a pivot choice, which dimensions to stretch (width and height by default), and target
 * sizes that default to 4000 by 6000.
 */
using UnityEngine;

public class WebGLUIWidgetStretcher : MonoBehaviour 
{

	[SerializeField]
	private WebGLPivotChange pivot;
	[SerializeField]
	private WebGLWidgetChange toStretch = WebGLWidgetChange.WIDTH_AND_HEIGHT;
	[SerializeField]
	private int targetWidth = 4000;
	[SerializeField]
	private int targetHeight = 6000;

	void Awake ()
	{

	}

}
