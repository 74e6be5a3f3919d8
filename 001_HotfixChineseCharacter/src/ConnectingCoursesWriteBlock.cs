using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.CharacterLearning;
using Hotfix.ChineseCharacter.CharacterLearning.WriteStep;
using Hotfix.ChineseCharacter.ConnectingCourses;
using Hotfix.ChineseCharacter.Main;
using System;
using System.Collections.Generic;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 衔接课程写字积木
    /// </summary>
    public class ConnectingCoursesWriteBlock : BlockMediator
    {
        public const string NAME = nameof(ConnectingCoursesWriteBlock);

        private ConnectingCoursesWriteProxy _proxy;
        private GameProxy _gameProxy;
        private UIProfile _characterSkipFrm;
        private GameObject _book;
        private bool _isPausingGame;
        private float _oriUICameraDepth;

        public ConnectingCoursesWriteBlock() : base(NAME, null)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            var notices = new List<string>();
            notices.Add(nameof(AppCmds.appcmd_skip));
            notices.Add(nameof(AppCmds.appcmd_back));
            notices.Add(nameof(AppCmds.appcmd_click_pause_button));
            notices.Add(nameof(AppCmds.appcmd_click_continue_button));
            notices.Add(nameof(AppCmds.appcmd_offline_tip_showed));
            notices.Add(nameof(AppCmds.appcmd_offline_tip_hide));
            notices.Add(nameof(AppCmds.appcmd_show_verification));
            notices.Add(nameof(AppCmds.appcmd_hide_verification));

            notices.Add(nameof(ConnectingCourseseWriteCmds.connectingcourseswritecmds_update_learning_state));
            notices.Add(nameof(ConnectingCourseseWriteCmds.connectingcourseswritecmds_show_step_progress_bar));
            notices.Add(nameof(ConnectingCourseseWriteCmds.connectingcourseswritecmds_hide_step_progress_bar));
            notices.Add(nameof(ConnectingCourseseWriteCmds.connectingcourseswritecmds_reset_step_progress_bar));
            notices.Add(nameof(ConnectingCourseseWriteCmds.connectingcourseswritecmds_set_unlock_step));
            notices.Add(nameof(ConnectingCourseseWriteCmds.connectingcourseswritecmds_learn_step_over));
            notices.Add(nameof(ConnectingCourseseWriteCmds.connectingcourseswritecmds_start_learning));
            notices.Add(nameof(ConnectingCourseseWriteCmds.connectingcourseswritecmds_finish_course_learn));
            notices.Add(nameof(ConnectingCourseseWriteCmds.connectingcourseswritecmds_skip_learning_step));
            notices.Add(nameof(ConnectingCourseseWriteCmds.connectingcourseswritecmds_write_step_over));
            notices.Add(nameof(WriteStepCmds.writestepcmds_ready_interaction_page_tex));
            notices.Add(nameof(LearningSettingCmds.learningsettingcmds_write_style_update));
            notices.Add(nameof(ConnectingCourseseWriteCmds.connectingcourseswritecmds_show_skip));

            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case nameof(AppCmds.appcmd_skip):
                    CheckSkip();
                    break;
                case nameof(AppCmds.appcmd_back):
                    Back();
                    break;
                case nameof(AppCmds.appcmd_click_pause_button):
                case nameof(AppCmds.appcmd_offline_tip_showed):
                    SendNotification(nameof(AppCmds.scenecameracmds_set_up_ui_camera_under_ui));
                    break;
                case nameof(AppCmds.appcmd_click_continue_button):
                case nameof(AppCmds.appcmd_offline_tip_hide):
                    SendNotification(nameof(AppCmds.scenecameracmds_set_up_ui_camera_up_ui));
                    break;
                case nameof(AppCmds.appcmd_show_verification):
                    PauseGame();
                    break;
                case nameof(AppCmds.appcmd_hide_verification):
                    UnpauseGame();
                    break;
                case nameof(ConnectingCourseseWriteCmds.connectingcourseswritecmds_update_learning_state):
                    UpdateLearningState((LearningState)args[0]);
                    break;
                case nameof(WriteStepCmds.writestepcmds_ready_interaction_page_tex):
                    var writeStepProxy = AppCore.Facade.GetProxy<WriteStepProxy>(WriteStepProxy.NAME);
                    // The page that was "next" becomes current before the new page texture is
                    // fetched, so the book always shows the most recently readied page and the
                    // previous one stays in curTex.
                    _proxy.curTex = _proxy.nextTex;
                    _proxy.nextTex = writeStepProxy.GetBookPageTex();
                    // SetBook dereferences _book, which PreLoadScence fills asynchronously; a page
                    // texture that arrives before the book prefab has loaded reaches SetBook while
                    // _book is still null.
                    SetBook();
                    break;
                case nameof(ConnectingCourseseWriteCmds.connectingcourseswritecmds_skip_learning_step):
                    // Skip is routed by the current phase: learn and write steps each own their
                    // own skip notice; any other state does nothing.
                    switch (_proxy.GetCurLearningState())
                    {
                        case LearningState.学:
                            SendNotification(nameof(ConnectingCourseseWriteCmds.connectingcourseswritecmds_skip_learn_step));
                            break;
                        case LearningState.写:
                            SendNotification(nameof(WriteStepCmds.writestepcmds_skip_write_step));
                            break;
                    }
                    break;
                case nameof(ConnectingCourseseWriteCmds.connectingcourseswritecmds_start_learning):
                    // Clearing the finish flag re-enables skip handling in CheckSkip for a
                    // restarted course.
                    _proxy.isFinishCourse = false;
                    SendNotification(nameof(ConnectingCourseseWriteCmds.connectingcourseswritecmds_update_learning_state), LearningState.学);
                    break;
                case nameof(ConnectingCourseseWriteCmds.connectingcourseswritecmds_learn_step_over):
                    SendNotification(nameof(ConnectingCourseseWriteCmds.connectingcourseswritecmds_update_learning_state), LearningState.写);
                    break;
                case nameof(ConnectingCourseseWriteCmds.connectingcourseswritecmds_write_step_over):
                    Log.Info("------写步骤结束---", Color.green);
                    SendNotification(nameof(ConnectingCourseseWriteCmds.connectingcourseswritecmds_finish_course_learn));
                    break;
                case nameof(ConnectingCourseseWriteCmds.connectingcourseswritecmds_finish_course_learn):

                    // Finishing order: hide the progress bar, persist completion, close the skip
                    // frame and setting button, then load and show the results panel.
                    SendNotification(nameof(ConnectingCourseseWriteCmds.connectingcourseswritecmds_hide_step_progress_bar));
                    SaveData();
                    AppCore.UI.Close(_characterSkipFrm);
                    SendNotification(nameof(LearningSettingCmds.learningsettingcmds_hide_setting_button));
                    ShowSettlement().Forget();
                    break;
                case nameof(LearningSettingCmds.learningsettingcmds_write_style_update):
                    // A write-style change only matters while writing; during the learn phase it
                    // is ignored.
                    if (_proxy.GetCurLearningState() == LearningState.写)
                    {
                        SendNotification(nameof(WritingCharacterCmds.writingcharactercmds_change_writting_type));
                    }
                    break;
                case nameof(ConnectingCourseseWriteCmds.connectingcourseswritecmds_show_skip):
                    ShowSkip();
                    break;
            }
        }

        private void SaveData()
        {
            var proxy = AppCore.Facade.GetProxy<StorageCCoursesDataProxy>(StorageCCoursesDataProxy.NAME);
            // Completion is written only the first time, so replaying a finished course does not
            // call FinishLesson again.
            if (!proxy.GetCourseFinish(_gameProxy.curEntryCourseId))
            {
                proxy.FinishLesson(_gameProxy.curEntryCourseId, true);
            }
        }

        private void UpdateLearningState(LearningState state)
        {
            Log.Info("---------------当前步骤: " + state.ToString() + " ----------------", Color.green);

            switch (state)
            {
                case LearningState.学:
                    // curLearnState mirrors the phase as a number: 0 for learn, 1 for write.
                    _proxy.curLearnState = 0;
                    SendNotification(nameof(ConnectingCourseseWriteCmds.connectingcourseswritecmds_start_learn_step));
                    break;
                case LearningState.写:
                    _proxy.curLearnState = 1;
                    SendNotification(nameof(ConnectingCourseseWriteCmds.connectingcourseswritecmds_start_write_step));
                    break;
            }
        }

        protected override void OnRegistered()
        {
            _proxy = AppCore.Facade.GetProxy<ConnectingCoursesWriteProxy>(ConnectingCoursesWriteProxy.NAME);
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            InitWriteData();
            // Preloading and the back button run without being awaited, so registration continues
            // while assets load.
            PreLoadScence().Forget();

            ShowBack();
            AddSteps(ViewComponent as ConnectingCoursesWriteSceneView).Forget();
        }

        private void InitWriteData()
        {
            _gameProxy.isFromConnectCourse = true;
            // Cleared again in OnRemoved, so the flag is set only while this block is registered.
            _gameProxy.isStrokeCourse = true; // 衔接课程写笔顺字
            _proxy.curCourseId = _gameProxy.curEntryCourseId;
            _proxy.curStrokes = _proxy.GetCourseData().Strokes;
            _proxy.curWritingInteractionType = _proxy.GetCourseData().EwriteInteraction;
            // Three entries are written: the stroke twice and then the example character.
            _proxy.writeWordList = new string[] {
                _proxy.curStrokes,
                _proxy.curStrokes, 
                _proxy.GetCourseData().Examplecharacter };
            _proxy.curExampleCharacter = _proxy.GetCurExampleCharacter();
        }

        private async UniTask AddSteps(ConnectingCoursesWriteSceneView view)
        {
            // The learn block gets the typed scene view while the write block gets the base view;
            // both are registered before the step bar is shown so they can receive its notices.
            RegisterBlock<CourseLearnBlock>(view);
            RegisterBlock<CourseWriteBlock>(ViewComponent as BaseView);

            AppCore.UI.Show(Hotfix.ChineseCharacter.Main.UIs.FrmWriteStepBar);
            SendNotification(nameof(ConnectingCourseseWriteCmds.connectingcourseswritecmds_show_step_progress_bar));
            AppCore.UI.ShowAsync(Hotfix.ChineseCharacter.CharacterLearning.UIs.WndFinishEffect).Forget();
        }

        private async UniTask PreLoadScence()
        {
            (bool, bool) result = await AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME).LoadSegmentCatalog("characterlearningmanager", ProjectID.CharacterLearning).SuppressCancellationThrow();
            IRes<GameObject> bookRes = await AppCore.Res.LoadAsync<GameObject>($"_segment#characterlearningmanager/prefab/book.prefab", this.Token);
            // The block may be destroyed during the await; instantiating afterwards would leave an
            // orphan book in the scene.
            if (null != bookRes.Result && false == Destroyed)
            {
                _book = UnityEngine.Object.Instantiate(bookRes.Result);
            }
        }

        private void SetBook()
        {
            var rightSkinRender = _book.transform.GetChild(0).Find("书页_右").GetComponent<SkinnedMeshRenderer>();
            var leftSkinRender = _book.transform.GetChild(0).Find("书页_左").GetComponent<SkinnedMeshRenderer>();
            rightSkinRender.materials[0].mainTexture = _proxy.nextTex;
            leftSkinRender.materials[0].mainTexture = _proxy.nextTex;
        }

        private async void ShowBack()
        {
            var (isCanceled, loaded) = await AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME)
                .LoadSegmentCatalog("connectingcourses").SuppressCancellationThrow();
            // Without the connectingcourses catalog the back frame cannot load, so nothing is
            // shown.
            if (isCanceled || !loaded)
            {
                return;
            }
            var proxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            // The second ShowAsync argument is true only for a repeat play.
            if (proxy.RepeatPlay())
            {
                await AppCore.UI.ShowAsync(Main.UIs.FrmConnectingCoursesBack, true, true, DravedexEventProxy.SchoolChineseModule.写字专项);
            }
            else
            {
                await AppCore.UI.ShowAsync(Main.UIs.FrmConnectingCoursesBack, true, false, DravedexEventProxy.SchoolChineseModule.写字专项);
            }
        }

        private bool CheckShowSkip()
        {
            var proxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(StorageBabyInfoProxy.NAME);
            // LearningSkipState 0 always shows skip; 1 shows it only on a repeat play; any other
            // value hides it.
            return 0 == proxy.LearningSkipState || (1 == proxy.LearningSkipState && _gameProxy.RepeatPlay());
        }

        private async void ShowSkip()
        {
            if (CheckShowSkip())
            {
                var proto = Main.UIs.FrmSkip;
                // A copy of the FrmSkip profile with the Guide schema; the instance is kept so the
                // same frame can be closed later.
                _characterSkipFrm = new UIProfile
                {
                    schema = UISchema.Guide, // 引导
                    assetName = proto.assetName,
                    viewClass = proto.viewClass,
                    uiMaskType = proto.uiMaskType,
                    CanAndroidBack = proto.CanAndroidBack,
                    IsClosePopView = proto.IsClosePopView,
                };
                await AppCore.UI.ShowAsync(_characterSkipFrm, false);
                // The pause panel is refreshed only if the block survived the await.
                if (false == Destroyed)
                {
                    SendNotification(nameof(AppCmds.appcmd_update_pause_panel));
                }

                SendNotification(nameof(AppCmds.appcmd_show_skip_button));
            }
        }

        private void Back()
        {
            AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME)
                .LoadScene($"connectingcourses.seg/connectingcourses.unity", 
                    AppCore.Facade.GetProxy<SegmentProxy>(Main.SegmentProxy.NAME).GetCourseScenseSegmentName().ToArray());
        }

        private void CheckSkip()
        {
            // Skip is ignored once the course has finished; isFinishCourse is only cleared in this
            // file, at start-learning.
            if (!_proxy.isFinishCourse)
            {
                SendNotification(nameof(ConnectingCourseseWriteCmds.connectingcourseswritecmds_skip_learning_step));
            }
        }

        private async UniTaskVoid ShowSettlement()
        {
            Log.Info("------课程结束出现结算面板---", Color.green);
            // The catalog load result is not checked; the settlement panel is shown either way.
            var (loaded, operation) = await AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME)
                .LoadSegmentCatalog("connectingcourses").SuppressCancellationThrow();
            await AppCore.UI.ShowAsync(Main.UIs.WndCcourseSettlement, "识字", _proxy.GetCourseData().SettlementText);
        }

        /// <summary>
        /// Closes the skip and back frames and stops background music.
        /// </summary>
        private void StopAndHide()
        {
            AppCore.UI.Close(_characterSkipFrm);
            AppCore.UI.Close(Main.UIs.FrmBack);
            SendNotification(nameof(AppCmds.audioplaymanagercmds_stop_bgm));
        }

        private void PauseGame()
        {
            // The flag makes repeated show-verification notices idempotent, so the saved camera
            // depth is never overwritten with 99.
            if (!_isPausingGame)
            {
                // Time.timeScale 0 freezes scaled-time animation and timers while verification is
                // shown; UnpauseGame restores it to exactly 1, not to any earlier scale.
                Time.timeScale = 0f;

                SendNotification(nameof(AppCmds.audioplaymanagercmds_pause_audio));
                // Sending the pause-button notice to ourselves also moves the UI camera under the
                // UI through the pause case in HandleNotices, so verification reuses the same
                // camera path as a manual pause.
                SendNotification(nameof(AppCmds.appcmd_click_pause_button));
                if (null != AppCore.UI.UICamera)
                {
                    // The original depth is saved only when a camera exists; if none existed at
                    // pause time, unpause restores whatever value _oriUICameraDepth last held.
                    _oriUICameraDepth = AppCore.UI.UICamera.depth;
                    AppCore.UI.UICamera.depth = 99f;
                }

                _isPausingGame = true;
            }
        }

        private void UnpauseGame()
        {
            // Only undoes a pause this block started, so a hide-verification notice without a
            // prior show leaves timeScale and audio untouched.
            if (_isPausingGame)
            {
                Time.timeScale = 1f;
                if (AppCore.UI != null && null != AppCore.UI.UICamera)
                {
                    AppCore.UI.UICamera.depth = _oriUICameraDepth;
                }
                SendNotification(nameof(AppCmds.appcmd_click_continue_button));
                SendNotification(nameof(AppCmds.audioplaymanagercmds_unpause_audio));
                _isPausingGame = false;
            }
        }
        protected override void OnRemoved()
        {
            _gameProxy.isStrokeCourse = false;
        }
    }
}
