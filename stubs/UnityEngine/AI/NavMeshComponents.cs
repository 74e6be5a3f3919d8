// Stand-in for the engine's navigation components (obstacle, off-mesh link, surface): their settings are kept;
// no navigation mesh is baked or carved.
namespace UnityEngine.AI
{
    public class NavMeshObstacle : Behaviour
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public bool carving { get; set; }
    }

    public class OffMeshLink : Behaviour
    {
        public Transform startTransform { get; set; }
        public Transform endTransform { get; set; }
        public bool biDirectional { get; set; } = true;

        public void UpdatePositions()
        {
        }
    }

    /// <summary>The surface as the older navigation components name it (UnityEngine.AI), the name most callers use.</summary>
    public class NavMeshSurface : MonoBehaviour
    {
        public int agentTypeID { get; set; }

        public void BuildNavMesh() => Debug.Log($"NavMeshSurface.BuildNavMesh on {name}: no navigation mesh is baked here.");

        public void RemoveData()
        {
        }
    }
}
