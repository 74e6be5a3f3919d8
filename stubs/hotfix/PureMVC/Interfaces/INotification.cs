// Stand-in for PureMVC's notification and mediator contracts (the other interfaces are the project's).
namespace PureMVC.Interfaces
{
    public interface INotification
    {
        string Name { get; }
        object Body { get; }
    }

    public interface IMediator : INotifier
    {
        string MediatorName { get; }
        string[] ListNotificationInterests();
        void HandleNotification(INotification notification);
        void OnRegister();
        void OnRemove();
    }
}
