/*
 * Chooses scene content and music from a HolidayType. For 春节, InitScene loads a holiday prefab
 * asynchronously, instantiates it under this widget, and initialises three named areas. Other
 * holidays load nothing. PlayBgm and SetIsCanInteractive branch on the same stored type, so they
 * should be called after InitScene has stored it.
 */
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using UnityEngine;
namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseSceneControlWidget : BaseWidget
    {
        /// <summary>
        /// 节日类型
        /// </summary>
        private HolidayType _holidayType;
        /// <summary>
        /// 春节
        /// </summary>
        private HlSceneSpringFestivalWidget _springFestivalWidget;
        

        public async UniTask InitScene(HolidayType holidayType)
        {
            _holidayType = holidayType;
            XPI.Log.Info($"精灵之家 获取当前节日配置信息：{_holidayType}");
            if (_holidayType == HolidayType.春节)
            {
               // The load is tied to the widget's Token, so it can be cancelled along with the
               // widget.
               var result= await AppCore.Res.LoadAsync<GameObject>(
                    "homelandholiday.seg/prefab/精灵之家春节对象.prefab",
                    Token);
               // After the await, the widget may already be disposed, or the load may have failed.
               // Only a live widget with a loaded result creates the holiday object.
               if (IsDisposed == false && result.IsLoaded)
               {
                   _springFestivalWidget =
                       AddWidget<HlSceneSpringFestivalWidget>(
                           Object.Instantiate(result.Result,transform).transform );
                   // The spring festival widget sets up its areas from these three names and
                   // awaits them, so InitScene finishes only when they are ready.
                   await _springFestivalWidget.InitSceneArea(new List<string>()
                       { "鞭炮", "灯笼", "树" });
               }
            }
        }

        public void  PlayBgm()
        {
            // Both branches use the same fade arguments and differ only in the clip path.
            if (_holidayType == HolidayType.春节)
            {
                // homelandspritehouse.seg/audio/bgm < bgmcgjld01002 >
                AppCore.Facade.SendNotification("audioplaymanagercmds_play_fade_in_bgm",
                    "homelandspritehouse.seg/audio/bgm/bgmcgjld01002.ogg",
                    BgmAudioType.Homeland,
                    0.5f,
                    1f);

            }
            else
            {
                // homelandspritehouse.seg/audio/bgm < bgmcgjld01001 >
                AppCore.Facade.SendNotification("audioplaymanagercmds_play_fade_in_bgm",
                    "homelandspritehouse.seg/audio/bgm/bgmcgjld01001.ogg",
                    BgmAudioType.Homeland,
                    0.5f,
                    1f);
            }
        }

        /// <summary>
        ///  设置是否可以交互
        /// </summary>
        /// <param name="isCan"></param>
        public  void SetIsCanInteractive(bool isCan)
        {
            // Calls are forwarded only for 春节, which relies on InitScene having created
            // _springFestivalWidget.
            if (_holidayType == HolidayType.春节)
            {
                _springFestivalWidget.SetIsCanInteractive(isCan);
            }
        }

        protected HlHouseSceneControlWidget(Transform transform) : base(transform)
        {
        }
    }
}
