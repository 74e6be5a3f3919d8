/*
 * Opens the TV QR code view, passing the command arguments through unchanged.
 */
using Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter
{
    public class TvNotSupportTipCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            AppCore.UI.Show(UIs.WndTvQrCodeView, args);
        }
    }
}
