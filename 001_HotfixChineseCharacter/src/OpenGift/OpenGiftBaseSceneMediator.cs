/*
 * Base mediator for the open-gift scene that subclasses extend through empty virtual hooks for
 * loading, character setup, game start and hiding the character. Construction stores the view,
 * RegisterProxies creates the OpenGiftProxy, OnInitData fetches proxies and adds the camera and
 * tip widgets, and OnInitWidget starts InitCommon, which shows the shared windows in order and
 * sends the enter event. The "send common UI" notice sets up the character, announces readiness,
 * shows a back button and calls StartGame. FinishGameMethod either saves and returns to the map,
 * records connecting-course progress, or shows the final board. The _isListenBack flag decides
 * whether the app back notice exits the game.
 */
using Babybus.Evo.Caching;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using PureMVC.Interfaces;
using PureMVC.Patterns.Facade;
using System.Collections.Generic;
using UnityEngine;
using XPI;
using static XPI.Cheat;
using static XPI.Res;
using Hotfix.ChineseCharacter.R.Main.OpenGift;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.OpenGift
{
   public class OpenGiftBaseSceneMediator : SceneMediator
    {
        #region VO属性
        /// <summary>
        /// Null when the view component passed to the constructor is not an OpenGiftBaseSceneView;
        /// OnInitData reads its SceneCamera to attach the widgets.
        /// </summary>
        protected OpenGiftBaseSceneView _viewBase;
        /// <summary>
        /// Created in RegisterProxies, then reassigned in OnInitData from the facade under the name
        /// "OpenGiftProxy".
        /// </summary>
        protected OpenGiftProxy _proxy;
        protected StorageCommonDataProxy _storageCommonDataProxy;
        protected StorageGameDataProxy _storageGameDataProxy;
        /// <summary>
        /// Fetched from the facade under the name "CommonProxy", not "ConfigProxy".
        /// </summary>
        protected ConfigProxy _configProxy;

        protected List<IProxy> _registerProxy;
        protected List<string> _listenNotices;
        protected OpenGiftSceneCamWidget _sceneCameraWidget;
        protected OpenGiftTipControlWidget _tipControlWidget;
        /// <summary>
        /// Created in OnInitWidget and disposed in OnRemove.
        /// </summary>
        protected ISObject _refSObject;

        /// <summary>
        /// Created at the end of InitCommon and removed in OnRemove.
        /// </summary>
        private ICheatGroup _cheatGroup;
        /// <summary>
        /// Set true in OnInitData and cleared by the end-panel notice, so the back notice stops
        /// exiting once the settlement panel is up.
        /// </summary>
        private bool _isListenBack;
        /// <summary>
        /// Built in OnInitData with the connecting-course flag read at that moment; it sends the
        /// enter, finish and exit events.
        /// </summary>
        private OpenGiftSharjah _openGiftSharjah;
        #endregion

        #region 方法
        public OpenGiftBaseSceneMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
        {
            _viewBase = viewComponent as OpenGiftBaseSceneView;
        }

        public override void ManualBindUI()
        {

        }

        /// <summary>
        /// 注册model
        /// </summary>
        /// <returns></returns>
        public override List<IProxy> RegisterProxies()
        {
            _registerProxy = new List<IProxy>();
            _proxy = new OpenGiftProxy();
            _registerProxy.Add(_proxy);
            return _registerProxy;
        }

        /// <summary>
        /// 注册监听命令
        /// </summary>
        /// <returns></returns>
        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            Dictionary<string, System.Type> dics = new Dictionary<string, System.Type>();
            // FinishGameMethod sends this notification name on the connecting-course path, which
            // runs CcourseWriteLoadingCmd.
            dics.Add("connectingcourseswritecmds_ccourse_write_loading", typeof(CcourseWriteLoadingCmd));
            return dics;
        }

        /// <summary>
        /// 监听事件
        /// </summary>
        /// <returns></returns>
        public override List<string> ListenNotices()
        {
            _listenNotices = new List<string>
            {
                "_segmentsettlementcmds_is_show_end_panel",
                "opengiftcommoncmds_send_common_ui",
                "opengiftcommoncmds_hide_character",
                "appcmd_back",
            };
            return _listenNotices;
        }

        public override void HandleNotices(string name, params object[] args)
        {
            switch (name)
            {
                case "_segmentsettlementcmds_is_show_end_panel":
                    // ShowFinalBoard sends this notice itself, so reaching the final board
                    // disables back handling.
                    _isListenBack = false;
                    break;
                case "appcmd_back":
                    if (_isListenBack)
                    {
                        ClickBackButton();
                    }
                    break;
                case "opengiftcommoncmds_hide_character":
                    HideCharacter();
                    break;
                case "opengiftcommoncmds_send_common_ui":
                    // args must hold at least two Transforms: args[0] is the sprite and args[1]
                    // the player, so they are swapped to match InitGiftCharacter(playerRt,
                    // spriteRt).
                    _sceneCameraWidget.SetSameCameraFOV();

                    InitGiftCharacter((Transform)args[1], (Transform)args[0]);
                    Log.Info("发送ready---: opengiftcommoncmds_ready_enter_scene");
                    AppCore.Caster.Send("opengiftcommoncmds_ready_enter_scene", null);
                    // ConnectBack is async void and not awaited, so StartGame runs before its back
                    // frame has been chosen.
                    if (AppCore.Facade.GetProxy<GameProxy>("GameProxy").isFromConnectCourse)
                    {
                        ConnectBack();
                    }
                    else
                    {
                        AppCore.UI.ShowAsync(Main.UIs.FrmBack, true).Forget();
                    }
                    StartGame();
                    break;
            }
        }

        async void ConnectBack()
        {
            // A canceled catalog load returns without showing any back frame.
            var (isCanceled, isSameJump) = await AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadSegmentCatalog("connectingcourses", ProjectID.Main).SuppressCancellationThrow();
            if (isCanceled)
                return;
            if (isSameJump)
            {
                // The two branches differ only in the bool passed to FrmConnectingCoursesBack,
                // which is the result of RepeatPlay.
                if (AppCore.Facade.GetProxy<GameProxy>("GameProxy").RepeatPlay())
                    await AppCore.UI.ShowAsync(Main.UIs.FrmConnectingCoursesBack, true, true, SharjahEventProxy.SchoolChineseModule.新字巩固);
                else
                    await AppCore.UI.ShowAsync(Main.UIs.FrmConnectingCoursesBack, true, false, SharjahEventProxy.SchoolChineseModule.新字巩固);
            }
            else
            {
                AppCore.UI.ShowAsync(Main.UIs.FrmBack, true).Forget();
            }
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public override void OnInitData()
        {
            // Reset on every init so back handling works again after an earlier end panel.
            _isListenBack = true;
            _proxy = AppCore.Facade.GetProxy<OpenGiftProxy>("OpenGiftProxy");
            _storageCommonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            _storageGameDataProxy = AppCore.Facade.GetProxy<StorageGameDataProxy>("StorageGameDataProxy");
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");

            _openGiftSharjah = new OpenGiftSharjah(_proxy, AppCore.Facade.GetProxy<GameProxy>("GameProxy").isFromConnectCourse);
            // Both widgets are attached to the scene camera's transform.
            _sceneCameraWidget = AddWidget<OpenGiftSceneCamWidget>(_viewBase.SceneCamera.transform);
            _tipControlWidget = AddWidget<OpenGiftTipControlWidget>(_viewBase.SceneCamera.transform);
        }

        /// <summary>
        /// 初始化组件
        /// </summary>
        public override void OnInitWidget()
        {
            _refSObject = new SObjectInternal();
            InitCommon();
        }

        /// <summary>
        /// 初始化公共资源
        /// </summary>
        async void InitCommon()
        {
            // The suppressed cancellation result is ignored, so the window sequence continues even
            // if the subclass load was canceled; each window is awaited before the next is shown.
            await GameLoadAsyncMethod().SuppressCancellationThrow();

            await AppCore.UI.ShowAsync(Main.UIs.WndGuide);

            await AppCore.UI.ShowAsync(Main.UIs.WndBBProgressBar);

            await AppCore.UI.ShowAsync(Main.UIs.FrmOpenGift);

            SendNotification("appcmd_send_active_scene", ActiveSceneType.新字巩固);

            await LoadPictogramUI().SuppressCancellationThrow();

            await LoadContinuousLinkes();

            await _proxy.LoadWordAudioClip().SuppressCancellationThrow();

            // The skip cheat is registered only after audio has loaded and calls SkipGame.
            _cheatGroup = XPI.Cheat.GetGroup("开礼物盒", true);
            Entry[] cheats = new Entry[]{
                            Entry.Button("礼物盒跳过",SkipGame),
                    };
            _cheatGroup.AddCheats(cheats);

            _openGiftSharjah.SendEnterCommonGame();
        }

        async UniTask LoadPictogramUI()
        {
            await AppCore.UI.ShowAsync(Main.UIs.WndPictogram).SuppressCancellationThrow();
        }
        async UniTask LoadContinuousLinkes()
        {
            await AppCore.UI.ShowAsync(Main.UIs.WndContinuousLikes);
        }
        /// <summary>
        /// 游戏初始化方法（素材等需要异步加载）
        /// </summary>
        public virtual async UniTask GameLoadAsyncMethod()
        {

        }

        /// <summary>
        /// 获取所有的语音资源
        /// </summary>
        public virtual List<string> GetAllAudioClip()
        {
            List<string> allClips = new List<string>();
            // Voice clips come before sound clips; subclasses can override this to add their own
            // paths.
            allClips.AddRange(opengiftcommon_seg.audio.voice.all);
            allClips.AddRange(opengiftcommon_seg.audio.sound.all);
            return allClips;
        }

        /// <summary>
        /// 开始游戏逻辑
        /// </summary>
        protected virtual void StartGame()
        {

        }

        /// <summary>
        /// 初始化角色动画
        /// </summary>
        /// <param name="playerRt">角色Transform</param>
        /// <param name="spriteRt">Sprite物体Transform</param>
        protected virtual void InitGiftCharacter(Transform playerRt, Transform spriteRt) { }

        /// <summary>
        /// 同步加载所有音效资源
        /// </summary>
        /// <param name="allClips"></param>
        /// <returns></returns>
        protected async UniTask LoadAllAudioClip(List<string> allClips)
        {
            // Loads in batches of up to three concurrent requests and awaits each batch before
            // starting the next; for 7 clips the batches are indices 0-2, 3-5 and 6. An empty list
            // skips the loop, and loading stops between batches if the mediator was destroyed.
            List<UniTask<IRes<AudioClip>>> _resList = new List<UniTask<IRes<AudioClip>>>();
            int index = 0;
            while (index < allClips.Count)
            {
                _resList.Clear();
                for (int i = 0; i < 3; i++)
                {
                    _resList.Add(AppCore.Res.LoadAsync<AudioClip>(allClips[index], Token).AsUniTask());
                    index++;
                    // Ends a batch early when the list runs out, so no index past the last clip is
                    // read.
                    if (index >= allClips.Count)
                        break;
                }

                await UniTask.WhenAll(_resList);
                if (Destroyed)
                    return;
            }
        }

        /// <summary>
        /// 游戏结束方法，需要发送通知并且结算等
        /// </summary>
        protected virtual void FinishGameMethod()
        {
            AppCore.UI.Hide(Main.UIs.WndBBProgressBar);

            // A skipped game saves and returns to the map without sending the finish event.
            if (_proxy.isSkipGame)
            {
                SaveDataAndOut();
                return;
            }

            _openGiftSharjah.SendFinish();

            //判断是否是连接课
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            if (gameProxy.isFromConnectCourse)
            {
                // Marks step 1 of the current course as studied, then triggers the command
                // registered in RegisterCommandTypes before saving flower data.
                AppCore.Facade.GetProxy<StorageCCoursesDataProxy>("StorageCCoursesDataProxy")
                    .SetStudyCourseData(new StudyCourse(gameProxy.curEntryCourseId, new CStepInfo(
                    1, // 这里特指5个环节的第一个,其他环节不要进这里
                    true)));
                AppCore.Facade.SendNotification("connectingcourseswritecmds_ccourse_write_loading");
                _proxy?.SaveFlowerData();
            }
            else
            {
                // Replaying an earlier lesson, for example lesson 3 while the current lesson is 5,
                // saves and leaves without the final board.
                if (_proxy.GetLessonID() < _storageCommonDataProxy.CurrentLessonId)
                {
                    SaveDataAndOut();
                    return;
                }
                ShowFinalBoard();
            }
        }
        /// <summary>
        /// 点击退出
        /// </summary>
        public void ClickBackButton()
        {
            // From a connecting course, back sends an exit level-over event and reloads the course
            // scene without saving or running the finish logic.
            if (AppCore.Facade.GetProxy<GameProxy>("GameProxy").isFromConnectCourse)
            {
                var gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
                AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendSchoolLevelOver(gameProxy.curEntryCourseId, SchoolLevelModule.识字课, SharjahEventProxy.FinishInfo.退出);
                gameProxy.LoadConnectingCourseScene();
                return;
            }
            // isSendData is not set here, so SaveData records only the completed game type unless
            // the flag was already true.
            _proxy.isSkipGame = true;
            FinishGameMethod();
            _openGiftSharjah.SendExit();
        }

        /// <summary>
        /// 跳过完成游戏
        /// </summary>
        public void SkipGame()
        {
            // Unlike back, skipping also sets isSendData, so SaveData also calls the proxy's own
            // SaveData.
            _proxy.isSkipGame = true;
            _proxy.isSendData = true;
            FinishGameMethod();
        }

        /// <summary>
        /// 保存数据并退出
        /// </summary>
        async void SaveDataAndOut()
        {
            SaveData();
            AppCore.UI.Close(Main.UIs.FrmOpenGift);

            // Waits about one frame's duration before opening the map; a deltaTime of 0.0167 s
            // gives 16 ms after truncation. The Destroyed check stops the notice if the scene was
            // torn down meanwhile.
            await UniTask.Delay((int)(Time.deltaTime * 1000), cancellationToken: Token);
            if (Destroyed)
                return;

            SendNotification("appcmd_open_map");
        }
        /// <summary>
        /// 保存数据
        /// </summary>
        void SaveData()
        {
            // The completed game type is recorded on every save; the proxy's data is saved only
            // when isSendData is set.
            _storageGameDataProxy.AddCompelteGameType(_configProxy.GetCheckpointGameType(_proxy.GetLessonID()));
            if (_proxy.isSendData)
            {
                _proxy.SaveData();
            }
        }

        /// <summary>
        /// 显示最终结算面板
        /// </summary>
        async void ShowFinalBoard()
        {
            // Both back frames are closed so neither can trigger an exit while the consolidation
            // window is open.
            AppCore.UI.Close(Main.UIs.FrmBack);
            AppCore.UI.Close(Main.UIs.FrmConnectingCoursesBack);
            SendNotification("audioplaymanagercmds_pause_bgm");
            SaveData();

            await AppCore.UI.ShowAsync(Main.UIs.WndCharacterConsolidate);
            if (Destroyed)
                return;
            // Carries the lesson words and the all-right flag to the settlement handlers; the
            // scene cameras are turned off only after this.
            SendNotification("_segmentsettlementcmds_is_show_end_panel", _proxy.GetLessonWords(), _proxy.isAllRight);

            _sceneCameraWidget.PropCamera.gameObject.SetActive(false);
            _sceneCameraWidget.UpUICamera.gameObject.SetActive(false);
            _sceneCameraWidget.SelfCamera.enabled = false;
        }

        /// <summary>
        /// 隐藏人物
        /// </summary>
        protected virtual void HideCharacter()
        {

        }

        /// <summary>
        /// 将世界坐标转换为UI坐标
        /// </summary>
        /// <param name="wordPos"></param>
        /// <returns></returns>
        protected Vector3 WordToUIPosition(Vector3 wordPos)
        {
            // Projects through the scene camera to screen space, then sets z to 1 so the UI camera
            // unprojects the point one unit in front of itself.
            wordPos = _sceneCameraWidget.SelfCamera.WorldToScreenPoint(wordPos);
            wordPos.z = 1;
            wordPos = AppCore.UI.UICamera.ScreenToWorldPoint(wordPos);
            return wordPos;
        }

        public override void OnRemove()
        {
            // Base removal runs first, then the SObject and the cheat group created during init
            // are released.
            base.OnRemove();
            _refSObject?.Dispose();
            XPI.Cheat.RemoveGroup(_cheatGroup);
        }
        #endregion
    }
}
