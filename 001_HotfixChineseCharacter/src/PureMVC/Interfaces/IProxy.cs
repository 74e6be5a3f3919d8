/*
 * Contract for a named holder of model data that can also send notifications, can be disposed, and
 * has hooks for registration and removal.
 */
using System;

namespace PureMVC.Interfaces
{
    public interface IProxy : INotifier, ILRuntime.Redstone.ISObject, IDisposable
    {
        string ProxyName { get; }

        /// <summary>
        /// model的数据
        /// </summary>
        object Data { get; set; }
        void OnRegister();
        void OnRemove();

    }
}
