/*
 * Marks one grid coordinate and whether a point currently occupies it.
 */
using UnityEngine;

public class P320_CoordinatePoint : MonoBehaviour
{
    public Vector2 coordinate;
    public bool isAnswer;
    public bool isPointOnTop;
    public int currentIndex;
}
