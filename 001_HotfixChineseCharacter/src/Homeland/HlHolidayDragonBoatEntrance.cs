/*
 * Dragon boat version of the holiday entrance, filling the base class hooks with fixed voice clip
 * paths and a target scene. When the base class sets up a normal entrance, it calls SetVoiceKey.
 * That method reads the finished tool count from GameProxy and picks a pair of clips. Through
 * GetToolTypeVoice it also turns on the matching reward icon under the popup. A tap on a building
 * entrance plays a clip chosen by TypeIndex. Entering the holiday loads the dragon boat scene
 * together with the holiday entrance segments.
 */
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHolidayDragonBoatEntrance : HlHolidayEntranceBase
    {
        protected HlHolidayDragonBoatEntrance(Transform transform) : base(transform)
        {
        }

        protected override void SetVoiceKey(bool isLastDay)
        {
            base.SetVoiceKey(isLastDay);

            int hasGetToolCount = 0;
            string toolTypeVoice = string.Empty;
            string downVoice = string.Empty;

            // Returning before _voiceKeys is assigned leaves it null, which the base class reads
            // as nothing to show, so it skips building the reward popup.
            if (AppCore.Facade.GetProxy<GameProxy>("GameProxy").CheckIsFinishAllDragonBoatTool())
            {
                //任务全部完成 不显示浮想框
                return;
            }

            hasGetToolCount = AppCore.Facade.GetProxy<GameProxy>("GameProxy").GetDragonBoatFinishCount();

            // Each count picks a lead clip and a tool voice: count 0 asks for tool 1, counts 1 to
            // 3 ask for tool 4, and counts 4 to 7 ask for tool 8. For example, count 5 gives the
            // vjld09022 clip paired with the voice for tool 8.
            switch (hasGetToolCount)
            {
                case 0:
                    downVoice = "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09020.ogg";
                    toolTypeVoice = GetToolTypeVoice(1);
                    break;
                case 1:
                    downVoice = "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09022.ogg";
                    toolTypeVoice = GetToolTypeVoice(4);
                    break;
                case 2:
                    downVoice = "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09021.ogg";
                    toolTypeVoice = GetToolTypeVoice(4);
                    break;
                case 3:
                    downVoice = "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09020.ogg";
                    toolTypeVoice = GetToolTypeVoice(4);
                    break;
                case 4:
                    downVoice = "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09029.ogg";
                    toolTypeVoice = GetToolTypeVoice(8);
                    break;
                case 5:
                    downVoice = "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09022.ogg";
                    toolTypeVoice = GetToolTypeVoice(8);
                    break;
                case 6:
                    downVoice = "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09021.ogg";
                    toolTypeVoice = GetToolTypeVoice(8);
                    break;
                case 7:
                    downVoice = "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09020.ogg";
                    toolTypeVoice = GetToolTypeVoice(8);
                    break;
                // For a count of 8 or more, or a negative count, both strings stay empty, and the
                // array below is still built from them.
                default:
                    Log.Info("全部完成 不显示浮想框了");
                    break;
            }

            // The lead clip sits first; the base popup callback hands this whole array to
            // PlayCombineVoice when the popup is tapped.
            _voiceKeys = new[] { downVoice, toolTypeVoice };
        }

        protected override string GetToolTypeVoice(int finishCount)
        {
            // The number passed in goes to HomelandProxy to pick a tool type. Only three types
            // have an icon and clip here; any other type shows no icon and returns null.
            var toolType = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").GetTargetDragonBoatTool(finishCount);
            switch ((HlToolDes)toolType)
            {
                case HlToolDes.衣柜_帽子_帽子_端午限定_粽子帽子:
                    // Besides returning the clip, each match turns on its icon under the popup, so
                    // this needs _normalEntranceObj, which InitEntrance sets before SetVoiceKey
                    // runs.
                    BaseView.FindObject("奖励浮想框/粽子帽子图标", _normalEntranceObj.transform).SetActive(true);
                    return "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09023.ogg";
                case HlToolDes.衣柜_帽子_帽子_端午限定_艾草花环:
                    BaseView.FindObject("奖励浮想框/艾草帽子图标", _normalEntranceObj.transform).SetActive(true);
                    return "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09024.ogg";
                case HlToolDes.衣柜_贴贴纸_贴纸_端午限定_龙舟贴贴纸:
                    BaseView.FindObject("奖励浮想框/龙舟贴纸图标", _normalEntranceObj.transform).SetActive(true);
                    return "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09025.ogg";
            }

            return null;
        }

        protected override void PlayEnterHolidaySceneVoice()
        {
            base.PlayEnterHolidaySceneVoice();
            // The base class has already stopped all voices by this point, so this clip plays
            // alone during the delay before EnterHolidayScene.
            Audio.Voice.Play("homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09008.ogg");
        }

        protected override void EnterHolidayScene()
        {
            base.EnterHolidayScene();
            var targetSceneSource = "homelanddragonboat.seg/homelanddragonboat.unity";
            // The same holiday entrance segments that CheckHolidayIsNeedDownload checked are
            // passed here; on failure LoadFail in the base class restores the UI and rebinds taps.
            var segmentPath = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy").GetTargetBuildingSegments(HlBuildingType.节日入口);
            AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadSceneNotUnloadSegmentCatalog(targetSceneSource, segmentPath.ToArray(), ProjectID.Main, LoadSuccess, LoadFail);
        }

        protected override float PlayVoiceSound()
        {
            // TypeIndex is the durationTime given to InitEntrance. Values 1 to 5 each get their
            // own clip, and 0 gets the clip also used on entering the scene. Any other value falls
            // through to the vjld09001 clip, the same as 5.
            switch (TypeIndex)
            {
                case 0:
                    return Audio.Voice.Play("homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09008.ogg").Length;
                case 1:
                    return Audio.Voice.Play("homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09005.ogg").Length;
                case 2:
                    return Audio.Voice.Play("homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09004.ogg").Length;
                case 3:
                    return Audio.Voice.Play("homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09003.ogg").Length;
                case 4:
                    return Audio.Voice.Play("homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09002.ogg").Length;
                case 5:
                    return Audio.Voice.Play("homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09001.ogg").Length;
            }
            return Audio.Voice.Play("homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09001.ogg").Length;
        }
    }
}
