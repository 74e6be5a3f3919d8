// Stand-in for the engine's EventTrigger: the project only names the type (a using static); no entry is ever added.
namespace UnityEngine.EventSystems
{
    public class EventTrigger : MonoBehaviour
    {
    }
}
