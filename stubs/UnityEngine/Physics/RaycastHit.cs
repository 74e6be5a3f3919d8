// Stand-in for the engine's RaycastHit: what a physics query found (the stand-in's queries find nothing, so hits stay blank).
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; }
        public Vector3 normal { get; }
        public float distance { get; }
        public Vector2 textureCoord { get; }
        public Vector2 textureCoord2 { get; }
        public Collider collider { get; }

        public Transform transform => collider != null ? collider.transform : null;
    }
}
