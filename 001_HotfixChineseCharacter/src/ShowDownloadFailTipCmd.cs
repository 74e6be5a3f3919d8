/*
 * Handles a download failure only by writing an error log; no UI is shown.
 */
using Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter
{
    public class ShowDownloadFailTipCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            XPI.Log.Error($"下载失败");
        }
    }
}
