/*
 * Runs the idle and first-visit guidance on the story map: it listens for touch, map-UI,
 * parent-center and layout notices, picks a guide, and replays it from a timer. A
 * start_guide_check notice runs StartGuideCheck, which either forces entry into an early
 * checkpoint or registers StoryMapPopupBlock. A popup_check_finish notice then runs
 * StartGenerateGuide, which picks a first-visit, sprite-island, free or VIP guide and schedules it
 * every 7 seconds in _timeHandler. Each guide loads a voice clip, shows WndGuide, plays the voice,
 * points a click finger at a checkpoint and waits for the clip to end. Touches and UI notices
 * pause and resume that timer through shared flags, and a per-frame loop cancels the finger while
 * the camera is dragged and starts the sprites' hello animation after 5 idle seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.StoryMap;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Mediator block whose view is expected to be a StoryMapBaseSceneView; if ViewComponent is
    /// another type, the cast in OnRegistered leaves _view null.
    /// </summary>
    public class StoryMapGuideBlock : BlockMediator
    {
        public const string NAME = "StoryMapGuideBlock";
        private StoryMapBaseSceneView _view;
        private StorageCommonDataProxy _commonDataProxy;
        private StorageGuideDataProxy _guideDataProxy;
        private StoryMapPathProxy _pathProxy;
        private GameProxy _gameProxy;
        private StoryMapGuideProxy _guideProxy;
        private StoryMapProxy _mapProxy;
        private ConfigProxy _configProxy;

        /// <summary>
        /// When true, guides leave the click finger on screen after their voice ends. It is set in
        /// the free-checkpoint paths, and nothing in this class sets it back to false.
        /// </summary>
        private bool _isIgnoreAutoHideFinger;
        /// <summary>
        /// Repeating 7-second interval that reruns the chosen guide. Guides pause it while they
        /// talk, PauseGuide stops it, and ContinueGuide or ReStartGuide start it again.
        /// </summary>
        private ITimeHandler _timeHandler;
        /// <summary>
        /// One-shot 2-second timeout that ContinueGuide uses to rerun FreeIdleGuide after a touch
        /// ends, while free checkpoints are unfinished.
        /// </summary>
        private ITimeHandler _waitCamTimeHandler;
        /// <summary>
        /// True while the map UI or the parent center is open. While it is set, finger up and down
        /// events neither pause nor resume the guide.
        /// </summary>
        private bool _isPauseGuide;
        /// <summary>
        /// Latched by the first touch after StartGuideCheck has run, and never cleared. It stops
        /// StartGenerateGuide from showing a guide at once, so only the interval shows one later.
        /// </summary>
        private bool _isFingerDown;
        /// <summary>
        /// Set by StartGuideCheck; until then, touches do not latch _isFingerDown.
        /// </summary>
        private bool _isCheckPoint;
        /// <summary>
        /// Tracks whether a finger is down right now. ReStartGuide waits while it is true.
        /// </summary>
        private bool _isCurrentFingerDown;
        /// <summary>
        /// Per-frame loop that calls Update. StartCheckSpriteGuide creates it and OnRemoved removes
        /// it.
        /// </summary>
        private ITimeHandler _updateTimer;
        private bool _isTv;
        /// <summary>
        /// Computed only for a logged-in VIP baby and false otherwise. When true, it skips the
        /// forced second and third checkpoints and sends first-visit guidance to
        /// FirstEnterMapGuide.
        /// </summary>
        private bool _isLimit;
        /// <summary>
        /// Accumulates frame time so the camera-drag check in CheckCloseGuide runs only about every
        /// 0.2 seconds.
        /// </summary>
        private float _checkGuideTimer;

        /// <summary>
        /// _isTipHello stops hello from replaying each frame once it has started, _helloTimer
        /// counts idle seconds toward the 5-second threshold, and _isStopGuide blocks that counting
        /// between PauseGuide and ContinueGuide.
        /// </summary>
        private bool _isTipHello;
        private float _helloTimer;
        private bool _isStopGuide;

        public StoryMapGuideBlock() : base(NAME, null)
        {
        }

        /// <summary>
        /// Creates the guide proxy here rather than in OnRegistered, so GuideState can be read by
        /// HandleNotices, CancelGuide and ContinueGuide.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            _guideProxy = new StoryMapGuideProxy();
            var proxies = new List<IProxy>();
            proxies.Add(_guideProxy);
            return proxies;
        }

        /// <summary>
        /// This block registers no commands.
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// Each name here is dispatched in HandleNotices; names not in this list never reach it.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var notices = new List<string>();
            notices.Add("storymapcmds_finger_touch_down");
            notices.Add("storymapcmds_finger_up");
            notices.Add("storymapcmds_start_guide_check");
            notices.Add("storymapcmds_popup_check_finish");
            notices.Add("storymapcmds_open_map_ui");
            notices.Add("storymapcmds_close_map_ui");
            notices.Add("appcmd_enter_parent_center");
            notices.Add("appcmd_exit_parent_center");
            notices.Add("screenadaptivecmds_adapt_change_ui");
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                // A touch pauses the guide and a release resumes it, unless a UI open has already
                // paused it.
                case "storymapcmds_finger_touch_down":
                    FingerDown();
                    break;
                case "storymapcmds_finger_up":
                    FingerUp();
                    break;
                case "appcmd_enter_parent_center":
                case "storymapcmds_open_map_ui":
                    // The flag is set even before the map is initialised, so later touches stay
                    // ignored until the matching close or exit notice arrives.
                    _isPauseGuide = true;
                    if (_mapProxy.isInitMap)
                    {
                        PauseGuide();
                    }

                    break;
                case "appcmd_exit_parent_center":
                case "storymapcmds_close_map_ui":
                    _isPauseGuide = false;
                    if (_mapProxy.isInitMap)
                    {
                        ContinueGuide();
                    }

                    break;
                case "storymapcmds_start_guide_check":
                    StartGuideCheck();
                    break;
                case "storymapcmds_popup_check_finish":
                    StartGenerateGuide();
                    break;
                case "screenadaptivecmds_adapt_change_ui":
                    // After a layout change, the sprite-island click notice is sent again, but
                    // only while that guide is the active state.
                    if (_guideProxy.GuideState == StoryMapGuideProxy.GuideType.引导去精灵岛)
                    {
                        SendNotification("storymapcmds_guide_click_sprite_island_ui");
                    }

                    break;
            }
        }

        /// <summary>
        /// Caches the shared proxies used by every handler. The config proxy is looked up under the
        /// name "CommonProxy".
        /// </summary>
        protected override void OnRegistered()
        {
            _view = ViewComponent as StoryMapBaseSceneView;
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            _guideDataProxy = AppCore.Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy");
            _pathProxy = AppCore.Facade.GetProxy<StoryMapPathProxy>("StoryMapPathProxy");
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _mapProxy = AppCore.Facade.GetProxy<StoryMapProxy>("StoryMapProxy");
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            _isTv = ChineseCharacterUtility.IsTV();
        }

        /// <summary>
        /// Hides any guide visuals, then removes the interval and the frame loop from the current
        /// scene's timer, if a scene exists.
        /// </summary>
        protected override void OnRemoved()
        {
            CancelGuide();
            if (_timeHandler != null)
            {
                SGlobal.CurrentScene?.Time.Remove(_timeHandler);
            }

            if (_updateTimer != null)
            {
                SGlobal.CurrentScene?.Time.Remove(_updateTimer);
            }
        }

        /// <summary>
        /// Frees the camera and announces map entry. It opens player control only when isOpen is
        /// true; GuideEnterCheckpoint passes false so control stays closed while a checkpoint is
        /// clicked for the player.
        /// </summary>
        private void FreeControl(bool isOpen)
        {
            _view.MapCamera_Widget.FreeCamera();
            SendNotification("storymapcmds_enter_map");
            if (isOpen)
            {
                SendNotification("storymapcmds_open_control");
            }
        }

        /// <summary>
        /// Checks run in a fixed order: preview mode, then the first checkpoint unconditionally,
        /// then the limit, then the second and third checkpoints only below the limit. A match
        /// records the storage flag, sets the guide state and forces entry into that lesson,
        /// skipping the popup block. For example, a logged-in VIP at the limit who still owes the
        /// second-checkpoint guide gets _isLimit true, skips both later checks and reaches the
        /// popup block.
        /// </summary>
        private void StartGuideCheck()
        {
            _isCheckPoint = true;
            // 预览模式 不引导
            if (ChineseCharacterUtility.IsPreviewMode())
            {
                FreeControl(true);
                return;
            }

            if (_gameProxy.IsGuideFirstCheckpoint())
            {
                _guideDataProxy.HasGuideOnClickFirstCheckpoint = true;
                _guideProxy.SetGuideState(StoryMapGuideProxy.GuideType.引导第一课);
                GuideEnterCheckpoint(1);
                return;
            }

            if (_gameProxy.IsLoginBaby() && _gameProxy.IsVip())
            {
                _isLimit = _gameProxy.IsReachLimit();
            }

            if (_gameProxy.IsGuideSecondCheckpoint() && !_isLimit)
            {
                _guideDataProxy.HasGuideOnClickSecondCheckpoint = true;
                _guideProxy.SetGuideState(StoryMapGuideProxy.GuideType.引导第二课);
                GuideEnterCheckpoint(2);
                return;
            }

            if (_gameProxy.IsGuideThirdCheckpoint() && !_isLimit)
            {
                _guideDataProxy.HasGuideOnClickThirdCheckpoint = true;
                _guideProxy.SetGuideState(StoryMapGuideProxy.GuideType.引导第三课);
                GuideEnterCheckpoint(3);
                return;
            }

            // The popup block is registered only when no forced checkpoint applied; the later
            // popup_check_finish notice runs StartGenerateGuide.
            this.RegisterBlock<StoryMapPopupBlock>(_view);
        }

        /// <summary>
        /// Starts the frame loop first, then chooses one guide family. The first visit has
        /// priority, then the sprite-island guide, then, only while the map is in 学习中, the free or
        /// VIP idle guide. Every family except the forced sprite-island guide assigns _timeHandler
        /// to a 7-second interval; if no scene is current, it stays null.
        /// </summary>
        private void StartGenerateGuide()
        {
            StartCheckSpriteGuide();
            if (_mapProxy.isFirstEnter)
            {
                var lessonId = _commonDataProxy.CurrentLessonId;
                _guideProxy.SetGuideState(StoryMapGuideProxy.GuideType.启动首次进入地图引导);
                // A touch that was already latched skips the immediate guide, and only the
                // interval below shows it. For example, lessonId 2 without the limit forces entry
                // into checkpoint 2, while lessonId 5 or a reached limit shows FirstEnterMapGuide.
                if (!_isFingerDown)
                {
                    if (lessonId > 3 || _isLimit)
                    {
                        FirstEnterMapGuide();
                    }
                    else
                    {
                        GuideEnterCheckpoint(lessonId);
                    }
                }

                // The interval always reruns FirstEnterMapGuide, even when the immediate step
                // entered a checkpoint instead.
                _timeHandler = SGlobal.CurrentScene?.Time?.AddInterval(SGlobal.CurrentScene, () => { FirstEnterMapGuide(); }, 7);
                return;
            }

            if (_mapProxy.CheckHomelandGuideState() && !_isTv)
            {
                // The forced sprite-island guide returns without creating an interval. Otherwise
                // only the tip notice is sent and the code falls through to the idle guides.
                if (_mapProxy.CheckHomelandIsForceGuide() && !_mapProxy.IsOpenAnyUI())
                {
                    _guideProxy.SetGuideState(StoryMapGuideProxy.GuideType.引导去精灵岛);
                    SpriteIslandGuide();
                    return;
                }

                SendNotification("storymapcmds_tip_click_sprite_island_ui");
            }

            if (_mapProxy.MapLearnState != MapState.学习中)
            {
                return;
            }

            // 先解锁了全关卡学习,不弹界面解锁
            if (!_gameProxy.IsFinishFreeCheckpoint())
            {
                _isIgnoreAutoHideFinger = true;
                if (!_isFingerDown)
                {
                    FreeIdleGuide();
                }

                _timeHandler = SGlobal.CurrentScene?.Time?.AddInterval(SGlobal.CurrentScene, FreeIdleGuide, 7);
                return;
            }

            if (!_isFingerDown)
            {
                VipIdleGuide();
            }

            _timeHandler = SGlobal.CurrentScene?.Time?.AddInterval(SGlobal.CurrentScene, VipIdleGuide, 7);
        }

        /// <summary>
        /// Runs each interval tick of the VIP idle guide. It skips the tick while any UI is open or
        /// the block is destroyed.
        /// </summary>
        private void VipIdleGuide()
        {
            // 弹窗中不弹手指
            if (_mapProxy.IsOpenAnyUI() || Destroyed)
            {
                return;
            }

            // While the scene has a session, the interval is stopped instead of skipped; a later
            // ContinueGuide or ReStartGuide starts it again.
            if (XPI.Scene.HasSession)
            {
                _timeHandler?.Stop();
                return;
            }

            IdleGuide();
        }

        /// <summary>
        /// Handles a touch. It records it, latches _isFingerDown only after StartGuideCheck has
        /// run, and pauses the guide unless a UI open already paused it.
        /// </summary>
        private void FingerDown()
        {
            _isCurrentFingerDown = true;
            if (_isCheckPoint)
            {
                _isFingerDown = true;
            }

            if (_isPauseGuide)
            {
                return;
            }

            PauseGuide();
        }

        private void FingerUp()
        {
            _isCurrentFingerDown = false;
            if (_isPauseGuide)
            {
                return;
            }

            ContinueGuide();
        }

        /// <summary>
        /// Hides the guide visuals, stops both timers and resets the hello animation. Stop, rather
        /// than Pause, is used here, so resuming goes through Start in ContinueGuide or
        /// ReStartGuide.
        /// </summary>
        private void PauseGuide()
        {
            CancelGuide();
            _timeHandler?.Stop();
            _waitCamTimeHandler?.Stop();
            StopHelloGuide();
        }

        /// <summary>
        /// The sprite-island guide is never resumed here. While free checkpoints remain, the
        /// interval is paused and FreeIdleGuide runs once after 2 seconds; that guide's closing
        /// ReStartGuide restarts the interval. Otherwise the interval is started directly. Either
        /// way, hello counting may resume from zero.
        /// </summary>
        private void ContinueGuide()
        {
            if (_guideProxy.GuideState == StoryMapGuideProxy.GuideType.引导去精灵岛)
            {
                return;
            }

            if (!_gameProxy.IsFinishFreeCheckpoint())
            {
                _timeHandler?.Pause();
                _waitCamTimeHandler = SGlobal.CurrentScene?.Time?.AddTimeout(SGlobal.CurrentScene, FreeIdleGuide, 2);
            }
            else
            {
                _timeHandler?.Start();
            }

            ReStartHelloGuide();
        }

        /// <summary>
        /// Called after a guide's voice ends. It resets the interval with Stop then Start, so it
        /// counts again. It does nothing while a UI is open or a finger is down, leaving FingerUp
        /// or the close notice to resume.
        /// </summary>
        private void ReStartGuide()
        {
            if (_isPauseGuide || _isCurrentFingerDown)
            {
                return;
            }

            _timeHandler?.Stop();
            _timeHandler?.Start();
        }

        /// <summary>
        /// Frees the camera without opening control and clears the forced-enter type. It then,
        /// unless a UI is open, sends a click on the normal checkpoint for lessonId.
        /// </summary>
        private void GuideEnterCheckpoint(int lessonId)
        {
            FreeControl(false);
            _gameProxy.SetMapForceEnterType(MapForceEnterType.None);
            if (_mapProxy.IsOpenAnyUI())
            {
                return;
            }

            var checkpoint = _pathProxy.GetCheckpoint(lessonId, StoryMapProxy.CheckpointType.普通关卡);
            SendNotification("storymappathcmds_click_checkpoint", checkpoint);
        }

        /// <summary>
        /// Picks the finger target. If the lesson is finished before testing, it uses that lesson's
        /// normal checkpoint, falling back to the boss checkpoint only for lesson 6 on map 1 while
        /// learning. Otherwise it uses the previous lesson's test checkpoint; for example, lessonId
        /// 4 points at the test checkpoint of lesson 3. Any missing widget ends the guide silently.
        /// </summary>
        private async void FirstEnterMapGuide()
        {
            if (_mapProxy.IsOpenAnyUI() || !_mapProxy.CheckCanClick())
            {
                return;
            }

            if (Destroyed)
            {
                return;
            }

            Vector3 pos;
            StoryMapCheckpointWidget checkpoint = null;
            var lessonId = _commonDataProxy.CurrentLessonId;
            if (_gameProxy.CheckIsFinishedBeforeTesting(lessonId))
            {
                checkpoint = _pathProxy.GetCheckpoint(lessonId, StoryMapProxy.CheckpointType.普通关卡);
                if (checkpoint != null)
                {
                    pos = checkpoint.transform.position;
                }
                else if (_mapProxy.MapLearnState == MapState.学习中 && _mapProxy.mapId == 1 && lessonId == 6)
                {
                    var boss = _pathProxy.GetBossCheckpoint();
                    if (boss != null)
                    {
                        pos = boss.transform.position;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
            else
            {
                checkpoint = _pathProxy.GetCheckpoint(lessonId - 1, StoryMapProxy.CheckpointType.测试关卡);
                if (checkpoint == null)
                {
                    return;
                }

                pos = checkpoint.transform.position;
            }

            // The interval is paused so it cannot start another guide while this voice plays;
            // ReStartGuide after the wait restarts it.
            _timeHandler?.Pause();
            var defaultTipAudio = _mapProxy.GetTipAudio();
            // In the boss branch, checkpoint stays null, so the clip comes from
            // GetAudioInfoByLessonType's no-widget list rather than the default.
            var tipAudio = GetAudioInfoByLessonType(checkpoint, defaultTipAudio);
            var clipRes = await AppCore.Res.LoadAsync<AudioClip>(tipAudio, Token);
            // Each await can outlast the block's removal, so Destroyed is checked again after
            // every one before touching scene state.
            if (Destroyed)
            {
                return;
            }

            if (!_isTv)
            {
                await AppCore.UI.ShowAsync(UIs.WndGuide);
                if (Destroyed)
                {
                    return;
                }
            }

            var pb = Audio.Voice.Play(clipRes.Result.name, clipRes.Result);
            SendNotification("storymapcmds_character_talk");
            if (!_isTv)
            {
                pos = WordToUIPosition(pos);
                // The finger is shown only if no UI opened during the loads and the character is
                // not walking.
                if (!_mapProxy.IsOpenAnyUI() && !_mapProxy.CharacterWidget.IsMoving)
                {
                    SendNotification("appcmd_show_click_guide", pos);
                }
            }

            // Waits for the clip's length; cancellation through Token is swallowed, and the
            // Destroyed check below then ends the method.
            await UniTask.Delay(TimeSpan.FromSeconds(pb.Length), cancellationToken: Token)
                .SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            SendNotification("storymapcmds_stop_character_talk");
            ReStartGuide();
            // While free checkpoints remain unfinished, the finger is kept on screen from now on.
            if (!_gameProxy.IsFinishFreeCheckpoint())
            {
                _isIgnoreAutoHideFinger = true;
            }

            if (_isIgnoreAutoHideFinger)
            {
                return;
            }

            SendNotification("appcmd_hide_click_guide");
        }

        /// <summary>
        /// Picks one clip path from a triple chosen by checkpoint kind. The triples are: a null
        /// widget, a test checkpoint, or a game type whose name contains one of two markers. index
        /// is drawn from 0 to 2, since the integer Range excludes 3, before the branch. Any other
        /// type leaves the list empty and returns defaultAssetUrl; for example, a normal checkpoint
        /// with neither marker returns the caller's default, and a test checkpoint with index 1
        /// returns the second clip of its triple.
        /// </summary>
        private string GetAudioInfoByLessonType(StoryMapCheckpointWidget widget, string defaultAssetUrl)
        {
            var clipPath = new List<string>();
            var index = UnityEngine.Random.Range(0, 3);
            if (widget == null)
            {
                clipPath.Add("_com#storymap/audio/voice/vdt00049.ogg");
                clipPath.Add("_com#storymap/audio/voice/vdt00050.ogg");
                clipPath.Add("_com#storymap/audio/voice/vdt00051.ogg");
            }
            else
            {
                // The game type is compared through its ToString name, so only enum names
                // containing the marker text select those triples.
                var type = _configProxy.GetCheckpointGameType(widget.Data.lessonId);
                if (widget.Data.checkpointType == StoryMapProxy.CheckpointType.测试关卡)
                {
                    clipPath.Add("_com#storymap/audio/voice/vdt00046.ogg");
                    clipPath.Add("_com#storymap/audio/voice/vdt00047.ogg");
                    clipPath.Add("_com#storymap/audio/voice/vdt00048.ogg");
                }
                else if (type.ToString().Contains("开礼物"))
                {
                    clipPath.Add("_com#storymap/audio/voice/vdt00040.ogg");
                    clipPath.Add("_com#storymap/audio/voice/vdt00041.ogg");
                    clipPath.Add("_com#storymap/audio/voice/vdt00042.ogg");
                }
                else if (type.ToString().Contains("打精灵"))
                {
                    clipPath.Add("_com#storymap/audio/voice/vdt00043.ogg");
                    clipPath.Add("_com#storymap/audio/voice/vdt00044.ogg");
                    clipPath.Add("_com#storymap/audio/voice/vdt00045.ogg");
                }
            }

            if (clipPath.Count != 3)
            {
                return defaultAssetUrl;
            }

            return clipPath[index];
        }

        /// <summary>
        /// 未完成课程
        /// </summary>
        private async void QuitLessonGuide()
        {
            // Runs only while free checkpoints remain; it points at the current lesson's normal
            // checkpoint with a different default voice. Unlike the other guides, it does not
            // pause the interval before talking.
            if (_gameProxy.IsFinishFreeCheckpoint())
            {
                return;
            }

            var lessonId = _commonDataProxy.CurrentLessonId;
            var checkpoint = _pathProxy.GetCheckpoint(lessonId, StoryMapProxy.CheckpointType.普通关卡);

            const string noFinish = "_com#storymap/audio/voice/vdt00010.ogg";

            var tipAudio = GetAudioInfoByLessonType(checkpoint, noFinish);
            var clipRes = await AppCore.Res.LoadAsync<AudioClip>(tipAudio, Token);
            if (Destroyed)
            {
                return;
            }

            if (!_isTv)
            {
                await AppCore.UI.ShowAsync(UIs.WndGuide);
                if (Destroyed)
                {
                    return;
                }
            }

            // The voice is played under its asset path, whereas FirstEnterMapGuide plays under the
            // clip's own name.
            var pb = Audio.Voice.Play(tipAudio, clipRes.Result);
            SendNotification("storymapcmds_character_talk");
            if (!_isTv && checkpoint != null)
            {
                // With no normal checkpoint on the shown map, the voice plays without a finger.
                var pos = WordToUIPosition(checkpoint.transform.position);
                if (!_mapProxy.IsOpenAnyUI() && !_mapProxy.CharacterWidget.IsMoving)
                {
                    SendNotification("appcmd_show_click_guide", pos);
                }
            }

            await UniTask.Delay(TimeSpan.FromSeconds(pb.Length), cancellationToken: Token)
                .SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            SendNotification("storymapcmds_stop_character_talk");
            ReStartGuide();
            if (_isIgnoreAutoHideFinger)
            {
                return;
            }

            SendNotification("appcmd_hide_click_guide");
        }

        /// <summary>
        /// 引导去精灵岛
        /// </summary>
        private async void SpriteIslandGuide()
        {
            var voiceClip =
                await AppCore.Res.LoadAsync<AudioClip>("_com#storymap/audio/voice/vdt00020.ogg", Token);
            if (Destroyed)
            {
                return;
            }

            await AppCore.UI.ShowAsync(UIs.WndGuide);
            if (Destroyed)
            {
                return;
            }

            Audio.Voice.Play("_com#storymap/audio/voice/vdt00020.ogg", voiceClip.Result);
            SendNotification("storymapcmds_guide_click_sprite_island_ui");
        }

        /// <summary>
        /// 主角引导
        /// </summary>
        private async void FreeIdleGuide()
        {
            // 弹窗中不弹手指
            if (_mapProxy.IsOpenAnyUI() || !_mapProxy.CheckCanClick())
            {
                return;
            }

            switch (_mapProxy.LastEnterScene.enterScene)
            {
                case SceneState.课程:
                    if (_mapProxy.LastEnterScene.CheckIsLearningBack(_commonDataProxy.CurrentLessonId))
                    {
                        _guideProxy.SetGuideState(StoryMapGuideProxy.GuideType.中途退出课程引导);
                        QuitLessonGuide();
                    }
                    else
                    {
                        SupplementGuide();
                    }

                    break;
                case SceneState.精灵岛:
                    SupplementGuide();
                    break;
                case SceneState.None:
                case SceneState.其他模块:
                    SupplementGuide();
                    break;
            }
        }

        /// <summary>
        /// 补充引导
        /// </summary>
        private async void SupplementGuide()
        {
            var lessonId = _commonDataProxy.CurrentLessonId;
            if (Destroyed)
            {
                return;
            }

            StoryMapCheckpointWidget checkpoint = null;
            Vector3 pos;
            if (lessonId == 6)
            {
                if (_mapProxy.MapLearnState == MapState.学习中 && _mapProxy.mapId == 1)
                {
                    var boss = _pathProxy.GetBossCheckpoint();
                    if (boss == null)
                    {
                        return;
                    }

                    pos = boss.transform.position;
                }
                else if (_mapProxy.MapLearnState == MapState.学习中 && _mapProxy.mapId == 2)
                {
                    checkpoint = _pathProxy.GetCheckpoint(lessonId, StoryMapProxy.CheckpointType.普通关卡);
                    if (checkpoint == null)
                    {
                        return;
                    }

                    pos = checkpoint.transform.position;
                }
                else
                {
                    return;
                }
            }
            else
            {
                if (_gameProxy.CheckIsFinishedBeforeTesting(lessonId))
                {
                    checkpoint =
                        _pathProxy.GetCheckpoint(lessonId, StoryMapProxy.CheckpointType.普通关卡);
                }
                else
                {
                    checkpoint = _pathProxy.GetCheckpoint(lessonId - 1,
                        StoryMapProxy.CheckpointType.测试关卡);
                }

                if (checkpoint == null)
                {
                    return;
                }

                pos = checkpoint.transform.position;
            }

            _timeHandler?.Pause(); // 暂停引导定时器 ,不然引导界面的时候会有手指

            // Here the finger is shown before the voice loads, while the other guides show it
            // after playing the voice.
            if (!_isTv)
            {
                await AppCore.UI.ShowAsync(UIs.WndGuide);
                if (Destroyed)
                {
                    return;
                }

                pos = WordToUIPosition(pos);
                if (!_mapProxy.IsOpenAnyUI() && !_mapProxy.CharacterWidget.IsMoving)
                {
                    SendNotification("appcmd_show_click_guide", pos);
                }
            }

            var defaultAssetUrl = "_com#storymap/audio/voice/vdt00022.ogg";

            var tipAudio = GetAudioInfoByLessonType(checkpoint, defaultAssetUrl);
            var clipRes = await AppCore.Res.LoadAsync<AudioClip>(tipAudio, Token);
            if (Destroyed)
            {
                return;
            }

            var pb = Audio.Voice.Play(tipAudio, clipRes.Result);
            SendNotification("storymapcmds_character_talk");
            if (Destroyed)
            {
                return;
            }

            await UniTask.Delay(TimeSpan.FromSeconds(pb.Length), cancellationToken: Token)
                .SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            SendNotification("storymapcmds_stop_character_talk");
            ReStartGuide();
            if (_isIgnoreAutoHideFinger)
            {
                return;
            }

            SendNotification("appcmd_hide_click_guide");
        }

        /// <summary>
        /// 闲置引导
        /// </summary>
        private async void IdleGuide()
        {
            if (_mapProxy.IsOpenAnyUI() || !_mapProxy.CheckCanClick())
            {
                return;
            }

            var lessonId = _commonDataProxy.CurrentLessonId;
            StoryMapCheckpointWidget checkpoint = null;
            if (_gameProxy.CheckIsFinishedBeforeTesting(lessonId))
            {
                checkpoint = _pathProxy.GetCheckpoint(lessonId, StoryMapProxy.CheckpointType.普通关卡);
            }
            else
            {
                checkpoint = _pathProxy.GetCheckpoint(lessonId - 1, StoryMapProxy.CheckpointType.测试关卡);
            }

            string showVoice = lessonId == _mapProxy.GetShowingBossLesson()
                ? "_com#storymap/audio/voice/vdt00052.ogg"
                : "_com#storymap/audio/voice/vdt00012.ogg";
            var (isCanceled, res) = await UniTaskExtensions
                .AsUniTask(AppCore.Res.LoadAsync<AudioClip>(GetAudioInfoByLessonType(checkpoint, showVoice), Token))
                .SuppressCancellationThrow();
            if (Destroyed || isCanceled || res == null || !res.IsLoaded)
            {
                return;
            }

            // Only the default path, not the chosen clip path, is passed on as the name under
            // which the voice plays.
            IdleGuide2(checkpoint, showVoice, res.Result);
        }

        /// <summary>
        /// Shows WndGuide without awaiting it, plays the clip and passes its length on. A null
        /// playback handle stops the chain before any talk notice.
        /// </summary>
        private void IdleGuide2(StoryMapCheckpointWidget checkpoint, string name, UnityEngine.AudioClip clip)
        {
            if (!_isTv)
            {
                AppCore.UI.Show(UIs.WndGuide);
                if (Destroyed)
                {
                    return;
                }
            }

            var pb = Audio.Voice.Play(name, clip);
            if (Destroyed || pb == null)
            {
                return;
            }

            IdleGuide3(checkpoint, pb.Length);
        }

        /// <summary>
        /// Sends the talk notice, then returns early when there is no checkpoint to point at.
        /// SuppressCancellationThrow returns true on cancellation, which also ends the method. With
        /// the ignore flag set, it returns before ReStartGuide as well as before hiding the finger.
        /// </summary>
        private async void IdleGuide3(StoryMapCheckpointWidget checkpoint, float duration)
        {
            SendNotification("storymapcmds_character_talk");
            if (checkpoint == null)
            {
                return;
            }

            if (!_isTv)
            {
                var pos = WordToUIPosition(checkpoint.transform.position);
                if (!_mapProxy.IsOpenAnyUI() && !_mapProxy.CharacterWidget.IsMoving)
                {
                    SendNotification("appcmd_show_click_guide", pos);
                }
            }

            var delay = await UniTask.DelaySeconds(duration, cancellationToken: Token).SuppressCancellationThrow();
            if (Destroyed || delay)
            {
                return;
            }

            SendNotification("storymapcmds_stop_character_talk");
            if (_isIgnoreAutoHideFinger)
            {
                return;
            }

            ReStartGuide();
            SendNotification("appcmd_hide_click_guide");
        }

        /// <summary>
        /// Projects a map position to screen space with the main camera, fixes depth at 1, and
        /// unprojects it with the UI camera so the finger sits over the checkpoint. It returns
        /// Vector3.zero when no main camera exists.
        /// </summary>
        private Vector3 WordToUIPosition(Vector3 wordPos)
        {
            if (Camera.main == null)
            {
                return Vector3.zero;
            }

            wordPos = Camera.main.WorldToScreenPoint(wordPos);
            wordPos.z = 1;
            wordPos = AppCore.UI.UICamera.ScreenToWorldPoint(wordPos);
            return wordPos;
        }

        /// <summary>
        /// Does nothing while the sprite-island guide is active, so that guide's finger survives
        /// touches and camera drags. Otherwise it hides the click and mask guides and stops the
        /// character's happy and talk animations.
        /// </summary>
        private void CancelGuide()
        {
            if (_guideProxy.GuideState == StoryMapGuideProxy.GuideType.引导去精灵岛)
            {
                return;
            }

            SendNotification("appcmd_hide_click_guide");
            SendNotification("appcmd_hide_mask_guide");
            SendNotification("storymapcmds_character_stop_happy");
            SendNotification("storymapcmds_stop_character_talk");
        }

        /// <summary>
        /// Sums frame deltas and checks camera dragging only when the total reaches 0.2 seconds;
        /// with 0.1-second frames, the check runs on every second frame. The total is reset to 0,
        /// so any remainder is dropped.
        /// </summary>
        private void CheckCloseGuide(float timer)
        {
            _checkGuideTimer += timer;
            if (_checkGuideTimer < 0.2f)
            {
                return;
            }

            _checkGuideTimer = 0;

            if (_mapProxy.IsDragCamera)
            {
                CancelGuide();
            }
        }

        /// <summary>
        /// No frame loop runs while the map is in 未解锁, so neither the drag check nor the hello
        /// animation happens there.
        /// </summary>
        private void StartCheckSpriteGuide()
        {
            if (_mapProxy.MapLearnState == MapState.未解锁)
            {
                return;
            }

            _updateTimer = SGlobal.CurrentScene.Time.AddFrameLoop(SGlobal.CurrentScene, Update, true);
        }

        /// <summary>
        /// Runs the drag check every frame. Unless hello already fired or counting is stopped, it
        /// adds frame time and starts hello once more than 5 seconds have accumulated.
        /// </summary>
        private void Update(float t)
        {
            CheckCloseGuide(t);
            if (_isTipHello || _isStopGuide)
            {
                return;
            }

            _helloTimer += t;

            if (_helloTimer > 5)
            {
                _isTipHello = true;
                PlaySpriteHello(true);
            }
        }

        /// <summary>
        /// Stops the hello animation, resets the 5-second count and blocks counting until
        /// ReStartHelloGuide clears _isStopGuide.
        /// </summary>
        private void StopHelloGuide()
        {
            PlaySpriteHello(false);
            _helloTimer = 0;
            _isTipHello = false;
            _isStopGuide = true;
        }

        private void ReStartHelloGuide()
        {
            _isStopGuide = false;
        }

        /// <summary>
        /// Only normal checkpoints animate hello; test and other checkpoint types are skipped, and
        /// checkpoints without a sprite widget are passed over by the null-conditional calls.
        /// </summary>
        private void PlaySpriteHello(bool isPlay)
        {
            for (int i = 0; i < _pathProxy.CheckpointWidgets.Length; i++)
            {
                var checkpoint = _pathProxy.CheckpointWidgets[i];
                if (checkpoint.Data.checkpointType == StoryMapProxy.CheckpointType.普通关卡)
                {
                    if (isPlay)
                    {
                        checkpoint.SpriteWidget?.PlayHello();
                    }
                    else
                    {
                        checkpoint.SpriteWidget?.StopHello();
                    }
                }
            }
        }
    }
}
