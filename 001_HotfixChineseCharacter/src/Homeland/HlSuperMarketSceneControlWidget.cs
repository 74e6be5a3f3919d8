/*
 * Adds holiday content to the supermarket scene. InitScene stores the holiday and, for the spring
 * festival, loads a prefab asynchronously, instantiates it under this widget and sets up its
 * lantern and tree areas. PlayBgm and SetIsCanInteractive then branch on the stored holiday, so
 * InitScene must finish before either is used.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Hotfix.Table;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSuperMarketSceneControlWidget : BaseWidget
    {
        private HolidayType _holidayType;
        private HlSmSceneSpringFestivalWidget _springFestivalWidget;

        public async UniTask InitScene(HolidayType holidayType)
        {
            _holidayType = holidayType;
            Log.Info($"超市 获取当前节日配置信息：{_holidayType}");
            if (_holidayType == HolidayType.春节)
            {
                var res = await AppCore.Res.LoadAsync<GameObject>("homelandholiday.seg/prefab/超市春节对象.prefab", Token);
                // The widget may have been disposed while the load was awaited; in that case
                // nothing is instantiated.
                if (!IsDisposed)
                {
                    // If the load fails, no spring-festival widget is created.
                    if (res.IsLoaded)
                    {
                        _springFestivalWidget = AddWidget<HlSmSceneSpringFestivalWidget>(
                            Object.Instantiate(res.Result, transform).transform);
                        await _springFestivalWidget.InitSceneArea(new List<string>() { "灯笼", "树" });
                    }
                }
            }
        }

        /// <summary>
        /// Sends the fade-in request with one of two tracks, picked by whether the stored holiday
        /// is the spring festival.
        /// </summary>
        public void PlayBgm()
        {
            if (_holidayType == HolidayType.春节)
            {
                AppCore.Facade.SendNotification("audioplaymanagercmds_play_fade_in_bgm", 
                    "homelandsupermarket.seg/audio/bgm/bgmcgjld07002.ogg", BgmAudioType.Homeland, 0.5f, 1f);
            }
            else
            {
                AppCore.Facade.SendNotification("audioplaymanagercmds_play_fade_in_bgm", 
                    "homelandsupermarket.seg/audio/bgm/bgmcgjld07001.ogg", BgmAudioType.Homeland, 0.5f, 1f);
            }
        }

        /// <summary>
        /// Does nothing outside the spring festival, because only then is there a holiday widget to
        /// forward the flag to.
        /// </summary>
        public void SetIsCanInteractive(bool isCan)
        {
            if (_holidayType == HolidayType.春节)
            {
                _springFestivalWidget.SetIsCanInteractive(isCan);
            }
        }

        protected HlSuperMarketSceneControlWidget(Transform transform) : base(transform)
        {
        }
    }
}
