/*
 * Controller contract that maps notification names to command classes passed as a Type, so
 * commands are registered by class rather than by instance.
 */
using System;

namespace PureMVC.Interfaces
{
    public interface IController
    {
        /// <param name="notificationName">命令名</param>
        /// <param name="type">类型信息，类型是实现了 ICommand 的类</param>
        void RegisterCommand(string notificationName, Type type);
        void ExecuteCommand(INotification notification);
        void RemoveCommand(string notificationName);
        bool HasCommand(string notificationName);
    }
}
