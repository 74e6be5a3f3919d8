/*
 * Command contract: a notifier whose Execute takes a notification argument.
 */
namespace PureMVC.Interfaces
{
    /// <summary>
    /// pureMVC
    /// </summary>
    public interface ICommand : INotifier
    {
        void Execute(INotification notification);
    }
}
