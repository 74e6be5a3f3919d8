/*
 * Awaits the multi-choice message tip window, plays a fixed voice clip once it is shown, then
 * closes the waiting UI; a cancelled show still runs both steps.
 */
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter
{
    public class ShowMultiChoiceMessageTipCmd : BaseCommand
    {
        public override async void OnExecute(string name, object[] args)
        {
            await AppCore.UI.ShowAsync(UIs.WndMessageTipMultiChoiceType, args).SuppressCancellationThrow();
            Audio.Voice.Play("_com/audio/voice/vhzty00001.ogg", false);
            SendNotification("appcmd_close_waiting_ui");
        }
    }
}
