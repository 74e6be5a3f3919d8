/*
 * Shows the native waiting window synchronously, forwarding arguments such as the "" and true that
 * OpenLoginCmd sends.
 */
using Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter
{
    public class OpenWaitingUICmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            AppCore.UI.Show(UIs.WndNativeWaiting, args);
        }
    }
}
