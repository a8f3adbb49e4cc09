/*
 * Component-wise product of two vectors: (1,2,3) times (4,5,6) gives (4,10,18).
 */
using UnityEngine;

namespace Galrevia.VectorExtensions
{
    public static class GCVectorExtensions
    {
        public static Vector3 Times(this Vector3 self, Vector3 other)
        {
            return new Vector3(self.x * other.x, self.y * other.y, self.z * other.z);
        }
    }
}
