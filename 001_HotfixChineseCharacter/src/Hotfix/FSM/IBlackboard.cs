/*
 * Contract for a blackboard object, with hooks for registration and removal.
 */
namespace Hotfix.FSM
{
    public interface IBlackboard
    {
        void OnRegister();

        void OnRemoved();
    }
}
