using System.Collections.Generic;
using UnityEngine;

public class MathHelper
{
    /// <summary>
    /// A point on the circle of the radius around center (in the x-y plane), at a random angle.
    /// </summary>
    public static Vector3 GetPointAtRandomAngleInCircle(Vector3 center, float radius)
    {
        float angle = Random.Range(0f, 2f * Mathf.PI);
        return center + new Vector3(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius, 0f);
    }

    /// <summary>
    /// The decimal digits of the number, most significant first: 347 gives {3, 4, 7}, 0 gives {0}.
    /// </summary>
    public static int[] IntToIntArray(int number)
    {
        int[] digits = IntToIntArrayInReverse(number);
        System.Array.Reverse(digits);
        return digits;
    }

    /// <summary>
    /// The decimal digits of the number, ones first: 347 gives {7, 4, 3}, 0 gives {0}.
    /// </summary>
    public static int[] IntToIntArrayInReverse(int number)
    {
        List<int> digits = new List<int>();
        int rest = Mathf.Abs(number);
        do
        {
            digits.Add(rest % 10);
            rest /= 10;
        }
        while (rest > 0);
        return digits.ToArray();
    }

    /// <summary>
    /// Picks a value in min..max-1 that is not in used. When every value there is taken, it picks
    /// from 1..10 instead.
    /// </summary>
    public static int PickDistinctValue(int min, int max, params int[] used)
    {
        bool hasFree = false;
        for (int v = min; v < max; v++)
        {
            if (System.Array.IndexOf(used, v) < 0) { hasFree = true; break; }
        }
        if (!hasFree) { min = 1; max = 11; }
        int value;
        do
        {
            value = Random.Range(min, max);
        } while (System.Array.IndexOf(used, value) >= 0);
        return value;
    }
}
