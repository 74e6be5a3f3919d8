/*
 * Runs the word table scene: it binds the scene's two UI frames, registers three proxies and
 * reacts to page-switch, back-button, exercise-entry, load-finish, refresh and parent-center
 * notices. OnInitData prepares the word lists, clamps the current lesson id into 1..maxLesson,
 * picks the studying grade from the stage limit table and, on TV, starts a loop that keeps the
 * cursor hidden. LoadOtherUI loads the back button asynchronously; once every path in _loadAsset
 * has been reported through LOAD_FINISH, the scene announces readiness and stops that cursor loop.
 * OnShowPage and LoadPage keep _proxy.currentPageType in step with the frames that actually
 * opened. The TV manifest and release handler are bound in OnRegistered and undone in
 * OnPrepareDispose.
 */
using Babybus.Evo.RemoteControl;
using Babybus.Evo.Product;
using Babybus.Evo.SubAppSys;
using Babybus.Uno;
using PureMVC.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using static XPI.Aud;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.WordTable
{
    public class WordTableSceneMediator : SceneMediator
    {
        public const string NAME = nameof(WordTableSceneMediator);
        
        /// <summary>
        /// Set from viewComponent with an as-cast, so it is null when the component is not a
        /// WordTableSceneView.
        /// </summary>
        private readonly WordTableSceneView _view;
        private readonly SScene _sscene;
        /// <summary>
        /// Fetched from the facade in OnInitData; every handler that reads it expects that lookup
        /// to have happened already.
        /// </summary>
        private WordTableProxy _proxy;
        private SharjahEventProxy _sharjahProxy;
        /// <summary>
        /// Null until LoadOtherUI instantiates the back button template; UnBindTVButton,
        /// OnReleaseTVButton and the end of OnShowPage check for null, while the BACK_BUTTON_* and
        /// CLOSE_TABLE cases use it directly.
        /// </summary>
        private BackButtonWidget _backButton;
        
        /// <summary>
        /// Asset paths still awaited: InitLoadAsset fills it with four paths, each LOAD_FINISH
        /// removes one, and the scene counts as ready when it is empty.
        /// </summary>
        private List<string> _loadAsset;
        
        /// <summary>
        /// 右上返回按钮是否显示
        /// </summary>
        private bool _isShowReturn;
        
        // 检查光标消失的计时器
        private CoroutineID _checkCoroutine;
        
        #region 界面控制器相关代码
        
        /// <summary>
        /// Only stores the view and scene; proxies are resolved later in OnInitData.
        /// </summary>
        public WordTableSceneMediator(object viewComponent, SScene scene) : base(NAME,viewComponent)
        {
            _view = viewComponent as WordTableSceneView;
            _sscene = scene;
        }
        
        /// <summary>
        /// Each frame is bound to its view type only if InitFinder found it, then the back button
        /// load starts without being awaited.
        /// </summary>
        public override void ManualBindUI()
        {
            if (_view.UI_Frm_WtTablePage != null)
            {
                UIManager.BindUI(_view.UI_Frm_WtTablePage.transform, typeof(UI_Frm_WtTablePageView), Main.UIs.FrmWtTablePage);
            }
            if (_view.UI_Frm_WtBg != null)
            {
                UIManager.BindUI(_view.UI_Frm_WtBg.transform, typeof(UI_Frm_WtBgView), Main.UIs.FrmWtBg);
            }
            LoadOtherUI();
        }

        /// <summary>
        /// Each call creates fresh proxy instances; OnInitData later looks WordTableProxy up by its
        /// type name.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            var list = new List<IProxy>();
            list.Add(new WordTableProxy());
            list.Add(new WordDownloadProxy());
            list.Add(new WordInfoProxy());
            return list;
        }
        
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// Only names listed here reach HandleNotices, and each of the eight has a case there.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var notices = new List<string>();
            notices.Add(WordTableCmds.SHOW_PAGE);
            notices.Add(WordTableCmds.BACK_BUTTON_NEW_PARENT);
            notices.Add(WordTableCmds.BACK_BUTTON_ORIGINAL_PARENT);
            notices.Add(WordTableCmds.ENTER_EXCLUSIVE_EXERCISE);
            notices.Add(WordTableCmds.LOAD_FINISH);
            notices.Add(SkipTableCmds.CLOSE_TABLE);
            notices.Add(AppCmd.NEED_REFRESH_SCENE);
            notices.Add(AppCmd.EXIT_PARENT_CENTER);
            return notices;
        }
        
        /// <summary>
        /// The layout of args depends on the notice: SHOW_PAGE and BACK_BUTTON_NEW_PARENT read
        /// index 0, CLOSE_TABLE reads a refresh flag at 0 and a module type at 1, LOAD_FINISH reads
        /// an asset path at 0.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case WordTableCmds.SHOW_PAGE:
                    OnShowPage((WordTableProxy.WordTablePageType)args[0]);
                    break;
                case WordTableCmds.BACK_BUTTON_ORIGINAL_PARENT:
                    // Moves the button back under the background frame; SetAsLastSibling keeps it
                    // drawn after the frame's other children.
                    _backButton.transform.SetParent(_view.UI_Frm_WtBg.transform);
                    _backButton.transform.SetAsLastSibling();
                    break;
                case WordTableCmds.BACK_BUTTON_NEW_PARENT:
                    _backButton.transform.SetParent((Transform)args[0]);
                    _backButton.transform.SetAsLastSibling();
                    _backButton.transform.localPosition = new Vector3(0,0,-5);
                    break;
                case SkipTableCmds.CLOSE_TABLE:
                    // Only a close from the 识字表 module resets the page to 字表, but the back button
                    // is shown again for any module; when args[0] is true the lists are rebuilt
                    // over several frames.
                    if ((SharjahEventProxy.ModuleType)args[1] == SharjahEventProxy.ModuleType.识字表)
                    {
                        // currentPageType is set before SHOW_PAGE goes out, so OnShowPage here
                        // hits its same-page check and returns early; only other listeners act on
                        // that notice.
                        _proxy.currentPageType = WordTableProxy.WordTablePageType.字表;
                        SendNotification(WordTableCmds.SHOW_PAGE, new object[]{WordTableProxy.WordTablePageType.字表});
                        if ((bool)args[0])
                        {
                            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene,RefreshTableIEnumerator());
                        }
                    }
                    _backButton.gameObject.SetActive(true);
                    break;
                case WordTableCmds.ENTER_EXCLUSIVE_EXERCISE:
                    // With no argument, EnterExercise falls back to its default 识字表 review type.
                    if (args.Length != 0)
                    {
                        SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene,EnterExercise((TrainingReviewType)args[0]));
                    }
                    else
                    {
                        SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene,EnterExercise());
                    }
                    break;
                case WordTableCmds.LOAD_FINISH:
                    var assetPath = (string)args[0];
                    // The Contains check makes an unknown or already removed path change nothing,
                    // though the count check below still runs for it.
                    if (_loadAsset.Contains(assetPath))
                    {
                        _loadAsset.Remove(assetPath);
                    }
                    // An empty list means every awaited asset has reported: readiness is broadcast
                    // on AppCore.Caster, the game begins and the TV cursor loop stops.
                    if (_loadAsset.Count == 0)
                    {
                        AppCore.Caster.Send("WordTableScene.Ready", null);
                        SendNotification(WordTableCmds.GAME_BRGIN);
                        CloseCursorCheck();
                    }
                    break;
                case AppCmd.NEED_REFRESH_SCENE:
                    // Downloads are stopped first, then the scene bundle at WordTableSceneView.AB
                    // is reloaded through the asset utility proxy.
                    ReInitScene();
                    break;
                case AppCmd.EXIT_PARENT_CENTER:
                    SendNotification(AppCmd.SEND_ACTIVE_SCENE, new object[]{ActiveSceneType.识字表});
                    break;
            }
        }
        
        public override void OnInitData()
        {
            // Steps run in order: asset list, proxy lookups and list setup, then lesson clamping.
            // Example: with maxLesson 40, a stored lesson 55 becomes 40, 0 or -3 becomes 1, and 12
            // stays 12.
            InitLoadAsset();
            _proxy = AppCore.Facade.GetProxy<WordTableProxy>(nameof(WordTableProxy));
            _sharjahProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(nameof(SharjahEventProxy));
            _proxy.SetWordList();
            _proxy.SetGradeWordDic();
            _proxy.SetWordOrderList();
            int lessonId = AppCore.Facade.GetProxy<StorageCommonDataProxy>(nameof(StorageCommonDataProxy)).CurrentLessonId;
            int maxLesson = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").maxLesson;
            if (maxLesson < lessonId)
            {
                lessonId = maxLesson;
            }
            else if (lessonId <= 0)
            {
                lessonId = 1;
            }
            // The first word of the clamped lesson becomes the studying word, so the lesson must
            // hold at least one word.
            _proxy.studyingWord = AppCore.Facade.GetProxy<TableDataProxy>(nameof(TableDataProxy)).GetLesson(lessonId).Words[0];
            //灵性值范围
            for (GradeType type = GradeType.识字启蒙; type <= GradeType.识字拓展; type++)
            {
                // The row is keyed by the grade's integer value; the loop from 识字启蒙 to 识字拓展 stops
                // at the first grade whose inclusive MinCheckpoint..MaxCheckpoint range holds the
                // lesson, and if none does, studyingGradeType keeps its earlier value.
                var table = Hotfix.Table.Finder.Get<Table.StageWordsNumLimit>((int)type);
                if (table.MinCheckpoint <= lessonId && table.MaxCheckpoint >= lessonId)
                {
                    _proxy.studyingGradeType = type;
                    break;
                }
            }
            // 当前阶段
            WordTableCommonProxy wordTableCommonProxy = AppCore.Facade.GetProxy<WordTableCommonProxy>(nameof(WordTableCommonProxy));
            // 退游回来，跳字表退出，皮肤界面返回
            if (wordTableCommonProxy.isBackFromSpite || wordTableCommonProxy.studyWord != null)
            {
                // Restores the grade saved in the shared common proxy instead of the one derived
                // from the lesson.
                _proxy.currentGrade = wordTableCommonProxy.currentGradeType;
            }
            else // 从词库进入
            {
                _proxy.currentGrade = _proxy.studyingGradeType;
            }
            // GradeType.None from either source falls back to the first grade.
            if (_proxy.currentGrade == GradeType.None)
            {
                _proxy.currentGrade = GradeType.识字启蒙;
            }
            // 跳字表退出不需要重置进入界面时间
            if (!wordTableCommonProxy.isBackFromSpite && wordTableCommonProxy.studyWord == null)
            {
                // The negation of the restore condition above, so only a fresh entry reports
                // entering the module.
                _sharjahProxy.SendEnterModule(SharjahEventProxy.ModuleType.识字表);
            }
            // Sent on every init, whether fresh or returning.
            SendNotification(AppCmd.SEND_ACTIVE_SCENE, new object[]{ActiveSceneType.识字表});
            //启动光标检测
            OpenCursorCheck();
        }
        #endregion
        
        #region View回调
        protected override void OnRegistered ()
        {
            // TV bindings made here are undone in OnPrepareDispose, while the native callback is
            // unregistered in OnRemoved.
            BindTVButton();
            this.RegisterBlock<WordTableDownloadBlock>(_view);
            NativeCallbackInterface.RegisterHandler("MEMBER_CENTER_CALLBACK", MemberCenterCallback);
        }
        protected override void OnRemoved()
        {
            base.OnRemoved();
            NativeCallbackInterface.UnRegisterHandler("MEMBER_CENTER_CALLBACK", MemberCenterCallback);
        }
        
        /// <summary>
        /// 按Esc键
        /// </summary>
        private bool OnPressEscape()
        {
            // _isShowReturn only turns true after LoadOtherUI creates the back button, so Escape
            // does nothing before that; true is returned in both cases.
            if (_isShowReturn)
            {
                OnClickBackButton();
            }
            return true;
        }
        
        private void MemberCenterCallback(BBJsonObject jsonObject)
        {
            // Any member center callback, whatever its payload, reports this scene as the active
            // one again.
            SendNotification(AppCmd.SEND_ACTIVE_SCENE, new object[]{ActiveSceneType.识字表});
        }
        #endregion
        
        #region 内部方法
        
        private void ReInitScene()
        {
            SendNotification(WordTableCmds.STOP_DOWNLOAD);
            AppCore.Facade.GetProxy<AssetUtilityProxy>(nameof(AssetUtilityProxy))
                .LoadSceneNotUnloadSegmentCatalog(WordTableSceneView.AB);
        }

        /// <summary>
        /// 初始化需要加载的资源
        /// </summary>
        private void InitLoadAsset()
        {
            // A new list on each call, discarding any paths still pending.
            _loadAsset = new List<string>();
            _loadAsset.Add(WBResPath.WtBackButton);
            _loadAsset.Add(WBResPath.WtHadLearnSprite);
            _loadAsset.Add(WBResPath.WtWrongWordSprite);
            _loadAsset.Add(WBResPath.WtSkipWordSprite);
        }
        /// <summary>
        /// 异步加载其他资源
        /// </summary>
        private async void LoadOtherUI()
        {
            // The mask frame is shown first; cancellation is swallowed, so a cancelled show still
            // goes on to the Destroyed check.
            await AppCore.UI.ShowAsync(Main.UIs.FrmMask).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }
            // Loaded with the mediator's token; after each await the Destroyed check stops work on
            // a torn-down mediator.
            var template = await AppCore.Res.LoadAsync<GameObject>(WBResPath.WtBackButton, Token);
            if (!Destroyed)
            {
                // LOAD_FINISH is sent even when the template is null, so the pending list still
                // drains; the button itself is only built when a template exists.
                SendNotification(WordTableCmds.LOAD_FINISH, WBResPath.WtBackButton);
                if (template != null)
                {
                    // Instantiated under the background frame, the same parent that
                    // BACK_BUTTON_ORIGINAL_PARENT moves it back to.
                    var obj = GameObject.Instantiate(template.Result, _view.UI_Frm_WtBg.transform);
                    _backButton = AddWidget<BackButtonWidget>(obj.transform);
                    _backButton.BindTVButton();
                    _backButton.SetClickCallBack(OnClickBackButton);
                    _isShowReturn = true;
                    SendNotification("screenadaptivecmds_adapt_ui", _backButton.transform.GetComponent<SafeAreaAdaptiveContainer>());
                    if (_proxy.isTV)
                    {
                        // On TV the button is added to the manifest at index 0, the same entry
                        // UnBindTVButton removes.
                        SendNotification(TVRemoteControllerCmds.ADD_BUTTON, _proxy.tvName,0,_backButton.BackButton);
                    }
                }
            }
        }
        
        /// <summary>
        /// 点击返回键
        /// </summary>
        private void OnClickBackButton()
        {
            // Three guards in order: the proxy's TV click gate, a cursor inside a window, and a
            // 0.2 second click throttle in IsInClickTime.
            if (!_proxy.IsCanClickOnTV())
            {
                return;
            }
            // 当前光标在Window内时不响应
            if (IsWindow())
            {
                return;
            }
            if(!_proxy.IsInClickTime(0.2f))
            {
                return;
            }

            // 识字表退出界面
            if (_proxy.currentPageType == WordTableProxy.WordTablePageType.字表)
            {
                // On the table page, back leaves the scene: GetLastMap receives true when the
                // network is down, and the finish-module event goes out after the map load is
                // requested.
                NetworkStatusProxy networkProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>(nameof(NetworkStatusProxy));
                var lastMap = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy)).GetLastMap(!networkProxy.CheckNetworkConnected());
                SendNotification(AppCmd.LOAD_MAP, lastMap);
                _sharjahProxy.SendFinishModule(SharjahEventProxy.ModuleType.识字表);
            }
            // 当前是跳字表选择界面
            else if (_proxy.currentPageType == WordTableProxy.WordTablePageType.自选复习)
            {
                // 关闭跳字表音频
                IAudioControl info = Audio.Voice.GetInfo("_com/audio/voice/vhzty00003.ogg");
                // The voice is stopped before the pages change so it does not carry into the table
                // page.
                info?.Stop(true, true);
                // 直接跳转到自选复习界面
                SendNotification(WordTableCmds.CLOSE_PAGE, WordTableProxy.WordTablePageType.自选复习);
                SendNotification(WordTableCmds.SHOW_PAGE, WordTableProxy.WordTablePageType.字表);
            }
        }
        
        /// <summary>
        /// 界面显示
        /// </summary>
        private void OnShowPage(WordTableProxy.WordTablePageType pageType)
        {
            // A request for the page already current is ignored.
            if (_proxy.currentPageType == pageType)
            {
                return;
            }
            // The page type is committed before any load finishes, so a failed load has to set it
            // back, as the 跳字表 fail callback does.
            _proxy.currentPageType = pageType;
            if (_proxy.currentPageType == WordTableProxy.WordTablePageType.自选复习)
            {
                if (!AppCore.UI.Exists(Main.UIs.FrmWtExclusivePage))
                {
                    // No success callback. On failure, currentPageType still reads 自选复习, so the 字表
                    // request sent from the callback passes the same-page check and switches the
                    // page back.
                    LoadPage(Main.UIs.FrmWtExclusivePage, null, () =>
                    {
                        // 直接跳转到自选复习界面
                        SendNotification(WordTableCmds.CLOSE_PAGE, WordTableProxy.WordTablePageType.自选复习);
                        SendNotification(WordTableCmds.SHOW_PAGE, WordTableProxy.WordTablePageType.字表);
                    });
                }
            }
            else if (_proxy.currentPageType == WordTableProxy.WordTablePageType.跳字表)
            {
                if (!AppCore.UI.Exists(Main.UIs.FrmSkipTablePage))
                {
                    // The mask is opened here and again in LoadPage, then closed once in LoadPage
                    // and once in whichever callback runs, so opens and closes pair up.
                    _proxy.OpenMask();
                    LoadPage(Main.UIs.FrmSkipTablePage, () =>
                    {
                        //关闭界面
                        SendNotification(WordTableCmds.CLOSE_PAGE, WordTableProxy.WordTablePageType.字表);
                        _proxy.CloseMask();
                        // Hidden while the skip table shows; CLOSE_TABLE makes it visible again.
                        _backButton.gameObject.SetActive(false);
                    },
                    () =>
                    {
                        _proxy.CloseMask();
                        // Resets the page type that OnShowPage set to 跳字表 before the load.
                        _proxy.currentPageType = WordTableProxy.WordTablePageType.字表;
                    });
                }
                //如果界面已打开，继续显示
                else
                {
                    // An existing frame is shown again with the same module argument LoadPage
                    // passes.
                    AppCore.UI.Show(Main.UIs.FrmSkipTablePage,SharjahEventProxy.ModuleType.识字表);
                    SendNotification(WordTableCmds.CLOSE_PAGE, WordTableProxy.WordTablePageType.字表);
                    _backButton.gameObject.SetActive(false);
                }
            }

            // Runs on every page change, after the button's visibility may have changed.
            if (_backButton != null)
            {
                SendNotification("screenadaptivecmds_adapt_ui",
                    _backButton.transform.GetComponent<SafeAreaAdaptiveContainer>());
            }
        }

        /// <summary>
        /// The callback is chosen by whether the frame exists once the show completes, not by how
        /// the await ended; if the mediator is destroyed meanwhile, neither callback runs.
        /// </summary>
        private async void LoadPage(UIProfile ui, Action successfulCallback, Action failCallback)
        {
            _proxy.OpenMask();
            // Only the skip table frame receives the module type as its show argument.
            if (ui == Main.UIs.FrmSkipTablePage)
            {
                await AppCore.UI.ShowAsync(ui, SharjahEventProxy.ModuleType.识字表).SuppressCancellationThrow();
            }
            else
            {
                await AppCore.UI.ShowAsync(ui).SuppressCancellationThrow();
            }
            if (Destroyed)
            {
                return;
            }
            _proxy.CloseMask();
            if (AppCore.UI.Exists(ui))
            {
                successfulCallback?.Invoke();
            }
            else
            {
                failCallback?.Invoke();
            }
        }
        
        /// <summary>
        /// 重载表一屏一屏取词表
        /// </summary>
        private IEnumerator RefreshTableIEnumerator()
        {
            // The lists are rebuilt across frames: list and grade dictionary in the first, order
            // list in the second, REFRESH_TABLE in the third, with the mask covering the whole
            // span.
            _proxy.OpenMask();
            //重新抽取灵性值后的列表
            _proxy.SetWordList();
            _proxy.SetGradeWordDic();
            yield return null;
            _proxy.SetWordOrderList();
            yield return null;
            SendNotification(WordTableCmds.REFRESH_TABLE);
            _proxy.CloseMask();
        }
        
        /// <summary>
        /// 进入专属练习
        /// </summary>
        private IEnumerator EnterExercise(TrainingReviewType type = TrainingReviewType.识字表)
        {
            // 非VIP用户每次进入专属练习会消耗专属练习的进入次数
            if (AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy)).IsVip() == false)
            {
                AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy)).KeyProxy.SaveSelfTableTrainTimes();
            }

            // State is saved and isBackFromSpite set before the exercise starts; OnInitData reads
            // that flag to restore commonProxy.currentGradeType and to skip the enter-module
            // event.
            WordTableCommonProxy commonProxy = AppCore.Facade.GetProxy<WordTableCommonProxy>(nameof(WordTableCommonProxy));
            _proxy.OpenMask();
            //保存表状态
            SendNotification(WordTableCmds.SAVE_TABLE_STATE);
            //表示后面加载的练习是从识字表进入的
            commonProxy.isBackFromSpite = true;
            yield return null;
            //进入专属练习
            commonProxy.WordTableBeginExercise(type, () =>
            {
                // The mask opened above closes only through the exercise's completion callback.
                _proxy.CloseMask();
            });
        }
        #endregion

        #region 跳游戏处理
        public override void OnPrepareDispose()
        {
            // Undoes the TV bindings from OnRegistered and stops the cursor loop, then hides the
            // cursor, since the loop no longer does.
            base.OnPrepareDispose();
            UnBindTVButton();
            //停止光标检测
            CloseCursorCheck();
            // 关闭光标显示
            RemoteControlManager.IsShowCursor = false;
        }
        #endregion
        
        #region TV
        /// <summary>
        /// 绑定遥控器的确认按钮
        /// </summary>
        private void BindTVButton()
        {
            if (!_proxy.isTV)
            {
                return;
            }

            // The manifest is added before GetManifest is asked for it; if it is still null, the
            // flags are skipped but the release handler is still added.
            SendNotification(TVRemoteControllerCmds.ADD_MANIFEST, _proxy.tvName);
            var manifest = RemoteControlManager.GetManifest<RemoteControlListManifest>(_proxy.tvName);
            if (manifest != null)
            {
                manifest.isHideCursorWhenPressEnter = false;
                manifest.isIgnoreOutsideScreenItem = false;
            }
            // 只有松开了才触发，子菜单不会触发
            RemoteControlManager.Caster.Add(RemoteControlManager.HandleRelease, OnReleaseTVButton);
        }
        /// <summary>
        /// 关闭面板事件
        /// </summary>
        private void UnBindTVButton()
        {
            if (!_proxy.isTV)
            {
                return;
            }
            // Undoes BindTVButton in reverse order: button, manifest, then the release handler,
            // which is removed even when no manifest is found.
            var manifest = RemoteControlManager.GetManifest<RemoteControlListManifest>(_proxy.tvName);
            if (manifest != null)
            {
                // The back button is only in the manifest once LoadOtherUI has loaded it.
                if (_backButton != null)
                {
                    SendNotification(TVRemoteControllerCmds.REMOVE_BUTTON, _proxy.tvName, 0, _backButton.BackButton);
                }
                SendNotification(TVRemoteControllerCmds.REMOVE_MANIFEST, _proxy.tvName);
            }
            RemoteControlManager.Caster.Remove(RemoteControlManager.HandleRelease, OnReleaseTVButton);
        }
        
        /// <summary>
        /// TV 断定当前是否在窗口内，专属练习在内
        /// </summary>
        /// <returns></returns>
        private bool IsWindow()
        {
            // Off TV the back button is never blocked by a window.
            if (!_proxy.isTV)
            {
                return false;//默认不是在窗口内
            }
            if (RemoteControlManager.CurrentManifest.key != _proxy.tvName)
            {
                return true;//专属练习在窗口清单内
            }
            if (AppCore.UI.IsShowing(Main.UIs.WndWtStudyPage))
            {
                return true;
            }
            if (AppCore.UI.IsShowing(Main.UIs.WndTvQrCodeView))
            {
                return true;
            }
            if (AppCore.UI.IsShowing(Main.UIs.WndVipWindow))
            {
                return true;
            }
            // 默认光标处在窗口内
            if (RemoteControlManager.CurrentManifest.cursorLockConfig == CursorLockConfig.InWindow)
            {
                return true;
            }
            return false;
        }
        
        private void OnReleaseTVButton(object buttonObject)
        {
            // The payload is the released button; anything but Enter, or Enter with nothing
            // focused, is ignored.
            var enter = (RemoteControlButton)buttonObject;
            if(enter != RemoteControlButton.Enter)
            {
                return;
            }
            if (RemoteControlManager.CurrentManifest.CurrentItem == null)
            {
                return;
            }
            
            // Before the back button has loaded, no focused item can be it.
            if (_backButton != null && RemoteControlManager.CurrentManifest.CurrentItem == _backButton.BackButton.gameObject)
            {
                // Enter released on the focused back button raises this notice by its string name.
                SendNotification("wordtablecmds_tv_choose_all_type");
            }
        }
        #endregion
        
        #region 章鱼检测

        /// <summary>
        /// 打开章鱼检测
        /// </summary>
        private void OpenCursorCheck()
        {
            // Off TV no loop starts and _checkCoroutine stays null.
            if (!_proxy.isTV)
            {
                return;
            }

            _checkCoroutine = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, Check());
        }
        
        /// <summary>
        /// 关闭章鱼出去
        /// </summary>
        private void CloseCursorCheck()
        {
            if (!_proxy.isTV)
            {
                return;
            }
            
            if (_checkCoroutine != null)
            {
                // The null-conditional calls cover a scene whose coroutine runner is already gone.
                SGlobal.CurrentScene?.Coroutine?.Remove(_checkCoroutine);
            }
        }
        
        /// <summary>
        /// Runs every frame until it is removed, hiding the cursor whenever it becomes visible; it
        /// is stopped when loading finishes or on dispose, and after that the cursor can show.
        /// </summary>
        private IEnumerator Check()
        {
            while (true)
            {
                if (RemoteControlManager.IsShowCursor)
                {
                    RemoteControlManager.IsShowCursor = false;
                }
                yield return null;
            }
        }
        #endregion
    }
}
