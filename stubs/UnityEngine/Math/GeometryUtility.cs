// Stand-in for the engine's GeometryUtility: view frustum planes from a camera's matrices, and the box-in-frustum test.
namespace UnityEngine
{
    public static class GeometryUtility
    {
        /// <summary>The six planes (left, right, bottom, top, near, far), normals pointing inward.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera) => CalculateFrustumPlanes(camera.projectionMatrix * camera.worldToCameraMatrix);

        static Plane[] CalculateFrustumPlanes(Matrix4x4 m)
        {
            var planes = new Plane[6];
            for (var i = 0; i < 6; i++)
            {
                var row = i / 2;
                var sign = i % 2 == 0 ? 1f : -1f;
                var a = m[3, 0] + sign * m[row, 0];
                var b = m[3, 1] + sign * m[row, 1];
                var c = m[3, 2] + sign * m[row, 2];
                var d = m[3, 3] + sign * m[row, 3];
                var n = new Vector3(a, b, c);
                var length = n.magnitude;
                planes[i] = new Plane { normal = n / length, distance = d / length };
            }
            return planes;
        }

        /// <summary>False only when the whole box lies behind one of the planes.</summary>
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            var c = bounds.center;
            var e = bounds.extents;
            foreach (var p in planes)
            {
                var n = p.normal;
                var reach = Mathf.Abs(n.x) * e.x + Mathf.Abs(n.y) * e.y + Mathf.Abs(n.z) * e.z;
                if (Vector3.Dot(n, c) + p.distance + reach < 0f)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
