/*
 * Runs the automatic login flow for a mediator. Once registered, it collects its proxies and
 * checks the native login: a logged-in account loads the cached baby and sends an old-data
 * conversion notice that names AUTO_LOGIN_COMPLETE_CONVERT_OLD_DATA as the reply. When that reply
 * arrives, login is marked 登录成功 and, if the network is connected, three requests are chained: baby
 * list, then heartbeat (only for a baby already online), then select baby. Each callback rechecks
 * loginState before going on and otherwise falls back to START_TRANSITION_DATA. A separate offline
 * path starts on the network-connected notice, selects the baby and then rejoins the baby-list
 * request.
 */
using System;
using System.Collections.Generic;
using XPI;
using Object = System.Object;
using PureMVC.Interfaces;
using Babybus.Uno;
using static Hotfix.AppCore;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 从本地获取数据
    /// </summary>
    public class AutoLoginBlock : BlockMediator
    {
        /// <summary>
        /// Passed to the base constructor as this mediator's name; the string differs from the
        /// class name.
        /// </summary>
        public const string NAME = "GetStorageDataBlock";

        /// <summary>
        /// These proxy references are assigned only in OnRegistered, so every method below relies
        /// on registration having run first.
        /// </summary>
        private NetworkStatusProxy _networkStatusProxy;
        private NetworkMessageProxy _networkMessageProxy;
        private StorageAccountDataProxy _accountDataProxy;
        private StorageBabyInfoProxy _babyInfoProxy;
        private NativeProtocolProxy _protocolProxy;
        private GameProxy _gameProxy;
        /// <summary>
        /// Set once the START_GAME notice arrives and never cleared here; CheckIsLoginOut uses it
        /// to choose between resending AUTO_LOGIN_CACHE and flagging isNeedReChooseBaby on a
        /// forced-offline error.
        /// </summary>
        private bool _isStartGame;

        public AutoLoginBlock() : base(NAME, null)
        {
        }

        /// <summary>
        /// Returns exactly the three names that HandleNotices switches on; the network-connected
        /// name is a literal, so it must match the sender's string character for character.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> list = new List<string>();
            list.Add("networkstatuscmds_network_connected");
            list.Add(NativeLoginManagerCmds.AUTO_LOGIN_COMPLETE_CONVERT_OLD_DATA);
            list.Add(NativeLoginManagerCmds.START_GAME);
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "networkstatuscmds_network_connected":
                    // Acts only while not yet online and with a stored account id above 0. Once
                    // AutoLoginSelectedBabySuccess sets isOnline, later connect notices are
                    // ignored.
                    if (!_gameProxy.isOnline && _accountDataProxy.AccountId > 0)
                    {
                        //如果有宝宝手动联网
                        if (_babyInfoProxy.BabyId > 0)
                        {
                            OfflineAutoLoginRequestSelectBaby();
                        }
                        else
                        {
                            SendNotification(AppCmd.AUTO_LOGIN_CACHE);
                        }
                    }
                    break;

                // This is the reply name that AutoLoginLoadData passes with
                // CORVERT_OLD_VERSION_DATA, so a finished conversion resumes the flow here.
                case NativeLoginManagerCmds.AUTO_LOGIN_COMPLETE_CONVERT_OLD_DATA:
                    //转换旧版本数据完成
                    AutoLoginConvertFinish();
                    break;
                
                case NativeLoginManagerCmds.START_GAME:
                    _isStartGame = true;
                    break;
            }
        }

        /// <summary>
        /// Returns null, so this mediator registers no proxies of its own and takes every proxy
        /// from the facade in OnRegistered; RegisterCommandTypes does the same for commands.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// The proxies must be fetched before StartAutoLoginCheck, which reads _gameProxy and
        /// _protocolProxy at once; CheckCurLessonSkip also runs before the login check starts.
        /// </summary>
        protected override void OnRegistered()
        {
            _networkStatusProxy = Facade.GetProxy<NetworkStatusProxy>(NetworkStatusProxy.NAME);
            _networkMessageProxy = Facade.GetProxy<NetworkMessageProxy>(NetworkMessageProxy.NAME);
            _accountDataProxy = Facade.GetProxy<StorageAccountDataProxy>(StorageAccountDataProxy.NAME);
            _babyInfoProxy = Facade.GetProxy<StorageBabyInfoProxy>(StorageBabyInfoProxy.NAME);
            _protocolProxy = Facade.GetProxy<NativeProtocolProxy>(NativeProtocolProxy.NAME);
            _gameProxy = Facade.GetProxy<GameProxy>(GameProxy.NAME);
            var commonDataProxy = Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
            commonDataProxy.CheckCurLessonSkip();

            StartAutoLoginCheck();
        }

        #region 自动登录

        private void StartAutoLoginCheck()
        {
            // Any state other than None means a login is running or done, so a repeated call does
            // nothing.
            if (_gameProxy.loginState != LoginState.None) return;
            // In the editor, having no last chosen baby sends the conversion notice without the
            // baby id and reply name that AutoLoginLoadData adds.
            if (Sys.Info.IsEditor)
            {
                if (_gameProxy.GetLastChooseBabyID() == 0)
                {
                    SendNotification(AppCmd.CORVERT_OLD_VERSION_DATA);
                    return;
                }

                _gameProxy.loginState = LoginState.自动登录中;

                EditorLogin();
                return;
            }


            // Three cases: logged in with a nonzero account id loads cached data; null user data
            // or AccountId 0 counts as a failure; not logged in falls back to a bare conversion
            // notice.
            if (_protocolProxy.IsLogin())
            {
                var userData = _protocolProxy.GetUserData();
                if (userData == null || userData.AccountId == 0)
                {
                    Log.Info("bblog + StartAutoLoginCheck + 获取账户数据失败");
                    AutoLoginGetAccountDataFail();
                }
                else
                {
                    //更新账户数据
                    _accountDataProxy.UpdateAccountData(userData);
                    // The account data is stored first because GetBabyInfo, called from
                    // AutoLoginLoadData, reports _accountDataProxy.AccountId on its native success
                    // path.
                    AutoLoginLoadData(userData);
                }
            }
            else
            {
                SendNotification(AppCmd.CORVERT_OLD_VERSION_DATA);
            }
        }

        private void AutoLoginGetAccountDataFail()
        {
            SendNotification(AppCmd.SHOW_TOAST, "读取账户信息失败，请检查网络");
            //网络异常,认为账号没有登录,退出帐号，关闭宝宝断开联网
            _protocolProxy.LoginOut();
            _gameProxy.LoginOut(true);
            // The null-conditional call skips the result event when that proxy is not registered.
            Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME)?.SendLoginResult("失败", "自动登录", "获取应用层账号信息失败");
        }

        /// <summary>
        /// 编辑器模拟调用原生登录成功
        /// </summary>
        private async void EditorLogin()
        {
        }

        /// <summary>
        /// 自动登录加载本地缓存数据
        /// </summary>
        /// <param name="userData">账户数据</param>
        private void AutoLoginLoadData(NativeUserDataResult userData)
        {
            Log.Info("bblog + AutoLoginLoadData + 开始自动登录");
            // Marking 自动登录中 blocks a second StartAutoLoginCheck. Both abort paths below reset the
            // state to None so that a later check can start again.
            _gameProxy.loginState = LoginState.自动登录中;

            //缓存获取上次选择宝宝ID
            int chooseBabyID = _gameProxy.GetLastChooseBabyID();
            // A last chosen id of 0 means there is no baby to restore, so the load stops here.
            if (chooseBabyID == 0)
            {
                Log.Info("bblog + AutoLoginLoadData + 未获取到上次选择的宝宝");
                //(异常)退出
                _gameProxy.loginState = LoginState.None;
                return;
            }
            // The chosen baby is set before GetBabyInfo runs.
            _gameProxy.SetChooseBaby(chooseBabyID);

            //获取缓存的宝宝信息
            BabyInfo cacheBaby = GetBabyInfo();
            // Cached info with a zero id is filled from the chosen id and the current account, for
            // example chosen 42 and account 7 gives SetBabyID(42, 7). A matching account keeps the
            // cache as it is, and a different nonzero account aborts.
            if (cacheBaby.BabyID == 0 || cacheBaby.AccountID == 0)
            {
                //获取失败,生成宝宝frame框架数据
                cacheBaby.SetBabyID(chooseBabyID, userData.AccountId);
            }
            else if (cacheBaby.AccountID != userData.AccountId)
            {
                Log.Info("bblog + AutoLoginLoadData + 缓存的宝宝信息不是当前账号的");
                //缓存的宝宝信息不是当前账号的(异常)退出
                _gameProxy.loginState = LoginState.None;
                return;
            }
            
            //暂停存储
            SendNotification(AppCmd.CLOSE_DATA_SAVE);

            //缓存获取宝宝信息
            _babyInfoProxy.UpdateBabyInfo(cacheBaby);

            Log.Info("bblog + AutoLoginLoadData + 加载本地数据和转换旧版本数据");
            // The game-data notice goes out before the conversion notice. The conversion carries
            // the chosen id as a string and the reply name, which routes completion back through
            // HandleNotices.
            SendNotification(NativeLoginManagerCmds.AUTO_LOGIN_GET_BABY_GAME_DATA);
            //加载本地数据和转换旧版本数据
            SendNotification(AppCmd.CORVERT_OLD_VERSION_DATA, chooseBabyID.ToString(), NativeLoginManagerCmds.AUTO_LOGIN_COMPLETE_CONVERT_OLD_DATA);
            //神航设备信息
            var sharjahEventProxy = Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);
            // Reports the cached baby's age string, sex and the game proxy's baby count.
            sharjahEventProxy.SendBabyInfomation(cacheBaby.GetAgeStr(), cacheBaby.GetSex(), _gameProxy.GetBabyNum());
        }

        /// <summary>
        /// Returns the last cached baby when it has a nonzero BabyID. Otherwise it rebuilds the
        /// baby list from the native side, and each rebuild path also stores a BabyInfoResult in
        /// the game proxy.
        /// </summary>
        private BabyInfo GetBabyInfo()
        {
            //获取缓存的宝宝信息
            BabyInfo cacheBaby = _gameProxy.GetLastBabyInfo();
            Log.Info($"bblog + AutoLoginLoadData + 缓存宝宝信息:{BBJson.Serialize(cacheBaby)}");
            // A null cache or a BabyID of 0 triggers a refetch from the native protocol.
            if (cacheBaby == null || cacheBaby.BabyID == 0)
            {
                //宝宝信息是空的,重新获取
                var jsonObject = _protocolProxy.GetBabyInfo();
                // A null or non-dictionary payload yields a fresh BabyInfo after BirthConvert,
                // wrapped as a one-element BabyInfoResult and stored before the early return.
                if (jsonObject == null || !jsonObject.IsDictionary)
                {
                    var sharjahEventProxy = Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);
                    sharjahEventProxy.SendLoginNativeInfo("失败", BBJson.Serialize(jsonObject));
                    //native端没有存储宝宝信息,生成默认
                    cacheBaby = new BabyInfo();
                    cacheBaby.BirthConvert();
                    BabyInfoResult tempBabyInfo = new BabyInfoResult();
                    tempBabyInfo.babyInfos = new[] { cacheBaby };
                    //先通过proxy设置到数据层
                    _gameProxy.SetBabyInfo(tempBabyInfo);
                    Log.Info($"bblog + AutoLoginLoadData + 缓存宝宝信息获取失败 生成默认宝宝数据:{BBJson.Serialize(cacheBaby)}");
                    return cacheBaby;
                }

                GetHanZiBabyInfo tempGetInfo = new GetHanZiBabyInfo(jsonObject);
                // On a successful parse, the whole list is stored and the returned baby becomes
                // the proxy's selected baby, not the one read from the cache.
                if (tempGetInfo.IsGetSuccess())
                {
                    var sharjahEventProxy = Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);
                    sharjahEventProxy.SendLoginNativeInfo("成功", _accountDataProxy.AccountId.ToString());
                    BabyInfoResult babyInfoResult = new BabyInfoResult(tempGetInfo.Data);
                    _gameProxy.SetBabyInfo(babyInfoResult);

                    //注意：重新获取数据时,为了适应强制迁移逻辑，把缓存的宝宝信息替换成历史记录的宝宝信息
                    cacheBaby = _gameProxy.GetSelectedBaby();
                }
                else
                {
                    // On a failed parse, the same default baby is built as for a bad payload, but
                    // it falls through to the shared return.
                    var sharjahEventProxy = Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);
                    sharjahEventProxy.SendLoginNativeInfo("失败", BBJson.Serialize(jsonObject));
                    //native端没有存储宝宝信息,生成默认
                    cacheBaby = new BabyInfo();
                    cacheBaby.BirthConvert();
                    BabyInfoResult tempBabyInfo = new BabyInfoResult();
                    tempBabyInfo.babyInfos = new[] { cacheBaby };
                    //先通过proxy设置到数据层
                    _gameProxy.SetBabyInfo(tempBabyInfo);
                    Log.Info($"bblog + AutoLoginLoadData + 缓存宝宝信息获取失败 生成默认宝宝数据:{BBJson.Serialize(cacheBaby)}");
                }
            }

            return cacheBaby;
        }

        /// <summary>
        /// 转换旧版本数据完成
        /// 开启超时,發起联网过程
        /// </summary>
        private void AutoLoginConvertFinish()
        {
            Log.Info("bblog + AutoLoginConvertFinish + 转换旧版本数据完成");
            // Every later callback checks for 登录成功, so this value is what lets the online chain
            // continue.
            _gameProxy.loginState = LoginState.登录成功;
            Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME)?.SendLoginResult("成功", "自动登录", "完成");
            // Rest time, traffic verification and eye protection are set up before
            // AutoLoginUpdateBabyInfo, the only step that depends on the network, so they run
            // whether or not it is connected.
            _gameProxy.InitRestTime(true);
            _gameProxy.SetNeedTrafficVerify();
            _gameProxy.InitEyeProtection();
            AutoLoginUpdateBabyInfo();
        }

        /// <summary>
        /// 自动登录在线更新本地数据
        /// </summary>
        private void AutoLoginUpdateBabyInfo()
        {
            Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME)?.SendLoginStartRequest("User/GetBabyInfoList", "自动登录");
            // When connected, START_CHECK_TIME is sent before the baby-list request, and each
            // success callback sends RESET_CHECK_TIME. When not connected, the flow goes straight
            // to START_TRANSITION_DATA and clears offlineToLogin.
            if (_networkStatusProxy.CheckNetworkConnected())
            {
                SendNotification(NativeLoginManagerCmds.START_CHECK_TIME);
                Log.Info("bblog + AutoLoginOnGotBabyInfo + 开始获取宝宝信息");
                //获取宝宝列表
                BabyInfoRequest request = new BabyInfoRequest();
                _networkMessageProxy.SendGameMessage(request, AutoLoginOnGotBabyInfo, AutoLoginGotBabyFail);
            }
            else//网络异常
            {
                SendNotification(NativeLoginManagerCmds.START_TRANSITION_DATA);
                XPI.TempData.SetBool(_gameProxy.KeyProxy.offlineToLogin, false);
            }
        }

        private void AutoLoginGotBabyFail(string code, string msg)
        {
            // The message gets a tag and the code in front, so code "C" and msg "M" become
            // "AutoLoginGotBabyFail+C+M". START_TRANSITION_DATA is sent after CheckIsLoginOut,
            // whatever the code is.
            msg = "AutoLoginGotBabyFail+" + code + "+" + msg;
            Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME)?.SendAutoLoginFinishRequest("User/GetBabyInfoList", "失败", msg);
            CheckIsLoginOut(code);
            SendNotification(NativeLoginManagerCmds.START_TRANSITION_DATA);
        }

        private void AutoLoginOnGotBabyInfo(BBJsonObject jsonObject)
        {
            // The check timer is reset before anything else, including the state test below.
            SendNotification(NativeLoginManagerCmds.RESET_CHECK_TIME);
            Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME)?.SendAutoLoginFinishRequest("User/GetBabyInfoList", "成功","");
            Log.Info($"bblog + AutoLoginOnGotBabyInfo + 获取宝宝信息成功 {_gameProxy.loginState}");
            // If loginState changed while the request was pending, the reply is dropped and the
            // flow moves to transition with offlineToLogin cleared.
            if (_gameProxy.loginState == LoginState.登录成功)
            {
                BabyInfoResult result = new BabyInfoResult(jsonObject);
                _gameProxy.SetBabyInfo(result);

                //检测宝宝是否相同(异常)统一调用
                BabyInfo nowBabyinfo = result.GetCurrentBaby(_gameProxy.ChooseBabyId);
                // When the server's current baby differs from the chosen one, the server wins.
                // Chosen 42 with server baby 43 switches the choice to 43, updates the baby info
                // and requests the game data again.
                if (nowBabyinfo.BabyID != _gameProxy.ChooseBabyId)
                {
                    Log.Error($"bblog + AutoLoginOnGotBabyInfo + 获取到的宝宝信息不是缓存的宝宝 {_gameProxy.ChooseBabyId} - {nowBabyinfo.BabyID}");
                    _gameProxy.SetChooseBaby(nowBabyinfo.BabyID);
                    _babyInfoProxy.UpdateBabyInfo(nowBabyinfo);
                    SendNotification(NativeLoginManagerCmds.AUTO_LOGIN_GET_BABY_GAME_DATA);
                }

                // A baby already online gets a heartbeat before selection; any other baby is
                // selected directly.
                if (nowBabyinfo.IsOnline)
                {
                    AutoLoginCheckHeart();
                }
                else
                {
                    AutoLoginRequestSelectBaby();
                }
            }
            else
            {
                SendNotification(NativeLoginManagerCmds.START_TRANSITION_DATA);
                XPI.TempData.SetBool(_gameProxy.KeyProxy.offlineToLogin, false);
            }
        }
        
        /// <summary>
        /// 向服务器发送心跳，判断宝宝是否已在线
        /// </summary>
        private void AutoLoginCheckHeart()
        {
            Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME)?.SendLoginStartRequest("User/Heartbeat", "自动登录");
            Log.Info("bblog + AutoLoginCheckHeart " + _gameProxy.ChooseBabyId);
            HeartbeatRequest request = new HeartbeatRequest();
            // The heartbeat takes the id as an int, while SelectBabyRequest below takes it as a
            // string.
            request.babyID = _gameProxy.ChooseBabyId;
            _networkMessageProxy.SendGameMessage(request, AutoLoginCheckHeartSuccess, AutoLoginHeartFail);
        }

        private void AutoLoginHeartFail(string code, string msg)
        {
            msg = "AutoLoginHeartFail+" + code + "+" + msg;
            Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME)?.SendAutoLoginFinishRequest("User/Heartbeat", "失败", msg);
            CheckIsLoginOut(code);
            // This runs after CheckIsLoginOut, so if that call left loginState other than 登录成功,
            // the copy into common data is skipped.
            UpdateBabyInfoToCommonData();
            SendNotification(NativeLoginManagerCmds.START_TRANSITION_DATA);
        }

        /// <summary>
        /// 向服务器发送心跳，判断宝宝是否已在线,返回成功
        /// </summary>
        private void AutoLoginCheckHeartSuccess(BBJsonObject jsonObject)
        {
            SendNotification(NativeLoginManagerCmds.RESET_CHECK_TIME);
            Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME)?.SendAutoLoginFinishRequest("User/Heartbeat", "成功","");
            Log.Info($"bblog + AutoLoginCheckHeartSuccess {_gameProxy.loginState}");
            if (_gameProxy.loginState == LoginState.登录成功)
            {
                // A successful heartbeat goes on to selection; the response body is not read.
                AutoLoginRequestSelectBaby();
            }
            else
            {
                SendNotification(NativeLoginManagerCmds.START_TRANSITION_DATA);
                XPI.TempData.SetBool(_gameProxy.KeyProxy.offlineToLogin, false);
            }
        }
        /// <summary>
        /// 选择宝宝，启动宝宝联网过程
        /// </summary>
        private void AutoLoginRequestSelectBaby()
        {
            Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME)?.SendLoginStartRequest("User/SelectBaby", "自动登录");
            Log.Info("bblog + AutoLoginRequestSelectBaby " + _gameProxy.ChooseBabyId);
            // A non-positive id skips the request and calls the failure handler with a code that
            // matches none of the names CheckIsLoginOut tests. Only the flag reset and the
            // heartbeat restart there can apply.
            if (_gameProxy.ChooseBabyId > 0)
            {
                SelectBabyRequest request = new SelectBabyRequest();
                request.babyID = _gameProxy.ChooseBabyId.ToString();
                _networkMessageProxy.SendGameMessage(request, AutoLoginSelectedBabySuccess, AutoLoginSelectBabyFail);
            }
            else
            {
                AutoLoginSelectBabyFail("-996", "宝宝ID是空的");
            }
        }

        /// <summary>
        /// 选择宝宝失败
        /// 设置自爱登录失败，重新启动联网过程
        /// 此时认为原生已没有联网，重启联网过程
        /// </summary>
        private void AutoLoginSelectBabyFail(string code, string msg)
        {
            msg = "AutoLoginSelectBabyFail+" + code + "+" + msg;
            Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME)?.SendAutoLoginFinishRequest("User/SelectBaby", "失败", msg);
            // Same order as the heartbeat failure: error handling, then a common-data copy only if
            // still 登录成功, then transition.
            CheckIsLoginOut(code);
            UpdateBabyInfoToCommonData();
            SendNotification(NativeLoginManagerCmds.START_TRANSITION_DATA);
        }

        /// <summary>
        /// 选择宝宝成功
        /// </summary>
        private void AutoLoginSelectedBabySuccess(BBJsonObject jsonObject)
        {
            // On success, the selected baby's info, the server time offset, rest time, traffic
            // check, eye protection and native heartbeat are all refreshed before isOnline is set
            // and the data reload is requested.
            SendNotification(NativeLoginManagerCmds.RESET_CHECK_TIME);
            Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME)?.SendAutoLoginFinishRequest("User/SelectBaby", "成功","");
            Log.Info("bblog + AutoLoginSelectedBabySuccess " + _gameProxy.loginState);
            if (_gameProxy.loginState == LoginState.登录成功)
            {
                BabyInfo nowBabyinfo = _gameProxy.GetSelectedBaby();
                _babyInfoProxy.UpdateBabyInfo(nowBabyinfo);
                ChineseCharacterUtility.UpdateDiffTimeStamp((int)nowBabyinfo.ServerTime);
                _gameProxy.InitRestTime(true);
                _gameProxy.SetNeedTrafficVerify();
                _gameProxy.InitEyeProtection();
                _protocolProxy.StartHeatBeat(_gameProxy.ChooseBabyId);
                // Once isOnline is true, the network-connected handler no longer starts the
                // offline path.
                _gameProxy.isOnline = true;
                //重新加载数据(宝宝信息和游戏数据)
                SendNotification(NativeLoginManagerCmds.AUTO_LOGIN_UPDATE_BABY_GAME_DATA);
            }
            else
            {
                SendNotification(NativeLoginManagerCmds.START_TRANSITION_DATA);
                XPI.TempData.SetBool(_gameProxy.KeyProxy.offlineToLogin, false);
            }
        }
        /// <summary>
        /// 用服务器更新后的babyinfo 缓存到logic中
        /// 每次联网更新后刷新数据
        /// </summary>
        private void UpdateBabyInfoToCommonData()
        {
            // Runs only while 登录成功 and when a selected baby exists. It copies that baby's
            // checkpoint and its compare and current lesson ids into common data, passing true for
            // both lesson setters.
            if (_gameProxy.loginState != LoginState.登录成功)
                return;
            var commonDataProxy = Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
            var nowBaby = _gameProxy.GetSelectedBaby();
            if (nowBaby == null)
                return;
            commonDataProxy.SetOldCurrentCheckpoint(nowBaby.CurrentCheckPoint);
            commonDataProxy.SetCompareLessonId(nowBaby.CompareLessonID, true);
            commonDataProxy.SetLessonId(nowBaby.CurrentLessonID, true);
        }
        #endregion

        #region 离线登录,只登录宝宝

        /// <summary>
        /// 选择宝宝，启动宝宝联网过程
        /// </summary>
        private void OfflineAutoLoginRequestSelectBaby()
        {
            // Started only from the network-connected notice. It sends the same request as the
            // online path but with offline callbacks and its own code for a missing id.
            Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME)?.SendLoginStartRequest("User/SelectBaby", "离线登录");
            Log.Info("bblog + OfflineAutoLoginRequestSelectBaby " + _gameProxy.ChooseBabyId);
            if (_gameProxy.ChooseBabyId > 0)
            {
                SelectBabyRequest request = new SelectBabyRequest();
                request.babyID = _gameProxy.ChooseBabyId.ToString();
                _networkMessageProxy.SendGameMessage(request, OfflineAutoLoginSelectedBabySuccess, OfflineAutoLoginSelectBabyFail);
            }
            else
            {
                OfflineAutoLoginSelectBabyFail("-997", "宝宝ID是空的");
            }
        }

        /// <summary>
        /// 选择宝宝失败
        /// </summary>
        private void OfflineAutoLoginSelectBabyFail(string code, string msg)
        {
            msg = "OfflineAutoLoginSelectBabyFail+" + code + "+" + msg;
            Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME)?.SendAutoLoginFinishRequest("User/SelectBaby", "失败", msg);
            // Unlike the online failure, this only records the failure and runs CheckIsLoginOut;
            // it sends no transition notice.
            CheckIsLoginOut(code);
        }

        /// <summary>
        /// 选择宝宝成功
        /// </summary>
        private void OfflineAutoLoginSelectedBabySuccess(BBJsonObject jsonObject)
        {
            Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME)?.SendAutoLoginFinishRequest("User/SelectBaby", "成功","");
            Log.Info("bblog + OfflineAutoLoginSelectedBabySuccess " + _gameProxy.loginState);
            // Stops unless login has already succeeded, then saves the current lesson id to
            // TempData.
            if (_gameProxy.loginState != LoginState.登录成功) return;
            //存储当前课程ID
            var commonDataProxy = Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
            XPI.TempData.SetInt(_gameProxy.KeyProxy.offlineLessonId, commonDataProxy.CurrentLessonId, false);

            // The flag is set before the baby-list chain runs again. That chain's offline,
            // state-mismatch and error paths clear it, while a successful selection leaves it set.
            XPI.TempData.SetBool(_gameProxy.KeyProxy.offlineToLogin, true);
            //重新获取具体宝宝信息，然后重新加载数据
            AutoLoginUpdateBabyInfo();
        }

        #endregion

        /// <summary>
        /// offlineToLogin is cleared first for every code.
        /// </summary>
        private void CheckIsLoginOut(string errorCode)
        {
            XPI.TempData.SetBool(_gameProxy.KeyProxy.offlineToLogin, false);
            //请求错误后解析错误
            if (errorCode.Equals("Error_ForcedOffline"))
            {
                // A forced-offline error returns early and so never restarts the heartbeat. After
                // START_GAME it resends AUTO_LOGIN_CACHE; before that it only marks that the baby
                // must be chosen again.
                if (_isStartGame)
                {
                    SendNotification(AppCmd.AUTO_LOGIN_CACHE);
                }
                else
                {
                    _gameProxy.isNeedReChooseBaby = true;
                }
                return;
            }
            else if (    errorCode.Equals("Error_AccountOffline")    ||
                      errorCode.Equals("Error_BabyID")          ||
                      errorCode.Equals("Login"))
            {
                // Account, baby-id and "Login" errors log out on both the native and game side and
                // refresh the scene.
                _protocolProxy.LoginOut();
                _gameProxy.LoginOut(true);
                _gameProxy.RefreshScene();
            }

            // Reached for every code except forced offline; the native heartbeat restarts only if
            // the state is still 登录成功 and the network is connected.
            if (_gameProxy.loginState == LoginState.登录成功 && _networkStatusProxy.CheckNetworkConnected())
            {
                _protocolProxy.StartHeatBeat(_gameProxy.ChooseBabyId);
            }
        }
    }
}
