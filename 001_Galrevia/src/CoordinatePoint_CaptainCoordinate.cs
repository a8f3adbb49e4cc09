/*
 * Holds one grid point's coordinate, answer flag, occupancy flag and index.
 */
using UnityEngine;

public class CoordinatePoint_CaptainCoordinate : MonoBehaviour
{
    public Vector2 coordinate;
    public bool isAnswer = false;
    public bool isPointOnTop = false;
    public int currentIndex;
}
