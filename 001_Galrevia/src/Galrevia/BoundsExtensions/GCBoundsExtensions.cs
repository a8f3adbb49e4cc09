/*
 * Adds GetCorners to Bounds, which returns the box's eight corners, or with includePosition false,
 * the same corner offsets measured from the centre.
 */
using System.Collections.Generic;
using Galrevia.VectorExtensions;
using UnityEngine;

namespace Galrevia.BoundsExtensions
{
    public static class GCBoundsExtensions
    {
        public static List<Vector3> GetCorners(this Bounds obj, bool includePosition = true)
        {
            var result = new List<Vector3>();
            // Three nested ±1 loops give 2x2x2 = 8 sign patterns. For size (2,4,6) and centre
            // zero, the first corner is (-1,-2,-3) and the last is (1,2,3).
            for (var i = -1; i <= 1; i += 2)
                for (var j = -1; j <= 1; j += 2)
                    for (var k = -1; k <= 1; k += 2)
                        result.Add((includePosition ? obj.center : Vector3.zero) + (obj.size / 2).Times(new Vector3(i, j, k)));
            return result;
        }
    }
}
