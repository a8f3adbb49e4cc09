/*
 * Orders vectors by ascending y; differences under 1 truncate to equal.
 */
using System.Collections.Generic;
using UnityEngine;

public class VectorCompareY : IComparer<Vector2>
{
    public int Compare(Vector2 a, Vector2 b)
    {
        return (int)(a.y - b.y);
    }
}
