/*
 * Runs the lesson info window for one lesson record, read from the view's data when the window is
 * shown. Before filling the title, study panel, game panel and exercise button, it waits for two
 * things: the back button prefab and the six word-style sprites. For an unfinished lesson it hides
 * the exercise and report buttons and steps in on its own after one second. For a finished lesson
 * it shows those buttons and sets up remote navigation. Every entry into a learning step passes
 * through _isEnter and a full-screen click mask. The mask is cleared by LoadSuccess or LoadFail.
 * On TV, buttons are registered under a remote-control manifest keyed by NAME, and they are
 * removed on hide, on entry and on disposal.
 */
namespace Hotfix.ChineseCharacter.StoryMap
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using Babybus.Evo.RemoteControl;
    using Babybus.Evo.ScreenAdapter;
    using Hotfix.ChineseCharacter.Download;
    using Cysharp.Threading.Tasks;
    using ILRuntime.Redstone;
    using UnityEngine;
    using UnityEngine.UI;
    using static XPI.Res;

    /// <summary>
    /// Mediator that links the lesson info view to the game proxy, the event proxy and the
    /// notification bus; NAME doubles as the remote-control manifest key.
    /// </summary>
    public class UI_Wnd_LessonInfoMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_LessonInfoMediator";
        /// <summary>
        /// Set by an 'as' cast in the constructor, so it is null if the view component is of
        /// another type.
        /// </summary>
        private readonly UI_Wnd_LessonInfoView _view;
        private BackButtonWidget _backButton;
        private LessonInfoTitleWidget _titleWidget;
        private LessonInfoStudyPanelWidget _studyPanel;
        private LessonInfoGamePanelWidget _gamePanel;
        private LessonInfoExerciseButtonWidget _exerciseButton;

        /// <summary>
        /// Lesson being displayed, set in InitLessonInfo and read by nearly every later step; it
        /// stays null until the window is first shown with data.
        /// </summary>
        private LessonUIInfo _courseInfo;

        /// <summary>
        /// 加载好的字态资源
        /// </summary>
        private CharacterStyle _characterStyle;

        private GameProxy _gameProxy;
        private SharjahEventProxy _sharjahProxy;
        /// <summary>
        /// Set when a learning step starts loading and cleared in this class only by LoadFail; it
        /// stops double entry and, in back-button mode, blocks the back button.
        /// </summary>
        private bool _isEnter = false;
        /// <summary>
        /// True when the window opened while the game proxy still held a course exercise
        /// checkpoint; HideUI or LoadSuccess resets that checkpoint to 0 and clears this flag.
        /// </summary>
        private bool _isCourseExerciseBack = false;
        /// <summary>
        /// Guards InitLessonInfo until OpenLessonInfo has finished, so a repeated show during
        /// loading is ignored.
        /// </summary>
        private bool _isOpening = false;
        /// <summary>
        /// True for an unfinished lesson; in that case BindBackButton leaves the back button out of
        /// the TV manifest.
        /// </summary>
        private bool _isAuto = false;
        private bool _isTV = false;
        /// <summary>
        /// Word-style mode: -1 before any load, 1 when the lesson's game config has a
        /// PremiumLessonID above 0, otherwise 0.
        /// </summary>
        private int _mode = -1;

        public UI_Wnd_LessonInfoMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_LessonInfoView;
        }

        public override void OnInitData()
        {
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy));
            _sharjahProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(nameof(SharjahEventProxy));
            InitDataOnTV();

            // When the config hides the report button, the exercise button is moved to the report
            // button's anchored position to fill the gap.
            if (_gameProxy.Config.IsHideReportButton)
            {
                _view.Exercise_Rect.anchoredPosition = _view.Report_Button.GetComponent<RectTransform>().anchoredPosition;
            }
        }

        public override void OnInitWidget()
        {
            // Widgets are located by child object names, so renaming these children in the prefab
            // breaks the lookup.
            _titleWidget = AddWidget<LessonInfoTitleWidget>(_view.transform.Find("LessonInfoTitle"));
            _exerciseButton = AddWidget<LessonInfoExerciseButtonWidget>(_view.ExerciseObj.transform);
            _studyPanel = AddWidget<LessonInfoStudyPanelWidget>(_view.transform.Find("新字学习"));
            // The first callback runs when a panel button is clicked and masks input; the second
            // performs the actual entry.
            _studyPanel.SetCallback(OnClickPanelButton, EnterWordLearning);
            _gamePanel = AddWidget<LessonInfoGamePanelWidget>(_view.transform.Find("新字巩固"));
            _gamePanel.SetCallback(OnClickPanelButton, StartCheckpointLearn);
            // Loading runs asynchronously; LoadFinish polls until _backButton is assigned, so the
            // window does not open before the back button exists.
            LoadBackButton();
        }

        protected override void OnRegistered()
        {
            // The report button starts hidden and gets its click listener only if the
            // storymapuiaddition segment needs no update.
            SetReportButtonActive(false);
            if (!AppCore.Facade.GetProxy<SegmentDownloadProxy>(nameof(SegmentDownloadProxy)).CheckNeedUpdateSegment("storymapuiaddition", false))
            {
                _view.Report_Button.onClick.AddListener(OnClickReportButton);
                SetReportButtonActive(true);
            }
        }

        protected override void OnRemoved()
        {
            // Drops the report listener added in OnRegistered.
            _view.Report_Button.onClick.RemoveAllListeners();
        }

        public override List<string> ListenNotices()
        {
            List<string> noticeList = new List<string>();
            noticeList.Add("appcmd_enter_parent_center");
            noticeList.Add("appcmd_exit_parent_center");
            noticeList.Add("networkstatuscmds_network_disconnected");
            noticeList.Add("storymapcmds_lesson_info_exercise_verify");
            noticeList.Add("storymapcmds_lesson_report_enter_parent");
            noticeList.Add("storymapcmds_lesson_plane_unbind");
            noticeList.Add("appcmd_show_download_verification");
            noticeList.Add("appcmd_close_download_verification");
            return noticeList;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                // Entering the parent center hides the game panel; leaving it shows the panel
                // again and resumes background music only while this window is visible.
                case "storymapcmds_lesson_report_enter_parent":
                case "appcmd_enter_parent_center":
                    _gamePanel.SetActive(false);
                    break;
                case "appcmd_exit_parent_center":
                    _gamePanel.SetActive(true);
                    if (_view.gameObject.activeSelf)
                    {
                        SendNotification("audioplaymanagercmds_unpause_bgm");
                    }
                    break;
                case "networkstatuscmds_network_disconnected":
                    // A lost network stops the exercise button's download, and the verify notice
                    // restarts it.
                    _exerciseButton?.StopDownload();
                    break;
                case "storymapcmds_lesson_info_exercise_verify":
                    _exerciseButton.StartDownload();
                    break;
                case "appcmd_show_download_verification":
                    // The game panel's sprite gift is hidden while the download verification is
                    // open, but only when this window is active in the hierarchy.
                    if (_view.gameObject.activeInHierarchy)
                    {
                        _gamePanel.ShowOrHideSpriteGift(false);
                    }
                    break;
                case "appcmd_close_download_verification":
                    if (_view.gameObject.activeInHierarchy)
                    {
                        _gamePanel.ShowOrHideSpriteGift(true);
                    }
                    break;
                case "storymapcmds_lesson_plane_unbind":
                    UnBindTVButton(false);
                    break;
            }
        }

        public override void OnShowed()
        {
            base.OnShowed();
            // Safe-area adaptation runs on every show; the back button is adapted here only once
            // loaded, and LoadBackButton adapts it when loading finishes later.
            SendNotification("screenadaptivecmds_adapt_ui", _exerciseButton.transform.parent.GetComponent<SafeAreaAdaptiveContainer>());
            if (_backButton != null)
            {
                SendNotification("screenadaptivecmds_adapt_ui", _backButton.transform.GetComponent<SafeAreaAdaptiveContainer>());
            }
            // The first data element must be a LessonUIInfo; with empty data the previous
            // _courseInfo is kept, which LoadWordStyle then reads.
            if (_view.data != null && _view.data.Length > 0)
            {
                InitLessonInfo((LessonUIInfo)_view.data[0]);
            }
            LoadWordStyle();
        }

        private void InitLessonInfo(LessonUIInfo info)
        {
            // Returns early while a previous open is still waiting in LoadFinish.
            if (_isOpening)
            {
                return;
            }
            _isOpening = true;
            _isAuto = false;
            SendNotification("storymapcmds_hide_map_activity");
            _courseInfo = info;
            // Auto mode is the inverse of IsFinish, so an unfinished lesson steps in on its own
            // and keeps its back button off the TV manifest.
            _isAuto = !_courseInfo.IsFinish;
            BindTVButton();
            // The open is deferred to a scene coroutine that waits for the back button and
            // sprites, then calls OpenLessonInfo.
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene.Coroutine, LoadFinish(OpenLessonInfo));
            _sharjahProxy.SendLevelSchedule(_courseInfo.CourseIndex, SharjahEventProxy.LevelType.课程, false, _courseInfo.IsFinish);
        }

        private void OpenLessonInfo()
        {
            // A positive CourseExerciseCheckpoint means the player is returning from a course
            // exercise; the scene is signalled ready, and the checkpoint is reset later.
            if (_gameProxy.CourseExerciseCheckpoint > 0)
            {
                AppCore.Caster.Send("StoryMapScene.Ready", null);
                _isCourseExerciseBack = true;
            }
            _gamePanel.SetActive(true);
            _titleWidget.Show(_courseInfo.CourseIndex);
            _exerciseButton.Init(_courseInfo);
            _studyPanel.Init(_courseInfo);
            bool isCanEnterCharacterUsing = false;
            bool isSkip = AppCore.Facade.GetProxy<StorageCommonDataProxy>(nameof(StorageCommonDataProxy)).IsSkipCourse(_courseInfo.CourseIndex);
            bool isFinishCharacterUsing = GetCharacterUsingDataInfo().isFinished == 1;
            // Character usage is offered only for mode 1 lessons that are not skipped, whose usage
            // task is unfinished (isFinished is not 1), and whose game is unfinished. For example,
            // mode 1, not skipped, isFinished 0 and IsFinishGame false gives true.
            isCanEnterCharacterUsing = _mode == 1 && !isSkip && !isFinishCharacterUsing && !_courseInfo.IsFinishGame;
            _gamePanel.Init(_courseInfo, isCanEnterCharacterUsing);
            // Unfinished lessons hide the exercise and report buttons and step in automatically;
            // finished lessons show both and bind the TV navigation.
            if (!_courseInfo.IsFinish)
            {
                _exerciseButton.gameObject.SetActive(false);
                SetReportButtonActive(false);
                AutoEnterStep(isCanEnterCharacterUsing);
            }
            else
            {
                _exerciseButton.gameObject.SetActive(true);
                SetReportButtonActive(true);
                BindLessonTVButton();
            }
            // Cleared only here, so any exception in this method leaves later InitLessonInfo calls
            // ignored.
            _isOpening = false;
        }

        private void HideUI(bool isShowActivity)
        {
            // Leaving after a course exercise return clears the stored checkpoint and notifies the
            // map that checkpoint setup has finished.
            if (_isCourseExerciseBack)
            {
                _gameProxy.SetCourseExerciseCheckpoint(0);
                _isCourseExerciseBack = false;
                SendNotification("storymapcmds_init_checkpoint_finish");
            }
            // LoadFinish hid the map camera, so it is made visible again before the window hides.
            SendNotification("storymapcmds_set_camera_visible", true);
            AppCore.UI.Hide(Main.UIs.WndLessonInfo);
            _exerciseButton.SetIsEnterAfterDownloading(false);
            if (isShowActivity)
            {
                SendNotification("storymapcmds_show_map_activity");
            }
            Audio.Voice.StopAll(false, true);
            // The back button is unbound in TV or back-button mode; the remote cursor is shown
            // again only on TV.
            if (_isTV || ChineseCharacterUtility.IsOpenBackButton())
            {
                UnBindTVButton(false);
            }
            if (_isTV)
            {
                AppCore.Facade.SendNotification("storymapcmds_show_television_cursor");
            }
        }

        /// <summary>
        /// 加载返回按钮
        /// </summary>
        private async void LoadBackButton()
        {
            // The prefab load uses the mediator's Token, and the Destroyed check skips
            // instantiating when the mediator went away during the await.
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("_com/prefab/backbutton.prefab", Token);
            if (!Destroyed && res != null)
            {
                GameObject obj = GameObject.Instantiate(res.Result, _view.transform);
                _backButton = AddWidget<BackButtonWidget>(obj.transform);
                _backButton.SetClickCallBack(OnClickBackButton);
                // Moving the click mask to the last sibling keeps it drawn above the newly
                // instantiated back button.
                _view.UnClickMask.transform.SetAsLastSibling();
                SendNotification("screenadaptivecmds_adapt_ui", _backButton.transform.GetComponent<SafeAreaAdaptiveContainer>());
                // The back button can finish loading after BindTVButton has run, so it is bound
                // here with the current auto flag.
                BindBackButton(_isAuto);
            }
        }

        /// <summary>
        /// 加载报告
        /// </summary>
        private async void LoadLessonReport()
        {
            // A waiting UI covers the async report load and is closed after the report window is
            // shown; this view is then deactivated rather than hidden through the UI manager.
            SendNotification("appcmd_open_waiting_ui");
            SendNotification("appcmd_count_waiting_ui", "展示学习报告");
            // Cancellation is suppressed, so a cancelled show still falls through to the Destroyed
            // check instead of throwing.
            await AppCore.UI.ShowAsync(Main.UIs.WndLessonReport, _courseInfo).SuppressCancellationThrow();
            if (!Destroyed)
            {
                SendNotification("appcmd_close_waiting_ui");
                _view.gameObject.SetActive(false);
            }
        }

        private void LoadWordStyle()
        {
            // Mode 1 is chosen when the lesson's PremiumLessonID is above 0, e.g. 12 gives 1 and 0
            // gives 0; an unchanged mode keeps the existing style and sprites.
            int currentMode = _gameProxy.Config.GetCheckpointGame(_courseInfo.CourseIndex).PremiumLessonID > 0 ? 1 : 0;
            if (_mode == currentMode)
            {
                return;
            }
            _mode = currentMode;
            // A new style object replaces the old one; LoadFinish waits until each sprite callback
            // below has set its load flag.
            _characterStyle = new CharacterStyle();
            // Colours are written as byte channels divided by 255, e.g. 204/255 is about 0.8.
            _characterStyle.lockWordColor = new Color(204f / 255f, 166f / 255f, 136f / 255f);
            _characterStyle.beingWordColor = new Color(177f / 255f, 80f / 255f, 16f / 255f);
            _characterStyle.finishWordColor = new Color(80f / 255f, 145f / 255f, 94f / 255f);
            _characterStyle.skipWordColor = new Color(50f / 255f, 145f / 255f, 151f / 255f);
            // Mode 1 uses the term sprite set, where the finished and in-progress states load the
            // same image; mode 0 uses a separate sprite per state.
            if (_mode == 1)
            {
                LoadSprite("_com#storymap/ui/lessoninfo/characterbg/character_learned_term.png", (s) =>
                {
                    _characterStyle.finishSprite = s;
                    _characterStyle.isLoadFinishSprite = true;
                });
                LoadSprite("_com#storymap/ui/lessoninfo/characterbg/character_unlearn_term.png", (s) =>
                {
                    _characterStyle.lockSprite = s;
                    _characterStyle.isLoadLockSprite = true;
                });
                LoadSprite("_com#storymap/ui/lessoninfo/characterbg/character_learned_term.png", (s) =>
                {
                    _characterStyle.beingSprite = s;
                    _characterStyle.isLoadBeingSprite = true;
                });
                LoadSprite("_com#storymap/ui/lessoninfo/characterbg/charactet_skip_term.png", (s) =>
                {
                    _characterStyle.skipSprite = s;
                    _characterStyle.isLoadSkipSprite = true;
                });
            }
            else
            {
                LoadSprite("_com#storymap/ui/lessoninfo/characterbg/character_learned.png", (s) =>
                {
                    _characterStyle.finishSprite = s;
                    _characterStyle.isLoadFinishSprite = true;
                });
                LoadSprite("_com#storymap/ui/lessoninfo/characterbg/character_unlearn.png", (s) =>
                {
                    _characterStyle.lockSprite = s;
                    _characterStyle.isLoadLockSprite = true;
                });
                LoadSprite("_com#storymap/ui/lessoninfo/characterbg/character_learning.png", (s) =>
                {
                    _characterStyle.beingSprite = s;
                    _characterStyle.isLoadBeingSprite = true;
                });
                LoadSprite("_com#storymap/ui/lessoninfo/characterbg/charactet_skip.png", (s) =>
                {
                    _characterStyle.skipSprite = s;
                    _characterStyle.isLoadSkipSprite = true;
                });
            }
            // The flower and empty flower sprites are loaded in both modes.
            LoadSprite("_com#storymap/ui/lessoninfo/characterbg/flower.png", (s) =>
            {
                _characterStyle.flowerSprite = s;
                _characterStyle.isLoadFlowerSprite = true;
            });
            LoadSprite("_com#storymap/ui/lessoninfo/characterbg/blankflower.png", (s) =>
            {
                _characterStyle.emptySprite = s;
                _characterStyle.isLoadEmptySprite = true;
            });
        }

        /// <summary>
        /// 加载icon
        /// </summary>
        private async void LoadSprite(string path, Action<Sprite> callback)
        {
            // The callback runs only if the mediator survived the await, so a destroyed mediator
            // leaves the style's load flags unset.
            IRes<Sprite> res = await AppCore.Res.LoadAsync<Sprite>(path, Token);
            if (!Destroyed)
            {
                callback?.Invoke(res.Result);
            }
        }

        /// <summary>
        /// Polls once per frame in a fixed order: back button, style object, then all six sprite
        /// flags. Only then does it hide the guide and waiting UI, hide the map camera, apply the
        /// style to the study panel and invoke the callback.
        /// </summary>
        private IEnumerator LoadFinish(Action callback)
        {
            while (_backButton == null)
            {
                yield return null;
            }
            while (_characterStyle == null)
            {
                yield return null;
            }
            while (!_characterStyle.isLoadFinishSprite || !_characterStyle.isLoadLockSprite || !_characterStyle.isLoadBeingSprite || !_characterStyle.isLoadSkipSprite || !_characterStyle.isLoadFlowerSprite || !_characterStyle.isLoadEmptySprite)
            {
                yield return null;
            }
            SendNotification("appcmd_hide_guide");
            SendNotification("appcmd_close_waiting_ui");
            SendNotification("storymapcmds_set_camera_visible", false);
            _studyPanel.SetWordStyle(_mode, _characterStyle);
            callback?.Invoke();
        }

        private void OnClickBackButton()
        {
            // In back-button mode, clicks are ignored while a step is being entered or the click
            // mask is up.
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                if (_isEnter || _view.UnClickMask.activeSelf)
                {
                    return;
                }
            }
            // On TV, the back button is ignored while the window is inactive, masked, or covered
            // by another window or manifest as judged by IsWindow.
            if (_isTV && !_view.gameObject.activeSelf)
            {
                return;
            }
            if (_isTV)
            {
                if (_view.UnClickMask.activeSelf)
                {
                    return;
                }
            }
            if (_isTV && IsWindow())
            {
                return;
            }
            HideUI(true);
        }

        private void OnClickReportButton()
        {
            // Progress is reported before the TV check, so it is sent even when TV shows the
            // not-supported tip.
            _sharjahProxy.SendProgress("学习报告");
            if (_isTV)
            {
                AppCore.Facade.SendNotification("appcmd_tv_not_support_tip");
                return;
            }
            // An existing report window is reopened by notification and this view is hidden right
            // away; otherwise the report is loaded asynchronously.
            if (AppCore.UI.Exists(Main.UIs.WndLessonReport))
            {
                AppCore.Facade.SendNotification("storymapcmds_open_lesson_report", _courseInfo);
                _view.gameObject.SetActive(false);
            }
            else
            {
                LoadLessonReport();
            }
            _exerciseButton.SetIsEnterAfterDownloading(false);
        }

        /// <summary>
        /// Runs before a panel's entry action: masks input, cancels entering after the download,
        /// and removes the TV buttons so the remote cannot move focus meanwhile.
        /// </summary>
        private void OnClickPanelButton()
        {
            _view.UnClickMask.SetActive(true);
            _exerciseButton.SetIsEnterAfterDownloading(false);
            UnBindTVButtonOnEnterLesson();
        }

        public CharacterUsingTaskInfo GetCharacterUsingDataInfo()
        {
            // Looks up the character usage task for the current course index, so it needs
            // _courseInfo to be set.
            return AppCore.Facade.GetProxy<StroageKeyProxy>(nameof(StroageKeyProxy)).CharacterUsingInfo.GetCharacterUsingTaskInfo(_courseInfo.CourseIndex);
        }

        private async void AutoEnterStep(bool isCanEnterCharacterUsing)
        {
            // The mask blocks clicks during the one-second pause and the following auto step.
            _view.UnClickMask.SetActive(true);
            await UniTask.Delay(TimeSpan.FromSeconds(1), cancellationToken: Token).SuppressCancellationThrow();
            if (!Destroyed)
            {
                // With all words learned, it enters character usage after the study panel zoom,
                // or, if the game panel is unlocked, the checkpoint game after the panel zoom.
                // Otherwise the study panel auto-enters its next word item.
                if (_courseInfo.IsFinishWord)
                {
                    if (isCanEnterCharacterUsing)
                    {
                        _studyPanel.ZoomTrans(() => {
                            StartCheckCharacterUsing(_courseInfo.CourseIndex);
                        });
                    }
                    else if (!_gamePanel.IsLock)
                    {
                        // ZoomTran's return value is used as the delay in seconds before entering
                        // the game.
                        await UniTask.Delay(TimeSpan.FromSeconds(_gamePanel.ZoomTran()), cancellationToken: Token).SuppressCancellationThrow();
                        if (!Destroyed)
                        {
                            StartCheckpointLearn(_courseInfo.CourseIndex, null);
                        }
                    }
                }
                else
                {
                    await _studyPanel.AutoEnterWordItemStep().SuppressCancellationThrow();
                }
            }
        }

        /// <summary>
        /// Word clicks reuse the checkpoint entry and pass the chosen word.
        /// </summary>
        private void EnterWordLearning(string word)
        {
            StartCheckpointLearn(_courseInfo.CourseIndex, word);
        }

        private void StartCheckpointLearn(int lesson, string word)
        {
            // Only one entry can be in flight; _isEnter stays set after a successful load.
            if (_isEnter)
            {
                return;
            }
            _isEnter = true;
            // The proxy records the lesson before any entry path is started.
            _gameProxy.RecordBeforeEnterLearning(lesson);
            // A non-null word enters character learning for that word; a null word enters the
            // exercise or game step.
            if (word != null)
            {
                _gameProxy.EnterCharacterLearning(lesson, word, () => {
                    LoadSuccess(true);
                }, () => {
                    LoadFail();
                });
            }
            else
            {
                _gameProxy.EnterExerciseLearning(lesson, () => {
                    LoadSuccess(false);
                }, () => {
                    LoadFail();
                });
            }
        }

        private void StartCheckCharacterUsing(int lesson)
        {
            if (_isEnter)
            {
                return;
            }
            _isEnter = true;
            _gameProxy.RecordBeforeEnterLearning(lesson);
            _gameProxy.EnterCharacterUsing(lesson, () => {
                LoadSuccess(false);
            }, () => {
                LoadFail();
            });
        }

        /// <summary>
        /// On success, the pending exercise checkpoint is reset and the mask removed. The
        /// consolidation event is sent only for non-learning entries, and the level enter event is
        /// sent for all entries.
        /// </summary>
        private void LoadSuccess(bool isLearning)
        {
            if (_isCourseExerciseBack)
            {
                _gameProxy.SetCourseExerciseCheckpoint(0);
                _isCourseExerciseBack = false;
            }
            _view.UnClickMask.SetActive(false);
            if (!isLearning)
            {
                _sharjahProxy.SendConsolidateEnter(_courseInfo.CourseIndex, _courseInfo.IsFinish);
            }
            _sharjahProxy.SendEnterLevel(_courseInfo.CourseIndex, SharjahEventProxy.LevelType.课程, _courseInfo.IsFinish);
        }

        private void LoadFail()
        {
            // Failure reopens entry, removes the mask, restores the TV buttons removed by
            // OnClickPanelButton and shows a resource error toast.
            _isEnter = false;
            _view.UnClickMask.SetActive(false);
            BindTVButtonOnLoadFail();
            SendNotification("appcmd_skip_show_toast", "资源异常，请重新下载后进入");
        }

        /// <summary>
        /// Showing also requires the config not to hide the report button; the activeSelf checks
        /// skip redundant SetActive calls.
        /// </summary>
        private void SetReportButtonActive(bool isActive)
        {
            if (isActive)
            {
                if (!_view.Report_Button.gameObject.activeSelf && !_gameProxy.Config.IsHideReportButton)
                {
                    _view.Report_Button.gameObject.SetActive(true);
                }
            }
            else
            {
                if (_view.Report_Button.gameObject.activeSelf)
                {
                    _view.Report_Button.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 是否为智能电视
        /// </summary>
        private void InitDataOnTV()
        {
            _isTV = ChineseCharacterUtility.IsTV();
        }

        public override void OnPrepareDispose()
        {
            base.OnPrepareDispose();
            // Disposal unbinds the back button with isDispose true and removes the TV manifest.
            UnBindTVButton(true);
        }

        private void BindTVButton()
        {
            // The TV manifest for NAME is added only when it does not exist yet, so repeated opens
            // reuse it.
            if (_isTV)
            {
                if (RemoteControlManager.GetManifest<RemoteControlListManifest>(NAME) == null)
                {
                    SendNotification("tvremotecontrollercmds_add_manifest", NAME);
                }
            }
            // The back button is bound in TV or back-button mode, passing the auto flag so
            // unfinished lessons keep it off the manifest.
            if (_isTV || ChineseCharacterUtility.IsOpenBackButton())
            {
                BindBackButton(_isAuto);
            }
        }

        private void BindLessonTVButton()
        {
            if (!_isTV)
            {
                return;
            }
            // Group 0 holds the report and exercise buttons with free navigation; group 1 holds
            // the word items and the game button with vertical navigation.
            SendNotification("tvremotecontrollercmds_add_button", NAME, 0, _view.Report_Button.gameObject);
            SendNotification("tvremotecontrollercmds_add_button", NAME, 0, _exerciseButton.gameObject);
            SendNotification("tvremotecontrollercmds_set_navigation_mode", NAME, 0, RemoteControlNavigation.Mode.HorizontalAndVertical);

            SendNotification("tvremotecontrollercmds_set_member_auto_rotate_cursor_at_edge", NAME, 0, true);

            // The item config component is reused if present, and cursor offsets for each word and
            // the game button are appended to it.
            RemoteControlItemConfig config = _view.gameObject.GetComponent<RemoteControlItemConfig>();
            if (config == null)
            {
                config = _view.gameObject.AddComponent<RemoteControlItemConfig>();
            }

            if (_studyPanel.CurrentWordList != null)
            {
                List<GameObject> wordList = new List<GameObject>();
                for (int index = 0; index < _studyPanel.CurrentWordList.Count; index++)
                {
                    wordList.Add(_studyPanel.CurrentWordList[index].gameObject);
                    RemoteControlItemConfigInfo configInfoWord = new RemoteControlItemConfigInfo();
                    configInfoWord.item = wordList[index];
                    configInfoWord.anchor = wordList[index];
                    // Offsets place the remote cursor relative to each item, 30 px right and 30 px
                    // down for words.
                    configInfoWord.screenOffset = new Vector2(30, -30);
                    config.configs.Add(configInfoWord);
                }
                SendNotification("tvremotecontrollercmds_add_buttons", NAME, 1, wordList.ToArray());
            }

            RemoteControlItemConfigInfo configInfoButton = new RemoteControlItemConfigInfo();
            configInfoButton.item = _gamePanel.Click_Button.gameObject;
            configInfoButton.anchor = _gamePanel.Click_Button.gameObject;
            configInfoButton.screenOffset = new Vector2(60, -100);
            config.configs.Add(configInfoButton);
            SendNotification("tvremotecontrollercmds_add_item_config", NAME, config);

            SendNotification("tvremotecontrollercmds_add_button", NAME, 1, _gamePanel.Click_Button.gameObject);
            SendNotification("tvremotecontrollercmds_set_navigation_mode", NAME, 1, RemoteControlNavigation.Mode.Vertical);

            // The cursor stays hidden, and after 0.2 seconds default focus moves to the first
            // word, so the word list must be non-empty.
            RemoteControlManager.IsShowCursor = false;

            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => {
                ChineseCharacterUtility.SetTVDefault(NAME, _studyPanel.CurrentWordList[0].gameObject);
            }, 0.2f, true);
        }

        private void BindBackButton(bool isAuto)
        {
            // The back button binds its own TV handling; it joins group 0 of the manifest only on
            // TV, when the manifest exists and the lesson is not in auto mode.
            if (_backButton != null)
            {
                _backButton.BindTVButton();
                if (_isTV)
                    if (RemoteControlManager.GetManifest<RemoteControlListManifest>(NAME) != null)
                        if (!isAuto) SendNotification("tvremotecontrollercmds_add_button", NAME, 0, _backButton.BackButton);
            }
        }

        /// <summary>
        /// 字准备进入，绑定tv按钮
        /// </summary>
        private void BindTVButtonOnLoadFail()
        {
            if (!_isTV)
            {
                return;
            }
            //bind button
            SendNotification("tvremotecontrollercmds_add_button", NAME, 0, _backButton.BackButton);
            // Re-adds the same groups that UnBindTVButtonOnEnterLesson removes, so the remote can
            // navigate again after a failed entry.
            SendNotification("tvremotecontrollercmds_add_button", NAME, 0, _view.Report_Button.gameObject);
            SendNotification("tvremotecontrollercmds_add_button", NAME, 0, _exerciseButton.gameObject);
            List<GameObject> wordList = new List<GameObject>();
            for (int index = 0; index < _studyPanel.CurrentWordList.Count; index++)
            {
                wordList.Add(_studyPanel.CurrentWordList[index].gameObject);
            }
            SendNotification("tvremotecontrollercmds_add_buttons", NAME, 1, wordList.ToArray());
            SendNotification("tvremotecontrollercmds_add_button", NAME, 1, _gamePanel.Click_Button.gameObject);
        }

        /// <summary>
        /// 进入字的准备
        /// </summary>
        private void UnBindTVButtonOnEnterLesson()
        {
            if (!_isTV)
            {
                return;
            }
            // Mirrors BindTVButtonOnLoadFail: removes the back, report, exercise, word and game
            // buttons before a step loads.
            SendNotification("tvremotecontrollercmds_remove_button", NAME, 0, _backButton.BackButton);
            SendNotification("tvremotecontrollercmds_remove_button", NAME, 0, _view.Report_Button.gameObject);
            SendNotification("tvremotecontrollercmds_remove_button", NAME, 0, _exerciseButton.gameObject);
            List<GameObject> wordList = new List<GameObject>();
            for (int index = 0; index < _studyPanel.CurrentWordList.Count; index++)
            {
                wordList.Add(_studyPanel.CurrentWordList[index].gameObject);
            }
            SendNotification("tvremotecontrollercmds_remove_buttons", NAME, 1, wordList.ToArray());
            SendNotification("tvremotecontrollercmds_remove_button", NAME, 1, _gamePanel.Click_Button.gameObject);
            RemoteControlManager.IsShowCursor = false;
        }

        private void UnBindTVButton(bool isDispose)
        {
            // The back button is unbound on every device; the item config and manifest are removed
            // only on TV and only if they exist.
            _backButton?.UnBindTVButton(isDispose);
            if (!_isTV)
            {
                return;
            }
            if (RemoteControlManager.GetManifest<RemoteControlListManifest>(NAME) != null)
            {
                SendNotification("tvremotecontrollercmds_remove_item_config", NAME);
                SendNotification("tvremotecontrollercmds_remove_manifest", NAME);
            }
            RemoteControlManager.IsShowCursor = false;
        }

        private bool IsWindow()
        {
            // Another window counts as open when the current manifest is not this mediator's or
            // one of four listed windows is showing.
            if (RemoteControlManager.CurrentManifest.key != NAME)
            {
                return true;
            }
            if (AppCore.UI.IsShowing(Main.UIs.WndLessonLimit))
            {
                return true;
            }
            if (AppCore.UI.IsShowing(Main.UIs.WndTvQrCodeView))
            {
                return true;
            }
            if (AppCore.UI.IsShowing(Main.UIs.WndVerification))
            {
                return true;
            }
            if (AppCore.UI.IsShowing(Main.UIs.WndChangeVerifyPassword))
            {
                return true;
            }
            return false;
        }
    }
}
