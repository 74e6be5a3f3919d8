// Stand-in for the engine's NavMesh queries: no mesh is baked, so the ground is taken as open everywhere:
// a point samples as itself, a path runs straight, a ray meets no edge, and the triangulation is empty.
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public static class NavMesh
    {
        public const int AllAreas = -1;

        static readonly HashSet<string> _asked = new HashSet<string>();

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            Asked("SamplePosition", "the point itself");
            hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, distance = 0f };
            return true;
        }

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, NavMeshQueryFilter filter) => SamplePosition(sourcePosition, out hit, maxDistance, filter.areaMask);

        /// <summary>True when something blocks the straight line; on open ground nothing does, and the hit is the target.</summary>
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            Asked("Raycast", "no edge in the way");
            hit = new NavMeshHit { position = targetPosition, normal = Vector3.zero, distance = Vector3.Distance(sourcePosition, targetPosition) };
            return false;
        }

        /// <summary>Open ground has no edge: false, and the hit is blank at the source.</summary>
        public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask)
        {
            Asked("FindClosestEdge", "no edge");
            hit = new NavMeshHit { position = sourcePosition, distance = Mathf.Infinity };
            return false;
        }

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            Asked("CalculatePath", "a straight path");
            path.SetStraight(sourcePosition, targetPosition);
            return true;
        }

        public static NavMeshTriangulation CalculateTriangulation()
        {
            Asked("CalculateTriangulation", "no baked triangles");
            return new NavMeshTriangulation { vertices = new Vector3[0], indices = new int[0], areas = new int[0] };
        }

        /// <summary>The engine's built-in areas: "Walkable" 0, "Not Walkable" 1, "Jump" 2; any other name -1.</summary>
        public static int GetAreaFromName(string areaName)
        {
            switch (areaName)
            {
                case "Walkable": return 0;
                case "Not Walkable": return 1;
                case "Jump": return 2;
                default: return -1;
            }
        }

        static void Asked(string query, string answer)
        {
            if (_asked.Add(query))
            {
                Debug.Log($"NavMesh.{query}: no navigation mesh is baked here; answered {answer} (open ground).");
            }
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
    }

    public struct NavMeshQueryFilter
    {
        public int agentTypeID { get; set; }
        public int areaMask { get; set; }
    }

    public struct NavMeshTriangulation
    {
        public Vector3[] vertices;
        public int[] indices;
        public int[] areas;
    }

    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathPartial = 1,
        PathInvalid = 2,
    }

    public sealed class NavMeshPath
    {
        Vector3[] _corners = new Vector3[0];

        public Vector3[] corners => (Vector3[])_corners.Clone();
        public NavMeshPathStatus status { get; private set; } = NavMeshPathStatus.PathInvalid;

        public int GetCornersNonAlloc(Vector3[] results)
        {
            var n = Mathf.Min(results.Length, _corners.Length);
            System.Array.Copy(_corners, results, n);
            return n;
        }

        public void ClearCorners() => _corners = new Vector3[0];

        internal void SetStraight(Vector3 from, Vector3 to)
        {
            _corners = new[] { from, to };
            status = NavMeshPathStatus.PathComplete;
        }
    }
}
