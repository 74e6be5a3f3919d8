// Stand-in for PureMVC's facade: one per key, over that key's model, view and controller.
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using PureMVC.Core;
using PureMVC.Interfaces;
using PureMVC.Patterns.Observer;

namespace PureMVC.Patterns.Facade
{
    /// <summary>
    /// Constructing a facade registers it under its key; InitializeFacade then sets up the model,
    /// the controller and the view, in that order. RemoveCore drops the key's facade and cores.
    /// </summary>
    public class Facade : INotifier
    {
        static readonly Dictionary<string, Facade> _instances = new Dictionary<string, Facade>();

        Model _model;
        View _view;
        Controller _controller;

        protected Facade(string key)
        {
            InitializeNotifier(key);
            _instances[key] = this;
        }

        protected string MultitonKey { get; private set; }

        /// <summary>The facade of key, or null.</summary>
        public static Facade GetInstance(string key)
        {
            return key != null && _instances.TryGetValue(key, out var facade) ? facade : null;
        }

        public static void RemoveCore(string key)
        {
            _instances.Remove(key);
        }

        public virtual void InitializeFacade()
        {
            InitializeModel();
            InitializeController();
            InitializeView();
        }

        protected virtual void InitializeModel()
        {
            _model = new Model(MultitonKey);
        }

        protected virtual void InitializeController()
        {
            _controller = new Controller(MultitonKey, GetView());
        }

        protected virtual void InitializeView()
        {
            GetView();
        }

        View GetView() => _view ??= new View(MultitonKey);

        public void InitializeNotifier(string key)
        {
            MultitonKey = key;
        }

        protected virtual void RegisterProxy(IProxy proxy) => _model.RegisterProxy(proxy);

        public virtual IProxy RetrieveProxy(string proxyName) => _model.RetrieveProxy(proxyName);

        public virtual IProxy RemoveProxy(string proxyName) => _model.RemoveProxy(proxyName);

        public virtual bool HasProxy(string proxyName) => _model.HasProxy(proxyName);

        protected virtual void RegisterCommand(string notificationName, Type commandType) => _controller.RegisterCommand(notificationName, commandType);

        public virtual void RemoveCommand(string notificationName) => _controller.RemoveCommand(notificationName);

        public virtual bool HasCommand(string notificationName) => _controller.HasCommand(notificationName);

        /// <summary>False for a name already registered; the caller runs OnRegister.</summary>
        protected virtual bool RegisterMediator(IMediator mediator) => GetView().RegisterMediator(mediator);

        public virtual IMediator RemoveMediator(string mediatorName) => GetView().RemoveMediator(mediatorName);

        public virtual bool HasMediator(string mediatorName) => GetView().HasMediator(mediatorName);

        /// <summary>The arguments travel as the notification's body (an object[]).</summary>
        public virtual void SendNotification(string notificationName, params object[] args)
        {
            GetView().NotifyObservers(new Notification(notificationName, args));
        }

        /// <summary>Sends at once; the task completes when every observer has handled it.</summary>
        public virtual UniTask SendNotificationAsync(string notificationName, params object[] args)
        {
            try
            {
                SendNotification(notificationName, args);
                return UniTask.CompletedTask;
            }
            catch (Exception e)
            {
                return UniTask.FromException(e);
            }
        }

        /// <summary>Whether anything (a mediator or a command) hears notificationName.</summary>
        public bool HasRegisterNotificationName(string notificationName) => GetView().HasObserver(notificationName);
    }
}
