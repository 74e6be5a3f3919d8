/*
 * Shows the enable-full-mode window synchronously, passing the command's arguments straight
 * through.
 */
using Hotfix.ChineseCharacter.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class OpenEnableFullMode : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            AppCore.UI.Show(UIs.WndEnableFullMode, args);
        }
    }
}
