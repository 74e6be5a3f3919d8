// Stand-in for PureMVC's mediator base.
using ILRuntime.Redstone;
using PureMVC.Interfaces;

namespace PureMVC.Patterns.Mediator
{
    /// <summary>Hears the notifications it lists in ListNotificationInterests once registered with a facade.</summary>
    public class Mediator : IMediator, ISObject
    {
        string _multitonKey;

        public Mediator(string mediatorName, object viewComponent = null)
        {
            MediatorName = mediatorName;
            ViewComponent = viewComponent;
        }

        public string MediatorName { get; set; }

        public object ViewComponent { get; set; }

        public virtual string[] ListNotificationInterests() => new string[0];

        public virtual void HandleNotification(INotification notification)
        {
        }

        public virtual void OnRegister()
        {
        }

        public virtual void OnRemove()
        {
        }

        public virtual void InitializeNotifier(string key)
        {
            _multitonKey = key;
        }

        public virtual void SendNotification(string notificationName, params object[] args)
        {
            Facade.Facade.GetInstance(_multitonKey)?.SendNotification(notificationName, args);
        }

        /// <summary>Set once it is disposed or removed; the clocks drop what it owns then.</summary>
        public bool Destroyed { get; protected set; }

        public virtual void Dispose()
        {
            Destroyed = true;
        }
    }
}
