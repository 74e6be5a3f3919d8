using System;
using System.Collections.Generic;
using App.Main;
using Babybus.CodingTools;
using Babybus.Evo.SubAppSys;
using Babybus.Evo.SubAppSys.SuperDownload;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.StoryMap
{
    
    public class SelfHelpWidget : BaseWidget
    {
        private Transform _contentParent;
        private NativeProtocolProxy _protocolProxy;
        private NetworkStatusProxy _networkStatusProxy;
        private SharjahEventProxy _sharjahEventProxy;
        private GameProxy _gameProxy;
        private GameObject _itemPrefab;
        /// <summary>
        /// Holds the item widgets in config order; RefreshItem and GetShowCount scan it.
        /// </summary>
        private List<AutoServiceItemWidget> _itemList = new List<AutoServiceItemWidget>();
        /// <summary>
        /// Real time of the last accepted click, used by OnClickItem for its 0.5 s debounce.
        /// </summary>
        private float _lastClickTime;
        private UI_Frm_CustomerCenterView _view;
        /// <summary>
        /// Set only once InitItems has finished creating items, so RefreshItem ignores any call
        /// made earlier.
        /// </summary>
        private bool _isInit;
        /// <summary>
        /// Limits ClearCache to a single automatic retry after an exception.
        /// </summary>
        private bool _isHasAgain;
        
        protected SelfHelpWidget(Transform trans) : base(trans)
        {
        }
        
        /// <summary>
        /// Resolves the four proxies that Init and every handler below depend on.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
        }

        /// <summary>
        /// Returns false and creates nothing when offline or when the config has no entries. A true
        /// result only means item creation has started: InitItems is async void, so the items
        /// appear after the prefab loads.
        /// </summary>
        public bool Init(Transform parent, UI_Frm_CustomerCenterView view)
        {
            _view = view;
            _contentParent = parent;
            if (!_networkStatusProxy.CheckNetworkConnected())
            {
                return false;
            }
            var config = GetConfig();
            if (config == null || config.configList == null || config.configList.Length == 0)
            {
                return false;
            }
            // Starts non-scrollable; InitItems turns horizontal scrolling on only if more than
            // five items end up visible.
            _view.ScrollView_ScrollRect.horizontal = false;
            InitItems(config.configList);
            return true;
        }


        public void ShowChangePhoneDialog()
        {
            _protocolProxy.ShowChangePhoneDialog();
        }

        /// <summary>
        /// Loads the item prefab once and caches it. A result that arrives after disposal, or that
        /// failed to load, is not kept, so _itemPrefab stays null.
        /// </summary>
        private async UniTask LoadPrefab()
        {
            if (_itemPrefab == null)
            {
                var go = await AppCore.Res.LoadAsync<GameObject>("storymapuiaddition.seg/prefab/customerservice/autoserviceitem.prefab", Token);

                if (!IsDisposed && go.IsLoaded)
                {
                    _itemPrefab = go.Result;
                }
            }
        }
        
        private async void InitItems(HelpConfig[] configList)
        {
            // Cancellation of Token is swallowed here, so the null-prefab check below is what
            // stops item creation.
            await LoadPrefab().SuppressCancellationThrow();
            if (IsDisposed || _itemPrefab == null)
            {
                return;
            }
            for (int i = 0; i < configList.Length; i++)
            {
                CreateItem(i, configList[i]);
            }

            // Content width is 300 per visible item. For example, 7 visible items give a 2100-wide
            // content with horizontal scrolling; 5 or fewer keep the non-scrolling setting from
            // Init.
            var showCount = GetShowCount();
            if (showCount > 5)
            {
                _view.ScrollView_ScrollRect.horizontal = true;
                _view.ASContent_RectTransform.sizeDelta = new Vector2(showCount * 300, 0f);
            }

            _isInit = true;
        }

        /// <summary>
        /// Re-applies login-dependent visibility. Only the first item whose OpenScene is "loginout"
        /// is shown or hidden by login state, then the scroll width is recomputed. With five or
        /// fewer visible items, the content size is reset to zero.
        /// </summary>
        public void RefreshItem()
        {
            if (!_isInit)
            {
                return;
            }

            for (int i = 0; i < _itemList.Count; i++)
            {
                if (_itemList[i].OpenScene != "loginout")
                {
                    continue;
                }
                _itemList[i].SetShow(_gameProxy.IsLoginAccount());
                break;
            }

            var count = GetShowCount();
            if (count > 5)
            {
                _view.ScrollView_ScrollRect.horizontal = true;
                _view.ASContent_RectTransform.sizeDelta = new Vector2(count * 300, 0f);
            }
            else
            {
                _view.ScrollView_ScrollRect.horizontal = false;
                _view.ASContent_RectTransform.sizeDelta = new Vector2(0f, 0f);
            }
        }
        
        private int GetShowCount()
        {
            int count = 0;
            for (int i = 0; i < _itemList.Count; i++)
            {
                if (_itemList[i].IsShow)
                {
                    count++;
                }
            }
            return count;
        }
        
        /// <summary>
        /// Instantiates the prefab inactive and passes the widget its index, the click callback,
        /// its config and the flag from CheckIsloginAccount. Appending keeps _itemList in config
        /// order.
        /// </summary>
        private void CreateItem(int index, HelpConfig config)
        {
            var item = UnityEngine.Object.Instantiate(_itemPrefab, _contentParent);
            item.SetActive(false);
            var wgt = AddWidget<AutoServiceItemWidget>(item.transform);
            wgt.Init(index, OnClickItem, config, CheckIsloginAccount());
            _itemList.Add(wgt);
        }

        /// <summary>
        /// True only for a logged-in account whose AccountData does not have IsNonPhone set.
        /// </summary>
        private bool CheckIsloginAccount()
        {
            return _gameProxy.IsLoginAccount() && !_gameProxy.AccountData.IsNonPhone;
        }
        
        private void OnClickItem(AutoServiceItemWidget item)
        {
            // Ignores clicks within 0.5 s of the last accepted one; realtimeSinceStartup is not
            // affected by Time.timeScale.
            if (Time.realtimeSinceStartup - _lastClickTime < .5f)
            {
                return;
            }
            _lastClickTime = Time.realtimeSinceStartup;
            try
            {
                OpenHelpLink(item.OpenScene);
            }
            catch (Exception e)
            {
                Log.Exception(e);
            }
        }

        /// <summary>
        /// Reads "selfHelpConfig" from the native protocol proxy, but in the editor the value from
        /// ConfigPageDataProxy replaces it. A null value yields a default-constructed
        /// SelfHelpConfig, and Init then decides by its configList.
        /// </summary>
        private SelfHelpConfig GetConfig()
        {
            var configObj = _protocolProxy.GetGlobalConfig("selfHelpConfig");
            if (Sys.Info.IsEditor)
            {
                var configPD =  AppCore.Facade.GetProxy<ConfigPageDataProxy>("ConfigPageDataProxy");
                configObj = configPD.GetGlobalConfig("selfHelpConfig");
            }
            if (configObj != null)
            {
                return new SelfHelpConfig(configObj);
            }
            return new SelfHelpConfig();
        }

        private async void OpenHelpLink(string openScene)
        {
            _sharjahEventProxy.SendCustomerUse(openScene);
            if (openScene.StartsWith("babybus://"))
            {
                // 跳转到协议中心
                if (openScene.StartsWith("babybus://util/empty"))
                {
                    _protocolProxy.OpenProtocol("babybus://debug/openDebugToolPanel");
                }
                else
                {
                    _protocolProxy.OpenProtocol(openScene);
                }
                return;
            }

            switch (openScene)
            {
                // 清除缓存
                case "clearcache":
                    ClearCache();
                    break;
                // 检查更新
                case "checkupdate" when _networkStatusProxy.CheckNetworkConnected() == false:
                    AppCore.Facade.SendNotification("appcmd_skip_show_toast", AppCore.GetText("100003"));
                    break;
                // 修复音频
                case "resetaudio":
                    AppCore.Facade.SendNotification("appcmd_open_waiting_ui", "请稍候...");
                    // Resets the audio engine with its current configuration. Afterwards, iOS
                    // shows a tip carrying the appcmd_check_force_transition_data_success command,
                    // and other platforms a tip carrying storymapcmds_quit_app.
                    AudioSettings.Reset(AudioSettings.GetConfiguration());
                    Log.Info("点击唤起音频，进行重置音频引擎");
                    AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
                    if (Sys.Info.IsIOSPlatform)
                    {
                        AppCore.Facade.SendNotification("appcmd_show_message_tip", "appcmd_check_force_transition_data_success", "应用无声问题已修复，\r\n如未解决请联系客服。", "", true, "继续学习");
                    }
                    else
                    {
                        AppCore.Facade.SendNotification("appcmd_show_message_tip", "storymapcmds_quit_app", "应用无声问题已修复，\r\n如未解决请联系客服。", "", true, "立即重启");
                    }
                    AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendClickRefreshButton();
                    break;
                // 打开应用家长验证
                case "jumpset":
                    AppCore.UI.Show(UIs.WndToggleChoiceView, "打开或下载其他应用时，是否需要家长验证");
                    break;
                case "checkupdate":
                    Log.Info("bblog 检查更新", Color.red);
                    break;
                default:
                    // Scenes not matched above are account pages. Without a login, the login UI
                    // opens with this source and nothing else runs; a scene not listed below does
                    // nothing.
                    if (_gameProxy.IsLoginAccount() == false)
                    {
                        AppCore.Facade.SendNotification("appcmd_open_login", LoginSource.大地图在线客服.ToString());
                        return;
                    }

                    switch (openScene)
                    {
                        case "payrecord":
                            _protocolProxy.ShowOrderList();
                            break;
                        case "autorenew":
                            _protocolProxy.ShowAutoRenew();
                            break;
                        case "changephone":
                            _protocolProxy.ShowChangePhoneDialog();
                            break;                        
                        case "cancelaccount":
                            _protocolProxy.ShowLogout();
                            break;
                        case "loginout":
                            AppCore.UI.Show(UIs.WndMsgDoubleChoice,"是否退出当前账号？","storymapcmds_login_out_check","",false,"退出","暂不");
                            break;
                        case "clearbabydata":
                            // With a logged-in baby, the editor loads the parentcenter segment
                            // catalog before showing the delete-data window, while devices show
                            // the phone check dialog. Without one, the baby info is fetched again.
                            if (_gameProxy.IsLoginBaby())
                            {
                                if (Sys.Info.IsEditor)
                                {
                                    await AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy")
                                        .LoadSegmentCatalog("parentcenter", ProjectID.Main).SuppressCancellationThrow();
                                    AppCore.UI.Show(UIs.WndDeleteBabyData);
                                }
                                else
                                {
                                    _protocolProxy.ShowPhoneCheckDialog();
                                }
                            }
                            else
                            {
                                _gameProxy.ReGetBabyInfo();
                            }
                            break;
                    }
                    break; 
            }
        }

        /// <summary>
        /// Runs the cleanup steps in sequence, 200 ms apart, under a waiting UI. On the first
        /// exception it waits 500 ms and starts one more run without awaiting it. Either way, this
        /// run then closes the waiting UI and shows the restart prompt.
        /// </summary>
        private async void ClearCache()
        {
            try
            {
                AppCore.Facade.SendNotification("appcmd_open_waiting_ui", "", true);
                // 关闭下载管理
                AppCore.Facade.SendNotification("segmentdownloadmanagecmds_close_download");
                // 取消下载任务
                await UniTask.Delay(200).SuppressCancellationThrow();
                SubAppSuperDownloadMan.Current.CancelAll();
                await UniTask.Delay(200).SuppressCancellationThrow();
                // 清除下载管理
                await SubAppMan.DeleteAllAsync();
                await UniTask.Delay(200).SuppressCancellationThrow();
                // 清除子应用缓存
                SubAppDataService.DeleteCache();
                await UniTask.Delay(200).SuppressCancellationThrow();
                AppCore.Facade.GetProxy<AgeReadingCommonProxy>("AgeReadingCommonProxy").RemoveAllDownloadHistory();
                // 清除cache文件目录
                await FiDi.DeleteAsync("cachefiles", FiDi.PathType.Cache).AsUniTask().SuppressCancellationThrow();
                await UniTask.Delay(200).SuppressCancellationThrow();
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                if (!_isHasAgain)
                {
                    _isHasAgain = true;
                    await UniTask.Delay(500).SuppressCancellationThrow();
                    ClearCache();
                }
            }
            AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
            AppCore.Facade.SendNotification("appcmd_show_message_tip", "appcmd_confirm_clear_cache", "已清除全部缓存\r\n为保证应用正常运行，请重启", "", false, "立即重启"); 
        }
        
        /// <summary>
        /// When offline, or with no chosen baby (id 0 or less), the account is cleared locally at
        /// once. Otherwise the baby is first taken offline on the server. Both success and failure
        /// then clear the account and close the waiting UI opened here.
        /// </summary>
        public void CheckLoginOut()
        {
            if (!_networkStatusProxy.CheckNetworkConnected() || _gameProxy.ChooseBabyId <= 0)
            {
                ClearAccount();
                return;
            }
            AppCore.Facade.SendNotification("appcmd_open_waiting_ui", "正在清理缓存...", true);
            var request = new OfflineBabyRequest();
            request.babyID = _gameProxy.ChooseBabyId.ToString();
            AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy").SendGameMessage(request, OfflineSuccess, OfflineFail);
        }

        /// <summary>
        /// Sends the logout event, logs out through the game proxy, and broadcasts the logout
        /// notifications and a toast; both CheckLoginOut paths end here.
        /// </summary>
        private void ClearAccount()
        {
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginNativeLogout("客服中心-退出登录");
            _gameProxy.LoginOut(true);
            AppCore.Facade.SendNotification("appcmd_login_logout");
            AppCore.Facade.SendNotification("storymapcmds_login_out");
            AppCore.Facade.SendNotification("appcmd_skip_show_toast", "当前账号已退出");
        }
        
        private void OfflineSuccess(BBJsonObject bbJsonObject)
        {
            ClearAccount();
            AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
        }

        private void OfflineFail(string code, string msg)
        {
            ClearAccount();
            AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
        }
    }
}
