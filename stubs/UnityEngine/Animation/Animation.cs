// Stand-in for the engine's legacy Animation component: the project names the type only.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
    }
}
