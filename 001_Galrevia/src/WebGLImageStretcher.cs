/*
 * Holds a serialized WebGLPivotChange reference and a width, defaulting to 3000.
 */
using UnityEngine;

public class WebGLImageStretcher : MonoBehaviour
{
    [SerializeField]
    WebGLPivotChange pivot;

    [SerializeField]
    int webglWidth = 3000;

    void Awake()
    {
    }
}
