// Stand-in for PureMVC's observer pattern: notifications, observers and the notifier base.
using System;
using PureMVC.Interfaces;

namespace PureMVC.Patterns.Observer
{
    public class Notification : INotification
    {
        public Notification(string name, object body = null)
        {
            Name = name;
            Body = body;
        }

        public string Name { get; }

        public object Body { get; }

        public override string ToString() => "Notification " + Name;
    }

    /// <summary>Calls its method with each notification; its context is the object it belongs to.</summary>
    public class Observer : IObserver
    {
        Action<INotification> _notifyMethod;

        public Observer(Action<INotification> notifyMethod, object notifyContext)
        {
            _notifyMethod = notifyMethod;
            NotifyContext = notifyContext;
        }

        public Action<INotification> NotifyMethod
        {
            set => _notifyMethod = value;
        }

        public object NotifyContext { get; set; }

        public void NotifyObserver(INotification notification)
        {
            _notifyMethod?.Invoke(notification);
        }

        public bool CompareNotifyContext(object obj) => ReferenceEquals(NotifyContext, obj);
    }

    /// <summary>Sends notifications through the facade of the key it was initialised with.</summary>
    public class Notifier : INotifier
    {
        protected string MultitonKey { get; private set; }

        public virtual void InitializeNotifier(string key)
        {
            MultitonKey = key;
        }

        /// <summary>The arguments travel as the notification's body (an object[]).</summary>
        public virtual void SendNotification(string notificationName, params object[] args)
        {
            Facade.Facade.GetInstance(MultitonKey)?.SendNotification(notificationName, args);
        }
    }
}
