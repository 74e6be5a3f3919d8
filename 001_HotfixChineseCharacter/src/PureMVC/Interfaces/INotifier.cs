/*
 * Contract for sending named notifications with any number of extra arguments, set up with a
 * string key.
 */
namespace PureMVC.Interfaces
{
    public interface INotifier
    {
        void SendNotification(string notificationName, params object[] args);
        void InitializeNotifier(string key);
    }
}
