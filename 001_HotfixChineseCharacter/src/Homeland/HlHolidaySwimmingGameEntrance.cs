/*
 * Swimming game version of the holiday entrance. SetVoiceKey skips the reward popup once every
 * tool is collected, or once today's limit is reached on any day but the last. Otherwise it gets
 * the voice pair for the finished count from HomelandProxy and starts loading the next tool's
 * sprite into the popup. Tap voices come from HomelandProxy by TypeIndex, and entering the holiday
 * loads the swimming game scene.
 */
using System;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHolidaySwimmingGameEntrance :HlHolidayEntranceBase
    {
        protected HlHolidaySwimmingGameEntrance(Transform transform) : base(transform)
        {
        }

        protected override void SetVoiceKey(bool isLastDay)
        {
            base.SetVoiceKey(isLastDay);

            int hasGetToolCount = 0;
            string toolTypeVoice = string.Empty;
            string downVoice = string.Empty;

            //全部工具都收集后 不显示
            //任务全部完成 不显示浮想框
            if (AppCore.Facade.GetProxy<GameProxy>("GameProxy").CheckIsFinishAllSwimmingGameTool()
                || (AppCore.Facade.GetProxy<GameProxy>("GameProxy").CheckGetToolTodayIsMax() && !isLastDay))
            {
                // Returning leaves _voiceKeys null, so the base class skips the popup. When
                // isLastDay is true the daily limit no longer applies, and only collecting every
                // tool hides the popup.
                return;
            }

            hasGetToolCount = AppCore.Facade.GetProxy<GameProxy>("GameProxy").GetSwimmingGameFinishCount();

            (string, string) voiceCheckData;
            // The proxy returns a pair, stored as (lead clip, tool clip) in the same order the
            // dragon boat entrance uses.
            voiceCheckData = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").GetSwimmingGameDeltaCountVoiceKey(hasGetToolCount);
            downVoice = voiceCheckData.Item1;
            toolTypeVoice = voiceCheckData.Item2;
            // This call is not awaited, so the sprite appears some time after the voice keys are
            // set.
            LoadToolImage(hasGetToolCount);
            _voiceKeys = new[] { downVoice, toolTypeVoice };
        }

        protected override string GetToolTypeVoice(int finishCount)
        {
            return string.Empty;
        }

        protected override async void LoadToolImage(int finishCount)
        {
            var toolTypeId = (HlToolDes)AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").GetSwimmingGameNextToolType(finishCount);
            var loadPath = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetToolLoadPath(toolTypeId.ToString());
            // Token ties the load to this widget. After the await the widget may already be
            // disposed or the load may have failed, so both are checked before the popup is
            // touched.
            var res = await AppCore.Res.LoadAsync<Sprite>(loadPath, Token);
            if (IsDisposed || res == null || !res.IsLoaded)
            {
                return;
            }
            var imageSpr = BaseView.FindObject("奖励浮想框/道具图", _normalEntranceObj.transform).GetComponent<SpriteRenderer>();
            imageSpr.sprite = res.Result;
            imageSpr.gameObject.SetActive(true);
        }

        protected override void PlayEnterHolidaySceneVoice()
        {
            base.PlayEnterHolidaySceneVoice();
            Audio.Voice.Play("_com#storymap/audio/voice/vjld10017.ogg");
        }

        protected override void EnterHolidayScene()
        {
            base.EnterHolidayScene();
            var targetSceneSource = "homelandswimminggame.seg/homelandswimminggame.unity";
            var segmentPath = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy").GetTargetBuildingSegments(HlBuildingType.节日入口);
            AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadSceneNotUnloadSegmentCatalog(targetSceneSource, segmentPath.ToArray(), ProjectID.Main, LoadSuccess, LoadFail);
        }

        protected override float PlayVoiceSound()
        {
            // The clip for each TypeIndex comes from HomelandProxy; its length is returned to the
            // caller.
            var path = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").GetSwimmingGameLessDayVoiceKey(TypeIndex);
            return Audio.Voice.Play(path).Length;
        }
    }
}
