/*
 * Runs one connecting-course writing lesson as a mediator. On registration it copies the current
 * course from the game proxy into the write proxy, loads the book prefab and the back frame, and
 * registers the learn and write child blocks. Notices then drive a fixed sequence: START_LEARNING
 * selects 学, LEARN_STEP_OVER selects 写, and WRITE_STEP_OVER raises FINISH_COURSE_LEARN, which
 * saves completion and opens the settlement window. While a verification panel is up, time is
 * frozen and the UI camera is raised; both are restored when the panel hides.
 */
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
using PureMVC.Interfaces;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 衔接课程写字积木
    /// </summary>
    public class ConnectingCoursesWriteBlock : BlockMediator
    {
        /// <summary>
        /// Passed to the base constructor as this mediator's name.
        /// </summary>
        public const string NAME = nameof(ConnectingCoursesWriteBlock);

        /// <summary>
        /// Shared lesson state: page textures, current step index and the finish flag. It is
        /// fetched in OnRegistered, and every handler below dereferences it.
        /// </summary>
        private ConnectingCoursesWriteProxy _proxy;
        private GameProxy _gameProxy;
        /// <summary>
        /// Assigned only by ShowSkip, and only when the skip frame is actually shown.
        /// </summary>
        private UIProfile _characterSkipFrm;
        /// <summary>
        /// Instance created by PreLoadScence. It stays null until the prefab finishes loading, and
        /// also if the load fails or the block is destroyed first.
        /// </summary>
        private GameObject _book;
        /// <summary>
        /// Makes pause and unpause idempotent. Repeated show or hide notices then neither freeze
        /// twice nor restore a depth that was never saved.
        /// </summary>
        private bool _isPausingGame;
        /// <summary>
        /// UI camera depth before pausing. For example, a depth of 5 is raised to 99 while paused
        /// and set back to 5 on unpause.
        /// </summary>
        private float _oriUICameraDepth;

        public ConnectingCoursesWriteBlock() : base(NAME, null)
        {
        }

        /// <summary>
        /// This block registers no proxies of its own.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        /// <summary>
        /// This block registers no commands of its own.
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            var notices = new List<string>();
            notices.Add(AppCmd.SKIP);
            notices.Add(AppCmd.BACK);
            notices.Add(AppCmd.CLICK_PAUSE_BUTTON);
            notices.Add(AppCmd.CLICK_CONTINUE_BUTTON);
            notices.Add(AppCmd.OFFLINE_TIP_SHOWED);
            notices.Add(AppCmd.OFFLINE_TIP_HIDE);
            notices.Add(AppCmd.SHOW_VERIFICATION);
            notices.Add(AppCmd.HIDE_VERIFICATION);

            // Some of these this block also sends, so they loop back through HandleNotices:
            // START_LEARNING sends UPDATE_LEARNING_STATE, which sends START_LEARN_STEP.
            notices.Add(ConnectingCoursesWriteCmds.UPDATE_LEARNING_STATE);
            notices.Add(ConnectingCoursesWriteCmds.SHOW_STEP_PROGRESS_BAR);
            notices.Add(ConnectingCoursesWriteCmds.HIDE_STEP_PROGRESS_BAR);
            notices.Add(ConnectingCoursesWriteCmds.RESET_STEP_PROGRESS_BAR);
            notices.Add(ConnectingCoursesWriteCmds.SET_UNLOCK_STEP);
            notices.Add(ConnectingCoursesWriteCmds.LEARN_STEP_OVER);
            notices.Add(ConnectingCoursesWriteCmds.START_LEARNING);
            notices.Add(ConnectingCoursesWriteCmds.FINISH_COURSE_LEARN);
            notices.Add(ConnectingCoursesWriteCmds.SKIP_LEARNING_STEP);
            notices.Add(ConnectingCoursesWriteCmds.WRITE_STEP_OVER);
            notices.Add(WriteStepCmds.READY_INTERACTION_PAGE_TEX);
            notices.Add(LearningSettingCmds.WRITE_STYLE_UPDATE);
            notices.Add(ConnectingCoursesWriteCmds.SHOW_SKIP);

            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case AppCmd.SKIP:
                    CheckSkip();
                    break;
                case AppCmd.BACK:
                    Back();
                    break;
                case AppCmd.CLICK_PAUSE_BUTTON:
                case AppCmd.OFFLINE_TIP_SHOWED:
                    // Both pause-like events send the under-UI camera setting, and their
                    // counterparts send the up-UI setting, so the two pairs must stay matched.
                    SendNotification(SceneCameraCmds.SET_UP_UI_CAMEAR_UNDER_UI);
                    break;
                case AppCmd.CLICK_CONTINUE_BUTTON:
                case AppCmd.OFFLINE_TIP_HIDE:
                    SendNotification(SceneCameraCmds.SET_UP_UI_CAMEAR_UP_UI);
                    break;
                case AppCmd.SHOW_VERIFICATION:
                    // PauseGame also sends CLICK_PAUSE_BUTTON, which comes back here and moves the
                    // camera under the UI as well.
                    PauseGame();
                    break;
                case AppCmd.HIDE_VERIFICATION:
                    UnpauseGame();
                    break;
                case ConnectingCoursesWriteCmds.UPDATE_LEARNING_STATE:
                    // args[0] must be a boxed LearningState, otherwise the cast throws.
                    UpdateLearningState((LearningState)args[0]);
                    break;
                case WriteStepCmds.READY_INTERACTION_PAGE_TEX:
                    var writeStepProxy = AppCore.Facade.GetProxy<WriteStepProxy>(WriteStepProxy.NAME);
                    // The textures shift by one: the previous next page becomes current, then the
                    // newly fetched page becomes next. After two notices, curTex holds the first
                    // page and nextTex the second.
                    _proxy.curTex = _proxy.nextTex;
                    _proxy.nextTex = writeStepProxy.GetBookPageTex();
                    // SetBook dereferences _book, which PreLoadScence fills asynchronously; a page
                    // texture that arrives before the book prefab has loaded is applied by
                    // PreLoadScence once the book exists.
                    SetBook();
                    break;
                case ConnectingCoursesWriteCmds.SKIP_LEARNING_STEP:
                    // Only 学 and 写 are forwarded to their step-specific skip notice; any other
                    // state skips nothing.
                    switch (_proxy.GetCurLearningState())
                    {
                        case LearningState.学:
                            SendNotification(ConnectingCoursesWriteCmds.SKIP_LEARN_STEP);
                            break;
                        case LearningState.写:
                            SendNotification(WriteStepCmds.SKIP_WRITE_STEP);
                            break;
                    }
                    break;
                case ConnectingCoursesWriteCmds.START_LEARNING:
                    // Clearing the flag lets CheckSkip forward skips again for the new run.
                    _proxy.isFinishCourse = false;
                    SendNotification(ConnectingCoursesWriteCmds.UPDATE_LEARNING_STATE, LearningState.学);
                    break;
                case ConnectingCoursesWriteCmds.LEARN_STEP_OVER:
                    SendNotification(ConnectingCoursesWriteCmds.UPDATE_LEARNING_STATE, LearningState.写);
                    break;
                case ConnectingCoursesWriteCmds.WRITE_STEP_OVER:
                    Log.Info("------写步骤结束---", Color.green);
                    SendNotification(ConnectingCoursesWriteCmds.FINISH_COURSE_LEARN);
                    break;
                case ConnectingCoursesWriteCmds.FINISH_COURSE_LEARN:

                    // Hides the bar and saves first, then closes the skip frame and setting button
                    // before the settlement window is requested.
                    SendNotification(ConnectingCoursesWriteCmds.HIDE_STEP_PROGRESS_BAR);
                    SaveData();
                    AppCore.UI.Close(_characterSkipFrm);
                    SendNotification(LearningSettingCmds.HIDE_SETTING_BUTTON);
                    // Not awaited, so the handler returns before the settlement window has loaded.
                    ShowSettlement().Forget();
                    break;
                case LearningSettingCmds.WRITE_STYLE_UPDATE:
                    // A style change only matters mid-write; during the learn step it is ignored
                    // here.
                    if (_proxy.GetCurLearningState() == LearningState.写)
                    {
                        SendNotification(WritingCharacterCmds.CHANGE_WRITING_TYPE);
                    }
                    break;
                case ConnectingCoursesWriteCmds.SHOW_SKIP:
                    ShowSkip();
                    break;
            }
        }

        /// <summary>
        /// Marks the entry course finished only when storage does not already show it finished, so
        /// a replay does not call FinishLesson again.
        /// </summary>
        private void SaveData()
        {
            var proxy = AppCore.Facade.GetProxy<StorageCCoursesDataProxy>(StorageCCoursesDataProxy.NAME);
            if (!proxy.GetCourseFinish(_gameProxy.curEntryCourseId))
            {
                proxy.FinishLesson(_gameProxy.curEntryCourseId, true);
            }
        }

        /// <summary>
        /// Stores 0 for 学 and 1 for 写 in curLearnState, then starts the matching child step. Any
        /// other value is logged and changes nothing.
        /// </summary>
        private void UpdateLearningState(LearningState state)
        {
            Log.Info("---------------当前步骤: " + state.ToString() + " ----------------", Color.green);

            switch (state)
            {
                case LearningState.学:
                    _proxy.curLearnState = 0;
                    SendNotification(ConnectingCoursesWriteCmds.START_LEARN_STEP);
                    break;
                case LearningState.写:
                    _proxy.curLearnState = 1;
                    SendNotification(ConnectingCoursesWriteCmds.START_WRITE_STEP);
                    break;
            }
        }

        /// <summary>
        /// Both proxies must be fetched before InitWriteData, which reads them. The book preload
        /// and step setup are started without awaiting.
        /// </summary>
        protected override void OnRegistered()
        {
            _proxy = AppCore.Facade.GetProxy<ConnectingCoursesWriteProxy>(ConnectingCoursesWriteProxy.NAME);
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            InitWriteData();
            PreLoadScence().Forget();

            ShowBack();
            AddSteps(ViewComponent as ConnectingCoursesWriteSceneView).Forget();
        }

        private void InitWriteData()
        {
            // Flags are set on the shared game proxy so other blocks see a connecting stroke
            // course; OnRemoved clears only the stroke flag.
            _gameProxy.isFromConnectCourse = true;
            _gameProxy.isStrokeCourse = true; // 衔接课程写笔顺字
            _proxy.curCourseId = _gameProxy.curEntryCourseId;
            _proxy.curStrokes = _proxy.GetCourseData().Strokes;
            _proxy.curWritingInteractionType = _proxy.GetCourseData().EwriteInteraction;
            // Three entries: the stroke twice, then the example character. If Strokes is "x" and
            // Examplecharacter is "y", the list is {"x","x","y"}.
            _proxy.writeWordList = new string[] {
                _proxy.curStrokes,
                _proxy.curStrokes, 
                _proxy.GetCourseData().Examplecharacter };
            _proxy.curExampleCharacter = _proxy.GetCurExampleCharacter();
        }

        /// <summary>
        /// Registers the learn block with the scene view cast (null if the view is another type)
        /// and the write block with the base view. It then shows the step bar, asks for it to be
        /// shown, and loads the finish effect window in the background.
        /// </summary>
        private async UniTask AddSteps(ConnectingCoursesWriteSceneView view)
        {
            RegisterBlock<CourseLearnBlock>(view);
            RegisterBlock<CourseWriteBlock>(ViewComponent as BaseView);

            AppCore.UI.Show(Hotfix.ChineseCharacter.Main.UIs.FrmWriteStepBar);
            SendNotification(ConnectingCoursesWriteCmds.SHOW_STEP_PROGRESS_BAR);
            AppCore.UI.ShowAsync(Hotfix.ChineseCharacter.CharacterLearning.UIs.WndFinishEffect).Forget();
        }

        /// <summary>
        /// The catalog result is not checked; the book load runs under this block's token. The book
        /// is instantiated only if the prefab loaded and the block still exists. A page texture
        /// that arrived earlier is then applied at once.
        /// </summary>
        private async UniTask PreLoadScence()
        {
            (bool, bool) result = await AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME).LoadSegmentCatalog("characterlearningmanager", ProjectID.CharacterLearning).SuppressCancellationThrow();
            IRes<GameObject> bookRes = await AppCore.Res.LoadAsync<GameObject>($"_segment#characterlearningmanager/prefab/book.prefab", this.Token);
            if (null != bookRes.Result && false == Destroyed)
            {
                _book = UnityEngine.Object.Instantiate(bookRes.Result);
                if (null != _proxy.nextTex)
                {
                    SetBook();
                }
            }
        }

        /// <summary>
        /// Puts nextTex on both page renderers, which are found by name under the book's first
        /// child. If either child or renderer is absent, the lookup throws.
        /// </summary>
        private void SetBook()
        {
            if (null == _book)
            {
                return;
            }
            var rightSkinRender = _book.transform.GetChild(0).Find("书页_右").GetComponent<SkinnedMeshRenderer>();
            var leftSkinRender = _book.transform.GetChild(0).Find("书页_左").GetComponent<SkinnedMeshRenderer>();
            rightSkinRender.materials[0].mainTexture = _proxy.nextTex;
            leftSkinRender.materials[0].mainTexture = _proxy.nextTex;
        }

        /// <summary>
        /// Async void: if the catalog load is cancelled or fails, it returns silently and shows no
        /// back frame. Otherwise RepeatPlay only chooses the third argument passed to the frame.
        /// </summary>
        private async void ShowBack()
        {
            var (isCanceled, loaded) = await AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME)
                .LoadSegmentCatalog("connectingcourses").SuppressCancellationThrow();
            if (isCanceled || !loaded)
            {
                return;
            }
            var proxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            if (proxy.RepeatPlay())
            {
                await AppCore.UI.ShowAsync(Main.UIs.FrmConnectingCoursesBack, true, true, SharjahEventProxy.SchoolChineseModule.写字专项);
            }
            else
            {
                await AppCore.UI.ShowAsync(Main.UIs.FrmConnectingCoursesBack, true, false, SharjahEventProxy.SchoolChineseModule.写字专项);
            }
        }

        /// <summary>
        /// A LearningSkipState of 0 always allows the skip frame, 1 allows it only on a repeat
        /// play, and any other value hides it.
        /// </summary>
        private bool CheckShowSkip()
        {
            var proxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(StorageBabyInfoProxy.NAME);
            return 0 == proxy.LearningSkipState || (1 == proxy.LearningSkipState && _gameProxy.RepeatPlay());
        }

        private async void ShowSkip()
        {
            if (CheckShowSkip())
            {
                var proto = Main.UIs.FrmSkip;
                // Copies the FrmSkip profile but swaps in the Guide schema, building a new profile
                // on each call.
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
                // The pause panel is refreshed only if the block survived the await;
                // SHOW_SKIP_BUTTON is sent either way.
                if (false == Destroyed)
                {
                    SendNotification(AppCmd.UPDATE_PAUSE_PANEL);
                }

                SendNotification(AppCmd.SHOW_SKIP_BUTTON);
            }
        }

        private void Back()
        {
            // Returns to the connecting-courses scene of the Main project, passing the segment
            // names SegmentProxy gives for the course scene.
            AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME)
                .LoadScene($"connectingcourses.seg/connectingcourses.unity", 
                    AppCore.Facade.GetProxy<SegmentProxy>(SegmentProxy.NAME).GetCourseScenseSegmentName().ToArray(), ProjectID.Main);
        }

        private void CheckSkip()
        {
            // Once the course is marked finished, skip presses are dropped.
            if (!_proxy.isFinishCourse)
            {
                SendNotification(ConnectingCoursesWriteCmds.SKIP_LEARNING_STEP);
            }
        }

        private async UniTaskVoid ShowSettlement()
        {
            Log.Info("------课程结束出现结算面板---", Color.green);
            // The catalog outcome is discarded, and the settlement window is requested whether or
            // not it loaded.
            var (loaded, operation) = await AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME)
                .LoadSegmentCatalog("connectingcourses").SuppressCancellationThrow();
            await AppCore.UI.ShowAsync(Main.UIs.WndCcourseSettlement, "识字", _proxy.GetCourseData().SettlementText);
        }

        private void StopAndHide()
        {
            // Closes the skip and back frames and stops background music.
            AppCore.UI.Close(_characterSkipFrm);
            AppCore.UI.Close(Main.UIs.FrmBack);
            SendNotification(AudioPlayManagerCmds.STOP_BGM);
        }

        private void PauseGame()
        {
            // Zero timeScale halts scaled time; audio is paused by notice. The camera depth is
            // saved only when a UI camera exists.
            if (!_isPausingGame)
            {
                Time.timeScale = 0f;

                SendNotification(AudioPlayManagerCmds.PAUSE_AUDIO);
                SendNotification(AppCmd.CLICK_PAUSE_BUTTON);
                if (null != AppCore.UI.UICamera)
                {
                    _oriUICameraDepth = AppCore.UI.UICamera.depth;
                    AppCore.UI.UICamera.depth = 99f;
                }

                _isPausingGame = true;
            }
        }

        private void UnpauseGame()
        {
            if (_isPausingGame)
            {
                // Sets the scale to 1 rather than a saved value, then restores the saved depth if
                // the camera still exists.
                Time.timeScale = 1f;
                if (AppCore.UI != null && null != AppCore.UI.UICamera)
                {
                    AppCore.UI.UICamera.depth = _oriUICameraDepth;
                }
                SendNotification(AppCmd.CLICK_CONTINUE_BUTTON);
                SendNotification(AudioPlayManagerCmds.UNPAUSE_AUDIO);
                _isPausingGame = false;
            }
        }
        protected override void OnRemoved()
        {
            // Only the stroke flag is cleared; isFromConnectCourse stays as InitWriteData set it.
            _gameProxy.isStrokeCourse = false;
        }
    }
}
