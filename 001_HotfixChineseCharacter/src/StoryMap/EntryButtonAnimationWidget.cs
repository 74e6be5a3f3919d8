/*
 * Drives the story-map entry button that opens the story video and reacts when the native side
 * reports that the video finished. Initialize gets two proxies and registers
 * CharacterVideoCallback under a native callback key, and OnDispose removes it under the same key.
 * A click passes through the base class's ButtonOnClick guards, then EnterScene checks the network
 * and opens the video either directly or behind a verification notification. When the callback
 * fires, it reports the module finished, switches the active scene to 大地图, and, if the payload
 * carries a link in the expected form, parses it and opens the named scene.
 */
using System;
using Babybus.Evo.Gestures;
using Babybus.Evo.Product;
using Babybus.Uno;
using DG.Tweening;
using Hotfix.ChineseCharacter.Download;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class EntryButtonAnimationWidget : EntryButtonBaseWidget
    {
        private NativeProtocolProxy _protocolProxy;
        private SharjahEventProxy _sharjahEventProxy;
        /// <summary>
        /// `new` hides the base AB constant, so code that names this type gets this prefab path
        /// instead of the base one.
        /// </summary>
        public new const string AB = "_com#storymap/prefab/ui/entrybutton/entrybuttonanimation.prefab";

        protected EntryButtonAnimationWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            // base.Initialize runs first because it sets _networkStatusProxy, _gameProxy and the
            // other fields that EnterScene and OpenScene read.
            base.Initialize();
            _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>(nameof(NativeProtocolProxy));
            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(nameof(SharjahEventProxy));
            // This is paired with the UnRegisterHandler call in OnDispose, which passes the same
            // key and method.
            NativeCallbackInterface.RegisterHandler("CHARACTER_VIDEO_FINISH_CALLBACK", CharacterVideoCallback);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            NativeCallbackInterface.UnRegisterHandler("CHARACTER_VIDEO_FINISH_CALLBACK",
                CharacterVideoCallback);
        }

        private void CharacterVideoCallback(BBJsonObject obj)
        {
            // The finish event and the return to the map are sent before the null check, so they
            // happen even when the payload is null.
            _sharjahEventProxy.SendFinishModule(SharjahEventProxy.ModuleType.汉字动画);
            AppCore.Facade.SendNotification("appcmd_send_active_scene", ActiveSceneType.大地图);
            if (obj == null) return;
            ExitVideo(obj.AsString());
        }

        private void ExitVideo(string link)
        {
            // A null or empty link, or one that lacks this query prefix, ends the method without
            // opening a scene.
            if (string.IsNullOrEmpty(link) || !link.StartsWith("?Client=OpenChineseAppScene")) return;
            var dictInfo =
                BBJson.Deserialize(link.Replace("?Client=OpenChineseAppScene&Type=internal", ""));
            if (dictInfo == null || !dictInfo.IsDictionary) return;
            var dict = dictInfo.AsDictionary();
            if (dict == null || !dict.ContainsKey("InternalAppScene")) return;
            var name = dict["InternalAppScene"].AsString();
            OpenScene(name);
        }

        private void OpenScene(string sceneName)
        {
            AppCore.Facade.GetProxy<SegmentDownloadProxy>(nameof(SegmentDownloadProxy));
            // The cases compare against nameof of ChineseCharacterWord members, so the expected
            // string is the member name itself, such as "training". A name that matches no case
            // does nothing.
            switch (sceneName)
            {
                case nameof(ChineseCharacterWord.mapscene):
                    AppCore.Facade.SendNotification("appcmd_open_map");
                    break;
                case nameof(ChineseCharacterWord.training):
                    var trainingSeg = AppCore.Facade.GetProxy<SegmentProxy>(nameof(SegmentProxy))
                        .GetStoryMapUIEntryTrainingSegment();
                    // The training room is entered here only when no segment is reported for it,
                    // meaning null or an empty array.
                    if (trainingSeg is null or { Length: 0 })
                        AppCore.Facade.GetProxy<TrainingProxy>(nameof(TrainingProxy)).EnterRoomScene();
                    break;
                case nameof(ChineseCharacterWord.wordlibrary):
                    var word = AppCore.Facade.GetProxy<SegmentProxy>(nameof(SegmentProxy))
                        .GetStoryMapUIEntryWordLibrarySegment();
                    if (word is null or { Length: 0 })
                        AppCore.Facade.GetProxy<WordTableCommonProxy>(nameof(WordTableCommonProxy))
                            .EnterWordTableScene();
                    break;
                case nameof(ChineseCharacterWord.parentcenter):
                    AppCore.Facade.SendNotification("storymapcmds_hide_map_activity");
                    AppCore.Facade.GetProxy<NativeProtocolProxy>(nameof(NativeProtocolProxy)).LoadParentCenterInfix();
                    // The second notification argument is 1 when a baby profile is logged in and 0
                    // otherwise. Both branches pass true as the third argument.
                    if (_gameProxy.IsLoginBaby())
                        AppCore.Facade.SendNotification("globaleventhandlecmds_open_parent_center", 1, true);
                    else
                        AppCore.Facade.SendNotification("globaleventhandlecmds_open_parent_center", 0, true);
                    break;
            }
        }

        protected override void EnterScene()
        {
            // Every path through this override resets _isClicked, so the button accepts clicks
            // again after the video request or the no-network tip.
            if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                AppCore.Facade.SendNotification("appcmd_show_simple_tip", SimpleTipType.无网络提示);
                _isClicked = false;
                return;
            }

            // When the audit state is true, the video notification name is handed to the
            // verification command as its follow-up instead of being sent directly.
            if (_protocolProxy.GetAuditState())
                AppCore.Facade.SendNotification("appcmd_open_verification", "storymapcmds_open_story_video");
            else
                AppCore.Facade.SendNotification("storymapcmds_open_story_video");
            _isClicked = false;
        }
    }
}
