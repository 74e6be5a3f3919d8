/*
 * Drives the story map's character-location overlay: two arrow buttons that recenter on an
 * off-screen character and two jump icons that send the player toward the lesson to learn.
 * Storymapcmds notices trigger a recomputation of which of the four objects are active, reading
 * map, lesson and checkpoint state from proxies fetched in OnInitData. Three flags carry state
 * between notices: character on screen, current checkpoint on screen, and map entered, the last
 * gating all jump icon logic. Clicks go out as notifications that move the camera, load a map, or
 * pick a checkpoint or boss. On TV the four objects are also registered with remote-control
 * navigation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Babybus.Evo.RemoteControl;
using UnityEngine.Events;
using Babybus.Evo.ScreenAdapter;
namespace Hotfix.ChineseCharacter.StoryMap
{
    public class UI_Wnd_CharacterLocationMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_CharacterLocationMediator";
        /// <summary>
        /// The view is cast with as, so a view of another type leaves this null and later member
        /// access on it throws.
        /// </summary>
        private readonly UI_Wnd_CharacterLocationView _view;

        private StoryMapProxy _proxy;
        /// <summary>
        /// Last reported character visibility. set_camera_visible replays it when the camera comes
        /// back.
        /// </summary>
        private bool _isCharacterVisible = false;
        /// <summary>
        /// Last report of whether the current checkpoint is on screen. While true,
        /// CharacterVisibleChange skips recomputing the jump icons.
        /// </summary>
        private bool _isVisibleCurrentLesson = false;
        /// <summary>
        /// Set by storymapcmds_enter_map and never cleared in this class. Until then no jump icon
        /// is shown and clicking one does nothing.
        /// </summary>
        private bool _isEnterMap = false;
        private StoryMapPathProxy _pathProxy;
        private GameProxy _gameProxy;
        private StorageCommonDataProxy _commonDataProxy;
        private ConfigProxy _configProxy;
        private StorageLessonTaskDataProxy _lessonTaskDataProxy;
        private NetworkStatusProxy _networkStatusProxy;
        /// <summary>
        /// Fixed at registration. Once all learning is finished, both icon methods return early, so
        /// no jump icon is turned on.
        /// </summary>
        private bool _isShowJumpIcon;
        private bool _isTv;
        /// <summary>
        /// Remote-control config taken from StoryMapProxy on TV. SetAnchorPos appends one entry per
        /// object to its configs list.
        /// </summary>
        private RemoteControlItemConfig _config;

        public UI_Wnd_CharacterLocationMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as  UI_Wnd_CharacterLocationView;
        }

        /// <summary>
        /// Reads _gameProxy and _proxy, so OnInitData must already have filled them. On TV each
        /// object is pinned to a top corner and given a navigation anchor before the four are added
        /// to the remote manifest, and navigation is switched to OnlySeq.
        /// </summary>
        protected override void OnRegistered()
        {
            _isShowJumpIcon = !_gameProxy.IsAllFinishLearn();
            _isTv = ChineseCharacterUtility.IsTV();
            if (_isTv)
            {
                _config = _proxy.remoteControlItemConfig;
                SetAnchorPos(_view.LeftJumpIcon.transform, true);
                SetAnchorPos(_view.RightJumpIcon.transform, false);
                SetAnchorPos(_view.Left.transform, true);
                SetAnchorPos(_view.Right.transform, false);
                SendNotification("tvremotecontrollercmds_add_buttons", TVRemoteProxy.DefaultManifestName, 1, new GameObject[] { _view.LeftJumpIcon, _view.RightJumpIcon, _view.Left, _view.Right });
                SendNotification("tvremotecontrollercmds_set_navigation_mode", TVRemoteProxy.DefaultManifestName, 1, RemoteControlNavigation.Mode.OnlySeq);
            }
        }

        /// <summary>
        /// Builds a remote-control entry pairing the object with an anchor from a jump icon child.
        /// It then anchors the object to the top-left corner when isLeft, else the top-right, at x
        /// 0 and y −155 minus half its height. Example: a rect 60 tall gets anchoredPosition (0,
        /// −185). Right-side objects anchor to child 0 of RightJumpIcon and left-side ones to child
        /// 1 of LeftJumpIcon, so those children must exist.
        /// </summary>
        private void SetAnchorPos(Transform transform, bool isLeft)
        {
            RemoteControlItemConfigInfo configInfo = new RemoteControlItemConfigInfo();
            configInfo.item = transform.gameObject;
            if (!isLeft)
            {
                configInfo.anchor = _view.RightJumpIcon.transform.GetChild(0).gameObject;
            }
            else
            {
                configInfo.anchor = _view.LeftJumpIcon.transform.GetChild(1).gameObject;
            }

            _config.configs.Add(configInfo);

            RectTransform rectTransform = transform.GetComponent<RectTransform>();
            if (isLeft)
            {
                rectTransform.anchorMin = new Vector2(0, 1);
                rectTransform.anchorMax = new Vector2(0, 1);
            }
            else
            {
                rectTransform.anchorMin = new Vector2(1, 1);
                rectTransform.anchorMax = new Vector2(1, 1);
            }

            float height = rectTransform.rect.height / 2;
            rectTransform.anchoredPosition = new Vector2(0, -155 - height);
        }

        /// <summary>
        /// Removes the same four objects from the same manifest that OnRegistered added them to.
        /// </summary>
        protected override void OnRemoved()
        {
            if (_isTv)
            {
                SendNotification("tvremotecontrollercmds_remove_buttons", TVRemoteProxy.DefaultManifestName, 1, new GameObject[] { _view.LeftJumpIcon, _view.RightJumpIcon, _view.Left, _view.Right });
            }
        }
        /// <summary>
        /// Every name listed here has a matching case in HandleNotices.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> pros = new List<string>();
            pros.Add("storymapcmds_character_visible");
            pros.Add("storymapcmds_character_invisible");
            pros.Add("storymapcmds_set_camera_visible");
            pros.Add("storymapcmds_set_character_can_clcik");
            pros.Add("storymapcmds_character_tip_show");
            pros.Add("storymapcmds_visible_current_check_point");
            pros.Add("storymapcmds_visible_boss");
            pros.Add("storymapcmds_enter_map");
            pros.Add("storymapcmds_move_end_show_icon");
            pros.Add("storymapcmds_move_character");
            pros.Add("storymapcmds_check_learning_icon_state");
            return pros;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "storymapcmds_character_visible":
                {
                    CharacterVisibleChange(true);
                    break;
                }
                case "storymapcmds_character_invisible":
                {
                    CharacterVisibleChange(false);
                    break;
                }
                // True replays the stored character visibility to rebuild arrows and icons. False
                // hides all four objects but keeps that stored value.
                case "storymapcmds_set_camera_visible":
                {
                    if ((bool)args[0])
                    {
                        CharacterVisibleChange(_isCharacterVisible);
                    }
                    else
                    {
                        Hide();
                    }
                    break;
                }
                // Only the two arrows are toggled; the jump icons stay clickable.
                case "storymapcmds_set_character_can_clcik":
                {
                    _view.Left_Button.interactable = (bool)args[0];
                    _view.Right_Button.interactable = (bool)args[0];
                    break;
                }
                // Left's parent is the SafeArea object holding all four buttons, so this shows or
                // hides the whole overlay at once.
                case "storymapcmds_character_tip_show":
                {
                    _view.Left.transform.parent.gameObject.SetActive((bool)args[0]);
                    break;
                }
                // On a boss checkpoint the icons are hidden and the method returns.
                // CheckJumpIconVisible is never reached, so _isVisibleCurrentLesson keeps its old
                // value.
                case "storymapcmds_visible_current_check_point":
                {
                    if (IsSitOnBoss())
                    {
                        HideJumpIcon();
                        return;
                    }
                    CheckJumpIconVisible((bool)args[0]);
                    break;
                }
                case "storymapcmds_visible_boss":
                {
                    break;
                }
                case "storymapcmds_enter_map":
                {
                    _isEnterMap = true;
                    LearningIconVisibleChange();
                    break;
                }
                case "storymapcmds_move_end_show_icon":
                {
                    LearningIconVisibleChange();
                    break;
                }
                case "storymapcmds_move_character":
                {
                    HideJumpIcon();
                    break;
                }
                case "storymapcmds_check_learning_icon_state":
                {
                    LearningIconVisibleChange();
                    break;
                }
            }
        }

        public override void OnShowed()
        {
            base.OnShowed();
            // Passes the SafeArea container that holds all four buttons to screen adaptation each
            // time the window is shown.
            SendNotification("screenadaptivecmds_adapt_ui", _view.Left.transform.parent.GetComponent<SafeAreaAdaptiveContainer>());
        }
        public override void OnInitData()
        {
            // Proxies are looked up by name from the facade. ConfigProxy is fetched under the name
            // "CommonProxy".
            _proxy = AppCore.Facade.GetProxy<StoryMapProxy>("StoryMapProxy");
            _pathProxy = AppCore.Facade.GetProxy<StoryMapPathProxy>("StoryMapPathProxy");
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            _lessonTaskDataProxy = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>("StorageLessonTaskDataProxy");
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
        }

        /// <summary>
        /// Both arrows recenter the camera on the character, and both jump icons go to the current
        /// lesson. OnRemove detaches the same method groups.
        /// </summary>
        public override void OnInitWidget()
        {
            _view.Left_Button.onClick.AddListener(LocateCharacter);
            _view.Right_Button.onClick.AddListener(LocateCharacter);
            _view.RightJumpIcon_Button.onClick.AddListener(MoveToCurrentLesson);
            _view.LeftJumpIcon_Button.onClick.AddListener(MoveToCurrentLesson);

        }

        public override void OnRemove()
        {
            _view.Left_Button.onClick.RemoveListener(LocateCharacter);
            _view.Right_Button.onClick.RemoveListener(LocateCharacter);
            _view.RightJumpIcon_Button.onClick.RemoveListener(MoveToCurrentLesson);
            _view.LeftJumpIcon_Button.onClick.RemoveListener(MoveToCurrentLesson);
        }

        /// <summary>
        ///  角色转Visible变化时，该控制器相应作出变化
        /// </summary>
        private void CharacterVisibleChange(bool visible)
        {
            _isCharacterVisible = visible;
            // With the character off screen and no other UI open, one arrow shows on the
            // character's side: Left if its position is below the camera's, otherwise Right.
            // Example: character 3 and camera 10 show Left, while equal positions show Right. Any
            // other case hides arrows and jump icons.
            if (!visible && !_proxy.IsOpenAnyUI())
            {
                if (_proxy.CharacterPosition < _proxy.CameraPosition)
                {
                    _view.Left.SetActive(true);
                    _view.Right.SetActive(false);
                }
                else
                {
                    _view.Left.SetActive(false);
                    _view.Right.SetActive(true);
                }
            }
            else
            {
                Hide();
            }

            //默认情况下进入地图角色动画播放完成后触发
            if (!_isVisibleCurrentLesson)
            {
                // Icons are recomputed only while the current checkpoint is reported off screen.
                // While it is on screen they are left to CheckJumpIconVisible.
                LearningIconVisibleChange();
            }
        }

        /// <summary>
        /// Records the flag, then acts only once the map is entered and icons are enabled. If the
        /// checkpoint is on screen, both icons are hidden. Otherwise, with the character on screen,
        /// only the right icon is touched: it is turned off while the character moves and, when
        /// still, turned on by the lesson or boss rules. No rule turns it off again.
        /// </summary>
        private void CheckJumpIconVisible(bool isVisible)
        {
            _isVisibleCurrentLesson = isVisible;
            if (!_isShowJumpIcon || !_isEnterMap)
            {
                return;
            }
            if (isVisible)
            {
                HideJumpIcon();
                return;
            }
            //角色显示在视野中，判断currentCheckPoint是否在屏幕可视范围内
            //currentCheckPoint不在视野中的判断逻辑
            if (_isCharacterVisible)
            {
                if (_proxy.CharacterWidget.IsMoving)
                {
                    _view.RightJumpIcon.SetActive(false);
                }
                else
                {
                    //课程顺序开始
                    if (_gameProxy.CheckIsFinishedBeforeTesting(_commonDataProxy.CurrentLessonId))  //学完前测
                    {
                        // Example: current lesson 5 and checkpoint lesson 4 give 4 < 5, so the
                        // icon shows. Checkpoint lesson 5 leaves it as it was.
                        if (_pathProxy.CurrentCheckpoint.Data.lessonId < _commonDataProxy.CurrentLessonId)
                        {
                            _view.RightJumpIcon.SetActive(true);
                        }
                    }
                    else
                    {
                        // Without the pre-test a 普通关卡 checkpoint is also required. With current
                        // lesson 5 it needs lesson ≤ 4, so lesson 4 of another type does nothing.
                        if (_pathProxy.CurrentCheckpoint.Data.lessonId <= (_commonDataProxy.CurrentLessonId - 1) && _pathProxy.CurrentCheckpoint.Data.checkpointType == StoryMapProxy.CheckpointType.普通关卡)
                        {
                            _view.RightJumpIcon.SetActive(true);
                        }
                    }

                    //准备挑战boss
                    if (IsPrepareBoss() && !_proxy.isBossVisible && !IsSitOnBoss())
                    {
                        // A ready boss that is off screen, with the character not on it, shows the
                        // icon regardless of the lesson checks.
                        _view.RightJumpIcon.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// 目标学习的课程
        /// </summary>
        private void LearningIconVisibleChange()
        {
            // Leaves the icons untouched until the map is entered and icons are enabled, and also
            // whenever the character widget is missing, moving or on a boss. Then the map state
            // decides: 未解锁 shows the left icon, and 待解锁 shows the right one unless this is the
            // last chapter or all learning is finished. 学习中 computes the right icon through the
            // rules below.
            if (!_isShowJumpIcon || !_isEnterMap || _proxy.CharacterWidget == null || _proxy.CharacterWidget.IsMoving || IsSitOnBoss())
            {
                return;
            }

            if (_isCharacterVisible)
            {
                if (_gameProxy.GetMapLearnState(_gameProxy.CurrentMapID) == MapState.未解锁)  //当前的地图未解锁
                {
                    _view.LeftJumpIcon.SetActive(true);
                }
                else if (_gameProxy.GetMapLearnState(_gameProxy.CurrentMapID) == MapState.待解锁 && _gameProxy.CurrentMapID != _configProxy.maxChapter && !_gameProxy.IsAllFinishLearn())
                {
                    _view.RightJumpIcon.SetActive(true);
                }
                else if (_gameProxy.GetMapLearnState(_gameProxy.CurrentMapID) == MapState.学习中)
                {
                    // isVisible starts false, and each later rule overrides earlier ones, so order
                    // matters. The two lesson checks come first, then the first-lesson and
                    // transition vetoes, then the boss override, and the lesson 07 veto last.
                    // Nothing changes while another UI is open.
                    bool isVisible = false;
                    //Map有自动打开UI的条件，故这里统一限制
                    if (!_proxy.IsOpenAnyUI())
                    {
                        //课程顺序开始
                        if (_gameProxy.CheckIsFinishedBeforeTesting(_commonDataProxy.CurrentLessonId))  //学完前测,当前checkpoint是测试关卡
                        {
                            // With the pre-test done, the icon also stays off while the checkpoint
                            // is on screen, the path is auto-moving to the boss, or the boss
                            // checkpoint reports IsDownloading.
                            if (_pathProxy.CurrentCheckpoint.Data.lessonId < _commonDataProxy.CurrentLessonId && !_proxy.isCurrentCheckPointVisible && !IsSitOnBoss() && !_pathProxy.isAutoMoveToBossCheckPoint && !_pathProxy.GetBossCheckpoint().IsDownloading())
                            {
                                //角色前一关
                                isVisible = true;
                            }
                        }
                        else    //当前checkpoint不是测试关卡
                        {
                            if (_pathProxy.CurrentCheckpoint.Data.lessonId <= (_commonDataProxy.CurrentLessonId - 1) && !_proxy.isCurrentCheckPointVisible &&_pathProxy.CurrentCheckpoint.Data.checkpointType == StoryMapProxy.CheckpointType.普通关卡)
                            {
                                //当前地图已经解锁，未打开任何游戏中的视图，且地图中有当前课程
                                isVisible = true;
                            }
                        }
                        //刚解锁第一课
                        if (_gameProxy.isFirstFinishLearned && _proxy.MapLearnState == MapState.学习中)
                        {
                            // Right after the first lesson is learned, a next checkpoint that
                            // exists and differs from the current one suppresses the icon.
                            StoryMapCheckpointWidget nextCheckpoint = _pathProxy.GetNextCheckpoint();
                            if (nextCheckpoint != null && nextCheckpoint != _pathProxy.CurrentCheckpoint)
                            {
                                isVisible = false;
                            }
                        }

                        //如果正处于过渡状态，则不显示
                        if (IsOutBoss())
                        {
                            isVisible = false;
                        }

                        //准备挑战boss
                        if (IsPrepareBoss() && !_proxy.isBossVisible && !IsSitOnBoss())
                        {
                            isVisible = true;
                        }

                        //这里有个奇怪的特性，当角色走到这个位置时，ui会强制角色向boss的方向移动，所以这里取消显示
                        if (_commonDataProxy.CurrentLessonId == 07 && _pathProxy.GetCheckpoint(07, StoryMapProxy.CheckpointType.普通关卡).IsLock())
                        {
                            // Applied after the boss override, so this veto wins even when a boss
                            // is ready.
                            isVisible = false;
                        }
                        _view.RightJumpIcon.SetActive(isVisible);
                    }
                }
            }
            else
            {
                // With the character off screen, only arrows set by CharacterVisibleChange can
                // show, and both jump icons are hidden.
                HideJumpIcon();
            }
        }
        private void Hide()
        {
            _view.Left.SetActive(false);
            _view.Right.SetActive(false);
            HideJumpIcon();
        }
        private void HideJumpIcon()
        {
            _view.LeftJumpIcon.SetActive(false);
            _view.RightJumpIcon.SetActive(false);
        }
        private void LocateCharacter()
        {
            SendNotification("storymapcmds_camera_tween_to_character");
        }
        /// <summary>
        /// Ignored before the map is entered. On a 未解锁 or 待解锁 map it needs a network connection and
        /// free disk space, showing a tip and stopping if either is missing; it then requests a map
        /// load and hides the icons. Otherwise it picks a target checkpoint and sends it as a
        /// click.
        /// </summary>
        private void MoveToCurrentLesson()
        {
            if (!_isEnterMap)
            {
                return;
            }
            if (_gameProxy.GetMapLearnState(_gameProxy.CurrentMapID) == MapState.未解锁 || _gameProxy.GetMapLearnState(_gameProxy.CurrentMapID) == MapState.待解锁)
            {
                if (!_networkStatusProxy.CheckNetworkConnected())
                {
                    AppCore.Facade.SendNotification("appcmd_show_simple_tip", SimpleTipType.无网络提示);
                    return;
                }

                if (!XPI.Sys.Info.HasFreeDiskSpace)
                {
                    AppCore.Facade.SendNotification("appcmd_show_simple_tip", SimpleTipType.设备空间不足);
                    return;
                }

                 SendNotification("appcmd_load_map", _gameProxy.GetLastMap(XPI.Sys.Info.FreeDiskSpace < 50),true);
                HideJumpIcon();
                return; 
            }
            
            // With the pre-test done, the target is the current lesson's 普通关卡; otherwise it is the
            // previous lesson's 测试关卡. Example: current lesson 5 without the pre-test targets
            // lesson 4's test checkpoint.
            StoryMapCheckpointWidget checkpoint = null;
            //学完前测
            if (_gameProxy.CheckIsFinishedBeforeTesting(_commonDataProxy.CurrentLessonId))
            {
                checkpoint = _pathProxy.GetCheckpoint(_commonDataProxy.CurrentLessonId, StoryMapProxy.CheckpointType.普通关卡);
            }
            //没学前测
            else
            {
                checkpoint = _pathProxy.GetCheckpoint(_commonDataProxy.CurrentLessonId - 1, StoryMapProxy.CheckpointType.测试关卡);
            }

            HideJumpIcon();
            // Icons are already hidden by this point. A ready boss, or no checkpoint found, routes
            // the click to the boss instead.
            if (IsPrepareBoss())
            {
                SendNotification("storymappathcmds_click_boss");
                return;
            }

            if (checkpoint == null)
            {
                SendNotification("storymappathcmds_click_boss");
                return;
            }
            SendNotification("storymappathcmds_click_checkpoint", checkpoint);
        }

        /// <summary>
        /// True when the lesson to learn is past this chapter's last checkpoint and test data
        /// exists for that checkpoint. Example: a chapter max of 10, current lesson 11 and test
        /// data for 10 give true, while current lesson 10 gives false.
        /// </summary>
        private bool IsPrepareBoss()
        {
            return _commonDataProxy.CurrentLessonId > _configProxy.GetChapterMaxCheckpoint(_gameProxy.CurrentMapID)
                   && _lessonTaskDataProxy.GetTestData(_configProxy.GetChapterMaxCheckpoint(_gameProxy.CurrentMapID)) != null;
        }

        /// <summary>
        /// 是否处于过渡状态
        /// </summary>
        private bool IsOutBoss()
        {
            // Same lesson test as IsPrepareBoss, but also requires the path's current checkpoint
            // to be the chapter's last. Example: max 10, lesson 11 and checkpoint lesson 10 give
            // true.
            return _commonDataProxy.CurrentLessonId > _configProxy.GetChapterMaxCheckpoint(_gameProxy.CurrentMapID)
                   && _pathProxy.CurrentCheckpoint.Data.lessonId == _configProxy.GetChapterMaxCheckpoint(_gameProxy.CurrentMapID);
        }
        /// <summary>
        /// Checks the checkpoint at the character position, queried with false, for Boss关卡. If no
        /// checkpoint is found, it logs a message and reports false.
        /// </summary>
        private bool IsSitOnBoss()
        {
            var checkpoint = _pathProxy.GetCharacterPosition(false);
            if (checkpoint != null)
            {
                return checkpoint.Data.checkpointType == StoryMapProxy.CheckpointType.Boss关卡;
            }

            XPI.Log.Info("checkpoint为空", Color.green);
            return false;
        }
    }
}
