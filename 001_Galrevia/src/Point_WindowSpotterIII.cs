/*
 * Attaches a serialized two-component coordinate value to a scene object.
 */
using UnityEngine;

public class Point_WindowSpotterIII : MonoBehaviour {

    public Vector2 coordinate;
}
