/*
 * Contract for a registry of proxies keyed by name, where RemoveProxy also returns an IProxy.
 */
namespace PureMVC.Interfaces
{
    public interface IModel
    {
        void RegisterProxy(IProxy proxy);
        IProxy RetrieveProxy(string proxyName);
        IProxy RemoveProxy(string proxyName);
        void ClearProxies();
        bool HasProxy(string proxyName);
    }
}
