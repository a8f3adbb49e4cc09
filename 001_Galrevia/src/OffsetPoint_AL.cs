/*
 * Holds a serialized position offset and exposes it for other components to read.
 */
using UnityEngine;

public class OffsetPoint_AL : MonoBehaviour
{
    [SerializeField]
    Vector3 positionOffset;

    public Vector3 GetPositionOffset()
    {
        return positionOffset;
    }
}
