/*
 * Shows the award encouragement window. It opens the waiting UI, loads the award segment catalog
 * (and an extra catalog for positive award types), builds an AwardInfo from config, stores the
 * award date and awaits the window. Each failure path closes the waiting UI and sends the
 * award-closed notification so that listeners are not left waiting. The success path closes the
 * waiting UI only after ShowAsync finishes.
 */
using Cysharp.Threading.Tasks;
using static Hotfix.AppCore;
using XPI;

#pragma warning disable 1998
namespace Hotfix.ChineseCharacter
{
    public class ShowAwardEncouragementCmd : BaseCommand
    {
        public override async void OnExecute(string name, object[] args)
        {
            SendNotification("appcmd_open_waiting_ui");
            // 加载
            AssetUtilityProxy proxy = Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            if (await proxy.LoadSegmentCatalog("awardencouragement", ProjectID.Main))
            {
                AwardInfo info = new AwardInfo();
                // args must be non-empty and args[0] a boxed int, or the unboxing cast throws.
                info.type = (int) args[0];

                ConfigProxy config = Facade.GetProxy<ConfigProxy>("CommonProxy");
                // 仅需加载补充片段catalog
                if (info.type > 0)
                {
                    // Types above zero need the extra catalog before their info is read; zero or
                    // negative types read it straight away.
                    if (await proxy.LoadSegmentCatalog("awardencouragementextra", ProjectID.Main))
                    {
                        info.info = config.GetAwardInfo(info.type);
                    }
                    else
                    {
                        Log.Error($"----加载奖励附加片段catalog失败---------:");
                        SendNotification("appcmd_close_waiting_ui");
                        SendNotification("awardencouragementcmds_award_encouragement_closed"); // 奖励弹窗关闭
                        return;
                    }
                }
                else
                {
                    info.info = config.GetAwardInfo(info.type);
                }

                info.babyName = config.GetAwardBabyNameFix();

                // 保存当前时间缓存
                var time = ChineseCharacterUtility.GetCurrentTime();
                // The date is stored per award type before the window opens, so it is saved even
                // if the window is cancelled.
                Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").SetAwardDate(info.type, time);
                info.date = ChineseCharacterUtility.ConvertDataTimeToString(time);

                if (args.Length > 1)
                {
                    // An optional second argument is passed to the window; cancellation is
                    // swallowed so the waiting UI still closes.
                    await UI.ShowAsync(Main.UIs.WndAwardEncouragement, info, args[1]).SuppressCancellationThrow();
                }
                else
                {
                    await UI.ShowAsync(Main.UIs.WndAwardEncouragement, info).SuppressCancellationThrow();
                }

                SendNotification("appcmd_close_waiting_ui");
                info = null;
                config = null;
            }
            else
            {
                Log.Error($"----加载奖励片段catalog失败---------:");
                SendNotification("appcmd_close_waiting_ui");
                SendNotification("awardencouragementcmds_award_encouragement_closed"); // 奖励弹窗关闭
            }
        }
    }
}
#pragma warning restore 1998
