/*
 * Orders vectors by ascending x; differences under 1 truncate to equal.
 */
using System.Collections.Generic;
using UnityEngine;

public class VectorCompareX : IComparer<Vector2>
{
    public int Compare(Vector2 a, Vector2 b)
    {
        return (int)(a.x - b.x);
    }
}
