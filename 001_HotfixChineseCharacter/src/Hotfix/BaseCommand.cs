/*
 * Adapts PureMVC commands: Execute passes the notification name and its body, read as an object
 * array, to an overridable OnExecute.
 */
using PureMVC.Patterns.Command;
using PureMVC.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace Hotfix
{
    /// <summary>
    /// 命令的基类
    /// </summary>
    public class BaseCommand : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            // A body that is not an object[] arrives as null args.
            OnExecute(notification.Name, notification.Body as object[]);
        }

        public virtual void OnExecute(string name, object[] args)
        {
            
        }
    }
}
