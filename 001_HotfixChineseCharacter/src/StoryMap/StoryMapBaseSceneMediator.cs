/*
 * Drives the story map scene. It binds the map frame UI, registers StoryMapProxy and
 * StoryMapPathProxy, and maps command names to command types. It also turns listened notices into
 * camera moves or parent-center hooks. OnInitData loads segment catalogs one after another before
 * it registers the manage and path blocks, and it returns as soon as the mediator is destroyed
 * during any await. OnRemove removes those blocks. _proxy is created in RegisterProxies and read
 * in OnInitData and OnInitWidget, so RegisterProxies must run before them.
 */
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Table;
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using PureMVC.Interfaces;
using XPI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class StoryMapBaseSceneMediator : SceneMediator
    {
        /// <summary>
        /// Set in the constructor by an as-cast, so it is null when the view component is not a
        /// StoryMapBaseSceneView.
        /// </summary>
        protected StoryMapBaseSceneView llh;
        protected StoryMapProxy _proxy;
        
        private AssetUtilityProxy _assetUtilityProxy;
        /// <summary>
        /// Holds the ids returned by RegisterBlock. It stays null until OnInitData gets past every
        /// catalog load.
        /// </summary>
        protected List<string> _blockId;

        /// <summary>
        /// Stops a second title voice from starting while one is still being loaded or played.
        /// </summary>
        private bool _isPlayTitle = false;
        
        public StoryMapBaseSceneMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
        {
            this.llh = viewComponent as StoryMapBaseSceneView;
        }

        public override void ManualBindUI()
        {
            UIManager.BindUI(llh.UI_Frm_StoryMap.transform, typeof(UI_Frm_StoryMapView), Main.UIs.FrmStoryMap);
        }

        public override List<IProxy> RegisterProxies()
        {
            // Kept in a field because OnInitData reads mapId from it and OnInitWidget passes it to
            // the map camera.
            _proxy = new StoryMapProxy();
            List<IProxy> list = new List<IProxy>();
            list.Add(_proxy);
            list.Add(new StoryMapPathProxy());
            return list;
        }

        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            Dictionary<string, System.Type> dictionary = new Dictionary<string, System.Type>();
            dictionary.Add("storymapcmds_open_ui", typeof(StoryMapOpenUICmd));
            dictionary.Add("storymapcmds_open_lesson_info", typeof(StoryMapOpenLessonInfoCmd));
            dictionary.Add("storymapcmds_open_word_testing", typeof(StoryMapOpenWordTestingUICmd));
            dictionary.Add("storymapcmds_open_story_video", typeof(StoryMapOpenStoryVideoCmd));
            dictionary.Add("storymapcmds_display_map_boss", typeof(DisplayMapBossCmd));
            dictionary.Add("storymapcmds_auto_trigger_checkpoint", typeof(AutoTriggerCheckpointCmd));
            return dictionary;
        }

        public override List<string> ListenNotices()
        {
            List<string> list = new List<string>();
            list.Add("storymapcmds_character_created");
            list.Add("storymapcmds_move_character_start");
            list.Add("storymapcmds_move_character_end");
            list.Add("storymapcmds_on_enter_customer");
            list.Add("storymapcmds_on_exit_customer");
            list.Add("storymapcmds_play_lesson_tile_voice");
            list.Add("storymapcmds_play_bgm");
            list.Add("appcmd_enter_parent_center");
            list.Add("appcmd_exit_parent_center");
            list.Add("appcmd_open_map_download_view");
            list.Add("appcmd_close_download_view");
            return list;
        }

        public override void HandleNotices(string name, params object[] args)
        {
            switch (name)
            {
                case "storymapcmds_character_created":
                    // args[0] is expected to be the character's Transform, which becomes the
                    // camera's lock target. The as-cast yields null for anything else.
                    llh.MapCamera_Widget.SetLockAtTarget(args[0] as UnityEngine.Transform);
                    break;
                case "storymapcmds_move_character_start":
                    llh.MapCamera_Widget.LockAtCharacter();
                    break;
                case "storymapcmds_move_character_end":
                    llh.MapCamera_Widget.FreeCamera();
                    break;
                // Entering the customer center, the parent center or the map download view all
                // lead to the same hook. The three exit notices below mirror them.
                case "storymapcmds_on_enter_customer":
                case "appcmd_enter_parent_center":
                case "appcmd_open_map_download_view":
                    OnEnterParentCenter();
                    break;
                case "storymapcmds_on_exit_customer":
                case "appcmd_exit_parent_center":
                case "appcmd_close_download_view":
                    OnExitParentCenter();
                    break;
                case "storymapcmds_play_lesson_tile_voice":
                    // args[0] must be a boxed int; the unboxing cast throws for any other type.
                    OnPlayTitleVoice((int) args[0]);
                    break;
                case "storymapcmds_play_bgm":
                    PlayBgm();
                    break;
            }
        }

        public override async void OnInitData()
        {
            _assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>(nameof(AssetUtilityProxy));
            //加载段下载完成的地图资源才能加载一些资源
            var segmentProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>(nameof(SegmentDownloadProxy));
            // Each catalog is loaded only when the segment proxy reports that it needs no update.
            // Otherwise that load is skipped and initialisation goes on.
            if (!segmentProxy.CheckNeedUpdateSegment("storymapboss")) //检查从服务端更新
            {
                await _assetUtilityProxy.LoadSegmentCatalog("storymapboss");
                // The mediator can be torn down during the await. Returning here skips the later
                // loads, the block registration and the audio notices.
                if (Destroyed) return;
            }

            if (!segmentProxy.CheckNeedUpdateSegment("storymapuiaddition"))
            {
                await _assetUtilityProxy.LoadSegmentCatalog("storymapuiaddition");
                if (Destroyed) return;
            }

            if (!segmentProxy.CheckNeedUpdateSegment("storymapfloatingframeui"))
            {
                await _assetUtilityProxy.LoadSegmentCatalog("storymapfloatingframeui");
                if (Destroyed) return;
            }

            // This catalog is loaded without an update check and only past the first map. For
            // example, mapId 1 skips it and mapId 2 loads it.
            if (_proxy.mapId > 1)
            {
                await _assetUtilityProxy.LoadSegmentCatalog("storymapaddition");
                if (Destroyed) return;
            }

            // Blocks are registered only after every catalog above has loaded, because they may
            // use those assets. An early return leaves _blockId null.
            _blockId = new List<string>()
            {
                RegisterBlock<StoryMapManageBlock>(llh),
                RegisterBlock<StoryMapPathBlock>(llh)
            };

            // Audio is unmuted, unpaused and checked only once the scene's blocks exist.
            SendNotification("audioplaymanagercmds_unmute_all");
            SendNotification("audioplaymanagercmds_unpause_audio");
            SendNotification("audioplaymanagercmds_check_audio");
        }

        public override void OnInitWidget()
        {
            llh.MapCamera_Widget.SetData(_proxy);
        }

        public override void OnPrepareDispose()
        {
            SendNotification("storymapcmds_screne_on_prepare_dispose");
        }

        public override void OnRemove()
        {
            base.OnRemove();
            // Null when OnInitData returned before registering blocks, so there is nothing to
            // remove.
            if (_blockId == null)
            {
                return;
            }

            for (int i = 0; i < _blockId.Count; i++)
            {
                RemoveBlock(_blockId[i]);
            }

            // Clearing the list makes a repeated OnRemove a no-op.
            _blockId = null;
        }

        /// <summary>
        /// Empty hook; subclasses supply the map's background music.
        /// </summary>
        protected virtual void PlayBgm()
        {

        }

        protected virtual void OnEnterParentCenter()
        {
            
        }

        /// <summary>
        /// Leaving any overlay reports the big map (大地图) as the active scene again. OnFinalCall
        /// sends the same notice.
        /// </summary>
        protected virtual void OnExitParentCenter()
        {
            SendNotification("appcmd_send_active_scene", ActiveSceneType.大地图);
        }
        
        public override void OnFinalCall()
        {
            base.OnFinalCall();
            SendNotification("appcmd_send_active_scene", ActiveSceneType.大地图);
        }

        private async void OnPlayTitleVoice(int lesson)
        {
            // The flag is cleared only after PlayAsync returns, so calls made meanwhile are
            // dropped rather than queued.
            if (_isPlayTitle)
            {
                return;
            }

            _isPlayTitle = true;
            // Lesson 1 or lower uses this common voice. Lessons above 1 load the
            // storymapuiaddition catalog and build the path from the lesson's LessonType; for
            // lesson 3 that gives storymapuiaddition.seg/audio/voice/{LessonType}.ogg.
            string voicePath = "_com#storymap/audio/voice/身体.ogg";
            if (lesson > 1)
            {
                // SuppressCancellationThrow makes a cancelled load return instead of throwing, so
                // the path is still built and playback is still tried.
                await _assetUtilityProxy.LoadSegmentCatalog("storymapuiaddition").SuppressCancellationThrow();
                LessonConfig lessonConfig = AppCore.Facade.GetProxy<TableDataProxy>(nameof(TableDataProxy)).GetLesson(lesson);
                voicePath = $"storymapuiaddition.seg/audio/voice/{lessonConfig.LessonType}.ogg";
            }

            var audioInfo = await Audio.Voice.PlayAsync(voicePath, new PlayOptions {PlayPolicy = PlayPolicy.MultiPart}, Token);
            audioInfo.MarkAsCrossSceneAudio();
            _isPlayTitle = false;
        }
    }
}
