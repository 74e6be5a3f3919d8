/*
 * Shows the simple toast window with only the first argument, so args must hold at least one
 * element.
 */
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter
{
    public class ShowSimpleToastCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            AppCore.UI.Show(UIs.WndSimpleToast, args[0]);
        }
    }
}
