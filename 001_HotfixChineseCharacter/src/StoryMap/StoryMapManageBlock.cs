/*
 * Drives the story map scene: it reacts to map, camera, character, parent-center and boss notices,
 * and it places the leading character and partner on the checkpoint path. On registration it pulls
 * the shared proxies from AppCore.Facade, registers the guide block, may shift the camera, and on
 * TV binds remote-control handling. INIT_CHECKPOINT_FINISH starts the entry flow: an optional
 * app-review gate, then OnInitCheckPointFinish chooses an entry route, then Init and InitFinish
 * choose between a first-enter performance, a boss display, or showing the character. Once the
 * character is placed, OnEnterMap picks the sprite island guide, an auto move to the next
 * checkpoint, or the VIP boss window. An auto move ends in AUTO_MOVE_CHARACTER_END, which leads to
 * the super VIP check or the guide check. Several async methods re-check Destroyed after awaiting,
 * so their work stops once the block is torn down.
 */
using System;
using System.Collections.Generic;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Babybus.Evo.Product;
using Babybus.Evo.RemoteControl;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using PureMVC.Patterns.Observer;
using XPI;
using static XPI.Res;
using Notification = PureMVC.Patterns.Observer.Notification;
using PureMVC.Interfaces;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// Receives story map notices and routes them to the map camera widget, the leading character
    /// widget and the entry-flow methods below. It owns the character and partner widgets that it
    /// instantiates. It reads game state through proxies it fetches from the facade and does not
    /// create them.
    /// </summary>
    public class StoryMapManageBlock : BlockMediator
    {
        /// <summary>
        /// Hides the base NAME with new and is passed to the base constructor as this block's name.
        /// </summary>
        public new const string NAME = "StoryMapMovementBlock";

        /// <summary>
        /// Set by CreateCharacter and null until that load finishes, so the talk, happy and effect
        /// notices use ?. on it. MoveCharacter and the VIP boss move case dereference it directly,
        /// so the character must exist before those notices arrive.
        /// </summary>
        private StoryMapCharacterWidget _leadingCharacterWidget; // 多滴妹
        /// <summary>
        /// Set by CreatePartner. ShowCharacterAndPartner then positions it relative to the leading
        /// character.
        /// </summary>
        private StoryMapPartnerWidget _partnerWidget;

        /// <summary>
        /// This field and the proxy fields below are filled once in OnRegistered. HandleNotices and
        /// the flow methods assume registration has already happened.
        /// </summary>
        private StoryMapBaseSceneView _view;
        private StorageGuideDataProxy _guideDataProxy;
        private StorageCommonDataProxy _commonDataProxy;
        private StorageGameDataProxy _gameDataProxy;
        private SharjahEventProxy _sharjahEventProxy;
        private ConfigProxy _configProxy;
        private GameProxy _gameProxy;
        private ArCardCommonProxy _arCardCommonProxy;
        private StoryMapPathProxy _pathProxy;
        private StoryMapProxy _mapProxy;
        private NativeProtocolProxy _protocolProxy;

        /// <summary>
        /// Set to true when the map is entered through the 家长中心_学习设置 route, which defers Init until
        /// the parent center is exited. InitFinish clears it, so a later exit does not run Init
        /// again.
        /// </summary>
        private bool _isForceEnterParentCenter;
        /// <summary>
        /// Holds the continuation to run when the review flow ends. It is reset before each check
        /// and cleared after it has been invoked.
        /// </summary>
        private System.Action _appReviewCallback;
        /// <summary>
        /// True while a native review answer is awaited. Any answer, or OpenAppReviewFinish, clears
        /// it, so the timeout in WaitFinishOpenAppReview finishes the flow only when no answer has
        /// come.
        /// </summary>
        private bool _isWaitAppReviewCallback;
        /// <summary>
        /// The anti-aliasing level saved by UseAntiAliasing. ResetAntiAliasing restores it under
        /// the same dpi condition, so it is written back only if it was saved.
        /// </summary>
        private int _oriAntiAliasing;

        /// <summary>
        /// 震动持续时间
        /// </summary>
        public float duration = 1.1f;

        /// <summary>
        /// 震动力量
        /// </summary>
        public float strength = 1;

        /// <summary>
        /// 震动方向和力度
        /// </summary>
        public Vector3 vibratoVector = new(1.2f, 1.2f, 1);

        /// <summary>
        /// 震动次数
        /// </summary>
        public int vibrato = 30;

        /// <summary>
        /// 震动随机度
        /// </summary>
        public float randomness = 10;

        /// <summary>
        /// Registers under NAME through the base constructor.
        /// </summary>
        public StoryMapManageBlock()
            : base(NAME)
        {
        }

        /// <summary>
        /// Returning null means this block adds no proxies of its own. Every proxy it uses is
        /// fetched from AppCore.Facade.
        /// </summary>
        public override List<IProxy> RegisterProxies() => null;

        /// <summary>
        /// Returns null: the block registers no command types.
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes() => null;

        /// <summary>
        /// Only the names listed here reach HandleNotices. A notice missing from this list never
        /// reaches its case in the switch.
        /// </summary>
        public override List<string> ListenNotices() => new()
        {
            StoryMapCmds.INIT_CHECKPOINT_FINISH,
            StoryMapCmds.MOVE_CHARACTER,
            StoryMapCmds.SET_CAMERA_VISIBLE,
            StoryMapCmds.CAMERA_LOOK_TO_CHARACTER,
            StoryMapCmds.CAMERA_LOOK_TO_TARGET,
            StoryMapCmds.CAMERA_TWEEN_TO_CHARACTER,
            StoryMapCmds.CAMERA_TWEEN_TO_TARGET,
            StoryMapCmds.FIRST_DISPLAY_BOSS_AND_SPRITE_END,
            StoryMapCmds.DISPLAY_MAP_BOSS_FINISH,
            StoryMapCmds.CHARACTER_TALK,
            StoryMapCmds.CHARACTER_STOP_TALK,
            StoryMapCmds.CHARACTER_HAPPY,
            StoryMapCmds.CHARACTER_STOP_HAPPY,
            StoryMapCmds.AUTO_MOVE_CHARACTER_END,
            StoryMapCmds.PLAY_CHARACTER_ENTER_EFFECT,
            StoryMapCmds.SET_ENABLE_CONTORL,
            StoryMapCmds.GUIDE_CLICK_SPRITE_ISLAND_STOP,
            StoryMapCmds.SCRENE_ON_PREPARE_DISPOSE,
            StoryMapCmds.CAMERA_SHAKE,
            StoryMapCmds.AUTO_SUPER_VIP_POP_CLOSED,
            StoryMapUICmd.ON_ENTER_CUSTOMER,
            StoryMapUICmd.ON_EXIT_CUSTOMER,
            StoryMapUICmd.ON_ENTER_AWARD_WALL,
            StoryMapUICmd.ON_EXIT_AWARD_WALL,
            StoryMapUICmd.ON_CLICK_GOTO_LEARNING,
            StoryMapUICmd.SETAGE_FINISH,
            AppCmd.ENTER_PARENT_CENTER,
            AppCmd.EXIT_PARENT_CENTER,
            DisplayMapBossCmd.DISPLAY_FIRST_ENTER_MAP,
            DisplayMapBossCmd.BEG_MAP_BOSS_UI_POS,
            DisplayMapBossCmd.BEGIN_MOVE_CHARACTER_TO_VIP_BOSS,
            StoryMapCmds.BEGIN_VIP_BOSS_SHOW,
            AwardEncouragementCmds.AWARD_ENCAOURAGEMENT_CLOSED
        };

        /// <summary>
        /// The args are read by position and cast directly. For example, SET_CAMERA_VISIBLE needs a
        /// bool at args[0], and CAMERA_TWEEN_TO_TARGET needs a Vector3 then a float. A wrong type
        /// throws InvalidCastException while unboxing.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case StoryMapCmds.INIT_CHECKPOINT_FINISH:
                    // When a review is pending, OnInitCheckPointFinish becomes the stored callback
                    // and runs only after the review flow finishes or times out.
                    if (_gameProxy.isNeedOpenAppReview)
                    {
                        CheckOpenAppReview(OnInitCheckPointFinish);
                    }
                    else
                    {
                        OnInitCheckPointFinish();
                    }

                    break;
                case StoryMapCmds.MOVE_CHARACTER:
                    MoveCharacter(args[0] as StoryMapProxy.CheckpointData);
                    break;
                case StoryMapCmds.AUTO_MOVE_CHARACTER_END:
                    // CheckShowSuperVip returns true when it has opened the super VIP window. The
                    // guide check then waits for the AUTO_SUPER_VIP_POP_CLOSED case below.
                    if (!CheckShowSuperVip())
                    {
                        StartGuideCheck();
                    }

                    break;
                case StoryMapCmds.AUTO_SUPER_VIP_POP_CLOSED:
                    StartGuideCheck();
                    break;
                case StoryMapCmds.SET_CAMERA_VISIBLE:
                    _view.MapCamera_Widget.SetCameraEnable((bool)args[0]);
                    break;
                case StoryMapCmds.CAMERA_LOOK_TO_CHARACTER:
                    _view.MapCamera_Widget.LookToCharacter();
                    break;
                case StoryMapCmds.CAMERA_LOOK_TO_TARGET:
                    _view.MapCamera_Widget.LookToTarget((Vector3)args[0]);
                    break;
                case StoryMapCmds.CAMERA_TWEEN_TO_CHARACTER:
                    _view.MapCamera_Widget.TweenToCharacter();
                    break;
                case StoryMapCmds.CAMERA_TWEEN_TO_TARGET:
                    _view.MapCamera_Widget.TweenToTarget((Vector3)args[0], (float)args[1]);
                    break;
                case StoryMapCmds.CAMERA_SHAKE:
                    var cameraRoot = _view.MapCamera;
                    // Cinemachine brains drive their camera's transform, so the brain on child 0
                    // and the virtual camera on child 1 are disabled first. Otherwise they would
                    // override the tweened position. OnComplete turns both back on. With the
                    // default fields, strength 1 × (1.2, 1.2, 1) gives a per-axis amplitude of
                    // (1.2, 1.2, 1) over 1.1 s, with 30 vibrations and randomness 10.
                    _view.MapCamera.transform.GetChild(0).GetComponent<Cinemachine.CinemachineBrain>().enabled =
                        false;
                    _view.MapCamera.transform.GetChild(1).GetComponent<Cinemachine.CinemachineVirtualCamera>()
                        .enabled = false;
                    _view.MapCamera.transform.GetChild(0).transform.DOShakePosition(duration, strength * vibratoVector,
                        vibrato,
                        randomness, false)
                        .OnComplete(() =>
                        {
                            _view.MapCamera.transform.GetChild(0).GetComponent<Cinemachine.CinemachineBrain>()
                                .enabled = true;
                            _view.MapCamera.transform.GetChild(1).GetComponent<Cinemachine.CinemachineVirtualCamera>()
                                .enabled = true;
                        });
                    break;
                case StoryMapCmds.FIRST_DISPLAY_BOSS_AND_SPRITE_END:
                    // Ends the first boss and sprite display: sprites get their block, and the
                    // character is placed in stand-start mode unless IsPreinstall is true.
                    RegisterBlock<SpriteManageBlock>(_view);
                    ShowCharacterAndPartner(!ChineseCharacterUtility.IsPreinstall());
                    break;
                case StoryMapCmds.DISPLAY_MAP_BOSS_FINISH:
                    DisplayMapBossFinish();
                    break;
                case StoryMapCmds.CHARACTER_TALK:
                    _leadingCharacterWidget?.Talk();
                    break;
                case StoryMapCmds.CHARACTER_STOP_TALK:
                    _leadingCharacterWidget?.StopTalk();
                    break;
                case StoryMapCmds.CHARACTER_HAPPY:
                    _leadingCharacterWidget?.PlayHappy();
                    break;
                case StoryMapCmds.CHARACTER_STOP_HAPPY:
                    _leadingCharacterWidget?.StopHappy();
                    break;
                case StoryMapCmds.PLAY_CHARACTER_ENTER_EFFECT:
                    _leadingCharacterWidget?.PlayEnterEffect();
                    break;
                case StoryMapCmds.SET_ENABLE_CONTORL:
                    _view.MapCamera_Widget.SetControlEnable((bool)args[0]);
                    break;
                case StoryMapCmds.SCRENE_ON_PREPARE_DISPOSE:
                    UnBindTVRemoteAction();
                    break;
                case AppCmd.ENTER_PARENT_CENTER:
                case StoryMapUICmd.ON_ENTER_CUSTOMER:
                case StoryMapUICmd.ON_ENTER_AWARD_WALL:
                    // Entering the parent center, the customer view or the award wall turns the
                    // map camera off. The exit cases below turn it back on. The ?. guards cover
                    // notices that arrive before the view is set.
                    _view?.MapCamera_Widget?.SetCameraEnable(false);
                    break;
                case StoryMapUICmd.ON_EXIT_CUSTOMER:
                case StoryMapUICmd.ON_EXIT_AWARD_WALL:
                    _view?.MapCamera_Widget?.SetCameraEnable(true);
                    break;
                case AppCmd.EXIT_PARENT_CENTER:
                    _view?.MapCamera_Widget?.SetCameraEnable(true);
                    // Re-arms the review gate, so CheckOpenAppReview will open the native dialog:
                    // state -1 is the only state in which it calls OpenAppReview. When args[0] is
                    // true, the review is skipped and Init runs at once for a forced entry. When
                    // it is false, the review runs first and Init follows in its callback.
                    _gameProxy.isNeedOpenAppReview = true;
                    _gameProxy.appReviewState = -1;
                    if ((bool)args[0])
                    {
                        if (_isForceEnterParentCenter)
                        {
                            Init();
                        }
                    }
                    else
                    {
                        CheckOpenAppReview(() =>
                        {
                            if (_isForceEnterParentCenter) Init();
                        });
                    }

                    break;
                case StoryMapUICmd.SETAGE_FINISH:
                    InitFinish();
                    break;
                case StoryMapCmds.GUIDE_CLICK_SPRITE_ISLAND_STOP:
                    CheckCharacterMove();
                    break;
                case DisplayMapBossCmd.DISPLAY_FIRST_ENTER_MAP:
                    // Moves every child of the map camera by the same x offset as SetCameraPos,
                    // then starts the start-performance block from that shifted position.
                    var childCount = _view.MapCamera.transform.childCount;
                    for (int i = 0; i < childCount; i++)
                    {
                        _view.MapCamera.transform.GetChild(i).position += new Vector3(7.72f, 0, 0);
                    }
                    RegisterBlock<StoryMapStartPerformanceBlock>(_view);
                    break;
                case DisplayMapBossCmd.BEG_MAP_BOSS_UI_POS:
                    var bossMapPos = Vector3.zero;
                    // Scans from the last checkpoint widget down and stops at the first Boss关卡, so
                    // the boss with the highest index wins. If there is none, bossMapPos stays
                    // Vector3.zero.
                    for (var i = _pathProxy.CheckpointWidgets.Length - 1; i > -1; i--)
                    {
                        if (_pathProxy.CheckpointWidgets[i].Data.checkpointType ==
                            StoryMapProxy.CheckpointType.Boss关卡)
                        {
                            bossMapPos = _pathProxy.CheckpointWidgets[i].transform.position;
                            break;
                        }
                    }

                    // Projects the world position to a screen point with the map camera, then back
                    // to a world point with the UI camera. This lets the UI tail end over the boss
                    // on screen.
                    var bossUIPos =
                        AppCore.UI.UICamera.ScreenToWorldPoint(_view.MapCamera_Widget.Camera_Camera.WorldToScreenPoint(bossMapPos));
                    SendNotification(DisplayMapBossCmd.SET_MAP_BOSS_UI_TAIL_END_POS, bossUIPos);
                    break;
                case StoryMapUICmd.ON_CLICK_GOTO_LEARNING:
                    OnClickGotoLearn();
                    break;
                case DisplayMapBossCmd.BEGIN_MOVE_CHARACTER_TO_VIP_BOSS:
                    // Lowers the board of checkpoint 0 and moves the character to the 普通关卡
                    // checkpoint of the lesson whose boss is showing. The move reports
                    // AUTO_MOVE_CHARACTER_END, and the checkpoint is saved as the last one
                    // entered.
                    _pathProxy.CheckpointWidgets[0].LowerBoard();
                    var vipBossCheckpoint =
                        _pathProxy.GetCheckpoint(_mapProxy.GetShowingBossLesson(),
                            StoryMapProxy.CheckpointType.普通关卡);
                    _leadingCharacterWidget.MoveCharacter(vipBossCheckpoint.Data.pathPercent,
                        StoryMapCmds.AUTO_MOVE_CHARACTER_END);
                    SendNotification(StoryMapCmds.AUTO_MOVE_CHARACTER, vipBossCheckpoint);
                    _gameProxy.SetLastEnterCheckpoint(vipBossCheckpoint.Data);
                    break;
                case StoryMapCmds.BEGIN_VIP_BOSS_SHOW:
                    var isOwnSprite =
                        _commonDataProxy.HasGotSprite(_configProxy.GetCheckpointGame(_mapProxy.GetShowingBossLesson())
                            .SpriteOrGiftID);
                    // The VIP boss window opens only if the learn state is 学习中, the sprite is not
                    // owned, mapId is 2, the current lesson equals the showing boss lesson, and
                    // IsVipDisplayBoss is false. Any single failing condition skips it.
                    if (_mapProxy.MapLearnState != MapState.学习中 || isOwnSprite ||
                        _mapProxy.mapId != 2 || _commonDataProxy.CurrentLessonId !=
                        _mapProxy.GetShowingBossLesson() ||
                        AppCore.Facade.GetProxy<StorageGuideDataProxy>(StorageGuideDataProxy.NAME)
                            .IsVipDisplayBoss)
                        break;

                    UI.Show(Main.UIs.WndStoryMapVipDisplayBoss);
                    break;
                case AwardEncouragementCmds.AWARD_ENCAOURAGEMENT_CLOSED:
                    // After the encouragement window closes, the character advances one
                    // checkpoint. If there is nowhere to move, the guide check runs instead.
                    if (!MoveToNextCheckPoint())
                    {
                        StartGuideCheck();
                    }

                    break;
            }
        }

        /// <summary>
        /// Order matters here. The view and every proxy are resolved before RegisterBlock and
        /// SetCameraPos, because SetCameraPos reads _mapProxy and IsFirstUnlockMap reads the data
        /// proxies.
        /// </summary>
        protected override void OnRegistered()
        {
            Log.Info("注册地图", Color.yellow);

            _view = ViewComponent as StoryMapBaseSceneView;
            ShowCharacterLocation();
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>(ConfigProxy.NAME);
            _guideDataProxy = AppCore.Facade.GetProxy<StorageGuideDataProxy>(StorageGuideDataProxy.NAME);
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
            _gameDataProxy = AppCore.Facade.GetProxy<StorageGameDataProxy>(StorageGameDataProxy.NAME);
            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            _arCardCommonProxy = AppCore.Facade.GetProxy<ArCardCommonProxy>(ArCardCommonProxy.NAME);
            _pathProxy = AppCore.Facade.GetProxy<StoryMapPathProxy>(StoryMapPathProxy.NAME);
            _mapProxy = AppCore.Facade.GetProxy<StoryMapProxy>(StoryMapProxy.NAME);
            _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>(NativeProtocolProxy.NAME);

            RegisterBlock<StoryMapGuideBlock>(_view);
            SetCameraPos();
            BindTVRemoteAction();
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }

            // Anti-aliasing is raised only on TV. OnRemoved mirrors this check when restoring it.
            UseAntiAliasing();
        }

        private void SetCameraPos()
        {
            // Maps above HEIGHT_MAP are never shifted. IsFirstUnlockMap writes
            // LastShowGiftCheckpoint, so a second call usually returns false. isAppFirstUnlock
            // keeps the result for InitFinish. Example: last 0 and current 1 give true and store
            // 1. A repeat call then sees last 1 and current 1 and returns false.
            if (_mapProxy.mapId > StoryMapProxy.HEIGHT_MAP) return;
            if (!IsFirstUnlockMap()) return;
            _mapProxy.isAppFirstUnlock = true;
            var childCount = _view.MapCamera.transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                _view.MapCamera.transform.GetChild(i).position += new Vector3(7.72f, 0, 0);
            }
        }

        /// <summary>
        /// Fire-and-forget: OnRegistered does not wait for the location window to appear.
        /// </summary>
        private async void ShowCharacterLocation() => await UI.ShowAsync(Main.UIs.WndCharacterLocation);

        /// <summary>
        /// Restores anti-aliasing only on TV, the one platform where OnRegistered changed it.
        /// </summary>
        protected override void OnRemoved()
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }

            ResetAntiAliasing();
        }

        /// <summary>
        /// Opens the age window only if all of these hold: a logged-in baby at index 0, VIP, map UI
        /// segments needing no update, no age set yet, and not TV. That path resumes through
        /// SETAGE_FINISH, which calls InitFinish. Otherwise InitFinish runs at once.
        /// </summary>
        private void Init()
        {
            var segmentProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>(SegmentDownloadProxy.NAME);
            var assetProxy = AppCore.Facade.GetProxy<SegmentProxy>(SegmentProxy.NAME);
            var guideDataProxy = AppCore.Facade.GetProxy<StorageGuideDataProxy>(StorageGuideDataProxy.NAME);
            if (_gameProxy.IsLoginBaby() && _gameProxy.GetChooseBabyIndex() == 0 &&
                _gameProxy.IsVip() && !segmentProxy.CheckNeedUpdateSegmentAll(assetProxy.GetMapUIAdditionSegments(),
                    false) &&
                !guideDataProxy.HasSetAge && !ChineseCharacterUtility.IsTV())
            {
                // 设置年龄
                UI.Show(Main.UIs.WndSettingAgeView);
            }
            else
            {
                InitFinish();
            }
        }

        /// <summary>
        /// Runs once the map can start. It plays BGM, marks the map as initialised, clears the
        /// forced parent-center flag, and then picks exactly one of three routes: first unlock,
        /// boss display, or normal display.
        /// </summary>
        private void InitFinish()
        {
            SendNotification(StoryMapCmds.PLAY_BGM);

            Log.Info("storymap 关卡初始化完成", Color.cyan);
            // The parent center extra content is loaded only when the overall performance level is
            // not Low.
            if (Sys.Perf.Overall != Sys.PerfLevel.Low)
            {
                AppCore.Facade.GetProxy<NativeProtocolProxy>(NativeProtocolProxy.NAME).LoadParentCenterInfix();
            }

            _mapProxy.isInitMap = true;
            _gameProxy.isUnlockMapEnter = false;
            _isForceEnterParentCenter = false;
            if (_mapProxy.isAppFirstUnlock || IsFirstUnlockMap())
            {
                // On a first unlock, the HEIGHT_MAP map gets the start-performance block and every
                // other map gets the first-enter block. isAppFirstUnlock is checked first, because
                // a fresh IsFirstUnlockMap call may now return false.
                if (_mapProxy.mapId == StoryMapProxy.HEIGHT_MAP)
                {
                    RegisterBlock<StoryMapStartPerformanceBlock>(_view);
                }
                else
                {
                    RegisterBlock<StoryMapFirstEnterBlock>(_view);
                }
            }
            else if (NeedDisplayBoss())
            {
                // The boss display route shows the boss first. DISPLAY_MAP_BOSS_FINISH later
                // registers the sprite block and shows the character.
                _pathProxy.isSkipToEnd = true;
                _gameProxy.isFirstFinishLearned = false;
                SendNotification(StoryMapCmds.DISPLAY_MAP_BOSS);
            }
            else
            {
                // The normal route registers sprites, places the character in non-stand-start
                // mode, then checks whether the learning plan should open.
                RegisterBlock<SpriteManageBlock>(_view);
                ShowCharacterAndPartner(false);
                LoadShowPlanCheck();
            }
        }

        // false - 退宝返回地图，是否需要开始好评弹窗检查
        // true - 首次滑动进入，是否需要开始好评弹窗检查
        private void CheckOpenAppReview(System.Action callback)
        {
            // In the editor and on foreign channels, no native dialog is involved, and the
            // callback runs synchronously.
            if (Sys.Info.IsEditor || ChineseCharacterUtility.IsForeignChannel())
            {
                callback?.Invoke();
                return;
            }
            
            Log.Info("检查好评弹窗", Color.yellow);
            // Clearing before adding keeps exactly one pending continuation, so an earlier
            // callback is dropped.
            _appReviewCallback = null;
            _appReviewCallback += callback;
            NativeCallbackInterface.RegisterHandler(NativeCallbackInterface.SCORE_DIALOG_CALLBACK,
                ScoreDialogCallback);
            // The native dialog is opened only in state -1. In any other state, the callback and
            // handler stay registered until ScoreDialogCallback or OpenAppReviewFinish completes
            // the flow.
            if (_gameProxy.appReviewState == -1)
            {
                Log.Info("开启好评弹窗, 并做超时保护", Color.yellow);
                _isWaitAppReviewCallback = true;
                _protocolProxy.OpenAppReview(2, "返回大地图");
                WaitFinishOpenAppReview();
            }
        }

        /// <summary>
        /// 好评弹窗超时保护，防止回调失败
        /// </summary>
        private async void WaitFinishOpenAppReview()
        {
            // Waits 0.2 seconds. If no native answer has cleared the wait flag by then, the flow
            // finishes as if answered, so entry does not stall.
            await UniTask.Delay(TimeSpan.FromSeconds(0.2f), cancellationToken: Token);
            if (Destroyed)
            {
                return;
            }

            if (_isWaitAppReviewCallback)
            {
                Log.Info("好评弹窗回调等待超时, 直接回调", Color.yellow);
                OpenAppReviewFinish();
            }
        }

        /// <summary>
        /// 好评弹窗回调
        /// </summary>
        private void OpenAppReviewFinish()
        {
            // Resets the review state so a later check starts from -1, and unregisters the native
            // handler. The stored callback is invoked at most once, and only while the block is
            // alive.
            Log.Info("好评弹窗结束", Color.yellow);
            _gameProxy.isNeedOpenAppReview = false;
            _gameProxy.appReviewState = -1;
            _isWaitAppReviewCallback = false;
            NativeCallbackInterface.UnRegisterHandler(NativeCallbackInterface.SCORE_DIALOG_CALLBACK,
                ScoreDialogCallback);
            if (!Destroyed)
            {
                _appReviewCallback?.Invoke();
                _appReviewCallback = null;
            }
        }
        
        /// <summary>
        /// Called by the native layer with the dialog's answer. Every answer stops the timeout. A
        /// null or empty answer finishes the flow at once.
        /// </summary>
        public void ScoreDialogCallback(BBJsonObject jsonObject)
        {
            Log.Info("好评弹窗事件回调", Color.yellow);
            _isWaitAppReviewCallback = false;

            if (jsonObject == null)
            {
                OpenAppReviewFinish();
                return;
            }

            var result = jsonObject.AsString();

            if (string.IsNullOrEmpty(result))
            {
                OpenAppReviewFinish();
                return;
            }

            // "1" records a pending rating and returns without finishing, so the callback chain
            // stays held until "close"; any answer has already stopped the timeout.
            if (result == "1")
            {
                _gameProxy.appReviewState = 1;
                return;
            }

            // "0" only finishes the flow when no "1" was seen first, so a "1" followed by "0"
            // waits for "close"; "close" always finishes.
            if (result == "0" && _gameProxy.appReviewState != 1 ||
                result == "close")
            {
                OpenAppReviewFinish();
            }
        }

        /// <summary>
        /// Tests the entry routes in order, and the first match wins: parent-center learning
        /// settings, re-login with another baby, a finished AR card game, a pending course exercise
        /// checkpoint, or plain Init.
        /// </summary>
        private void OnInitCheckPointFinish()
        {
            if (_gameProxy.MapEnterType == MapForceEnterType.家长中心_学习设置)
            {
                // Init is deferred here. It runs from EXIT_PARENT_CENTER because this flag is set.
                _isForceEnterParentCenter = true;
                if (_arCardCommonProxy.IsFinishGame)
                {
                    Caster.Send(StoryMapBaseScene.READY);
                }

                SendNotification(GlobalEventHandleCmds.OPEN_PARENT_CENTER_NOT_VER, 1, false);
                _gameProxy.SetMapForceEnterType(MapForceEnterType.None);
            }
            else if (_gameProxy.MapEnterType == MapForceEnterType.重新选择宝宝登录)
            {
                // Shows a waiting UI, signals scene READY, clears the force type and starts the
                // cached auto login.
                SendNotification(AppCmd.OPEN_WAITING_UI, "获取宝宝数据中...", true);
                Caster.Send(StoryMapBaseScene.READY);
                _gameProxy.SetMapForceEnterType(MapForceEnterType.None);
                _gameProxy.loginState = LoginState.手动登录中;
                SendNotification(AppCmd.AUTO_LOGIN_CACHE);
            }
            else if (_arCardCommonProxy.IsFinishGame)
            {
                EnterArCard();
            }
            else if (_gameProxy.CourseExerciseCheckpoint > 0)
            {
                SendNotification(StoryMapCmds.OPEN_LESSON_INFO, _gameProxy.CourseExerciseCheckpoint);
            }
            else
            {
                Init();
            }
        }

        /// <summary>
        /// Loads the "arcard" segment catalog. If the load fails, the scene is signalled READY and
        /// the map initialises normally. If it succeeds, the player goes back to AR card selection.
        /// </summary>
        private async void EnterArCard()
        {
            var result = await AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME)
                .LoadSegmentCatalog("arcard", ProjectID.Main);
            if (Destroyed)
            {
                return;
            }

            if (!result)
            {
                Caster.Send(StoryMapBaseScene.READY);
                Init();
                return;
            }

            _arCardCommonProxy.BackArCardChoose();
            Caster.Send(StoryMapBaseScene.READY);
        }

        /// <summary>
        /// True in two cases. The first is the tutorial case: last shown 0 and current 1. The
        /// second is on a chapter's lowest checkpoint: the last shown is lower, map mapId - 2 is
        /// unlocked, and earlier tests are finished. On true it stores current as
        /// LastShowGiftCheckpoint, so the same lesson does not count twice.
        /// </summary>
        private bool IsFirstUnlockMap()
        {
            int currentCheckpointID = _commonDataProxy.CurrentLessonId;
            int lastCheckpointID = _gameDataProxy.LastShowGiftCheckpoint;
            int lowestCheckpoint = _configProxy.GetChapterMinCheckpoint(_mapProxy.mapId);
            //第一次教程解锁地图条件
            if ((lastCheckpointID == 0 && currentCheckpointID == 1) ||
                (currentCheckpointID == lowestCheckpoint &&
                 lastCheckpointID < currentCheckpointID &&
                 !_gameDataProxy.IsLockMap(_mapProxy.mapId - 2) &&
                 _gameProxy.CheckIsFinishedBeforeTesting(currentCheckpointID)))
            {
                _gameDataProxy.LastShowGiftCheckpoint = currentCheckpointID;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Example: if the chapter's max checkpoint is 20, current lesson 21 qualifies, provided
        /// learning just finished, the state is 学习中, the earlier tests are finished, and the boss
        /// has not yet been displayed. It marks the boss as displayed, so it shows once per map.
        /// </summary>
        private bool NeedDisplayBoss()
        {
            int lastcheckpoint = _configProxy.GetChapterMaxCheckpoint(_mapProxy.mapId);
            if (_gameProxy.isFirstFinishLearned &&
                _commonDataProxy.CurrentLessonId == lastcheckpoint + 1 &&
                _mapProxy.MapLearnState == MapState.学习中 &&
                _gameProxy.CheckIsFinishedBeforeTesting(_commonDataProxy.CurrentLessonId) &&
                !_guideDataProxy.IsDisPlayBoss(_gameProxy.CurrentMapID))
            {
                _guideDataProxy.SetDisPlayBoss(_gameProxy.CurrentMapID);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates the character, places it on the path at the proxy-chosen checkpoint, sets
        /// camera, boss visibility and boards, starts OnEnterMap, then creates and attaches the
        /// partner. If no character is created, nothing after the load happens.
        /// </summary>
        private async void ShowCharacterAndPartner(bool isStandStart)
        {
            Log.Info("storymap 初始化完成，显示角色和小滴答", Color.cyan);
            // A failed character load is only logged; with no character widget nothing more is
            // shown.
            try
            {
                await CreateCharacter();
            }
            catch (Exception e)
            {
                Log.Info($"生成多宝：{e.Message}");
            }

            if (Destroyed || _leadingCharacterWidget == null)
            {
                return;
            }

            SendNotification(StoryMapCmds.CHARACTER_CREATED, _leadingCharacterWidget.transform);
            _leadingCharacterWidget.InitPath(_pathProxy.PathPoints, _pathProxy.PathLength);
            var position = _pathProxy.GetCharacterPosition(isStandStart);
            // On LAST_MAPINDEX, before the VIP boss has been displayed and while the lesson is not
            // past the showing boss lesson, the next move is flagged as a fake move.
            // MoveToNextCheckPoint clears the flag.
            if (_mapProxy.mapId == StoryMapProxy.LAST_MAPINDEX &&
                !(AppCore.Facade.GetProxy<StorageGuideDataProxy>(StorageGuideDataProxy.NAME)).IsVipDisplayBoss &&
                _commonDataProxy.CurrentLessonId <= _mapProxy.GetShowingBossLesson())
            {
                _mapProxy.isVipBossFakeMove = true;
            }

            // The camera follow offset is 3 at 起点 and -3 at 终点. Other checkpoint types leave the
            // offset as it was.
            switch (position.Data.checkpointType)
            {
                case StoryMapProxy.CheckpointType.起点:
                    _view.MapCamera_Widget.SetCameraFollowOffset(3);
                    break;
                case StoryMapProxy.CheckpointType.终点:
                    _view.MapCamera_Widget.SetCameraFollowOffset(-3);
                    break;
            }

            // The boss is hidden when the character stands on the Boss关卡 checkpoint itself, and
            // shown otherwise.
            if (position.Data.checkpointType == StoryMapProxy.CheckpointType.Boss关卡)
            {
                SendNotification(StoryMapCmds.SET_BOSS_VISIBLE, false);
            }
            else
            {
                SendNotification(StoryMapCmds.SET_BOSS_VISIBLE, true);
            }

            _leadingCharacterWidget.PutCharacter(position.Data.pathPercent);

            _pathProxy.SetCurrentCheckpoint(position);
            // The board is raised at 起点 and 终点 and hidden elsewhere. The sprite on the current
            // checkpoint is always hidden.
            if (position.Data.checkpointType == StoryMapProxy.CheckpointType.起点 ||
                position.Data.checkpointType == StoryMapProxy.CheckpointType.终点)
            {
                position.RiseBoard();
            }
            else
            {
                position.HideBoard();
            }

            position.HideSprite();

            SendNotification(StoryMapPathCmds.SHOW_SELECTED_WORD_BOARD);
            _view.MapCamera_Widget.LookToCharacter();

            // A stand start on a map above HEIGHT_MAP sets isFirstFinishLearned, which lets
            // CheckCharacterMove try an automatic advance.
            if (isStandStart && _mapProxy.mapId > StoryMapProxy.HEIGHT_MAP)
            {
                _gameProxy.isFirstFinishLearned = true;
            }

            // Not awaited: OnEnterMap runs its 0.5 s delay while the partner loads.
            OnEnterMap();
            await CreatePartner();
            if (Destroyed || _partnerWidget == null)
            {
                return;
            }

            _partnerWidget.Init(_leadingCharacterWidget.transform);
            // Example: a character at (5, 0, 2) puts the partner at (4.1, 0, 1.25).
            _partnerWidget.transform.position =
                _leadingCharacterWidget.transform.position - new Vector3(0.9f, 0, 0.75f);
        }

        /// <summary>
        /// Loads the character prefab with its own token source, which is disposed in finally.
        /// Cancellation is suppressed, so IsCanceled is checked instead of catching an exception.
        /// The load handle is disposed on the failure paths after loading.
        /// </summary>
        private async UniTask CreateCharacter()
        {
            var tokenSource = CreateTokenSource();
            try
            {
                var getTask = AppCore.Res.LoadAsync<GameObject>("_com/prefab/character/newprotagonist.prefab",
                    tokenSource.Token).AsUniTask(true).SuppressCancellationThrow();
                var result = await getTask;
                if (Destroyed || result.IsCanceled)
                {
                    Log.Info($"SubApp load aborted");
                    return;
                }

                var isLoaded = result.Result.IsLoaded;
                if (Destroyed || !isLoaded)
                {
                    Log.Info($"characterPrefab: {isLoaded}");
                    result.Result.Dispose();
                    return;
                }

                // Deactivating the loaded prefab makes the instantiated copy start inactive while
                // its widget initialises. Character and FaceCharacter are activated afterwards.
                result.Result.Result.SetActive(false);
                var characterObj = GameObject.Instantiate(result.Result.Result);
                _leadingCharacterWidget = AddWidget<StoryMapCharacterWidget>(characterObj.transform);
                await _leadingCharacterWidget.Init(false);

                if (Destroyed || _leadingCharacterWidget == null)
                {
                    // 自行释放
                    Log.Info($"CreateCharacter anbort");
                    result.Result.Dispose();
                    return;
                }

                // The ShowCharacter task is discarded here. OnEnterMap awaits ShowCharacter again
                // before it continues.
                _ = _leadingCharacterWidget.ShowCharacter();
                _leadingCharacterWidget.Character.SetActive(true);
                _leadingCharacterWidget.FaceCharacter.SetActive(true);
                _mapProxy.SetCharacter(_leadingCharacterWidget);
            }
            finally
            {
                tokenSource.Dispose();
            }
        }

        /// <summary>
        /// Loads the partner prefab and instantiates it. _partnerWidget stays null if the load
        /// returns null or the block is destroyed.
        /// </summary>
        private async UniTask CreatePartner()
        {
            var partner = await AppCore.Facade.GetProxy<ResourceUtilityProxy>(ResourceUtilityProxy.NAME)
                .LoadStoryMapPartnerPrefab();
            if (Destroyed || partner == null)
            {
                return;
            }

            var partnerObj = GameObject.Instantiate(partner);
            _partnerWidget = AddWidget<StoryMapPartnerWidget>(partnerObj.transform);
        }

        /// <summary>
        /// Ends with MOVE_CHARACTER_END rather than AUTO_MOVE_CHARACTER_END, so a manual move does
        /// not start the super VIP or guide chain.
        /// </summary>
        private void MoveCharacter(StoryMapProxy.CheckpointData data)
        {
            _leadingCharacterWidget.MoveCharacter(data.pathPercent, StoryMapCmds.MOVE_CHARACTER_END);
        }

        /// <summary>
        /// Waits 0.5 s, then for ShowCharacter. A true result from SuppressCancellationThrow means
        /// the wait was cancelled, and the method stops.
        /// </summary>
        private async void OnEnterMap()
        {
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f), cancellationToken: Token);
            if ((await _leadingCharacterWidget.ShowCharacter().SuppressCancellationThrow()) || Destroyed)
            {
                return;
            }

            // A persistent bool records the first-ever map entry. The begin-home-page event is
            // sent with true that one time and with false on every later entry.
            if (!AppCore.DataSave.BoolValue[_gameProxy.KeyProxy.hasSendEnterMap])
            {
                AppCore.DataSave.BoolValue[_gameProxy.KeyProxy.hasSendEnterMap] = true;
                _sharjahEventProxy.SendBeginHomePage(true);
            }
            else
            {
                _sharjahEventProxy.SendBeginHomePage(false);
            }

            // isFirstEnter is taken before hasEnterMap is set, so it is true only on the first
            // entry in this session state.
            _mapProxy.isFirstEnter = !_gameProxy.hasEnterMap;
            if (!_gameProxy.hasEnterMap)
            {
                _gameProxy.hasEnterMap = true;
            }

            var hasGotSprite =
                _commonDataProxy.HasGotSprite(_configProxy
                    .GetCheckpointGame(_mapProxy.GetShowingBossLesson()).SpriteOrGiftID);
            // On non-TV, a pending homeland guide wins. Otherwise, because of short-circuiting,
            // CheckNeedAsyncShowVipBoss runs last, and its review-word side effects happen only
            // when every earlier VIP boss condition holds.
            if (!ChineseCharacterUtility.IsTV() &&
                (_mapProxy.CheckHomeLandIsNeedGuide() || _mapProxy.CheckHomelandGuideState() &&
                    _mapProxy.CheckHomelandIsForceGuide()))
            {
                // 引导去精灵岛
                AppCore.Facade.GetProxy<StoryMapGuideProxy>(StoryMapGuideProxy.NAME)
                    .SetGuideState(StoryMapGuideProxy.GuideType.引导去精灵岛);
                SpriteIslandGuide();
            }
            else if (_mapProxy.MapLearnState != MapState.学习中 || hasGotSprite ||
                     _mapProxy.mapId != StoryMapProxy.LAST_MAPINDEX ||
                     _commonDataProxy.CurrentLessonId !=
                     _mapProxy.GetShowingBossLesson() ||
                     AppCore.Facade.GetProxy<StorageGuideDataProxy>(StorageGuideDataProxy.NAME)
                         .IsVipDisplayBoss ||
                     CheckNeedAsyncShowVipBoss())
            {
                try
                {
                    CheckCharacterMove();
                }
                catch (Exception e)
                {
                    // CheckCharacterMove sends CLOSE_CONTROL early. If it throws, OPEN_CONTROL
                    // gives control back so the player is not left locked.
                    Log.Error(e.Message);
                    Log.Info(e.StackTrace);
                    SendNotification(StoryMapCmds.OPEN_CONTROL);
                }
            }
            else
            {
                try
                {
                    await UI.ShowAsync(Main.UIs.WndStoryMapVipDisplayBoss);
                }
                catch (Exception e)
                {
                    Log.Exception(e);
                    // If the VIP boss window fails to open, the normal character move runs
                    // instead.
                    CheckCharacterMove();
                }
            }
        }
        
        /// <summary>
        /// 此方法会加断点续传锁，防止下载中断时重复提示用户下载
        /// </summary>
        private bool CheckNeedAsyncShowVipBoss()
        {
            bool isNeedShowRecommendBoss = true;
            var extensionProxy =
                AppCore.Facade.GetProxy<StorageExtensionDataProxy>(StorageExtensionDataProxy.NAME);
            if (!(AppCore.Facade.GetProxy<StorageBabyInfoProxy>(StorageBabyInfoProxy.NAME)).LearningHasReview)
            {
                isNeedShowRecommendBoss = false;
                extensionProxy.DeleteDailyOldWordData();
            }
            else
            {
                if (extensionProxy.DailyOldWordData.isClose)
                {
                    isNeedShowRecommendBoss = false;
                }
                else
                {
                    extensionProxy.DrawReviewWords();
                    if (extensionProxy.reviewWords.Count == 0)
                    {
                        isNeedShowRecommendBoss = false;
                        extensionProxy.DeleteDailyOldWordData();
                    }
                }
            }

            return isNeedShowRecommendBoss;
        }

        /// <summary>
        /// Frees the camera and opens control, loads the guide voice, shows the guide window, then
        /// plays the voice and asks for the sprite island hint. It stops after either await if the
        /// block is destroyed.
        /// </summary>
        private async void SpriteIslandGuide()
        {
            _view.MapCamera_Widget.FreeCamera();
            SendNotification(StoryMapCmds.OPEN_CONTROL);
            var clip = await AppCore.Res.LoadAsync<AudioClip>("_com#storymap/audio/voice/vdt00020.ogg", Token);
            if (Destroyed)
            {
                clip = null;
                return;
            }

            await UI.ShowAsync(Main.UIs.WndGuide);
            if (Destroyed)
            {
                clip = null;
                return;
            }

            Voice.Play("_com#storymap/audio/voice/vdt00020.ogg", clip.Result);
            SendNotification(StoryMapCmds.GUIDE_CLICK_SPRITE_ISLAND_UI);
            clip = null;
        }

        /// <summary>
        /// After a just-finished lesson in 学习中, lesson 2 first shows the encouragement window. Its
        /// close notice then calls MoveToNextCheckPoint. Other lessons try the move directly. If no
        /// move happens, the guide check runs.
        /// </summary>
        private void CheckCharacterMove()
        {
            // 相机锁回角色身上
            _view.MapCamera_Widget.LockAtCharacter();
            SendNotification(StoryMapCmds.CLOSE_CONTROL);

            if (_gameProxy.isFirstFinishLearned)
            {
                if (_mapProxy.MapLearnState == MapState.学习中)
                {
                    if (_commonDataProxy.CurrentLessonId == 2)
                    {
                        SendNotification(AwardEncouragementCmds.SHOW_AWARD_ENCAOURAGEMENT, 0,
                            _mapProxy.PlayerInfoWidget);
                        return;
                    }

                    if (MoveToNextCheckPoint())
                    {
                        return;
                    }
                }
            }

            StartGuideCheck();
        }

        /// <summary>
        /// Returns false when there is no next checkpoint or it is the current one. Above
        /// HEIGHT_MAP, the current board is lowered before the move. The move reports
        /// AUTO_MOVE_CHARACTER_END.
        /// </summary>
        private bool MoveToNextCheckPoint()
        {
            _mapProxy.isVipBossFakeMove = false;
            var check = _pathProxy.GetNextCheckpoint();
            if (check != null && check != _pathProxy.CurrentCheckpoint)
            {
                if (_mapProxy.mapId > StoryMapProxy.HEIGHT_MAP && _pathProxy.CurrentCheckpoint != null)
                {
                    _pathProxy.CurrentCheckpoint.LowerBoard();
                }

                _leadingCharacterWidget.MoveCharacter(check.Data.pathPercent, StoryMapCmds.AUTO_MOVE_CHARACTER_END);
                SendNotification(StoryMapCmds.AUTO_MOVE_CHARACTER, check);
                _gameProxy.SetLastEnterCheckpoint(check.Data);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Example: if the free max checkpoint is 10, only lesson 11 for a non-VIP qualifies. The
        /// window opens when IsVipExpiry is false and is not awaited. Returning true tells the
        /// caller that the guide check will come from the window's close notice.
        /// </summary>
        private bool CheckShowSuperVip()
        {
            if (_commonDataProxy.CurrentLessonId != _gameProxy.GetFreeMaxCheckpointNum() + 1 ||
                _gameProxy.IsVip())
            {
                return false;
            }

            if (!_gameProxy.IsVipExpiry())
            {
                SendNotification(AppCmd.OPEN_WAITING_UI);
                SendNotification(AppCmd.COUNT_WAITING_UI, "展示首充弹窗");
                UI.ShowAsync(Main.UIs.WndSuperVip, "storymapcmds_open_member_center", false,
                    "storymapcmds_auto_super_vip_pop_closed").AsVoid();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Clearing isFirstFinishLearned means the automatic advance after a finished lesson is
        /// tried only once.
        /// </summary>
        private void StartGuideCheck()
        {
            if (Destroyed)
            {
                return;
            }

            if (_gameProxy.isFirstFinishLearned)
            {
                _gameProxy.isFirstFinishLearned = false;
            }

            SendNotification(StoryMapCmds.START_GUIDE_CHECK);
        }

        /// <summary>
        /// The sprite block is registered at once, and the character appears 0.5 s later unless the
        /// block has been destroyed meanwhile.
        /// </summary>
        private async void DisplayMapBossFinish()
        {
            RegisterBlock<SpriteManageBlock>(_view);
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f), cancellationToken: Token);
            if (Destroyed)
            {
                return;
            }

            ShowCharacterAndPartner(false);
        }

        /// <summary>
        /// On TV, mouse mode is ignored and border hits on remote focus call TVButtonReachBorder.
        /// UnBindTVRemoteAction reverses both on SCRENE_ON_PREPARE_DISPOSE.
        /// </summary>
        private void BindTVRemoteAction()
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }

            RemoteControlManager.IsIgnoreMouseMode = true;
            RemoteControlManager.Caster.Add(RemoteControlManager.RemoteCallback.OnReachBorder,
                TVButtonReachBorder);
        }

        private void UnBindTVRemoteAction()
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }

            RemoteControlManager.IsIgnoreMouseMode = false;
            RemoteControlManager.Caster.Remove(RemoteControlManager.RemoteCallback.OnReachBorder,
                TVButtonReachBorder);
        }

        /// <summary>
        /// args is cast to GameObject. For a checkpoint button, the cursor is locked on both axes
        /// while the camera looks at it. After 0.5 s the lock returns to vertical only, unless the
        /// character is moving or the block is gone.
        /// </summary>
        private async void TVButtonReachBorder(object args)
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }

            var checkpoint = (GameObject)args;
            if (IsCheckpointButton(checkpoint))
            {
                SendNotification(TVRemoteControllerCmds.SET_CURSOR_LOCK_CONFIG, TVRemoteProxy.DefaultManifestName,
                    CursorLockConfig.CursorLockBoth);
                _view.MapCamera_Widget.LookToTarget(checkpoint.transform.position);
                await UniTask.Delay(TimeSpan.FromSeconds(0.5f),
                    cancellationToken: Token).SuppressCancellationThrow();
                if (Destroyed || _leadingCharacterWidget.IsMoving)
                {
                    return;
                }

                SendNotification(TVRemoteControllerCmds.SET_CURSOR_LOCK_CONFIG, TVRemoteProxy.DefaultManifestName,
                    CursorLockConfig.CursorLockVertical);
            }
        }

        /// <summary>
        /// Matches by substring of the object name, so any GameObject whose name contains "关卡"
        /// counts.
        /// </summary>
        private bool IsCheckpointButton(GameObject checkpoint)
        {
            if (checkpoint.name.Contains("关卡"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// CAMERA_TWEEN_TO_CHARACTER is also in ListenNotices, so this block handles it itself,
        /// before the other three notices are sent.
        /// </summary>
        private void OnClickGotoLearn()
        {
            SendNotification(StoryMapCmds.CAMERA_TWEEN_TO_CHARACTER);
            SendNotification(StoryMapCmds.SHOW_MAP_ACTIVITY);
            SendNotification(AppCmd.HIDE_CLICK_GUIDE);
            SendNotification(StoryMapCmds.AUTO_TRIGGER_CHECKPOINT);
        }

        /// <summary>
        /// Below 250 dpi, the current level is saved and 4x anti-aliasing is set. At 250 dpi or
        /// more, nothing changes.
        /// </summary>
        private void UseAntiAliasing()
        {
            if (Screen.dpi < 250)
            {
                _oriAntiAliasing = QualitySettings.antiAliasing;
                QualitySettings.antiAliasing = 4;
            }
        }

        private void ResetAntiAliasing()
        {
            if (Screen.dpi < 250)
            {
                QualitySettings.antiAliasing = _oriAntiAliasing;
            }
        }

        /// <summary>
        /// Logs the plan flag and the IsShowPlan result, then opens the plan check if it is due.
        /// </summary>
        private void LoadShowPlanCheck()
        {
            Log.Info("XPI.TempData.GetInt(ClickLearningPlanButton)" +
                     XPI.TempData.GetInt("ClickLearningPlanButton") + IsShowPlan());
            if (IsShowPlan())
            {
                ShowPlanCheck();
            }
        }

        /// <summary>
        /// False if the flag is 0 or the user is VIP. True if no last time is saved. False if the
        /// saved time is today, true otherwise.
        /// </summary>
        private bool IsShowPlan()
        {
            if (XPI.TempData.GetInt("ClickLearningPlanButton") == 0)
            {
                return false;
            }

            if (_gameProxy.IsVip())
            {
                return false;
            }

            if (!AppCore.DataSave.Has("LearningPlanLastTime"))
            {
                return true;
            }

            if (ChineseCharacterUtility.IsToday(AppCore.DataSave.IntValue["LearningPlanLastTime"]))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The plan loads only when the storymapuiaddition segment needs no update. The flag is
        /// then reset to Default, so the next map display does not reopen the plan from the same
        /// click.
        /// </summary>
        private void ShowPlanCheck()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                RemoteControlManager.IsShowCursor = false;
            }
            var segmentProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>(SegmentDownloadProxy.NAME);
            var packages = new List<string>();
            packages.Add(R.Main.segments.storymapuiaddition);
            if (!segmentProxy.CheckNeedUpdateSegmentAll(packages, false))
            {
                LoadPlanCheck();
                XPI.TempData.SetInt("ClickLearningPlanButton", (int)PlanCheckState.Default, false);
            }
        }

        /// <summary>
        /// Opens a counted waiting UI, loads the segment catalog, and shows the plan window. The
        /// waiting UI is closed only if that show was not cancelled.
        /// </summary>
        private async void LoadPlanCheck()
        {
            AppCore.Facade.SendNotification(AppCmd.OPEN_WAITING_UI);
            AppCore.Facade.SendNotification(AppCmd.COUNT_WAITING_UI, "展示学习计划");
            await AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME)
                .LoadSegmentCatalog(R.Main.segments.storymapuiaddition, ProjectID.Main);
            if (await UI.ShowAsync(Main.UIs.WndPlanCheck, XPI.TempData.GetInt("ClickLearningPlanButton", (int)PlanCheckState.Default))
                    .SuppressCancellationThrow())
            {
                return;
            }

            AppCore.Facade.SendNotification(AppCmd.CLOSE_WAITING_UI);
        }
    }
}
