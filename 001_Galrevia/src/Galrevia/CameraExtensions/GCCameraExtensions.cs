/*
 * Reports whether a bounds box intersects the camera's view frustum; the frustum planes are
 * recomputed on every call.
 */
using UnityEngine;

namespace Galrevia.CameraExtensions
{
    public static class GCCameraExtensions
    {
        public static bool IsVisibleByCamera(this Camera selfCam, Bounds bounds)
        {
            var planes = GeometryUtility.CalculateFrustumPlanes(selfCam);
            return GeometryUtility.TestPlanesAABB(planes, bounds);
        }
    }
}
