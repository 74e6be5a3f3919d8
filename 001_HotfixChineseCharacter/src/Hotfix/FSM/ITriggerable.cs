/*
 * Contract for objects that react to a trigger given by name.
 */
namespace Hotfix.FSM
{
    public interface ITriggerable
    {
        void Trigger(string trigger);
    }
}
