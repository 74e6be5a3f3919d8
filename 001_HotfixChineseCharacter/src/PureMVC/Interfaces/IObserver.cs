/*
 * Observer contract: a write-only callback that receives notifications, plus a context object that
 * the observer can compare against.
 */
using System;

namespace PureMVC.Interfaces
{
    public interface IObserver
    {
        Action<INotification> NotifyMethod { set; }
        object NotifyContext { get; set; }
        void NotifyObserver(INotification notification);
        bool CompareNotifyContext(object obj);
    }
}
