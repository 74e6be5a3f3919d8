/*
 * Runs the app's native login flow as a mediator block. Notices and native callbacks start the
 * flow, and native user data is read from _protocolProxy and stored in _accountDataProxy. The
 * block then asks the server for the baby list and picks a baby in one of three ways: by itself,
 * after a heartbeat check, or through WndChooseBaby. It selects that baby on the server, sets up
 * _gameProxy for play, and requests the baby's game data. _gameProxy.loginState is the shared
 * state machine that every step reads and writes. OnRegistered must run before any notice or
 * callback, because it is what fills the proxy fields.
 */
using System;
using System.Collections.Generic;
using Babybus.CodingTools;
using PureMVC.Interfaces;
using XPI;
using App.Main;
using UnityEngine;
using Babybus.Uno;
using Babybus.Evo.Product;


namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Mediator registered under NAME. The state kept in its fields lives across one login attempt
    /// and, for the flags, across the whole session.
    /// </summary>
    public class NativeLoginManagerBlock : BlockMediator
    {
        public const string NAME = "NativeLoginManagerBlock";
        NetworkStatusProxy _networkStatusProxy;
        NetworkMessageProxy _networkMessageProxy;
        StorageAccountDataProxy _accountDataProxy;
        StorageBabyInfoProxy _babyInfoProxy;
        NativeProtocolProxy _protocolProxy;
        GameProxy _gameProxy;
        /// <summary>
        /// Id sent in SelectBabyRequest and HeartbeatRequest. It is set from a single-baby list,
        /// from the last chosen baby, or from _gameProxy.ChooseBabyId. A value of 0 or less is
        /// never sent; RequestSelectBaby turns it into a "-998" failure instead.
        /// </summary>
        int _chooseBabyId;
        /// <summary>
        /// Toggled by appcmd_on_show_parent and appcmd_on_close_parent. While it is true, scene
        /// refreshes in NoBabyLogin, LoginFail and AccountDataChange are skipped or replaced by an
        /// account-info update.
        /// </summary>
        bool _isOpenParentCenter = false;
        /// <summary>
        /// Set only by nativeloginmanagercmds_start_game and never cleared here. Until it is set,
        /// native login-state changes are ignored and VIP changes trigger no in-game refresh.
        /// </summary>
        bool _isStartGame = false;
        /// <summary>
        /// Snapshot of whether loginState was 自动登录中. Failure paths take it before LoginFail resets
        /// the state to None, and LoginFail then reads it to decide on logout and scene refresh.
        /// </summary>
        bool _isAutoLogin = false;
        NativeLoginProxy _loginProxy;
        public NativeLoginManagerBlock() : base(NAME)
        {
        }

        /// <summary>
        /// Creates _loginProxy, which OnLoginSuccess later relies on for SetLearningSetTemp. The
        /// framework registers the returned list.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            _loginProxy = new NativeLoginProxy();
            List<IProxy> list = new List<IProxy>();
            list.Add(_loginProxy);
            return list;
        }

        /// <summary>
        /// Registers no command types.
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// Every name here needs a matching case in HandleNotices; a name that is not listed never
        /// reaches it.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> list = new List<string>();
            list.Add("appcmd_login");
            list.Add("appcmd_choose_baby_to_login");
            list.Add("appcmd_login_logout");
            list.Add("appcmd_auto_login_cache");
            list.Add("nativeloginmanagercmds_get_baby_game_data_fail");
            list.Add("nativeloginmanagercmds_start_game");
            list.Add("nativeloginmanagercmds_reget_baby_info");
            list.Add("nativeloginmanagercmds_fast_change_baby_info");
            list.Add("nativeloginmanagercmds_not_get_baby_info");
            list.Add("appcmd_on_show_parent");
            list.Add("appcmd_on_close_parent");
            list.Add("appcmd_update_account_data");
            return list;
        }

        /// <summary>
        /// Routes each listened notice. Several cases set loginState or flags before calling the
        /// helper, because the helper reads them.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "nativeloginmanagercmds_get_baby_game_data_fail":
                    OnGotGameDataFail();
                    break;
                case "appcmd_login":
                    // appcmd_login expects args[0] and args[1] to be convertible to strings and
                    // args[2] to be a bool; any other shape throws here.
                    _gameProxy.loginState = LoginState.手动登录中;
                    EditorLogin(args[0].ToString(), args[1].ToString(), (bool)args[2]);
                    break;
                case "appcmd_login_logout":
                    _gameProxy.loginState = LoginState.None;
                    break;
                case "appcmd_choose_baby_to_login":
                    ChooseBabyComplete();
                    break;
                case "appcmd_on_show_parent":
                    _isOpenParentCenter = true;
                    break;
                case "appcmd_on_close_parent":
                    _isOpenParentCenter = false;
                    break;
                // Outside the editor, a cached auto login starts the same ReleaseLogin path that
                // native login events use.
                case "appcmd_auto_login_cache":
                    if (Application.isEditor)
                    {
                        EditorAutoLogin();
                    }
                    else
                    {
                        ReleaseLogin();
                    }
                    break;
                case "nativeloginmanagercmds_start_game":
                    // The flag must be set before CheckLoginState, so that native login callbacks
                    // arriving afterwards are no longer ignored.
                    _isStartGame = true;
                    CheckLoginState();
                    break;
                case "appcmd_update_account_data":
                    UpdateAccountData();
                    break;
                // Both this case and the reget case below restart the baby-list fetch through
                // OnLoginSuccess. They differ only in the isFastChangeBaby flag. The reget and
                // not_get notices are the two passed to WndGetBabyInfo in GotBabyFail.
                case "nativeloginmanagercmds_fast_change_baby_info":
                    _gameProxy.isFastChangeBaby = true;
                    OnLoginSuccess();
                    break;
                case "nativeloginmanagercmds_not_get_baby_info":
                    NoBabyLogin();
                    break;
                case "nativeloginmanagercmds_reget_baby_info":
                    _gameProxy.isFastChangeBaby = false;
                    OnLoginSuccess();
                    break;
            }
        }

        /// <summary>
        /// Proxies are looked up by their registered names. The six native handlers registered here
        /// are removed in OnRemoved, and the two lists must name the same pairs, or a handler stays
        /// bound after removal.
        /// </summary>
        protected override void OnRegistered()
        {
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            _networkMessageProxy = AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy");
            _accountDataProxy = AppCore.Facade.GetProxy<StorageAccountDataProxy>("StorageAccountDataProxy");
            _babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
            _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            NativeCallbackInterface.RegisterHandler("LoginCallback", LoginCallback);
            NativeCallbackInterface.RegisterHandler("LoginStateChange", LoginStateChange);
            NativeCallbackInterface.RegisterHandler("AccountDataChange", AccountDataChange);
            NativeCallbackInterface.RegisterHandler("UpdateBabyInfoData", UpdateBabyInfoData);
            NativeCallbackInterface.RegisterHandler("CALLBACK_CUSTOM_SERVICE_SWITCH", ServiceSwitchCallback);
            NativeCallbackInterface.RegisterHandler("CALLBACK_CUSTOM_SERVICE_UNREAD_COUNT", ServiceMsgCallback);
        }

        private void ServiceSwitchCallback(BBJsonObject obj)
        {
            // Only the exact string "1" turns the online service on; any other value, including an
            // empty one, turns it off.
            string state = obj.AsString();
            _gameProxy.SetOnlineServiceSwitch(state.Equals("1"));
        }

        private void ServiceMsgCallback(BBJsonObject obj)
        {
            // If parsing fails, num stays 0, so an unreadable unread count is stored as 0.
            int.TryParse(obj.AsString(), out var num);
            _gameProxy.SetOnlineServiceMsg(num);
        }
        
        protected override void OnRemoved()
        {
            NativeCallbackInterface.UnRegisterHandler("LoginCallback", LoginCallback);
            NativeCallbackInterface.UnRegisterHandler("LoginStateChange", LoginStateChange);
            NativeCallbackInterface.UnRegisterHandler("AccountDataChange", AccountDataChange);
            NativeCallbackInterface.UnRegisterHandler("UpdateBabyInfoData", UpdateBabyInfoData);
            NativeCallbackInterface.UnRegisterHandler("CALLBACK_CUSTOM_SERVICE_SWITCH", ServiceSwitchCallback);
            NativeCallbackInterface.UnRegisterHandler("CALLBACK_CUSTOM_SERVICE_UNREAD_COUNT", ServiceMsgCallback);
        }

        /// <summary>
        /// The native payload is either already a dictionary or a JSON string. A string is
        /// deserialized first; an empty or malformed one is logged and dropped. Only the
        /// VerifyPassword key is acted on.
        /// </summary>
        private void UpdateBabyInfoData(BBJsonObject obj)
        {
            string str = obj.AsString();
            Log.Info("更新宝宝数据：" + str);
            if (!obj.IsDictionary)
            {
                if (string.IsNullOrEmpty(str)) return;
                try
                {
                    obj = BBJson.Deserialize(str, null);
                }
                catch (Exception e)
                {
                    Log.Error("宝宝数据json解析错误: " + e);
                    return;
                }
            }
            // Checked again because a deserialized string can still yield a non-dictionary value,
            // which is ignored.
            if (obj.IsDictionary)
            {
                var data = obj.AsDictionary();
                if (data.ContainsKey("VerifyPassword"))
                {
                    //更新验证密码
                    Log.Info("更新验证密码");
                    SendNotification("appcmd_save_verify_password", data["VerifyPassword"].AsString());
                }
            }
        }

        /// <summary>
        /// Reacts to events from the native login screen. onStart resets loginState to None.
        /// success clears isShowLogin and hides the TV cursor. cancel and, on Android foreign
        /// channels only, onEnd both go to CancelLogin.
        /// </summary>
        private void LoginCallback(BBJsonObject obj)
        {
            string callBackType = obj.AsString();
            switch (callBackType)
            {
                case "onStart":
                    _gameProxy.loginState = LoginState.None;
                    break;
                case "success":
                    _gameProxy.isShowLogin = false;
                    Log.Info("登录成功", Color.blue);
                    if (ChineseCharacterUtility.IsTV())
                    {
                        Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = false;
                    }
                    break;
                case "cancel":
                    CancelLogin();
                    break;
                case "onEnd":
                    if (Sys.Info.IsAndroidPlatform && ChineseCharacterUtility.IsForeignChannel())
                    {
                        CancelLogin();
                    }
                    break;
            }
        }

        /// <summary>
        /// On Android foreign channels, if isShowLogin is already false, nothing is sent. Example:
        /// success sets isShowLogin to false, then onEnd arrives, CancelLogin runs and returns at
        /// once, so no cancel notice follows a successful login. In every other case it clears
        /// isShowLogin, sends the cancel and close-waiting notices, and restores the TV cursor.
        /// </summary>
        void CancelLogin()
        {
            if (!_gameProxy.isShowLogin)
            {
                //安卓国外版 光退出未关闭当前页面
                if (Sys.Info.IsAndroidPlatform && ChineseCharacterUtility.IsForeignChannel())
                {
                    return;
                }
            }
            _gameProxy.isShowLogin = false;
            Log.Info("登录取消", Color.blue);
            SendNotification("appcmd_cancel_login");
            SendNotification("appcmd_close_waiting_ui");
            if (ChineseCharacterUtility.IsTV())
            {
                Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = true;
            }
        }

        /// <summary>
        /// Syncs the app with a native login-state push, but only after the game has started. Every
        /// branch reports the state and the reason through SharjahEventProxy when that proxy
        /// exists.
        /// </summary>
        void LoginStateChange(BBJsonObject obj)
        {
            if (!_isStartGame)
            {
                return;
            }
            string state = obj.AsString();
            if (state.Equals("login"))
            {
                // A login is already running, so a second one is not started; the event is only
                // reported.
                if (_gameProxy.loginState == LoginState.手动登录中 || _gameProxy.loginState == LoginState.自动登录中)
                {
                    AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginStateChange(state, _gameProxy.loginState.ToString());
                    return;
                }
                // The native side is logged in but no baby is, so a manual login is started
                // through ReleaseLogin.
                if (!_gameProxy.IsLoginBaby())
                {
                    AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginStateChange(state, "未登录");
                    _gameProxy.loginState = LoginState.手动登录中;
                    ReleaseLogin();
                    return;
                }
                //native登录 1.无登录状态 2.宝宝未退出/failed
                if (_gameProxy.IsLoginBaby() && _gameProxy.loginState == LoginState.None)
                {
                    AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginStateChange(state, "状态错误登录");
                    _gameProxy.loginState = LoginState.手动登录中;
                    ReleaseLogin();
                    return;
                }
                AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginStateChange(state, _gameProxy.loginState.ToString());
            }
            else if (state.Equals("notLogin"))
            {
                // Native says notLogin while the app still holds an account or a finished login,
                // so the app is forced to log out. Otherwise only the state is reset to None.
                if (_gameProxy.IsLoginAccount() || _gameProxy.loginState == LoginState.登录成功)
                {
                    AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginStateChange(state, _gameProxy.loginState == LoginState.登录成功 ? "宝宝登录成功":"账号登录成功");
                    _gameProxy.ForceLoginOut();
                }
                else
                {
                    AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginStateChange(state, _gameProxy.loginState.ToString());
                    _gameProxy.loginState = LoginState.None;
                }
            }
            else
            {
                AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginStateChange(state, _gameProxy.loginState.ToString());
            }
        }

        /// <summary>
        /// 登录信息变化 更新账户信息
        /// </summary>
        void AccountDataChange(BBJsonObject obj)
        {
            // Before login completes, account data is refreshed only while a manual or automatic
            // login is in progress; in every other state the event is dropped.
            if (_gameProxy.loginState != LoginState.登录成功)
            {
                //1.公共读取用户信息登录开 2.没有登录
                if (_gameProxy.loginState == LoginState.手动登录中 || _gameProxy.loginState == LoginState.自动登录中)
                {
                    UpdateAccountData();
                }
                return;
            }
            //app层 native层登录状态
            bool appLogin = _gameProxy.IsLoginAccount();
            bool nativeLogin = _protocolProxy.IsLogin();
            // Both the app and the native side must report a logged-in account; otherwise nothing
            // is updated.
            if (!appLogin || !nativeLogin)
            {
                return;
            }
            var userResult = _protocolProxy.GetUserData();
            if (userResult == null || userResult.AccountId == 0) return;
            //会员状态
            bool isVip = userResult.SuperVipType == 1 && userResult.SuperVipExpiry == 0
                         || userResult.IsForeverMember == 1
                         || (userResult.ProductVipType == 1 && userResult.ProductVipExpiry == 0);
            // On foreign channels the native IsMember result replaces the field-based rule above.
            if (ChineseCharacterUtility.IsForeignChannel())
            {
                isVip = _protocolProxy.IsMember();
            }
            bool vipExpiry = !isVip && (userResult.SuperVipExpiry == 1 || userResult.ProductVipExpiry == 1);
            // Compares the new data with the stored VIP flag, expiry flag and both end times. Only
            // a change refreshes the selected baby's learning-skip state and, once the game has
            // started, the scene or the parent-center info. The account data itself is stored
            // either way.
            if (isVip != _accountDataProxy.IsVip()
                || vipExpiry != _accountDataProxy.IsVipExpiry()
                || _accountDataProxy.VipEndTime != userResult.SuperVipEndTime
                || _accountDataProxy.ProductVipEndTime != userResult.ProductVipEndTime)
            {
                _accountDataProxy.UpdateAccountData(userResult);
                _gameProxy.GetSelectedBaby()?.RefreshLearningSkipState();
                //游戏中 需要重新刷新
                if (_isStartGame)
                {
                    //不在家长中心
                    if (!_isOpenParentCenter)
                    {
                        SendNotification("appcmd_need_refresh_scene");
                    }
                    else
                    {
                        SendNotification("appcmd_update_account_info");
                    }
                }
            }
            else
            {
                _accountDataProxy.UpdateAccountData(userResult);
            }
        }

        //个人信息变化通知
        void UpdateAccountData()
        {
            // Stores native user data, unless it is null or has AccountId 0.
            NativeUserDataResult userResult = _protocolProxy.GetUserData();
            if (userResult == null || userResult.AccountId == 0) return;
            _accountDataProxy.UpdateAccountData(userResult);
        }

        async void EditorAutoLogin()
        {
            
        }

        void EditorLogin(string phone, string password, bool isPsw)
        {
        }

        /// <summary>
        /// The waiting overlay appears only for a manual login; automatic logins run without it.
        /// </summary>
        void ShowWaitingMask()
        {
            if (_gameProxy.loginState == LoginState.手动登录中)
            {
                SendNotification("appcmd_open_waiting_ui", "获取宝宝数据中...", true);
            }
        }

        /// <summary>
        /// Reconciles the app login state with the native one when the game starts. In the editor
        /// it only logs. If the app thinks it is logged in but native does not, the app is forced
        /// out. If the app state is None but native is logged in, a login starts.
        /// </summary>
        void CheckLoginState()
        {
            if (Sys.Info.IsDebugBuild)
            {
                Log.Info("bblog 登录状态同步：" + _gameProxy.loginState + " - " + _protocolProxy.IsLogin());
            }

            if (Sys.Info.IsEditor)
            {
                return;
            }

            if (_gameProxy.loginState != LoginState.None)
            {
                if (!_protocolProxy.IsLogin())
                {
                    _gameProxy.ForceLoginOut();
                }
            }
            else
            {
                if (_protocolProxy.IsLogin())
                {
                    ReleaseLogin();
                }
            }
        }

        /// <summary>
        /// Entry point of a full login. It shows the wait mask and reads the native user data;
        /// missing data, or AccountId 0, ends in GetUserDataFail. Otherwise it stores the account,
        /// resets the config, clears the fast-change flag and fetches the baby list.
        /// </summary>
        void ReleaseLogin()
        {
            ShowWaitingMask();
            NativeUserDataResult userResult = _protocolProxy.GetUserData();
            if (userResult == null || userResult.AccountId == 0)
            {
                GetUserDataFail();
                return;
            }
            _accountDataProxy.UpdateAccountData(userResult);
            _gameProxy.ResetDouyinConfig();
            _gameProxy.isFastChangeBaby = false;
            OnLoginSuccess();
        }

        /// <summary>
        /// _isAutoLogin is captured here because LoginFail resets loginState to None and then reads
        /// the flag.
        /// </summary>
        void GetUserDataFail()
        {
            _isAutoLogin = _gameProxy.loginState == LoginState.自动登录中;
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginResult("失败", _isAutoLogin ? "自动登录" : "手动登录", "获取应用层账号信息失败");
            SendNotification("appcmd_skip_show_toast", new object[] { "获取账户信息失败，请检查网络" });
            LoginFail();
        }

        /// <summary>
        /// Clears temporary learning and common data, then asks the server for the baby list.
        /// OnGotBabyInfo or GotBabyFail continues the flow.
        /// </summary>
        void OnLoginSuccess()
        {
            _loginProxy.SetLearningSetTemp();
            AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy")?.RestTemp();
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginStartRequest("User/GetBabyInfoList", "手动登录");
            BabyInfoRequest request = new BabyInfoRequest();
            _networkMessageProxy.SendGameMessage(request, OnGotBabyInfo, GotBabyFail);
        }

        /// <summary>
        /// If the account has already logged out and the state is None, the failure is only
        /// reported. Otherwise the native side's cached baby info is tried as a fallback. A missing
        /// or unparsable cache opens WndGetBabyInfo, whose two notices lead back to OnLoginSuccess
        /// or to NoBabyLogin.
        /// </summary>
        void GotBabyFail(string code, string msg)
        {
            //账号退出但不及时
            if (!_gameProxy.IsLoginAccount() && _gameProxy.loginState == LoginState.None)
            {
                AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginFinishRequest("User/GetBabyInfoList", "失败", "账号未登录");
                return;
            }
            msg = "GotBabyFail+" + code + "+" + msg;
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginFinishRequest("User/GetBabyInfoList", "失败", msg);
            BBJsonObject localObj = _protocolProxy.GetBabyInfo();
            if (localObj == null || !localObj.IsDictionary)
            {
                AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendLoginNativeInfo("失败", BBJson.Serialize(localObj));
                AppCore.UI.Show(Main.UIs.WndGetBabyInfo, "nativeloginmanagercmds_reget_baby_info",
                "nativeloginmanagercmds_not_get_baby_info");
            }
            else
            {
                GetHanZiBabyInfo hanZiBabyInfo = new GetHanZiBabyInfo(localObj);
                if (hanZiBabyInfo.IsGetSuccess())
                {
                    AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendLoginNativeInfo("成功", _accountDataProxy.AccountId.ToString());
                    // The cached data continues through the same path as a server response.
                    OnGotBabyInfo(hanZiBabyInfo.Data);
                }
                else
                {
                    AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendLoginNativeInfo("解析失败", BBJson.Serialize(localObj));
                    AppCore.UI.Show(Main.UIs.WndGetBabyInfo, "nativeloginmanagercmds_reget_baby_info",
                        "nativeloginmanagercmds_not_get_baby_info");
                }
            }
        }

        /// <summary>
        /// Finishes login with an account but no selected baby: it marks 登录成功, closes the wait UI
        /// and announces success. The scene is refreshed only when the parent center is closed.
        /// </summary>
        void NoBabyLogin()
        {
            _isAutoLogin = _gameProxy.loginState == LoginState.自动登录中;
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginResult("成功", _isAutoLogin ? "自动登录" : "手动登录", "没有宝宝信息");
            _gameProxy.loginState = LoginState.登录成功;
            SendNotification("appcmd_close_waiting_ui");
            SendNotification("appcmd_login_success");
            if (!_isOpenParentCenter)
            {
                _gameProxy.RefreshScene();
            }
        }

        /// <summary>
        /// Stores the baby list, then picks how to select. With exactly one baby, that baby is
        /// used: it goes through a heartbeat if this is an auto login and the baby is online,
        /// through WndChooseBaby if the user is VIP, logging in manually and the baby is online,
        /// and is selected directly otherwise. With any other count, an auto login uses the last
        /// chosen baby, and a manual login shows WndChooseBaby.
        /// </summary>
        async void OnGotBabyInfo(BBJsonObject jsonObject)
        {
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginFinishRequest("User/GetBabyInfoList", "成功", "");
            BabyInfoResult babyInfo = new BabyInfoResult(jsonObject);
            _gameProxy.SetBabyInfo(babyInfo);
            if (babyInfo.babyInfos.Length == 1)
            {
                //未选择宝宝 有1个宝宝 App登录（自动、native）
                _chooseBabyId = babyInfo.babyInfos[0].BabyID;
                if (_gameProxy.loginState == LoginState.自动登录中 && babyInfo.babyInfos[0].IsOnline)
                {
                    AutoLoginCheckHeart();
                }
                else
                {
                    if (_gameProxy.IsVip() && _gameProxy.loginState == LoginState.手动登录中 &&
                        babyInfo.babyInfos[0].IsOnline)
                    {
                        // SuppressCancellationThrow keeps a cancelled window show from throwing
                        // out of this async void method. The choice comes back later as
                        // appcmd_choose_baby_to_login.
                        await AppCore.UI.ShowAsync(Main.UIs.WndChooseBaby).SuppressCancellationThrow();
                    }
                    else
                    {//app选择宝宝
                        RequestSelectBaby();
                    }
                }
            }
            else if (_gameProxy.loginState == LoginState.自动登录中)
            {
                //未选择宝宝 页面启动（未登录，重新登录）
                int babyId = _gameProxy.GetLastChooseBabyID();
                BabyInfo baby = babyInfo.GetCurrentBaby(babyId);
                _chooseBabyId = baby.BabyID;
                if (baby.IsOnline)
                {
                    //心跳
                    AutoLoginCheckHeart();
                }
                else
                {
                    RequestSelectBaby();
                }
            }
            else
            {
                //手动
                await AppCore.UI.ShowAsync(Main.UIs.WndChooseBaby).SuppressCancellationThrow();
            }
        }

        /// <summary>
        /// Checks, through a heartbeat request, an online baby before it is selected. Success
        /// always goes on to selection.
        /// </summary>
        void AutoLoginCheckHeart()
        {
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginStartRequest("User/Heartbeat","手动登录");
            HeartbeatRequest request = new HeartbeatRequest();
            request.babyID = _chooseBabyId;
            _networkMessageProxy.SendGameMessage(request, CheckHeartSuccess, CheckHeartFail);
        }

        void CheckHeartSuccess(BBJsonObject jsonObject)
        {
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginFinishRequest("User/Heartbeat", "成功", "");
            RequestSelectBaby();
        }

        void CheckHeartFail(string code, string msg)
        {
            msg = "CheckHeartFail+" + code + "+" + msg;
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginFinishRequest("User/Heartbeat", "失败", msg);
            // These three codes mean the baby or account is offline, so login fails and the baby
            // list is cleared. Any other error still goes on to selection.
            if (code.Equals("Error_ForcedOffline") || code.Equals("Error_AccountOffline") || code.Equals("Login"))
            {
                _isAutoLogin = _gameProxy.loginState == LoginState.自动登录中;
                _gameProxy.SetBabyInfo(null);
                SendNotification("appcmd_skip_show_toast", "宝宝已下线");
                LoginFail();
                AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginResult("失败", _isAutoLogin ? "自动登录" : "手动登录", msg);
            }
            else
            {
                RequestSelectBaby();
            }
        }

        /// <summary>
        /// Takes the id picked in the UI from _gameProxy, not from notice arguments.
        /// </summary>
        void ChooseBabyComplete()
        {
            _chooseBabyId = _gameProxy.ChooseBabyId;
            RequestSelectBaby();
        }

        void RequestSelectBaby()
        {
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginStartRequest("User/SelectBaby", "手动登录");
            // An id of 0 or less produces the failure code "-998". That code is not one of the
            // offline codes, so SelectBabyFail takes its fallback branch.
            if (_chooseBabyId > 0)
            {
                SelectBabyRequest request = new SelectBabyRequest();
                request.babyID = _chooseBabyId.ToString();
                _networkMessageProxy.SendGameMessage(request, SelectedBabySuccess, SelectBabyFail);
            }
            else
            {
                SelectBabyFail("-998", "宝宝ID是空的");
            }
        }

        /// <summary>
        /// Completes login after the server accepts the selection. Setting loginState to 登录成功 comes
        /// before the get_baby_game_data request. The heartbeat starts only after that request has
        /// been sent.
        /// </summary>
        void SelectedBabySuccess(BBJsonObject jsonObject)
        {
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginFinishRequest("User/SelectBaby", "成功", "");
            SendNotification("appcmd_close_data_save");
            _gameProxy.SetChooseBaby(_chooseBabyId);
            Log.Info("change baby orijson2: " + jsonObject);
            if (!jsonObject.IsDictionary)
            {
                Log.Info("切换宝宝补充数据无法赋值2 " + jsonObject, Color.yellow);
            }
            else if (jsonObject.AsDictionary() != null && jsonObject.AsDictionary().ContainsKey("babyInfo"))
            {
                Log.Info("change baby babyinfojson2: " + jsonObject.AsDictionary()["babyInfo"]);
                BabyInfo chooseResult = new BabyInfo(jsonObject.AsDictionary()["babyInfo"]);
                // Extra baby info in the response is applied only when its id matches the baby
                // that was requested.
                if (chooseResult.BabyID == _chooseBabyId)
                {
                    _gameProxy.RefreshBabyInfo(_chooseBabyId, chooseResult);
                }
            }
            else
            {
                Log.Info("切换宝宝补充数据为空2 " + jsonObject, Color.yellow);
            }
            BabyInfo chooseBabyInfo = _gameProxy.GetSelectedBaby();
            CheckIsNew(chooseBabyInfo);
            _babyInfoProxy.UpdateBabyInfo(chooseBabyInfo);
            ChineseCharacterUtility.UpdateDiffTimeStamp((int)chooseBabyInfo.ServerTime);
            _gameProxy.InitRestTime(true);
            _gameProxy.SetNeedTrafficVerify();
            _gameProxy.InitEyeProtection();
            _gameProxy.loginState = LoginState.登录成功;
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginResult("成功", _isAutoLogin ? "自动登录" : "手动登录", "完成");
            SendNotification("nativeloginmanagercmds_get_baby_game_data");
            _protocolProxy.StartHeatBeat(_chooseBabyId);
            _gameProxy.isOnline = true;
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendBabyInfomation(chooseBabyInfo.GetAgeStr(), chooseBabyInfo.GetSex(),_gameProxy.GetBabyNum());
        }

        /// <summary>
        /// The server's IsNew flag wins. Otherwise the baby counts as new only if the native cache
        /// holds exactly one baby, marked new, with the same id. Any exception, missing cache or
        /// parse failure gives false.
        /// </summary>
        void CheckIsNew(BabyInfo babyInfo)
        {
            if (babyInfo.IsNew)
            {
                _gameProxy.SetIsNew(true);
            }
            else
            {
                try
                {
                    BBJsonObject localObj = _protocolProxy.GetBabyInfo();
                    // The cache is read before it is cleared and refreshed, so the old contents
                    // are what gets checked.
                    _protocolProxy.ClearBabyInfo();
                    _protocolProxy.RefreshBabyInfo();
                    if (localObj == null || !localObj.IsDictionary)
                    {
                        _gameProxy.SetIsNew(false);
                    }
                    else
                    {
                        GetHanZiBabyInfo hanZiBabyInfo = new GetHanZiBabyInfo(localObj);
                        if (hanZiBabyInfo.IsGetSuccess())
                        {
                            BabyInfoResult babyInfoResult = new BabyInfoResult(hanZiBabyInfo.Data);
                            if (babyInfoResult.babyInfos.Length == 1 && babyInfoResult.babyInfos[0].IsNew
                                && babyInfoResult.babyInfos[0].BabyID == babyInfo.BabyID)
                            {
                                _gameProxy.SetIsNew(true);
                            }
                            else
                            {
                                _gameProxy.SetIsNew(false);
                            }
                        }
                        else
                        {
                            _gameProxy.SetIsNew(false);
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Exception(e);
                    _gameProxy.SetIsNew(false);
                }
            }
        }
        
        /// <summary>
        /// Offline codes, plus Error_BabyID, end the login. Any other code still completes it with
        /// the baby already held in _gameProxy, taking IsNew straight from that baby. This branch
        /// does not set isOnline, and it clears the game proxy cache.
        /// </summary>
        void SelectBabyFail(string code, string msg)
        {
            msg = "SelectBabyFail+" + code + "+" + msg;
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginFinishRequest("User/SelectBaby", "失败", msg);
            _isAutoLogin = _gameProxy.loginState == LoginState.自动登录中;
            if (code.Equals("Error_ForcedOffline") || code.Equals("Error_AccountOffline") || code.Equals("Error_BabyID") ||
                code.Equals("Login"))
            {
                _gameProxy.SetBabyInfo(null);
                SendNotification("appcmd_skip_show_toast", "宝宝已下线");
                LoginFail();
                AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginResult("失败", _isAutoLogin ? "自动登录" : "手动登录", msg);
            }
            else
            {
                SendNotification("appcmd_close_data_save");
                _gameProxy.SetChooseBaby(_chooseBabyId);
                BabyInfo chooseBabyInfo = _gameProxy.GetSelectedBaby();
                _gameProxy.SetIsNew(chooseBabyInfo.IsNew);
                _babyInfoProxy.UpdateBabyInfo(chooseBabyInfo);
                ChineseCharacterUtility.UpdateDiffTimeStamp((int)chooseBabyInfo.ServerTime);
                
                _gameProxy.InitRestTime(true);
                _gameProxy.SetNeedTrafficVerify();
                _gameProxy.InitEyeProtection();
                _gameProxy.loginState = LoginState.登录成功;
                AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginResult("失败", _isAutoLogin ? "自动登录" : "手动登录", "选宝宝失败");
                SendNotification("nativeloginmanagercmds_get_baby_game_data");
                _protocolProxy.StartHeatBeat(_chooseBabyId);
                _gameProxy.ClearCache();
            }
        }

        /// <summary>
        /// Runs on nativeloginmanagercmds_get_baby_game_data_fail. It captures the auto flag before
        /// LoginFail resets the state.
        /// </summary>
        void OnGotGameDataFail()
        {
            _isAutoLogin = _gameProxy.loginState == LoginState.自动登录中;
            SendNotification("appcmd_skip_show_toast", "获取宝宝数据失败，请检查网络");
            LoginFail();
            SendFailAiolos(_isAutoLogin, "获取服务端宝宝数据失败");
        }

        /// <summary>
        /// Common failure tail: it resets loginState, logs out and stops the native heartbeat, and
        /// clears the chosen baby in the editor. An auto login outside the parent center also logs
        /// the game out and refreshes the scene. Callers must set _isAutoLogin first.
        /// </summary>
        void LoginFail()
        {
            _gameProxy.loginState = LoginState.None;
            _protocolProxy.LoginOut();
            _protocolProxy.StopHeartBeat();
            if (Application.isEditor)
            {
                _gameProxy.SetChooseBaby(0);
            }
            SendNotification("appcmd_corvert_old_version_data");
            SendNotification("appcmd_close_waiting_ui");
            //Native 自动登录 且不再家长中心
            if (_isAutoLogin && !_isOpenParentCenter)
            {
                _gameProxy.LoginOut(true);
                _gameProxy.RefreshScene();
            }
        }
        /// <summary>
        /// Reports a failed login result, labelled from the flag passed in rather than the field.
        /// </summary>
        void SendFailAiolos(bool isAutoLogin,string reason)
        {
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginResult("失败", isAutoLogin ? "自动登录" : "手动登录", reason);
        }
    }
}
