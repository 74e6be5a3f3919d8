/*
 * Drives the entry button that opens the age-reading scene. Its ButtonOnClick override stops on TV
 * with a tip before any base guard runs. Its EnterScene override checks the network, refreshes
 * user info, plays a voice line while ExRewards is empty, and then loads the scene.
 */
using System;
using Hotfix.ChineseCharacter.Download;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class EntryButtonExtracurricularWidget : EntryButtonBaseWidget
    {
        public new const string AB = "_com#storymap/prefab/ui/entrybutton/entrybuttonextracurricular.prefab";

        protected EntryButtonExtracurricularWidget(Transform transform) : base(transform)
        {
        }

        protected override async void EnterScene()
        {
            // Without a network connection, it shows the tip and releases the click so the button
            // can be pressed again.
            if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                AppCore.Facade.SendNotification("appcmd_show_simple_tip", SimpleTipType.无网络提示);
                _isClicked = false;
                return;
            }
            
            AppCore.Facade.GetProxy<NativeProtocolProxy>(nameof(NativeProtocolProxy)).RefreshUserInfo();
            // The voice plays only when ExRewards has no entries. It is marked cross-scene before
            // LoadScene runs.
            if (AppCore.Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy").ExRewards.Count == 0)
            {
                var playback = await Audio.Voice.PlayAsync("_com#storymap/audio/voice/vdt00015.ogg", Token);
                playback.MarkAsCrossSceneAudio();
            }

            _assetUtility.LoadScene("agereading.seg/agereading.unity", _segmentProxy.GetAgeReadingSegmentName(), ProjectID.Main);
        }
        
        protected override void ButtonOnClick()
        {
            // On TV only the unsupported tip is sent, and _isClicked stays unchanged.
            if (_isTv)
            {
                AppCore.Facade.SendNotification("appcmd_tv_not_support_tip");
                return;
            }

            base.ButtonOnClick();
        }
    }
}
