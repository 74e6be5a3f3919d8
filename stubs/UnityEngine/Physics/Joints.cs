// Stand-in for the engine's joints: the link and axis are kept; nothing is simulated.
namespace UnityEngine
{
    public class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
        public Vector3 axis { get; set; } = Vector3.right;
    }

    public class HingeJoint : Joint
    {
    }
}
