/*
 * Holds a Vector3 offset set in the inspector and returns it unchanged.
 */
using UnityEngine;

public class OffsetPoint : MonoBehaviour {

    [SerializeField]
    private Vector3 positionOffset;

    public  Vector3 GetPositionOffset () {
        return positionOffset;
    }
}
