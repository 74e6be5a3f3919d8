// Stand-in for the engine's Physics: settings are kept; nothing is simulated, so every query finds nothing (logged the first time each kind is asked).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        static readonly HashSet<string> _asked = new HashSet<string>();

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static float defaultMaxDepenetrationVelocity { get; set; } = 10f;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -5)
        {
            hitInfo = default;
            return NoHit("Raycast", false);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -5)
        {
            hitInfo = default;
            return NoHit("Raycast", false);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = -5) => NoHit("RaycastAll", new RaycastHit[0]);

        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance = Mathf.Infinity, int layerMask = -5) => NoHit("RaycastNonAlloc", 0);

        public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance = Mathf.Infinity, int layerMask = -5) => NoHit("RaycastNonAlloc", 0);

        public static int SphereCastNonAlloc(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance = Mathf.Infinity, int layerMask = -5) => NoHit("SphereCastNonAlloc", 0);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) => NoHit("OverlapSphere", new Collider[0]);

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = -1) => NoHit("OverlapSphereNonAlloc", 0);

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = -1) => NoHit("OverlapBox", new Collider[0]);

        /// <summary>
        /// Every query here finds nothing and logs once for each query name, unlike Unity, which
        /// tests the scene's colliders.
        /// </summary>
        static T NoHit<T>(string query, T answer)
        {
            if (_asked.Add(query))
            {
                Debug.Log($"Physics.{query}: no physics world is simulated here; no hit.");
            }
            return answer;
        }
    }
}
