/*
 * Runs the train module scene: it registers TrainModuleProxy, routes notices, and switches among
 * three page UIs. One shared back button moves from page to page. It also drives the VIP and
 * member-center flow, hides the TV cursor, and adds debug cheat entries. The order of calls is:
 * OnInitData caches the proxies, OnRegistered creates the download widget, and OnFinalCall loads
 * the mask UI and back-button prefab and then requests the main page. OnShowPage sets _isShowAsync
 * and starts showing a page. When SHOW_PAGE_FINISH later arrives with that page's transform, it
 * reads the flag, hides the previous page and updates _currentPageType.
 */
namespace Hotfix.ChineseCharacter.TrainModule
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Babybus.Evo.Product;
    using Babybus.Evo.RemoteControl;
    using Babybus.Evo.ScreenAdapter;
    using Babybus.Uno;
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using PureMVC.Interfaces;
    using ILRuntime.Redstone;
    using UnityEngine;
    using static XPI.Cheat;
    
    using Download;
    using Table;

    public class TrainModuleSceneMediator : SceneMediator
    {
        /// <summary>
        /// Also used as the name of the GameObject that OnRegistered creates to host the download
        /// widget.
        /// </summary>
        public const string NAME = "TrainModuleSceneMediator";
        private readonly TrainModuleSceneView _view;
        private readonly SScene _sscene;
        private NativeProtocolProxy _nativeProxy;
        private SharjahEventProxy _sharjahProxy;
        private TrainModuleProxy _moduleProxy;
        private GameProxy _gameProxy;
        private NetworkStatusProxy _networkStatusProxy;
        
        private BackButtonWidget _backButton;
        private GameObject _backButtonPre;

        /// <summary>
        /// Only OnShowPageFinish changes this, so between a SHOW_PAGE notice and its finish notice
        /// it still names the page being left.
        /// </summary>
        private TrainModuleProxy.PageType _currentPageType;
        /// <summary>
        /// Written by OnShowPage and read by OnShowPageFinish. When true, the page had to be loaded
        /// asynchronously, so the finish step must also close the waiting UI and the mask.
        /// </summary>
        private bool _isShowAsync;

        /// <summary>
        /// Created in OnRegistered and used only by the cheat entry that downloads all sprites.
        /// </summary>
        private SegmentDownloadWidget _downloadWidget;

        /// <summary>
        /// Initial values for the cheat fields, copied from TrainingProxy when the cheat group is
        /// built.
        /// </summary>
        private bool _isCheat;
        private string _cheatSpriteId;
        /// <summary>
        /// Set only on TV, when OpenCursorCheck starts the Check coroutine.
        /// </summary>
        private ILRSCoroutine.CoroutineID _checkCoroutine;
        
        public TrainModuleSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            // An 'as' cast, so a view component of any other type leaves _view null instead of
            // throwing.
            _view = viewComponent as TrainModuleSceneView;
            _sscene = scene;
        }

        /// <summary>
        /// The TrainModuleProxy registered here is the one OnInitData later fetches by name.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            List<IProxy> proxies = new List<IProxy>();
            proxies.Add(new TrainModuleProxy());
            return proxies;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            // Returns null because this mediator registers no command types.
            return null;
        }
        
        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();
            notices.Add(AppCmd.EXIT_PARENT_CENTER);
            notices.Add(AppCmd.NEED_REFRESH_SCENE);
            notices.Add(ArCardCmds.NEED_REFRESH_SCENE);
            notices.Add(TrainModuleCmds.ENTER_MEMBER_CENTER);
            notices.Add(TrainModuleCmds.START_GAME);
            notices.Add(TrainModuleCmds.SHOW_PAGE);
            notices.Add(TrainModuleCmds.SHOW_PAGE_FINISH);
            notices.Add(TrainModuleCmds.REQUIRE_VIP);
            return notices;
        }

        /// <summary>
        /// Each case casts args to fixed types, so a sender passing other types causes an
        /// InvalidCastException. For example, SHOW_PAGE_FINISH needs a PageType followed by a
        /// Transform.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case AppCmd.EXIT_PARENT_CENTER:
                    OnExitParentCenter();
                    break;
                case AppCmd.NEED_REFRESH_SCENE:
                case ArCardCmds.NEED_REFRESH_SCENE:
                    ReInitScene();
                    break;
                case TrainModuleCmds.ENTER_MEMBER_CENTER:
                    OnEnterMemberCenter((bool)args[0]);
                    break;
                case TrainModuleCmds.START_GAME:
                    OnStartGame();
                    break;
                case TrainModuleCmds.SHOW_PAGE:
                    OnShowPage((TrainModuleProxy.PageType)args[0]);
                    break;
                case TrainModuleCmds.SHOW_PAGE_FINISH:
                    OnShowPageFinish((TrainModuleProxy.PageType)args[0], (Transform)args[1]);
                    break;
                case TrainModuleCmds.REQUIRE_VIP:
                    // REQUIRE_VIP may arrive without arguments; in that case it falls back to
                    // PopUpType.汉字复习.
                    if (args.Length != 0)
                    {
                        OnRequireVip((PopUpType)args[0]);
                    }
                    else
                    {
                        OnRequireVip(PopUpType.汉字复习);
                    }
                    break;
            }
        }

        /// <summary>
        /// Caches the proxies and clears TrainingProxy.autoData. The enter-module event is sent
        /// only when trainExerciseRoom is null and both hasEnterAuto and hasEnterStage are false.
        /// </summary>
        public override void OnInitData()
        {
            _nativeProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>(NativeProtocolProxy.NAME);
            _sharjahProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);
            _moduleProxy = AppCore.Facade.GetProxy<TrainModuleProxy>(TrainModuleProxy.NAME);
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>(NetworkStatusProxy.NAME);
            var proxy = AppCore.Facade.GetProxy<TrainingProxy>(TrainingProxy.NAME);
            proxy.autoData = null;
            if (proxy.trainExerciseRoom == null && !proxy.hasEnterAuto && !proxy.hasEnterStage)
            {
                _sharjahProxy.SendEnterModule(SharjahEventProxy.ModuleType.汉字复习);
            }
            // The native member-center callback registered here is removed again in OnRemoved.
            NativeCallbackInterface.RegisterHandler("MEMBER_CENTER_CALLBACK", MemberCenterCallback);
        }

        protected override void OnRegistered()
        {
            // In the editor or a debug build the cheat group is added. In every build a fresh
            // GameObject hosts the segment download widget.
            base.OnRegistered();
            if (XPI.Sys.Info.IsEditor || XPI.Sys.Info.IsDebugBuild)
            {
                CheatSprite();
            }
            GameObject go = new GameObject(NAME);
            _downloadWidget = AddWidget<SegmentDownloadWidget>(go.transform);
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            
            // Undoes what OnInitData and OnRegistered set up: the native callback, plus the cheat
            // group in editor or debug builds.
            NativeCallbackInterface.UnRegisterHandler("MEMBER_CENTER_CALLBACK", MemberCenterCallback);
            
            if (XPI.Sys.Info.IsEditor || XPI.Sys.Info.IsDebugBuild)
            {
                RemoveCheatSprite();
            }
        }

        private void MemberCenterCallback(BBJsonObject jsonObject)
        {
            // Re-announces this scene as active whenever the native member center reports back.
            SendNotification(AppCmd.SEND_ACTIVE_SCENE, ActiveSceneType.汉字复习);
        }
        
        public override void OnFinalCall()
        {
            // Loading the UI runs asynchronously, so the active-scene notice and the TV cursor
            // check start before the main page appears.
            LoadOtherUI();
            AppCore.Facade.SendNotification(AppCmd.SEND_ACTIVE_SCENE, ActiveSceneType.汉字复习);
            OpenCursorCheck();
        }

        private async void LoadOtherUI()
        {
            // Cancellation is suppressed so awaiting the mask cannot throw. The Destroyed checks
            // after each await stop the chain if the mediator is torn down while waiting.
            await AppCore.UI.ShowAsync(Main.UIs.FrmMask).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            var res = await AppCore.Res
                .LoadAsync<GameObject>("_com/prefab/backbutton.prefab", Token);
            if (Destroyed)
            {
                return;
            }

            // If the prefab load returns null, no page is ever requested and the scene stays on
            // the mask.
            if (res == null)
            {
                return;
            }

            // This holds the prefab only until the first OnShowPageFinish, which replaces it with
            // the instantiated button.
            _backButtonPre = res.Result;
            SendNotification(TrainModuleCmds.SHOW_PAGE, TrainModuleProxy.PageType.主界面);
        }

        private void OnClickBackButton()
        {
            // On TV, a back press is ignored while IsWindow reports an overlay or a foreign
            // remote-control manifest. The press is also ignored whenever the module proxy refuses
            // clicks.
            if (_moduleProxy.isTV && IsWindow())
            {
                return;
            }
            if (!_moduleProxy.CanClick()) {return;}
            // From the main page, back leaves the module: downloads stop, the map opens, the
            // finish event is sent and TrainingProxy is reset.
            if (_currentPageType == TrainModuleProxy.PageType.主界面)
            {
                AppCore.Facade.SendNotification(TrainModuleCmds.STOP_DOWNLOAD);
                SendNotification(AppCmd.OPEN_MAP, true);
                var model = AppCore.Facade.GetProxy<TrainingProxy>(TrainingProxy.NAME);
                _sharjahProxy.SendFinishModule(SharjahEventProxy.ModuleType.汉字复习);
                model.ReSet();
                return;
            }
            if (_currentPageType == TrainModuleProxy.PageType.练习库)
            {
                SendNotification(TrainModuleCmds.SHOW_PAGE, TrainModuleProxy.PageType.主界面);
                return;
            }
            // From 自选, back stops voices, clears autoData, returns to the main page and reports
            // the review loss. Pages without a case here do nothing on back.
            if (_currentPageType == TrainModuleProxy.PageType.自选)
            {
                Audio.Voice.StopAll(false, true);
                AppCore.Facade.GetProxy<TrainingProxy>(TrainingProxy.NAME).autoData = null;
                SendNotification(TrainModuleCmds.SHOW_PAGE,TrainModuleProxy.PageType.主界面);
                _sharjahProxy.SendReviewLoss(SharjahEventProxy.AutoReivewLink.选字, false);
            }
        }

        private void OnStartGame()
        {
            // isFinish is passed to the BGM notice and also picks the path. When true, EnterArCard
            // sends the Ready signal itself after loading; otherwise Ready is sent at once.
            bool isFinish = AppCore.Facade.GetProxy<ArCardCommonProxy>(ArCardCommonProxy.NAME)
                .IsFinishGame;
            SendNotification("audioplaymanagercmds_play_bgm", "trainmodule.seg/audio/bgm/bgmcgszb01090.ogg", BgmAudioType.Training, isFinish);
            if (isFinish)
            {
                EnterArCard();
            }
            else
            {
                AppCore.Caster.Send("TrainModuleScene.Ready");
            }
            // Starts the offline resource download only if it is not already present.
            if (!_nativeProxy.HasOffLineResource())
            {
                _nativeProxy.DownloadOffLineResource();
            }
            // Passing false means the cursor-lock config is also sent, not just the coroutine
            // stopped.
            CloseCursorCheck(false);
        }

        private async void EnterArCard()
        {
            // If the catalog fails to load, Ready is still sent so the scene proceeds without the
            // ArCard choose step. If the mediator is destroyed meanwhile, nothing is sent.
            bool isDownalad = await AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME).LoadSegmentCatalog("arcard", ProjectID.Main);
            if (Destroyed)
            {
                return;
            }
            
            if (!isDownalad)
            {
                AppCore.Caster.Send("TrainModuleScene.Ready");
                return;
            }

            AppCore.Facade.GetProxy<ArCardCommonProxy>(ArCardCommonProxy.NAME).BackArCardChoose();
            AppCore.Caster.Send("TrainModuleScene.Ready");
        }

        private void OnExitParentCenter()
        {
            // TrainModuleProxy.isVip holds the VIP status from an earlier point. Only when it
            // differs from GameProxy's current value is the whole scene reloaded; otherwise the
            // active-scene notice is resent.
            bool isVip = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).IsVip();
            bool isVipOld = _moduleProxy.isVip;
            if (isVip != isVipOld)
            {
                ReInitScene();
            }
            else
            {
                AppCore.Facade.SendNotification(AppCmd.SEND_ACTIVE_SCENE, ActiveSceneType.汉字复习);
            }
        }

        private async void OnRequireVip(PopUpType type)
        {
            bool isNeedShow = false;
            // The VIP window is shown only when the network is not Disconnected and the popup
            // config exists with DisplaySwitch on. In every other case the flow goes straight to
            // the member center with verification.
            if (_networkStatusProxy.CurrentStatus != NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                PopUpConfig config =  _gameProxy.GetPopUpConfig(type);
                if (config != null && config.DisplaySwitch)
                {
                    isNeedShow = true;
                }
            }

            if (isNeedShow)
            {
                // Maps the popup type to a member source. Any type other than the two listed falls
                // back to MemberSource.汉字复习.
                switch (type)
                {
                    case PopUpType.汉字复习_自选复习:
                        SendNotification(AppCmd.OPEN_VIP_WINDOW,MemberSource.汉字复习_自选复习);
                        break;
                    case PopUpType.汉字复习_专题练习:
                        SendNotification(AppCmd.OPEN_VIP_WINDOW,MemberSource.汉字复习_专题练习);
                        break;
                    default:
                        SendNotification(AppCmd.OPEN_VIP_WINDOW,MemberSource.汉字复习);
                        break;
                }
            }
            else
            {
                OnEnterMemberCenter(true);
            }
        }

        private void OnEnterMemberCenter(bool isVerfication)
        {
            if (isVerfication)
            { 
                // When GetAuditState is true, the verification window opens and is given
                // ENTER_MEMBER_CENTER as the notice that continues the flow. Without verification,
                // or with the audit state false, the member center opens directly.
                if (_nativeProxy.GetAuditState())
                {
                    AppCore.Facade.SendNotification(AppCmd.OPEN_VERIFICATION, TrainModuleCmds.ENTER_MEMBER_CENTER, false);
                }
                else
                {
                    EnterMemberCenter();
                }
            }
            else
            {
                EnterMemberCenter();
            }
        }
        
        private async void OnShowPage(TrainModuleProxy.PageType page)
        {
            // Requesting the page already shown is ignored. Comparing against _currentPageType is
            // what stops repeated requests during a switch from reopening the same page.
            if (page == _currentPageType)
            {
                return;
            }

            UIProfile newUIProfile = GetUIProfile(page);
            // An existing UI is shown synchronously. Otherwise the mask (and the waiting UI, if
            // the scene is ready) covers the async load, and OnShowPageFinish removes them.
            if (AppCore.UI.Exists(newUIProfile))
            {
                _isShowAsync = false;
                AppCore.UI.Show(newUIProfile);
            }
            else
            {
                _isShowAsync = true;
                _moduleProxy.OpenMask();

                if (SGlobal.CurrentScene.IsReady)
                {
                    AppCore.Facade.SendNotification(AppCmd.OPEN_WAITING_UI);
                }

                await AppCore.UI.ShowAsync(newUIProfile).SuppressCancellationThrow();
            }

        }

        private void OnShowPageFinish(TrainModuleProxy.PageType page, Transform pageTran)
        {
            // The first finish notice instantiates the prefab under the page transform, wraps it
            // in a widget and binds its click and TV handling. Later notices only reparent the
            // same button.
            if (_backButton == null)
            {
                _backButtonPre = GameObject.Instantiate(_backButtonPre, pageTran);
                _backButton = AddWidget<BackButtonWidget>(_backButtonPre.transform);
                _backButton.BindTVButton();
                _backButton.SetClickCallBack(OnClickBackButton);
                BindTVButton();
                // Safe-area adaptation is requested after every attach because the button's parent
                // changes with each page.
                SendNotification("screenadaptivecmds_adapt_ui",_backButton.transform.GetComponent<SafeAreaAdaptiveContainer>());
            }
            else
            {
                _backButton.transform.SetParent(pageTran);
                SendNotification("screenadaptivecmds_adapt_ui",_backButton.transform.GetComponent<SafeAreaAdaptiveContainer>());
            }
            
            UIProfile newUIProfile = GetUIProfile(page);
            UIProfile oldUIProfile = GetUIProfile(_currentPageType);
            
            // Both branches hide the old page when its profile differs and then record the new
            // page. For example, 主界面 to 练习库 loaded async hides FrmTrainMainPage, sends HIDE_PAGE
            // with 主界面, sets 练习库, then closes the waiting UI and mask.
            if (_isShowAsync)
            {
                if (newUIProfile != oldUIProfile)
                {
                    AppCore.UI.Hide(oldUIProfile);
                    SendNotification(TrainModuleCmds.HIDE_PAGE,_currentPageType);
                }
                _currentPageType = page;
                AppCore.Facade.SendNotification(AppCmd.CLOSE_WAITING_UI);
                _moduleProxy.CloseMask();
            }
            else
            {
                if (newUIProfile != oldUIProfile)
                {
                    AppCore.UI.Hide(oldUIProfile);
                    SendNotification(TrainModuleCmds.HIDE_PAGE,_currentPageType);
                }
                _currentPageType = page;
            }
        }
        
        private void ReInitScene()
        {
            // Reloading is skipped while any of the three ArCard windows is showing.
            bool isShowing = AppCore.UI.IsShowing(Main.UIs.WndArCardScan) 
                             || AppCore.UI.IsShowing(Main.UIs.WndArCardChoose) 
                             || AppCore.UI.IsShowing(Main.UIs.WndArCardShowing);
            if (isShowing)
            {
                return;
            }
            
            // Reloads this scene from TrainModuleSceneView.AB without unloading segment catalogs.
            AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME)
               .LoadSceneNotUnloadSegmentCatalog(TrainModuleSceneView.AB);
        }
        
        private void EnterMemberCenter()
        {
            // Always uses MemberSource.汉字复习 as the source, whichever popup type led here.
            _gameProxy.ToMemberCenter(MemberSource.汉字复习.ToString(), "VIP内容", "汉字训练", -1, "");
        }
        
        private UIProfile GetUIProfile(TrainModuleProxy.PageType page)
        {
            // Any page other than 自选 and 练习库 maps to the main page UI, so OnShowPageFinish sees
            // such pages as the same profile as 主界面.
            switch (page)
            {
                case TrainModuleProxy.PageType.自选:
                    return Main.UIs.FrmTrainAutoPage;
                case TrainModuleProxy.PageType.练习库:
                    return Main.UIs.FrmTrainExercisePage;
                default:
                    return Main.UIs.FrmTrainMainPage;
            }
        }
        
        //作弊选择精灵
        private void CheatSprite()
        {
            // Builds the debug cheat group from TrainingProxy's current values. The options list
            // holds every SpriteData ID. The toggle and list handlers write their choices straight
            // back to TrainingProxy.
            var model = AppCore.Facade.GetProxy<TrainingProxy>(TrainingProxy.NAME);
            _isCheat = model.isCheatSprite;
            _cheatSpriteId = model.cheatSpriteId;
            var data = Hotfix.Table.Finder.All<SpriteData>();
            List<string> options = new List<string>();
            for (int i = 0; i < data.Count; i++)
            {
                options.Add(data[i].ID);
            }
            ICheatGroup groupA = GetGroup("专题训练设置精灵");
            groupA.AddCheat(Entry.Button("下载所有精灵", () => DownloadAllSprites(options)));
            groupA.AddCheat(Entry.BoolField("是否作弊", _isCheat, SetCheatState, false));
            groupA.AddCheat(Entry.ListOptionsField("精灵ID", _cheatSpriteId, options,
                SetCheatSpriteId));
        }

        private void RemoveCheatSprite()
        {
            // Clears the whole group by its name, removing the three entries added in CheatSprite.
            GetGroup("专题训练设置精灵").Clear();
        }
        
        private void DownloadAllSprites(List<string> options)
        {
            var sprites = AppCore.Facade.GetProxy<SegmentProxy>(SegmentProxy.NAME).GetSpriteSegmentNames(options);
            var downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>(SegmentDownloadProxy.NAME);
            bool needDownload = false;
            // The scan stops at the first segment needing an update. If one is found, every sprite
            // segment is passed to the download, not only the outdated ones.
            for (int i = 0; i < sprites.Count; i++)
            {
                if (downloadProxy.CheckNeedUpdateSegment(sprites[i]))
                {
                    needDownload = true;
                    break;
                }
            }
            if (needDownload)
            {
                var names = sprites.ToArray();
                _downloadWidget.Init(names, null, null, DownloadAllSpritesDone);
                SendNotification(SegmentDownloadManageCmds.DOWNLOAD_SEGMENT, names);
            }
            else
            {
                // With nothing to download, completion is reported at once as a success.
                DownloadAllSpritesDone(null);
            }
        }

        private void DownloadAllSpritesDone(Exception exception)
        {
            // A null exception means success; anything else is turned into a toast message.
            if (exception == null)
            {
                XPI.Log.Info("------精灵已下载完毕------", Color.green);   
            }
            else
            {
                SendNotification(AppCmd.SHOW_TOAST,
                    ChineseCharacterUtility.GetDownloadExTip(exception));
            }
        }
        
        private void SetCheatSpriteId(string id)
        {
            AppCore.Facade.GetProxy<TrainingProxy>(TrainingProxy.NAME).cheatSpriteId = id;
        }

        private void SetCheatState(bool isCheat)
        {
            AppCore.Facade.GetProxy<TrainingProxy>(TrainingProxy.NAME).isCheatSprite = isCheat;
        }
        
        public override void OnPrepareDispose()
        {
            base.OnPrepareDispose();
            // Passing true stops the cursor coroutine without sending the cursor-lock config, and
            // the cursor visibility flag is then reset directly.
            UnBindTVButton();
            CloseCursorCheck(true);
            RemoteControlManager.IsShowCursor = false;
        }
        
        private void OpenCursorCheck()
        {
            // The cursor check exists only on TV. The coroutine is attached to the current scene,
            // which runs it every frame.
            if (!_moduleProxy.isTV)
            {
                return;
            }
            _checkCoroutine = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, Check());
        }
        
        private void CloseCursorCheck(bool isDispose)
        {
            if (!_moduleProxy.isTV)
            {
                return;
            }

            // _checkCoroutine stays set after removal. The null-conditionals cover a missing scene
            // or coroutine runner during teardown.
            if (_checkCoroutine != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_checkCoroutine);
            }

            if (!isDispose)
            {
                SendNotification(TVRemoteControllerCmds.SET_CURSOR_LOCK_CONFIG, TVRemoteProxy.DefaultManifestName, CursorLockConfig.ShouldHide);
            }
        }

        /// <summary>
        /// Loops forever, resetting RemoteControlManager.IsShowCursor to false once per frame,
        /// until CloseCursorCheck removes it.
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

        private void BindTVButton()
        {
            if (!_moduleProxy.isTV)
            {
                return;
            }
            var flag = _moduleProxy.IsDownloadBaseAsset;
            // Registers the back button with the default remote-control manifest at index 0.
            SendNotification(TVRemoteControllerCmds.ADD_BUTTON, TVRemoteProxy.DefaultManifestName, 0, _backButton.BackButton.gameObject);
        }

        private void UnBindTVButton()
        {
            // Also returns when no back button exists yet, for example when the scene is disposed
            // before any page finished showing.
            if (!_moduleProxy.isTV || _backButton == null)
            {
                return;
            }
            SendNotification(TVRemoteControllerCmds.REMOVE_BUTTON, TVRemoteProxy.DefaultManifestName, 0, _backButton.BackButton.gameObject);
        }
        
        private bool IsWindow()
        {
            // Returns true if another manifest is active, one of the listed windows is showing, or
            // the cursor is configured not to hide. Only false lets a TV back press go through.
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return true;
            }

            if (AppCore.UI.IsShowing(Main.UIs.WndTrainSettingWindow))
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
            
            if (RemoteControlManager.CurrentManifest.cursorLockConfig == CursorLockConfig.ShouldNotHide)
            {
                return true;
            }
            
            return false;
        }
    }
}
