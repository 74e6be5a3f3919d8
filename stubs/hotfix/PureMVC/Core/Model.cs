// Stand-in for PureMVC's model, view and controller cores, one of each per facade key.
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns.Observer;

namespace PureMVC.Core
{
    /// <summary>The proxies of one key.</summary>
    public class Model : IModel
    {
        readonly string _key;
        readonly Dictionary<string, IProxy> _proxies = new Dictionary<string, IProxy>();

        public Model(string key)
        {
            _key = key;
        }

        /// <summary>Replaces a proxy of the same name; OnRegister runs after it is stored.</summary>
        public void RegisterProxy(IProxy proxy)
        {
            proxy.InitializeNotifier(_key);
            _proxies[proxy.ProxyName] = proxy;
            proxy.OnRegister();
        }

        public IProxy RetrieveProxy(string proxyName)
        {
            return proxyName != null && _proxies.TryGetValue(proxyName, out var proxy) ? proxy : null;
        }

        /// <summary>OnRemove runs on the removed proxy; disposing it is left to the caller.</summary>
        public IProxy RemoveProxy(string proxyName)
        {
            if (proxyName == null || !_proxies.TryGetValue(proxyName, out var proxy))
            {
                return null;
            }
            _proxies.Remove(proxyName);
            proxy.OnRemove();
            return proxy;
        }

        public void ClearProxies()
        {
            foreach (var name in new List<string>(_proxies.Keys))
            {
                RemoveProxy(name);
            }
        }

        public bool HasProxy(string proxyName) => proxyName != null && _proxies.ContainsKey(proxyName);
    }

    /// <summary>The observers and mediators of one key.</summary>
    public class View
    {
        readonly string _key;
        readonly Dictionary<string, List<IObserver>> _observers = new Dictionary<string, List<IObserver>>();
        readonly Dictionary<string, IMediator> _mediators = new Dictionary<string, IMediator>();

        public View(string key)
        {
            _key = key;
        }

        public void RegisterObserver(string notificationName, IObserver observer)
        {
            if (!_observers.TryGetValue(notificationName, out var list))
            {
                list = new List<IObserver>();
                _observers.Add(notificationName, list);
            }
            list.Add(observer);
        }

        /// <summary>Each observer listed when the notification is sent gets it, in registration order.</summary>
        public void NotifyObservers(INotification notification)
        {
            if (!_observers.TryGetValue(notification.Name, out var list))
            {
                return;
            }
            foreach (var observer in list.ToArray())
            {
                observer.NotifyObserver(notification);
            }
        }

        public bool HasObserver(string notificationName) => notificationName != null && _observers.ContainsKey(notificationName);

        public void RemoveObserver(string notificationName, object notifyContext)
        {
            if (!_observers.TryGetValue(notificationName, out var list))
            {
                return;
            }
            list.RemoveAll(o => o.CompareNotifyContext(notifyContext));
            if (list.Count == 0)
            {
                _observers.Remove(notificationName);
            }
        }

        /// <summary>
        /// Stores the mediator and makes it hear its interests; false for a name already held.
        /// The caller runs OnRegister.
        /// </summary>
        public bool RegisterMediator(IMediator mediator)
        {
            if (_mediators.ContainsKey(mediator.MediatorName))
            {
                return false;
            }
            mediator.InitializeNotifier(_key);
            _mediators.Add(mediator.MediatorName, mediator);
            var interests = mediator.ListNotificationInterests();
            if (interests != null)
            {
                foreach (var name in interests)
                {
                    RegisterObserver(name, new Observer(mediator.HandleNotification, mediator));
                }
            }
            return true;
        }

        /// <summary>Stops the mediator hearing its interests, then runs its OnRemove.</summary>
        public IMediator RemoveMediator(string mediatorName)
        {
            if (mediatorName == null || !_mediators.TryGetValue(mediatorName, out var mediator))
            {
                return null;
            }
            _mediators.Remove(mediatorName);
            var interests = mediator.ListNotificationInterests();
            if (interests != null)
            {
                foreach (var name in interests)
                {
                    RemoveObserver(name, mediator);
                }
            }
            mediator.OnRemove();
            return mediator;
        }

        public bool HasMediator(string mediatorName) => mediatorName != null && _mediators.ContainsKey(mediatorName);
    }

    /// <summary>The commands of one key: a new command of the registered type runs for each notification.</summary>
    public class Controller : IController
    {
        readonly string _key;
        readonly View _view;
        readonly Dictionary<string, Type> _commands = new Dictionary<string, Type>();

        public Controller(string key, View view)
        {
            _key = key;
            _view = view;
        }

        /// <summary>Replaces the type of a name already registered.</summary>
        public void RegisterCommand(string notificationName, Type type)
        {
            if (!_commands.ContainsKey(notificationName))
            {
                _view.RegisterObserver(notificationName, new Observer(ExecuteCommand, this));
            }
            _commands[notificationName] = type;
        }

        public void ExecuteCommand(INotification notification)
        {
            if (!_commands.TryGetValue(notification.Name, out var type))
            {
                return;
            }
            var command = (ICommand)Activator.CreateInstance(type);
            command.InitializeNotifier(_key);
            command.Execute(notification);
        }

        public void RemoveCommand(string notificationName)
        {
            if (_commands.Remove(notificationName))
            {
                _view.RemoveObserver(notificationName, this);
            }
        }

        public bool HasCommand(string notificationName) => notificationName != null && _commands.ContainsKey(notificationName);
    }
}
