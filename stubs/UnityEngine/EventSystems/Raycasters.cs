// Stand-in for the engine's raycasters and input module: they name the camera of an event; hit testing is not done here (the host injects clicks).
namespace UnityEngine.EventSystems
{
    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract Camera eventCamera { get; }
    }

    public class PhysicsRaycaster : BaseRaycaster
    {
        public override Camera eventCamera => GetComponent<Camera>();
    }

    public class StandaloneInputModule : UIBehaviour
    {
    }
}
