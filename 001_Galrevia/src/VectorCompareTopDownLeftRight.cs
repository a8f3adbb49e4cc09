/*
 * Orders vectors by descending y, then by ascending x when the y values are nearly equal;
 * differences below 1 truncate to equal.
 */
using System.Collections.Generic;
using UnityEngine;

public class VectorCompareTopDownLeftRight : IComparer<Vector2>
{
    public int Compare(Vector2 a, Vector2 b)
    {
        if (Mathf.Approximately(a.y, b.y))
            return (int)(a.x - b.x);
        return (int)(b.y - a.y);
    }
}
