/*
 * Opens the award wall unless the guide is in the 引导去精灵岛 state or the story map refuses clicks. In
 * the editor the catalog load is skipped. Elsewhere, a failed load logs an error and closes the
 * waiting UI without showing the wall.
 */
using System;
using Cysharp.Threading.Tasks;
using static Hotfix.AppCore;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.StoryMap;

#pragma warning disable 1998
namespace Hotfix.ChineseCharacter
{
    public class ShowAwardWallCmd : BaseCommand
    {
        public override async void OnExecute(string name, object[] args)
        {
            StoryMapGuideProxy proxy = Facade.GetProxy<StoryMapGuideProxy>("StoryMapGuideProxy");
            // If no guide proxy is registered, the command carries on.
            if (proxy != null && proxy.GuideState == StoryMapGuideProxy.GuideType.引导去精灵岛)
            {
                //正在引导去精灵岛
                return;
            }

            if (!Facade.GetProxy<StoryMapProxy>("StoryMapProxy").CheckCanClick())
            {
                return;
            }

            SendNotification("appcmd_open_waiting_ui"); // 开启转圈
            // 加载
            AssetUtilityProxy proxy1 = Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            //加载奖励片段catalog
            if (XPI.Sys.Info.IsEditor || await proxy1.LoadSegmentCatalog("awardencouragement", ProjectID.Main))
            {
                // Editor runs reach this without loading the catalog, because the ||
                // short-circuits.
                await UI.ShowAsync(UIs.WndAwardWall);
                SendNotification("appcmd_close_waiting_ui");
            }
            else
            {
                XPI.Log.Error($"----加载奖励片段catalog失败---------:");
                SendNotification("appcmd_close_waiting_ui");
            }
        }
    }
}

#pragma warning restore 1998
