/*
 * Moves a Bounds between a transform's local space and world space. The centre and all eight
 * corners are mapped through the transform, and a new axis-aligned box is fitted around the
 * corners. A box under a rotation therefore comes back larger, enclosing the turned shape.
 */
using System.Linq;
using Galrevia.BoundsExtensions;
using UnityEngine;

namespace Galrevia.TransformExtensions
{
    public static class GCTransformExtensions
    {
        public static Bounds TransformBounds(this Transform self, Bounds bounds)
        {
            var center = self.TransformPoint(bounds.center);


            // GetCorners includes the centre by default, so the corners are absolute positions in
            // the source space before they are mapped.
            var points = bounds.GetCorners().Select(r => self.TransformPoint(r)).ToList();

            // Starting from the mapped centre with zero size, Encapsulate grows the box to the
            // smallest one holding every corner. A unit cube turned 45 degrees about Y comes back
            // about 1.41 wide in x and z.
            var newBoundsM = new Bounds(center, Vector3.zero);
            foreach (Vector3 point in points)
                newBoundsM.Encapsulate(point);

            return newBoundsM;
        }

        public static Bounds InverseTransformBounds(this Transform self, Bounds bounds)
        {
            var center = self.InverseTransformPoint(bounds.center);


            var points = bounds.GetCorners().Select(r => self.InverseTransformPoint(r)).ToList();

            var newBoundsM = new Bounds(center, Vector3.zero);
            foreach (Vector3 point in points)
                newBoundsM.Encapsulate(point);

            return newBoundsM;
        }
    }
}
