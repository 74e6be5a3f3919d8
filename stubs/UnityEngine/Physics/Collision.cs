// Stand-in for the engine's Collision and ContactPoint: what a contact carries (the stand-in simulates none, so none is sent).
namespace UnityEngine
{
    public class Collision
    {
        public GameObject gameObject { get; }
        public Transform transform { get; }
        public Rigidbody rigidbody { get; }
        public ContactPoint[] contacts { get; } = new ContactPoint[0];
    }

    public struct ContactPoint
    {
        public Vector3 point { get; }
        public Vector3 normal { get; }
    }
}
