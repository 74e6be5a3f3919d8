// Stand-in for PureMVC's proxy base.
using ILRuntime.Redstone;
using PureMVC.Interfaces;

namespace PureMVC.Patterns.Proxy
{
    /// <summary>Holds data under a name; OnRegister and OnRemove run when a facade registers and removes it.</summary>
    public class Proxy : IProxy
    {
        string _multitonKey;

        public Proxy(string proxyName, object data = null)
        {
            ProxyName = proxyName;
            Data = data;
        }

        public string ProxyName { get; }

        public object Data { get; set; }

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
