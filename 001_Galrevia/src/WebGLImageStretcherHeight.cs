/*
 * Holds a serialized WebGLPivotChange reference and a height, defaulting to 3000.
 */
using UnityEngine;

public class WebGLImageStretcherHeight : MonoBehaviour
{
    [SerializeField]
    WebGLPivotChange pivot;

    [SerializeField]
    int webglHeight = 3000;

    void Awake()
    {
    }
}
