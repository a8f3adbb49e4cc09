/*
 * Serializes a WebGLPivotChange setting and a Vector3 position, both editable in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class WebGLImageStretcherWithSetTransform : MonoBehaviour
{
    [SerializeField]
    private WebGLPivotChange pivot;
    [SerializeField]
    private Vector3 setTransformPosition;

	void Awake ()
	{
	}
}
