/*
 * Handles its notification with an empty body, so executing it changes nothing.
 */
using PureMVC.Patterns.Command;

namespace Hotfix
{
    public class ChangeCarCmd : BaseCommand
    {
        public override void OnExecute(string name, params object[] args)
        {
            
        }
    }
}
