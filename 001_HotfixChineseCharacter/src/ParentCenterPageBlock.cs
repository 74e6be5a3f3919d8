/*
 * Drives the parent-center window by turning notifications into page, login and native-protocol
 * actions. It registers its own ParentCenterProxy and listens to a fixed list of notice names;
 * HandleNotices sends each one to a page widget, the native protocol, or the login/logout and
 * baby-info requests. Each page widget is built from its prefab the first time it is opened and
 * reselected after that. The current page is kept in _lastSelectPage and raised above the white
 * background and card button. Opening a page first checks whether the parentcenter segment needs
 * updating, and if it does, shows a no-resource page until the download-finish notice reopens the
 * remembered page. OnRegistered must run before any notice arrives, because it fetches the shared
 * proxies the handlers use.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.ScreenAdapter;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.ParentCenter;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class ParentCenterPageBlock : BlockMediator
    {
        public const string NAME = nameof(ParentCenterPageBlock);

        /// <summary>
        /// Page currently shown. It is null before the first page opens and after the close notice.
        /// Refresh, ReLoad and UnSelect calls from notices go to it.
        /// </summary>
        private ParentCenterViewBaseWidget _lastSelectPage;
        /// <summary>
        /// Each page widget stays null until its prefab is first loaded, then is kept and
        /// reselected on later opens.
        /// </summary>
        private AccountViewWidget _accountView;
        private SettingViewWidget _settingView;
        private ReportVierwWidget _reportVierw;
        private DownloadViewWidget _downloadView;
        private SkipWordViewWidget _skipWordView;
        /// <summary>
        /// Created in OnRegistered on the view's SettingTip, so unlike the page widgets it exists
        /// as soon as the block is registered.
        /// </summary>
        private SettingInfoWidget _settingInfoWidget;
        private NoResourceViewWidget _noResourceView;


        /// <summary>
        /// Shared proxies fetched by name from the facade in OnRegistered. _parentCenterProxy is
        /// the exception: RegisterProxies creates it.
        /// </summary>
        private GameProxy _gameProxy;
        private StorageBabyInfoProxy _babyInfoProxy;
        private NativeProtocolProxy _protocol;
        private NetworkMessageProxy _networkMessageProxy;
        private NetworkStatusProxy _networkStatusProxy;
        private ParentCenterProxy _parentCenterProxy;
        private SegmentProxy _segmentProxy;
        private SegmentDownloadProxy _downloadProxy;
        private AssetUtilityProxy _assetUtilityProxy;

        private UI_Wnd_ParentCenterView _view;

        /// <summary>
        /// True from the show notice until the close or force-logout notice. It decides whether
        /// force logout sends the exit command and whether a login shows the recommend ad.
        /// </summary>
        private bool _isInParentCenter = false;
        /// <summary>
        /// Taken from IsLoginAccount when the center opens, so the login-success notice can tell a
        /// new login made inside the center from an existing one.
        /// </summary>
        private bool _isLoginSuccess = false;
        /// <summary>
        /// Once true, OpenView skips the segment update check for the rest of this block's life.
        /// </summary>
        private bool _isDownloadSuccess = false;

        /// <summary>
        /// Page the user asked for while segment resources were missing. The download-finish notice
        /// reopens it.
        /// </summary>
        private ParentCenterPages _tempPage = ParentCenterPages.None;

        /// <summary>
        /// Limits CheckRefreshBabyInfo to one BabyInfoRequest per visit. The close notice and a
        /// failed request reset it.
        /// </summary>
        private bool _isRefreshBabyInfo = false;

        /// <summary>
        /// NAME is passed to the base class as this block's name.
        /// </summary>
        public ParentCenterPageBlock() : base(NAME)
        {
        }

        /// <summary>
        /// The proxy is both kept in a field and returned, so the base can register it.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            _parentCenterProxy = new ParentCenterProxy();

            List<IProxy> proxies = new List<IProxy>();
            proxies.Add(_parentCenterProxy);
            return proxies;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            // This block registers no commands.
            return null;
        }

        /// <summary>
        /// Each name listed here is matched by a case in HandleNotices.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();
            notices.Add("appcmd_click_parent_center_menu");
            notices.Add("appcmd_parent_center_login_out");
            notices.Add("appcmd_login_success");
            notices.Add("appcmd_update_account_info");
            notices.Add("nativeloginmanagercmds_auto_login_update_baby_game_data");
            notices.Add("appcmd_force_logout");
            notices.Add("appcmd_on_show_parent");
            notices.Add("appcmd_on_close_parent");
            notices.Add("parentcenterpagecmds_show_setting_vip");
            notices.Add("parentcenterpagecmds_confirm_change_baby");
            notices.Add("parentcenterpagecmds_show_setting_info");
            notices.Add("parentcenterpagecmds_refresh_account_view");
            notices.Add("parentcenterpagecmds_save_night_set");
            notices.Add("parentcenterpagecmds_save_duration_set");
            notices.Add("parentcenterpagecmds_save_hl_duration_set");
            notices.Add("parentcenterpagecmds_course_net_verification");
            notices.Add("parentcenterpagecmds_clear_verify_confirm");
            notices.Add("networkstatuscmds_network_connected");
            notices.Add("networkstatuscmds_network_disconnected");
            notices.Add("skiptablecmds_close_table");
            notices.Add("parentcenterpagecmds_enter_word_item");
            notices.Add("parentcenterpagecmds_refresh_user_head");
            notices.Add("parentcenterpagecmds_confirm_unbind_hms_account");
            notices.Add("parentcenterpagecmds_parentcenter_download_finish");
            notices.Add("parentcenterpagecmds_parentcenter_download_check");
            notices.Add("parentcenterpagecmds_parentcenter_verify_password_set");
            notices.Add("parentcenterpagecmds_parentcenter_verify_password_set_fail");
            
            return notices;
        }

        /// <summary>
        /// The layout of args depends on the notice. Only the show and close cases catch a bad
        /// cast; the other casts throw if a sender passes a different shape.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "appcmd_click_parent_center_menu":
                    // args[0] is the page and args[1] is whether its menu toggle is now on.
                    ParentCenterPages target = (ParentCenterPages)args[0];
                    bool isOn = (bool)args[1];
                    ChangePageView(target, isOn);
                    break;
                case "appcmd_parent_center_login_out":
                    // The logout itself may finish later through network callbacks, but the local
                    // login flag is cleared at once.
                    LoginOutAction();
                    _isLoginSuccess = false;
                    break;
                case "appcmd_force_logout":
                    // A forced logout sends the exit command and restarts the rest timer only when
                    // the center is open, so nothing is sent to the native side otherwise.
                    _gameProxy.SetShowParentCenterInfix(false);
                    if (_isInParentCenter) //在家长中心才发送口令
                    {
                        _protocol.ExitGameParentCenter();
                        _protocol.StartRestTimer();
                    }

                    _isInParentCenter = false;
                    // Redraws the current page in its logged-out state. The page stays selected.
                    _lastSelectPage?.Refresh();
                    break;
                case "appcmd_on_close_parent":
                    // Resetting these flags lets the next visit run the baby-info refresh again.
                    _isInParentCenter = false;
                    _isRefreshBabyInfo = false;
                    _lastSelectPage?.UnSelect();
                    _lastSelectPage = null;
                    CloseView();
                    // Unlike force logout, closing always sends the exit command.
                    _protocol.ExitGameParentCenter();
                    _gameProxy.SetShowParentCenterInfix(false);
                    // When args[1] is true the rest timer is left alone. If args[1] is missing or
                    // not a bool, the catch logs the error and restarts the timer anyway.
                    try
                    {
                        if (!(bool)args[1])
                        {
                            _protocol.StartRestTimer();
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(e.Message);
                        _protocol.StartRestTimer();
                    }

                    break;
                case "appcmd_on_show_parent":
                    // When args[0] is true the rest timer keeps running. A missing or wrong-typed
                    // argument falls back to pausing it.
                    _protocol.EnterGameParentCenter();
                    try
                    {
                        if (!(bool)args[0])
                        {
                            _protocol.PauseRestTimer();
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(e.Message);
                        _protocol.PauseRestTimer();
                    }

                    // Runs before _isInParentCenter and _isLoginSuccess are set for this visit.
                    CheckRefreshBabyStatusInfo();
                    if (_gameProxy.IsShowParentCenterInfix && !ChineseCharacterUtility.IsForeignChannel())
                    {
                        // The review prompt is shown only when the game proxy's infix flag is set
                        // and the channel is not foreign.
                        _protocol.OpenAppReview(1, "家长中心");
                    }

                    _isInParentCenter = true;
                    // This snapshot is what the login-success case compares against.
                    _isLoginSuccess = _gameProxy.IsLoginAccount();
                    break;
                case "appcmd_login_success":
                    // The ad is shown only when the login flag moves from false to true while the
                    // center is open; a repeat success notice does nothing more.
                    if (_isInParentCenter && !_isLoginSuccess)
                    {
                        _protocol.ShowRecommendAd("rec_ad_pc_login");
                    }

                    _isLoginSuccess = true;
                    // The current page is reloaded, not just refreshed, after a login.
                    _lastSelectPage?.ReLoad();
                    break;
                case "appcmd_update_account_info":
                case "nativeloginmanagercmds_auto_login_update_baby_game_data":
                    _lastSelectPage?.ReLoad();
                    break;
                case "parentcenterpagecmds_show_setting_vip":
                    // args[0] says whether the setting needs VIP; ShowVipTip picks the VIP or the
                    // login window from it.
                    bool isNeedVip = (bool)args[0];
                    ShowVipTip(isNeedVip);
                    break;
                case "parentcenterpagecmds_show_setting_info":
                    // args[0] is the item type and args[1] is the screen position where the info
                    // tip appears.
                    SetItemType type = (SetItemType)args[0];
                    Vector3 showPosition = (Vector3)args[1];
                    ShowSettingInfo(type, showPosition);
                    break;
                case "networkstatuscmds_network_connected":
                    // Only the settings, account and report pages are told about connectivity, and
                    // only those already loaded.
                    _settingView?.ChangeNetConnect(true);
                    _accountView?.ChangeNetConnect(true);
                    _reportVierw?.ChangeNetConnect(true);
                    break;
                case "networkstatuscmds_network_disconnected":
                    _settingView?.ChangeNetConnect(false);
                    _accountView?.ChangeNetConnect(false);
                    _reportVierw?.ChangeNetConnect(false);
                    break;
                case "parentcenterpagecmds_confirm_change_baby":
                    _accountView?.ConfirmChangeBaby();
                    break;
                case "parentcenterpagecmds_refresh_account_view":
                    _accountView?.Refresh();
                    break;
                case "parentcenterpagecmds_save_night_set":
                    _settingView.SaveNightSet();
                    break;
                case "parentcenterpagecmds_save_duration_set":
                    _settingView.SaveDurationSet();
                    break;
                case "parentcenterpagecmds_save_hl_duration_set":
                    _settingView.SaveHlDurationSet();
                    break;
                case "parentcenterpagecmds_course_net_verification":
                    _downloadView.VerificationDownload();
                    break;
                case "parentcenterpagecmds_clear_verify_confirm":
                    _downloadView.VerifyClearConfirm();
                    break;
                case "skiptablecmds_close_table":
                    // args[1] is the module the skip table belongs to, so tables from other
                    // modules are ignored. args[0] is passed on to the settings page.
                    if ((SharjahEventProxy.ModuleType)args[1] == SharjahEventProxy.ModuleType.家长中心)
                    {
                        bool isOpenParentCenter = (bool)args[0];
                        _settingView.CloseSkipTable(isOpenParentCenter);
                    }

                    break;
                case "parentcenterpagecmds_enter_word_item":
                    _skipWordView.OnClickWordItem(args[0].ToString());
                    break;
                case "parentcenterpagecmds_refresh_user_head":
                    _accountView?.RefreshUserHead(args[0].ToString());
                    break;
                case "parentcenterpagecmds_confirm_unbind_hms_account":
                    ConfirmUnBindHuaWeiAccount();
                    break;
                case "parentcenterpagecmds_parentcenter_download_finish":
                    // Reopens the page saved when resources were missing. It goes through the
                    // segment check again, which now normally passes.
                    OpenView(_tempPage);
                    break;
                case "parentcenterpagecmds_parentcenter_download_check":
                    // The no-resource page starts the download only if it has been loaded.
                    _noResourceView?.DownloadResource();
                    break;
                case "parentcenterpagecmds_parentcenter_verify_password_set":
                    _settingView.SaveVerifyPasswordSuccess((string)args[0]);
                    break;
                case "parentcenterpagecmds_parentcenter_verify_password_set_fail":
                    _settingView.SaveVerifyPasswordFail();
                    break;
            }
        }

        protected override void OnRegistered()
        {
            // The view component must be a UI_Wnd_ParentCenterView. The child download block is
            // registered on the same view.
            _view = ViewComponent as UI_Wnd_ParentCenterView;
            RegisterBlock<ParentCenterDownloadBlock>(_view);
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _protocol = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            _networkMessageProxy = AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy");
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            _babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
            _segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
            _downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            _assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            // The settings info tip is parented to the view's SettingTip object.
            _settingInfoWidget = AddWidget<SettingInfoWidget>(_view.SettingTip.transform);
        }

        protected override void OnRemoved()
        {
        }

        private void ConfirmUnBindHuaWeiAccount()
        {
            _accountView.ConfirmUnBindHuaWeiAccount();
        }

        private void CloseView()
        {
            // Only the report page is told that the center closed.
            _reportVierw?.CloseCenter();
        }

        private void ChangePageView(ParentCenterPages page, bool isOn)
        {
            // None is ignored, so a menu event without a page changes nothing.
            if (page == ParentCenterPages.None)
            {
                return;
            }

            // Turning a toggle on opens that page. Turning it off unselects whichever page is
            // current.
            if (isOn)
            {
                OpenView(page);
            }
            else
            {
                CloseView(page);
            }
        }

        private async void OpenView(ParentCenterPages page)
        {
            // The waiting UI opens before anything is awaited. Each loading path is responsible
            // for closing it.
            SendNotification("appcmd_open_waiting_ui");

            // The enum default and None both skip the resource check and go straight to LoadView.
            if (page == default(ParentCenterPages) || page == ParentCenterPages.None)
            {
                LoadView(page);
            }
            else
            {
                //判断中身资源是否下载完成，如果没有下载完成则下载并停留到下载界面
                if (!_isDownloadSuccess && _downloadProxy.CheckNeedUpdateSegmentAll(_segmentProxy.GetParentCenterSegs()))
                {
                    // The requested page is saved so that the download-finish notice can reopen it
                    // after the no-resource page has fetched the segments.
                    _tempPage = page;
                    LoadNoResourceView();
                }
                else
                {
                    // Once resources are present, the no-resource page is hidden and later opens
                    // skip the check. Cancellation of the catalog load is swallowed, so LoadView
                    // still runs.
                    _noResourceView?.UnSelect();
                    _isDownloadSuccess = true;
                    _assetUtilityProxy.CheckLoadKaiFont();
                    await _assetUtilityProxy.LoadSegmentCatalog("parentcenter").SuppressCancellationThrow();
                    LoadView(page);
                }
            }
        }

        /// <summary>
        /// 加载无资源界面
        /// </summary>
        private async void LoadNoResourceView()
        {
            // The no-resource page is built once from its prefab. If the load gives nothing, the
            // waiting UI is closed here instead.
            if (_noResourceView == null)
            {
                var loadResult =
                    await LoadView("_com#accountcenter/prefab/noresourceview.prefab").SuppressCancellationThrow();
                var go = loadResult.Result;
                if (go != null)
                {
                    _noResourceView = AddWidget<NoResourceViewWidget>(go.transform);
                    _noResourceView.Select();
                }
                else
                {
                    SendNotification("appcmd_close_waiting_ui");
                }
            }
            else
            {
                _noResourceView.Select();
            }

            // Calling SetAsLastSibling in this order leaves the order White_Bg, then Card_btn,
            // then the page, so the page draws on top with the card button just under it.
            _lastSelectPage = _noResourceView;
            _view.White_Bg.transform.SetAsLastSibling();
            _view.Card_btn.transform.SetAsLastSibling();
            _lastSelectPage?.transform.SetAsLastSibling();
        }

        /// <summary>
        /// 加载对应的界面
        /// page界面的枚举
        /// </summary>
        /// <param name="page"></param>
        private async void LoadView(ParentCenterPages page)
        {
            // Every case follows one pattern: load the prefab on first use, create and select the
            // widget or reselect it, make it the current page, then reorder the siblings. Pages
            // under parentcenter.seg are loaded only after OpenView has loaded that segment's
            // catalog.
            switch (page)
            {
                case ParentCenterPages.学习设置:
                    if (_settingView == null)
                    {
                        // The load goes through SuppressCancellationThrow. A cancelled load yields
                        // a null Result and takes the same branch as a failed one.
                        var loadResult = await LoadView("parentcenter.seg/prefab/settingview.prefab")
                            .SuppressCancellationThrow();
                        var go = loadResult.Result;
                        if (go != null)
                        {
                            _settingView = AddWidget<SettingViewWidget>(go.transform);
                            _settingView.Select();
                        }
                    }
                    else
                    {
                        _settingView.Select();
                    }

                    _lastSelectPage = _settingView;
                    _view.White_Bg.transform.SetAsLastSibling();
                    _view.Card_btn.transform.SetAsLastSibling();
                    _lastSelectPage?.transform.SetAsLastSibling();
                    SendNotification("appcmd_close_waiting_ui");

                    break;
                case ParentCenterPages.账户中心:
                    if (_accountView == null)
                    {
                        var loadResult = await LoadView("_com#accountcenter/prefab/accountview.prefab")
                            .SuppressCancellationThrow();
                        var go = loadResult.Result;
                        if (go != null)
                        {
                            _accountView = AddWidget<AccountViewWidget>(go.transform);
                            _accountView.Select();
                        }

                        // Only after the account page is first created does this path wait 0.3
                        // seconds before reordering and refreshing baby info. Reopening skips the
                        // wait.
                        await UniTask.DelaySeconds(0.3f);
                    }
                    else
                    {
                        _accountView.Select();
                    }

                    _lastSelectPage = _accountView;
                    _view.White_Bg.transform.SetAsLastSibling();
                    _view.Card_btn.transform.SetAsLastSibling();
                    _lastSelectPage?.transform.SetAsLastSibling();
                    // The VIP baby-info refresh is started only from the account page.
                    CheckRefreshBabyInfo();
                    SendNotification("appcmd_close_waiting_ui");
                    
                    break;
                case ParentCenterPages.每日报告:
                    if (_reportVierw == null)
                    {
                        var loadResult = await LoadView("parentcenter.seg/prefab/reportvierw.prefab")
                            .SuppressCancellationThrow();
                        var go = loadResult.Result;
                        if (go != null)
                        {
                            _reportVierw = AddWidget<ReportVierwWidget>(go.transform);
                            _reportVierw.Select();
                        }
                        else
                        {
                            // On this page, the waiting UI is closed here only when the prefab
                            // fails to load.
                            SendNotification("appcmd_close_waiting_ui");
                        }
                    }
                    else
                    {
                        _reportVierw.Select();
                    }

                    _lastSelectPage = _reportVierw;
                    _view.White_Bg.transform.SetAsLastSibling();
                    _view.Card_btn.transform.SetAsLastSibling();
                    _lastSelectPage?.transform.SetAsLastSibling();
                    break;
                case ParentCenterPages.离线缓存:
                    if (_downloadView == null)
                    {
                        var loadResult = await LoadView("parentcenter.seg/prefab/downloadview.prefab")
                            .SuppressCancellationThrow();
                        var go = loadResult.Result;
                        if (go != null)
                        {
                            _downloadView = AddWidget<DownloadViewWidget>(go.transform);
                            _downloadView.Select();
                        }
                        else
                        {
                            // As with the report page, the waiting UI is closed here only on a
                            // failed load.
                            SendNotification("appcmd_close_waiting_ui");
                        }
                    }
                    else
                    {
                        _downloadView.Select();
                    }

                    _lastSelectPage = _downloadView;
                    _view.White_Bg.transform.SetAsLastSibling();
                    _view.Card_btn.transform.SetAsLastSibling();
                    _lastSelectPage?.transform.SetAsLastSibling();
                    break;
                case ParentCenterPages.跳字设置:
                    if (_skipWordView == null)
                    {
                        var loadResult = await LoadView("parentcenter.seg/prefab/skipwordview.prefab")
                            .SuppressCancellationThrow();
                        var go = loadResult.Result;
                        if (go != null)
                        {
                            _skipWordView = AddWidget<SkipWordViewWidget>(go.transform);
                            _skipWordView.Select();
                        }
                    }
                    else
                    {
                        _skipWordView.Select();
                    }

                    // The skip-word page closes the waiting UI whether or not its prefab loaded.
                    _lastSelectPage = _skipWordView;
                    _view.White_Bg.transform.SetAsLastSibling();
                    _view.Card_btn.transform.SetAsLastSibling();
                    _lastSelectPage?.transform.SetAsLastSibling();
                    SendNotification("appcmd_close_waiting_ui");
                    break;
            }
        }

        private async UniTask<GameObject> LoadView(string path)
        {
            // The load uses the block's Token, so removing the block can cancel it.
            var loadRes = await AppCore.Res.LoadAsync<GameObject>(path, Token);
            if (loadRes != null)
            {
                // The instance is parented under Page_parent, so every page shares that container
                // and its sibling order.
                return GameObject.Instantiate(loadRes.Result, _view?.Page_parent.transform);
            }

            return null;
        }

        /// <summary>
        /// Only the current page is unselected; _lastSelectPage is kept, so it can be reselected or
        /// refreshed later.
        /// </summary>
        private void CloseView(ParentCenterPages page)
        {
            if (_lastSelectPage == null)
            {
                return;
            }

            _lastSelectPage.UnSelect();
        }

        private void ShowVipTip(bool isNeedVip)
        {
            // The VIP window opens only when VIP is needed and an account is logged in. Every
            // other case, including when VIP is not needed, opens the login window.
            if (isNeedVip && _gameProxy.IsLoginAccount())
            {
                SendNotification("appcmd_open_vip_window", MemberSource.家长中心_学习设置);
            }
            else
            {
                SendNotification("appcmd_open_login",
                    LoginSource.家长中心学习设置弹窗.ToString());
            }
        }

        private void ShowSettingInfo(SetItemType type, Vector3 position)
        {
            _settingInfoWidget.Show(type, position);
        }

        private void LoginOutAction()
        {
            // When offline, or when no baby is chosen (id 0 or below), the account is cleared
            // locally with no server call.
            if (!_networkStatusProxy.CheckNetworkConnected() || _gameProxy.ChooseBabyId <= 0)
            {
                ClearAccount();
                return;
            }

            // The waiting UI opened here is closed by ClearAccount, which runs from either network
            // callback.
            SendNotification("appcmd_open_waiting_ui", "正在清理缓存...", true);
            var request = new OfflineBabyRequest();
            request.babyID = _gameProxy.ChooseBabyId.ToString();
            // Both the success and the failure callback call ClearAccount, so logout completes
            // whatever the server answers.
            _networkMessageProxy.SendGameMessage(request, OfflineSuccess, OfflineFail);
        }

        private void ClearAccount()
        {
            // The native logout event is sent only if the event proxy is registered; the
            // null-conditional skips it otherwise.
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")
                ?.SendLoginNativeLogout("家长中心-退出登录");
            _gameProxy.LoginOut(true);

            SendNotification("appcmd_login_logout");
            SendNotification("appcmd_close_waiting_ui");
            // The current page redraws in its logged-out state.
            _lastSelectPage?.Refresh();
        }

        #region 强制刷新

        /// <summary>
        /// 强制刷新 宝贝信息
        /// </summary>
        private void CheckRefreshBabyStatusInfo()
        {
            // With no connection, neither the user info nor the baby status is refreshed.
            if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                return;
            }

            if (_gameProxy.IsLoginAccount())
            {
                _protocol.RefreshUserInfo();
            }

            // The baby request is skipped when no baby is stored or when neither the avatar nor
            // the nickname status flag is set. For example, BabyId 0 returns here, and BabyId 5
            // with both flags false also returns.
            if (_babyInfoProxy.BabyId == 0 || (!_babyInfoProxy.AvatarStatus && !_babyInfoProxy.NickNameStatus))
            {
                return;
            }

            var request = new GetSimpleBabyRequest();
            request.babyID = _babyInfoProxy.BabyId.ToString();
            _networkMessageProxy.SendGameMessage(request, GetSimpleBabyInfoSuccess);
        }

        private void GetSimpleBabyInfoSuccess(Babybus.Uno.BBJsonObject bbJsonObject)
        {
            // The response can arrive after the block is destroyed. Then it is dropped.
            if (Destroyed)
            {
                return;
            }

            var babyInfoResult = new SimpleBabyInfoResult(bbJsonObject);
            _babyInfoProxy?.UpdateStatus(babyInfoResult);
            _lastSelectPage?.Refresh();
        }

        private void CheckRefreshBabyInfo()
        {
            // A request already sent this visit blocks another one until close or failure resets
            // the flag.
            if (_isRefreshBabyInfo)
            {
                return;
            }

            if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                return;
            }

            // The request is sent only for a VIP account logged in with a baby and holding fewer
            // than 3 babies. For example, a count of 2 sends the request and a count of 3 returns.
            if (!_gameProxy.IsVip() || !_gameProxy.IsLoginBaby() || _gameProxy.GetBabyCount() >= 3)
            {
                return;
            }

            // The flag is set before sending, so opening the account page again while waiting does
            // not send a second request.
            _isRefreshBabyInfo = true;

            var request = new BabyInfoRequest();
            _networkMessageProxy.SendGameMessage(request, GetBabyInfoSuccess, GotBabyInfoFail);
        }

        private void GetBabyInfoSuccess(Babybus.Uno.BBJsonObject bbJsonObject)
        {
            // The result is dropped if the block is gone or the login state is no longer 登录成功, for
            // example after a logout while the request was pending.
            if (Destroyed || _gameProxy.loginState != LoginState.登录成功)
            {
                return;
            }

            var babyInfoResult = new BabyInfoResult(bbJsonObject);
            _gameProxy.SetBabyInfo(babyInfoResult);
            _lastSelectPage?.Refresh();
        }

        private void GotBabyInfoFail(string code, string msg)
        {
            if (Destroyed)
            {
                return;
            }

            // Clearing the flag lets the next account-page open try again.
            _isRefreshBabyInfo = false;
            Log.Info($"GetBabyInfoFail: {code} - {msg}");
        }

        private void OfflineSuccess(Babybus.Uno.BBJsonObject bbJsonObject)
        {
            // A successful offline call ends in the same local logout as the failure path.
            ClearAccount();
        }

        private void OfflineFail(string code, string msg)
        {
            // A failed offline call still logs the account out locally.
            ClearAccount();
        }

        #endregion
    }
}
