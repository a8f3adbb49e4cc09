// Stand-in for Unity's UnityEngine.GeometryUtility and StaticBatchingUtility (engine not rebuilt): frustum planes and the box test are computed for real from the camera; static batching has nothing to combine.
namespace UnityEngine
{
    public sealed class GeometryUtility
    {
        // Left, right, bottom, top, near, far; each normal points into the view.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            float near = camera.nearClipPlane;
            float far = camera.farClipPlane;
            Vector3 n00 = camera.ViewportToWorldPoint(new Vector3(0f, 0f, near));
            Vector3 n01 = camera.ViewportToWorldPoint(new Vector3(0f, 1f, near));
            Vector3 n10 = camera.ViewportToWorldPoint(new Vector3(1f, 0f, near));
            Vector3 n11 = camera.ViewportToWorldPoint(new Vector3(1f, 1f, near));
            Vector3 f00 = camera.ViewportToWorldPoint(new Vector3(0f, 0f, far));
            Vector3 f01 = camera.ViewportToWorldPoint(new Vector3(0f, 1f, far));
            Vector3 f10 = camera.ViewportToWorldPoint(new Vector3(1f, 0f, far));
            Vector3 inside = camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, (near + far) * 0.5f));

            return new Plane[]
            {
                Facing(n00, n01, f00, inside),
                Facing(n10, n11, f10, inside),
                Facing(n00, n10, f00, inside),
                Facing(n01, n11, f01, inside),
                Facing(n00, n01, n10, inside),
                Facing(f00, f01, f10, inside)
            };
        }

        static Plane Facing(Vector3 a, Vector3 b, Vector3 c, Vector3 inside)
        {
            Plane plane = new Plane(a, b, c);
            if (plane.GetDistanceToPoint(inside) < 0f)
                plane = new Plane(-plane.normal, -plane.distance);
            return plane;
        }

        // True when the box is inside or crosses every plane.
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 min = bounds.min;
            Vector3 max = bounds.max;
            foreach (Plane plane in planes)
            {
                Vector3 n = plane.normal;
                Vector3 farthest = new Vector3(n.x >= 0f ? max.x : min.x, n.y >= 0f ? max.y : min.y, n.z >= 0f ? max.z : min.z);
                if (plane.GetDistanceToPoint(farthest) < 0f)
                    return false;
            }
            return true;
        }
    }

    public sealed class StaticBatchingUtility
    {
        public static void Combine(GameObject staticBatchRoot)
        {
        }
    }
}
