/*
 * Drives the main screen of the age-reading scene. It keeps one ArMainPanelWidget per age band and
 * creates the overlay panels on the window layer the first time each is needed: age choose, module
 * choose, search, detail, history detail, Chinese-history detail and show-new. String notices
 * arrive in HandleNotices and are routed to those panels. On registration it fetches its proxies,
 * creates the download control, installs a retry callback and polls until an intro voice stops;
 * only then does Init run. Init decides whether a pending read-click record should reopen a
 * history panel, and LoadAgeReadingData either reuses cached server data for the current age band
 * or requests it before ShowMainPanel builds or reshows the panel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Aud;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.AgeReading
{
    /// <summary>
    /// Most overlay show methods call ShowClickMask and most hide methods call HideClickMask, so
    /// the main panel's mask tracks whichever overlay is open.
    /// </summary>
    public class ArMainPanelBlock : BlockMediator
    {
        /// <summary>
        /// Passed to the base constructor as the mediator name; `new` hides the base member of the
        /// same name.
        /// </summary>
        public new const string NAME = "ArMainPanelBlock";

        private AgeReadingSceneView _view;
        private ArAgeChoosePanelWidget _ageChoosePanelWidget;
        private ArControlModulePanelWidget _controlModulePanelWidget;
        private ArSearchPanelWidget _searchPanelWidget;
        private ArDetailPanelWidget _detailPanelWidget;
        private ArHistoryDetailPanelWidget _historyDetailPanelWidget;
        private ArChineseDetailPanelWidget _chineseDetailPanelWidget;
        private ArShowNewPanelWidget _showNewPanel;
        private NetworkStatusProxy _networkStatusProxy;
        private NetworkMessageProxy _networkMessageProxy;
        private AgeReadingProxy _ageReadingProxy;
        private AgeReadingCommonProxy _ageReadingCommonProxy;

        /// <summary>
        /// Current age band and the key into _mainPanelDic. It is read from AgeReadingProxy at
        /// registration and changed only in UpdateAge, which also writes the new value back to the
        /// proxy.
        /// </summary>
        private AgeReadingProxy.AgeType _ageType;
        /// <summary>
        /// Main panel widgets keyed by age band. Entries are added only in ShowMainPanel for the
        /// current band and removed, after disposal, in UpdateAge before the band changes.
        /// </summary>
        private Dictionary<AgeReadingProxy.AgeType, ArMainPanelWidget> _mainPanelDic = new Dictionary<AgeReadingProxy.AgeType, ArMainPanelWidget>();
        /// <summary>
        /// Scroll offset taken from the outgoing panel in UpdateAge and passed to InitMainPanel
        /// when the next band's panel is built.
        /// </summary>
        private Vector2 _lastOffset;
        /// <summary>
        /// Makes the fade-in background music start only the first time a panel is built, whether
        /// through ShowMainPanel or ShowHistoryDataPanel.
        /// </summary>
        private bool _isFirstEnter = true;
        /// <summary>
        /// Records which overlay was visible when the main panel was hidden, so it can be restored
        /// when the panel is shown again. The values are 0 for none, 1 for detail, 2 for search and
        /// 3 for history detail.
        /// </summary>
        private int _enterPlayType = 0;
        /// <summary>
        /// Read-click record kept from Init until ShowHistoryDataPanel clears it. While it is
        /// non-null, a freshly built main panel opens through the history route instead of the
        /// plain route.
        /// </summary>
        private ReadHistoryData _tempHistoryData;

        private int _requestIndex = 0;
        /// <summary>
        /// Owns the in-flight server request. RegisterRequestControl recreates it for each load,
        /// and it is disposed on success or failure through RemoveRequestControl.
        /// </summary>
        private ArRequestControl _requestControl;

        public ArMainPanelBlock() : base(NAME)
        {
        }

        /// <summary>
        /// Returns null because this block registers no proxies of its own; it fetches shared ones
        /// from the facade in OnRegistered.
        /// </summary>
        public override List<PureMVC.Interfaces.IProxy> RegisterProxies()
        {
            return null;
        }

        /// <summary>
        /// Returns null because no command types are registered here.
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// Notice names this block subscribes to. Every name added here has a matching case in
        /// HandleNotices, so a new name needs a new case there too.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> list = new List<string>();
            list.Add("armainpanelcmds_show_main_panel");
            list.Add("armainpanelcmds_hide_main_panel");
            list.Add("armainpanelcmds_show_main_panel_mask_click");
            list.Add("armainpanelcmds_hide_main_panel_mask_click");
            list.Add("armainpanelcmds_select_main_menu_item");
            list.Add("armainpanelcmds_change_main_menu_item_state");

            list.Add("armainpanelcmds_show_age_choose_panel");
            list.Add("armainpanelcmds_hide_age_choose_panel");
            list.Add("armainpanelcmds_update_age_choose");

            list.Add("armainpanelcmds_show_module_choose_panel");
            list.Add("armainpanelcmds_hide_module_choose_panel");
            list.Add("armainpanelcmds_update_module_choose");

            list.Add("armainpanelcmds_show_search_panel");
            list.Add("armainpanelcmds_hide_search_panel");
            list.Add("armainpanelcmds_start_search_item");

            list.Add("armainpanelcmds_show_detail_panel");
            list.Add("armainpanelcmds_show_detail_panel_in_single");
            list.Add("armainpanelcmds_hide_detail_panel");
            list.Add("armainpanelcmds_select_detail_menu_item");
            list.Add("armainpanelcmds_change_detail_menu_item_state");

            list.Add("armainpanelcmds_show_history_detail_panel");
            list.Add("armainpanelcmds_hide_history_detail_panel");
            list.Add("armainpanelcmds_select_history_detail_menu_item");
            list.Add("armainpanelcmds_update_history_panel_data");

            list.Add("armainpanelcmds_show_chinese_history_detail_panel");
            list.Add("armainpanelcmds_show_chinese_history_detail_panel_from_search");
            list.Add("armainpanelcmds_hide_chinese_history_detail_panel");
            list.Add("armainpanelcmds_select_chinese_history_detail_menu_item");
            list.Add("armainpanelcmds_change_chinese_history_detail_menu_item_state");

            list.Add("armainpanelcmds_prepare_show_new_panel");
            list.Add("armainpanelcmds_add_show_new_item");
            list.Add("armainpanelcmds_complete_show_new_panel");

            list.Add("agereadingcmds_download_history_verify_success");
            list.Add("agereadingcmds_download_mainpanel_pic_book_verify_success");
            list.Add("agereadingcmds_download_mainpanel_pic_book_verify_fail");
            
            list.Add("agereadingcmds_buy_vip_suc");
            list.Add("agereadingcmds_close_vip_view");
            return list;
        }

        /// <summary>
        /// Picks the first active overlay in priority order: detail, then search, then history
        /// detail. For example, if both detail and search are active the result is 1, and the
        /// search panel is left alone by the hide logic.
        /// </summary>
        private void CheckCurrentEnterType()
        {
            if (_detailPanelWidget != null && _detailPanelWidget.CheckIsActive())
            {
                _enterPlayType = 1;
                return;
            }
            else if (_searchPanelWidget != null && _searchPanelWidget.CheckIsActive())
            {
                _enterPlayType = 2;
                return;
            }
            else if (_historyDetailPanelWidget != null && _historyDetailPanelWidget.CheckIsActive())
            {
                _enterPlayType = 3;
                return;
            }
            else
            {
                _enterPlayType = 0;
            }
        }

        /// <summary>
        /// After base removal, tells the common proxy to end its retry state so that
        /// LoadAgeReadingData is no longer registered as the retry action.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            _ageReadingCommonProxy.CloseRetryState();
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                // Shows the main panel with false for the existing panel and restarts the
                // background music. It then brings back the overlay recorded when the panel was
                // hidden and resets the record to 0, so a later show restores nothing.
                case "armainpanelcmds_show_main_panel":
                    if (!_mainPanelDic.ContainsKey(_ageType))
                    {
                        return;
                    }
                    SendNotification("audioplaymanagercmds_play_bgm", "agereading.seg/audio/bgm/bgmcgtz01016.ogg", BgmAudioType.AgeReading);
                    _mainPanelDic[_ageType].ShowMainPanel(false);
                    _ageReadingProxy.isFromTopPush = false;
                    // Value 0 matches no case, so no overlay is reshown.
                    switch (_enterPlayType)
                    {
                        case 1:
                            _detailPanelWidget.NormalShow();
                            break;
                        case 2:
                            _searchPanelWidget.NormalShow();
                            break;
                        case 3:
                            _historyDetailPanelWidget.NormalShow();
                            break;
                    }
                    _enterPlayType = 0;
                    HideClickMask();
                    break;
                // Stops the music and hides the panel. The active overlay is only detected and
                // hidden while nothing is recorded, so a second hide before a show keeps the first
                // record instead of overwriting it.
                case "armainpanelcmds_hide_main_panel":
                    if (!_mainPanelDic.ContainsKey(_ageType))
                    {
                        return;
                    }
                    SendNotification("audioplaymanagercmds_stop_bgm");
                    _mainPanelDic[_ageType].HideMainPanel();
                    if (_enterPlayType == 0)
                    {
                        CheckCurrentEnterType();
                        switch (_enterPlayType)
                        {
                            case 1:
                                _detailPanelWidget.NormalHide();
                                break;
                            case 2:
                                _searchPanelWidget.NormalHide();
                                break;
                            case 3:
                                _historyDetailPanelWidget.NormalHide();
                                break;
                        }
                    }
                    break;
                case "armainpanelcmds_show_main_panel_mask_click":
                    ShowClickMask();
                    break;
                case "armainpanelcmds_hide_main_panel_mask_click":
                    HideClickMask();
                    break;
                case "armainpanelcmds_select_main_menu_item":
                    if (_mainPanelDic.ContainsKey(_ageType))
                    {
                        // args[0] is unboxed as int; a boxed value of another type makes the cast
                        // throw.
                        _mainPanelDic[_ageType].SelectMenuContentItem((int)args[0]);
                    }
                    break;
                case "armainpanelcmds_change_main_menu_item_state":
                    if (_mainPanelDic.ContainsKey(_ageType))
                    {
                        _mainPanelDic[_ageType].ChangeMenuItemState((int)args[0]);
                    }
                    break;
                case "armainpanelcmds_show_age_choose_panel":
                    ShowAgePanel();
                    break;
                case "armainpanelcmds_hide_age_choose_panel":
                    HideAgePanel();
                    break;
                case "armainpanelcmds_update_age_choose":
                    UpdateAge((AgeReadingProxy.AgeType)args[0]);
                    break;
                case "armainpanelcmds_show_module_choose_panel":
                    ShowModuleChoosePanel();
                    break;
                case "armainpanelcmds_hide_module_choose_panel":
                    HideModuleChoosePanel();
                    break;
                case "armainpanelcmds_update_module_choose":
                    UpdateModuleChoose();
                    break;
                case "armainpanelcmds_show_search_panel":
                    ShowSearchPanel();
                    break;
                case "armainpanelcmds_hide_search_panel":
                    HideSearchPanel();
                    break;
                case "armainpanelcmds_start_search_item":
                    StartSearchPanel((string)args[0]);
                    break;
                case "armainpanelcmds_show_detail_panel":
                    ShowDetailPanel((string)args[0], (AgeReadingMenuItemDetailData)args[1], (string)args[2]);
                    break;
                case "armainpanelcmds_show_detail_panel_in_single":
                    ShowDetailPanel((AgeReadingProxy.PlayModuleType)args[0], (string)args[1], (AgeReadingAlbumConfig)args[2]);
                    break;
                case "armainpanelcmds_hide_detail_panel":
                    HideDetailPanel();
                    break;
                case "armainpanelcmds_select_detail_menu_item":
                    _detailPanelWidget.SelectMenuContentItem((int)args[0]);
                    break;
                case "armainpanelcmds_change_detail_menu_item_state":
                    _detailPanelWidget.ChangeMenuItemState((int)args[0]);
                    break;
                case "armainpanelcmds_show_history_detail_panel":
                    ShowHistoryDetailPanel();
                    break;
                case "armainpanelcmds_hide_history_detail_panel":
                    HideHistoryDetailPanel();
                    break;
                case "armainpanelcmds_show_chinese_history_detail_panel":
                    // With no argument, the Chinese detail panel is opened with null data instead
                    // of a specific record.
                    if (args.Length != 0)
                    {
                        ShowChineseHistoryDetailPanel((ChineseHistoryData)args[0]);
                    }
                    else
                    {
                        ShowChineseHistoryDetailPanel(null);
                    }
                    break;
                case "armainpanelcmds_show_chinese_history_detail_panel_from_search":
                    ShowChineseHistoryDetailPanelFromSearch((ReadHistoryData)args[0]);
                    break;
                case "armainpanelcmds_hide_chinese_history_detail_panel":
                    HideChineseHistoryDetailPanel();
                    break;
                case "armainpanelcmds_select_chinese_history_detail_menu_item":
                    _chineseDetailPanelWidget.SelectMenuContentItem((int)args[0]);
                    break;
                case "armainpanelcmds_change_chinese_history_detail_menu_item_state":
                    _chineseDetailPanelWidget.ChangeMenuItemState((int)args[0]);
                    break;
                case "armainpanelcmds_select_history_detail_menu_item":
                    _historyDetailPanelWidget.SelectMenuContentItem((AgeReadingProxy.PlayModuleType)args[0]);
                    break;
                case "armainpanelcmds_update_history_panel_data":
                    UpdateHistoryPanel();
                    break;
                case "agereadingcmds_download_history_verify_success":
                    // The notice is ignored when no Chinese detail panel has been created yet.
                    if (_chineseDetailPanelWidget == null)
                    {
                        return;
                    }
                    _chineseDetailPanelWidget.StartDownloadAfterVerification();
                    break;
                case "agereadingcmds_download_mainpanel_pic_book_verify_success":
                    // Both pic-book verification results go to the download control that
                    // OnRegistered handed to the proxy.
                    _ageReadingProxy.DownloadControl.StartDownloadAfterVerification();
                    break;
                case "agereadingcmds_download_mainpanel_pic_book_verify_fail":
                    _ageReadingProxy.DownloadControl.RemoveTempDownloadWidget();
                    break;
                case "armainpanelcmds_prepare_show_new_panel":
                    // The show-new panel is loaded synchronously and created once. The mask stays
                    // on until complete_show_new_panel hides it.
                    if (_showNewPanel == null)
                    {
                        IRes<GameObject> panelRes = AppCore.Res.Load<GameObject>("agereading.seg/prefab/shownewpanel/shownewpushpanel.prefab");
                        _showNewPanel = AddWidget<ArShowNewPanelWidget>(MonoBehaviour.Instantiate(panelRes.Result, AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer)).transform);
                    }
                    ShowClickMask();
                    break;
                case "armainpanelcmds_add_show_new_item":
                    // Items are only collected here. ShowMainPanel later decides whether the panel
                    // is shown or completed at once because it is empty.
                    _showNewPanel.AddNewItem((ArMainContentTopItemNormal)args[0]);
                    break;
                case "armainpanelcmds_complete_show_new_panel":
                    // Hides the mask and lets the current main panel check its age guide, then
                    // disposes the show-new panel and clears the field. A second complete stops at
                    // the null check.
                    HideClickMask();
                    _mainPanelDic[_ageType].CheckIsNeedShowClickAgeGuide();
                    if (_showNewPanel == null)
                    {
                        return;
                    }
                    _showNewPanel.Dispose(true);
                    _showNewPanel = null;
                    break;
                case "agereadingcmds_buy_vip_suc":
                    // Both VIP notices clear the same flag, so closing the VIP view and a
                    // successful purchase leave the same state.
                    _ageReadingProxy._isInVipPanel = false;
                    break;
                case "agereadingcmds_close_vip_view":
                    _ageReadingProxy._isInVipPanel = false;
                    break;
            }
        }

        protected override void OnRegistered()
        {
            // Proxies are fetched before _ageType is read from AgeReadingProxy, and the history
            // table is loaded before any panel uses it.
            AppCore.Facade.GetProxy<GameProxy>().Config.LoadHistoryTable();
            _view = ViewComponent as AgeReadingSceneView;
            _networkMessageProxy = AppCore.Facade.GetProxy<NetworkMessageProxy>();
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>();
            _ageReadingProxy = AppCore.Facade.GetProxy<AgeReadingProxy>();
            _ageReadingCommonProxy = AppCore.Facade.GetProxy<AgeReadingCommonProxy>();
            _ageType = _ageReadingProxy.GetCurrentAgeType();
            // The download control gets its own GameObject under the window layer and is
            // registered with the proxy. Later DownloadControl calls in this class go through that
            // proxy property.
            GameObject downObj = new GameObject();
            downObj.transform.SetParent(AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer));
            downObj.name = "DownloadControl";
            ArMainPanelDownloadControl downContorl = AddWidget<ArMainPanelDownloadControl>(downObj.transform);
            _ageReadingProxy.SetArMainPanelDownloadControl(downContorl);

            // Retry path: closes the play and download windows and the overlays, clears the
            // recorded overlay, then reloads data for the current age band and clears the
            // reading-book flag.
            _ageReadingProxy.SetOnRetryToMainPanelCallback(delegate
            {
                AppCore.UI.Close(UIs.WndARAudioPlayView);
                AppCore.UI.Close(UIs.WndARDownloadView);
                AppCore.UI.Close(UIs.WndVideoPlayView);
                AppCore.UI.Close(UIs.WndPicBookPlayView);
                HideDetailPanel();
                HideSearchPanel();
                HideChineseHistoryDetailPanel();
                _enterPlayType = 0;
                LoadAgeReadingData();
                _ageReadingProxy._isInReadingBookState = false;
            });

            // In debug builds only, shows a toast naming the server environment chosen by the
            // saved "NetWorkState" flag.
            if (XPI.Sys.Info.IsDebugBuild)
            {
                bool isFormal = AppCore.DataSave.BoolValue["NetWorkState"];
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", "当前分龄阅读环境：" + (isFormal ? "正式线" : "测试线"));
            }

            // Init is not called here. It runs from CheckIsFirstVoiceEnd once the intro voice is
            // no longer playing.
            CheckIsFirstVoiceEnd();
        }

        /// <summary>
        /// Polls every 0.1 s using a DOTween tween as a timer. When the voice has no info or has
        /// stopped, it sends the scene-ready event and runs Init; otherwise it schedules itself
        /// again. SetLink ties the tween to the window-layer object, and SetUpdate(true) makes it
        /// run on unscaled time.
        /// </summary>
        private void CheckIsFirstVoiceEnd()
        {
            // The tweened value is discarded; only the 0.1 s duration and the OnComplete callback
            // matter.
            DOTween.To(() => 0,
                    x => x = 0, 1, 0.1f)
                .OnComplete(() =>
                {
                    // Ends the polling chain once the block is destroyed, so Init never runs on a
                    // removed mediator.
                    if (Destroyed)
                    {
                        return;
                    }
                    var info = Audio.Voice.GetInfo("_com#storymap/audio/voice/vdt00015.ogg");
                    if (info == null || !info.IsPlaying)
                    {
                        AppCore.Caster.Send("AgeReadingScene.Ready");
                        Init();
                    }
                    else
                    {
                        CheckIsFirstVoiceEnd();
                    }
                }).SetLink(AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer).gameObject).SetUpdate(true);
        }

        /// <summary>
        /// Consumes the read-click record once: it is read, filtered and then cleared on the proxy,
        /// so a later entry does not reuse it.
        /// </summary>
        private async void Init()
        {
            _ageReadingProxy.UpdateChineseHistoryData();

            _tempHistoryData = AppCore.Facade.GetProxy<AgeReadingCommonProxy>().GetReadClickData();
            if (_tempHistoryData != null)
            {
                Log.Info("跳转对象是：" + _tempHistoryData.from);
            }
            // Only a PlayModuleType.历史故事 record whose from value is neither "历史记录" nor "搜索记录" is
            // kept. For example, a 历史故事 record from "更多" survives and later opens the Chinese
            // detail panel with null data. Any other record is dropped, and the age-read event is
            // sent instead.
            if (_tempHistoryData == null || 
                _tempHistoryData.playModuleType != AgeReadingProxy.PlayModuleType.历史故事 || 
                _tempHistoryData.from == "历史记录" || 
                _tempHistoryData.from == "搜索记录") 
            {
                _tempHistoryData = null;
                _ageReadingProxy.sharjahEvent.SendAgeReadAge(_ageType.ToString());
            }
            AppCore.Facade.GetProxy<AgeReadingCommonProxy>().ClearReadClickData();

            LoadAgeReadingData();
        }

        /// <summary>
        /// Also serves as the forced-retry action, so a retry re-enters here with a fresh request
        /// control. isNeedBackToMap stays true until ShowMainPanel reaches a shown panel.
        /// </summary>
        private void LoadAgeReadingData()
        {
            AppCore.UI.Show(UIs.WndNetwork, true);
            _ageReadingCommonProxy.SetForceNetRetryAction(LoadAgeReadingData, OnLoadingFailCallback);
            RegisterRequestControl();

            _ageReadingProxy.isNeedBackToMap = true;
            //先判断本地有没有数据
            if (_ageReadingCommonProxy.GetAgeReadingServerResultDic(_ageType) == null)
            {
                Log.Info($"年龄段{_ageType} 本地没有数据 开始从服务端下拉数据", Color.green);
                if (_networkStatusProxy.CheckNetworkConnected())
                {
                    GetAgeReadingRequest request = new GetAgeReadingRequest();
                    // The route code depends on the age band. Any band other than the three named
                    // cases falls through to "AgeReadBig".
                    switch (_ageType)
                    {
                        case AgeReadingProxy.AgeType.全龄段:
                            request.routeCode = "AgeRead";
                            break;
                        case AgeReadingProxy.AgeType.三到四:
                            request.routeCode = "AgeReadYong";
                            break;
                        case AgeReadingProxy.AgeType.五到六:
                            request.routeCode = "AgeReadMiddle";
                            break;
                        default:
                            request.routeCode = "AgeReadBig";
                            break;
                    }
                    _requestIndex++;
                    _requestControl.StartLoadServe(request, GetDataSuccess, GetDataFail);
                }
                else
                {
                    // Without a network connection nothing is requested; the failure path only
                    // logs and disposes the request control.
                    OnGetFailCallback($"请求年龄段{_ageType}主面板没有网络 ", "", "无网络");
                }
            }
            else
            {
                Log.Info($"年龄段{_ageType} 本地已经有数据 直接读取 不下拉了");
                ShowMainPanel();
            }
        }

        /// <summary>
        /// Runs after data is cached. If the cached result is null or CheckIsNull reports empty,
        /// the empty entry is removed and nothing is shown. An existing panel for the band is
        /// reshown directly; otherwise the prefab is loaded and a panel is built and initialised
        /// before it is shown.
        /// </summary>
        private async void ShowMainPanel()
        {
            if (_ageReadingCommonProxy.GetAgeReadingServerResultDic(_ageType) == null ||
                _ageReadingCommonProxy.GetAgeReadingServerResultDic(_ageType).CheckIsNull())
            {
                //数据为空
                _ageReadingCommonProxy.RemoveTargetEmptyAgeReadingServerResult(_ageType);
                Log.Info($"年龄段{_ageType} 数据为空 跳出");
                return;
            }

            // Tells the common proxy which age band is active before the panel is reused or built.
            _ageReadingCommonProxy.UpdateAge(_ageType);
            if (_mainPanelDic.ContainsKey(_ageType))
            {
                Log.Info("本地 已有面板 直接出现");
                // Reused panels are shown with false; newly built ones are shown with true.
                _mainPanelDic[_ageType].ShowMainPanel(false);

                AppCore.Facade.SendNotification("agebasedreadingcmds_close_loading");
                RemoveRequestControl();
                _ageReadingProxy.isNeedBackToMap = false;
            }
            else
            {
                AppCore.Facade.SendNotification("agebasedreadingcmds_ignore_net_check_state");
                Log.Info("本地 新建一个面板");
                // The load is cancelled through Token. The Destroyed and IsLoaded checks skip
                // building when the block is gone or the load did not finish.
                IRes<GameObject> panelRes = await AppCore.Res.LoadAsync<GameObject>("agereading.seg/prefab/agereadingpanel.prefab", Token);
                if (!Destroyed && panelRes.IsLoaded)
                {
                    var tempPanel = MonoBehaviour.Instantiate(panelRes.Result, AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer)).transform;
                    // First sibling under the window layer puts the main panel below the overlay
                    // panels instantiated on the same layer.
                    tempPanel.SetAsFirstSibling();
                    // TryAdd leaves an existing entry for the same band untouched; the indexer on
                    // the next line then uses whichever widget is stored.
                    _mainPanelDic.TryAdd(_ageType, AddWidget<ArMainPanelWidget>(tempPanel));
                    // The last argument is true only when no read-click record is pending.
                    // SuppressCancellationThrow turns cancellation into a normal return, so the
                    // Destroyed check after it decides whether to continue.
                    await _mainPanelDic[_ageType].InitMainPanel(_ageType, _ageReadingCommonProxy.GetAgeReadingServerResultDic(_ageType), _lastOffset, _tempHistoryData == null).AsAsyncUnitUniTask().SuppressCancellationThrow();
                    if (!Destroyed)
                    {
                        if (_tempHistoryData != null)
                        {
                            ShowHistoryDataPanel();
                        }
                        else
                        {
                            _mainPanelDic[_ageType].ShowMainPanel(true);

                            AppCore.Facade.SendNotification("agebasedreadingcmds_close_loading");
                            RemoveRequestControl();
                            _ageReadingProxy.isNeedBackToMap = false;
                            if (_isFirstEnter)
                            {
                                this.SendNotification("audioplaymanagercmds_play_fade_in_bgm", "agereading.seg/audio/bgm/bgmcgtz01016.ogg", BgmAudioType.AgeReading, 0.5f, 0.5f);
                                _isFirstEnter = false;
                            }
                            if (_showNewPanel != null)
                            {
                                // An empty show-new panel is completed at once through the notice,
                                // which hides the mask and disposes the panel.
                                if (_showNewPanel.CheckIsEmptyNewItem())
                                {
                                    AppCore.Facade.SendNotification("armainpanelcmds_complete_show_new_panel");
                                }
                                else
                                {
                                    // Waits two Update frames before showing the new items, then
                                    // checks again that the block and panel still exist.
                                    await UniTask.DelayFrame(2, PlayerLoopTiming.Update);
                                    if (!Destroyed && _showNewPanel != null)
                                    {
                                        _showNewPanel.ShowNewShowPanel();
                                    }
                                }
                            }
                            else
                            {
                                // Without a show-new panel, the mask is released and the age guide
                                // check runs immediately.
                                HideClickMask();
                                _mainPanelDic[_ageType].CheckIsNeedShowClickAgeGuide();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the overlay named by the read-click record first and awaits it, then shows the
        /// main panel, releases the mask, closes loading and clears the record. The condition
        /// repeats the filter from Init, so a record that would have been dropped there opens no
        /// overlay.
        /// </summary>
        private async void ShowHistoryDataPanel()
        {
            _mainPanelDic[_ageType].BindEscapeHandler();
            if (_tempHistoryData != null && _tempHistoryData.playModuleType == AgeReadingProxy.PlayModuleType.历史故事 && _tempHistoryData.from != "历史记录" && _tempHistoryData.from != "搜索记录")
            {
                // The from value selects the overlay: "历史记录详情面板" opens the history detail panel
                // and "更多" opens the Chinese detail panel with null data. Any other value looks up
                // the Chinese history entry by albumId.
                if (_tempHistoryData.from == "历史记录详情面板")
                {
                    await ShowHistoryDetailPanel();
                }
                else if (_tempHistoryData.from == "更多")
                {
                    await ShowChineseHistoryDetailPanel(null, true);
                }
                else
                {
                    await ShowChineseHistoryDetailPanel(_ageReadingProxy.GetTargetChineseHistoryData(_tempHistoryData.albumId), true);
                }
            }
            if (!Destroyed)
            {
                _mainPanelDic[_ageType].ShowMainPanel(true);
                _mainPanelDic[_ageType].CheckIsNeedShowClickAgeGuide();
                HideClickMask();
                AppCore.Facade.SendNotification("agebasedreadingcmds_close_loading");
                _tempHistoryData = null;
                if (_isFirstEnter)
                {
                    this.SendNotification("audioplaymanagercmds_play_fade_in_bgm", "agereading.seg/audio/bgm/bgmcgtz01016.ogg", BgmAudioType.AgeReading, 0.5f, 0.5f);
                    _isFirstEnter = false;
                }
            }
        }

        /// <summary>
        /// Ignored after destruction. Otherwise the JSON is parsed into AgeReadingServerResult,
        /// cached for the current band and shown. A parse exception is logged and reported with
        /// code "-1".
        /// </summary>
        private void GetDataSuccess(BBJsonObject jsonObject)
        {
            if (Destroyed)
            {
                return;
            }
            //本地测试存几个年龄段的json数据
            if (XPI.Sys.Info.IsEditor)
            {
                //本地测试可以直接保存json文件 方便修改数据结构
                var fileName = "AgeReadingOutput.txt";
                //存在本地文件的路径  Application.dataPath==>本地数据路径   Application.persistentDataPath ==》沙盒
                var filePath = Application.dataPath + "/" + fileName;
                using (var file = new StreamWriter(filePath))
                {
                    file.Write(jsonObject.ToString());
                }
                Log.Info("保存本地json文件：" + filePath, Color.green);
            }
            try
            {
                AgeReadingServerResult result = new AgeReadingServerResult(jsonObject);
                _ageReadingCommonProxy.SetAgeReadingServerResultDic(_ageType, result);
                ShowMainPanel();
            }
            catch (Exception e)
            {
                Log.Exception(e);
                OnGetFailCallback($"请求主面板数据", "-1", "解析数据失败");
            }
        }

        /// <summary>
        /// Server failures are ignored after destruction; otherwise the code and message are logged
        /// through OnGetFailCallback.
        /// </summary>
        private void GetDataFail(string errorCode, string msg)
        {
            if (Destroyed)
            {
                return;
            }
            OnGetFailCallback($"请求主面板数据获取", errorCode, msg);
        }

        /// <summary>
        /// Timeout handler registered with SetForceNetRetryAction alongside LoadAgeReadingData.
        /// </summary>
        private void OnLoadingFailCallback()
        {
            OnGetFailCallback($"请求主面板数据拉取超时", "", "请求超时");
        }

        /// <summary>
        /// Every failure path ends here. It only logs and disposes the request control; no panel
        /// state is changed.
        /// </summary>
        private void OnGetFailCallback(string serveType, string errorCode, string msg)
        {
            Log.Info($"{serveType} 数据获取失败:{errorCode}--{msg}", Color.red);
            RemoveRequestControl();
        }

        /// <summary>
        /// Safe to call repeatedly, because the field is cleared after disposal.
        /// </summary>
        private void RemoveRequestControl()
        {
            if (_requestControl != null)
            {
                _requestControl.Dispose(true);
                _requestControl = null;
            }
        }

        /// <summary>
        /// Disposes any previous control first, so only one request control exists at a time. Its
        /// GameObject is created without a parent.
        /// </summary>
        private void RegisterRequestControl()
        {
            RemoveRequestControl();
            GameObject requestObj = new GameObject();
            _requestControl = AddWidget<ArRequestControl>(requestObj.transform);
        }

        /// <summary>
        /// Clears the download auto-end callbacks and shows the mask, then loads the prefab once.
        /// The field is checked again after the await because another call may have created the
        /// panel meanwhile. InitPanel receives the age band only at creation.
        /// </summary>
        private async void ShowAgePanel()
        {
            _ageReadingProxy.DownloadControl.RemoveAllDownloadAutoEndCallback();
            ShowClickMask();
            if (_ageChoosePanelWidget == null)
            {
                IRes<GameObject> panelRes = await AppCore.Res.LoadAsync<GameObject>("agereading.seg/prefab/agechoosepanel.prefab", Token);
                if (Destroyed || !panelRes.IsLoaded || _ageChoosePanelWidget != null)
                {
                    return;
                }
                _ageChoosePanelWidget = AddWidget<ArAgeChoosePanelWidget>(MonoBehaviour.Instantiate(panelRes.Result, AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer)).transform);
                _ageChoosePanelWidget.InitPanel(_ageType);
            }
            _ageChoosePanelWidget.ShowPanel();
        }

        /// <summary>
        /// Releases the mask and calls ShowAgePanel on the current main panel. The null-conditional
        /// covers the case where the age panel was never loaded.
        /// </summary>
        private void HideAgePanel()
        {
            HideClickMask();
            if (_mainPanelDic.ContainsKey(_ageType))
            {
                _mainPanelDic[_ageType].ShowAgePanel();
            }
            _ageChoosePanelWidget?.HidePanel();
        }
        //更新年龄
        private void UpdateAge(AgeReadingProxy.AgeType ageType)
        {
            // Choosing the band that is already active does nothing.
            if (ageType == _ageType)
            {
                return;
            }
            ShowClickMask();
            // After 0.1 s, tears down the old band's panel and loads the new band. The steps run
            // while _ageType still names the old band: hide the age panel, save the offset, then
            // hide, dispose and remove the old panel. Only then is the new band stored locally and
            // on the proxy before LoadAgeReadingData runs.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                HideAgePanel();
                _lastOffset = _mainPanelDic[_ageType].GetOffset();
                _mainPanelDic[_ageType].HideMainPanel();
                _mainPanelDic[_ageType].Dispose(true);
                _mainPanelDic.Remove(_ageType);
                _ageType = ageType;
                _ageReadingProxy.SetCurrentAgeType(_ageType);
                Log.Info($"更新当前面板：{ageType}");
                LoadAgeReadingData();
            }, 0.1f, true);
        }

        /// <summary>
        /// Created once, but the current main panel's module names are passed on every show, so the
        /// list follows age switches.
        /// </summary>
        private async void ShowModuleChoosePanel()
        {
            _ageReadingProxy.DownloadControl.RemoveAllDownloadAutoEndCallback();
            ShowClickMask();
            if (_controlModulePanelWidget == null)
            {
                IRes<GameObject> panelRes = await AppCore.Res.LoadAsync<GameObject>("agereading.seg/prefab/controlmodulepanel.prefab", Token);
                if (Destroyed || !panelRes.IsLoaded || _controlModulePanelWidget != null)
                {
                    return;
                }
                _controlModulePanelWidget = AddWidget<ArControlModulePanelWidget>(MonoBehaviour.Instantiate(panelRes.Result, AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer)).transform);
                _controlModulePanelWidget.InitPanel();
            }
            _controlModulePanelWidget.ShowPanel(_ageType, _mainPanelDic[_ageType].GetReadModuleNameLists());
        }

        private void HideModuleChoosePanel()
        {
            HideClickMask();
            _controlModulePanelWidget?.HidePanel();
        }

        /// <summary>
        /// Applies the module change to the current main panel, then closes the chooser and
        /// releases the mask.
        /// </summary>
        private void UpdateModuleChoose()
        {
            _mainPanelDic[_ageType].UpdateModule();
            HideModuleChoosePanel();
        }

        /// <summary>
        /// SuppressCancellationThrow yields a tuple whose Item1 is true when the load was
        /// cancelled, and that case returns without building. Each show passes the cached server
        /// result for the current band.
        /// </summary>
        private async void ShowSearchPanel()
        {
            _ageReadingProxy.DownloadControl.RemoveAllDownloadAutoEndCallback();
            ShowClickMask();
            if (_searchPanelWidget == null)
            {
                var result = await AppCore.Res.LoadAsync<GameObject>("agereading.seg/prefab/searchpanel.prefab", Token).AsUniTask().SuppressCancellationThrow();
                if (Destroyed || result.Item1)
                {
                    return;
                }
                if (_searchPanelWidget == null)
                {
                    _searchPanelWidget = AddWidget<ArSearchPanelWidget>(MonoBehaviour.Instantiate(result.Item2.Result, AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer)).transform);
                    _searchPanelWidget.InitSearchPanel();
                }
            }
            _searchPanelWidget.ShowPanel(_ageType, _ageReadingCommonProxy.GetAgeReadingServerResultDic(_ageType));
        }

        private void HideSearchPanel()
        {
            _ageReadingProxy.DownloadControl.RemoveAllDownloadAutoEndCallback();
            HideClickMask();
            _searchPanelWidget?.HidePanel();
        }

        private void StartSearchPanel(string word)
        {
            // Forwards the word to the search panel.
            _searchPanelWidget.StartSearchItem(word);
        }

        /// <summary>
        /// Both ShowDetailPanel overloads share one ArDetailPanelWidget and its prefab. This one
        /// opens it for an area id, menu item data and area name.
        /// </summary>
        private async void ShowDetailPanel(string moreAreaId, AgeReadingMenuItemDetailData itemDetailData, string areaName)
        {
            _ageReadingProxy.DownloadControl.RemoveAllDownloadAutoEndCallback();
            ShowClickMask();
            if (_detailPanelWidget == null)
            {
                var result = await AppCore.Res.LoadAsync<GameObject>("agereading.seg/prefab/detailpanel/detailpanel.prefab", Token).AsUniTask().SuppressCancellationThrow();
                if (Destroyed || result.Item1)
                {
                    return;
                }
                if (_detailPanelWidget == null)
                {
                    _detailPanelWidget = AddWidget<ArDetailPanelWidget>(MonoBehaviour.Instantiate(result.Item2.Result, AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer)).transform);
                    _detailPanelWidget.InitDetailPanel();
                }
            }
            _detailPanelWidget.ShowPanel(moreAreaId, itemDetailData, _ageType, areaName);
        }

        /// <summary>
        /// Opens the shared detail panel for a single album of the given play module type.
        /// </summary>
        private async void ShowDetailPanel(AgeReadingProxy.PlayModuleType playModuleType, string albumId, AgeReadingAlbumConfig albumConfig)
        {
            _ageReadingProxy.DownloadControl.RemoveAllDownloadAutoEndCallback();
            ShowClickMask();
            if (_detailPanelWidget == null)
            {
                var result = await AppCore.Res.LoadAsync<GameObject>("agereading.seg/prefab/detailpanel/detailpanel.prefab", Token).AsUniTask().SuppressCancellationThrow();
                if (Destroyed || result.Item1)
                {
                    return;
                }
                if (_detailPanelWidget == null)
                {
                    _detailPanelWidget = AddWidget<ArDetailPanelWidget>(MonoBehaviour.Instantiate(result.Item2.Result, AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer)).transform);
                    _detailPanelWidget.InitDetailPanel();
                }
            }
            _detailPanelWidget.ShowPanel(playModuleType, albumId, albumConfig);
        }

        private void HideDetailPanel()
        {
            HideClickMask();
            _detailPanelWidget?.HidePanel();
        }

        /// <summary>
        /// Returns a UniTask so ShowHistoryDataPanel can await it before showing the main panel.
        /// </summary>
        private async UniTask ShowHistoryDetailPanel()
        {
            _ageReadingProxy.DownloadControl.RemoveAllDownloadAutoEndCallback();
            ShowClickMask();
            if (_historyDetailPanelWidget == null)
            {
                var result = await AppCore.Res.LoadAsync<GameObject>("agereading.seg/prefab/historydetailpanel/historydetailpanel.prefab", Token).AsUniTask().SuppressCancellationThrow();
                if (Destroyed || result.Item1)
                {
                    return;
                }
                if (_historyDetailPanelWidget == null)
                {
                    _historyDetailPanelWidget = AddWidget<ArHistoryDetailPanelWidget>(MonoBehaviour.Instantiate(result.Item2.Result, AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer)).transform);
                    _historyDetailPanelWidget.InitDetailPanel();
                }
            }
            _historyDetailPanelWidget.ShowPanel();
        }

        private void HideHistoryDetailPanel()
        {
            _ageReadingProxy.DownloadControl.RemoveAllDownloadAutoEndCallback();
            HideClickMask();
            _historyDetailPanelWidget?.HidePanel();
        }

        /// <summary>
        /// Ignored when the history detail panel has never been created.
        /// </summary>
        private void UpdateHistoryPanel()
        {
            if (_historyDetailPanelWidget != null)
            {
                _historyDetailPanelWidget.UpdatePanel();
            }
        }

        /// <summary>
        /// Uses the same detail panel prefab as ArDetailPanelWidget but keeps a separate instance
        /// driven by ArChineseDetailPanelWidget. isFromInit is true only on the read-click route
        /// from ShowHistoryDataPanel.
        /// </summary>
        private async UniTask ShowChineseHistoryDetailPanel(ChineseHistoryData data, bool isFromInit = false)
        {
            _ageReadingProxy.DownloadControl.RemoveAllDownloadAutoEndCallback();
            ShowClickMask();
            if (_chineseDetailPanelWidget == null)
            {
                var result = await AppCore.Res.LoadAsync<GameObject>("agereading.seg/prefab/detailpanel/detailpanel.prefab", Token).AsUniTask().SuppressCancellationThrow();
                if (Destroyed || result.Item1)
                {
                    return;
                }
                if (_chineseDetailPanelWidget == null)
                {
                    _chineseDetailPanelWidget = AddWidget<ArChineseDetailPanelWidget>(MonoBehaviour.Instantiate(result.Item2.Result, AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer)).transform);
                    _chineseDetailPanelWidget.InitDetailPanel();
                }
            }
            await _chineseDetailPanelWidget.ShowPanel(data, isFromInit: isFromInit);
        }

        private async UniTask ShowChineseHistoryDetailPanelFromSearch(ReadHistoryData data)
        {
            _ageReadingProxy.DownloadControl.RemoveAllDownloadAutoEndCallback();
            ShowClickMask();
            if (_chineseDetailPanelWidget == null)
            {
                var result = await AppCore.Res
                    .LoadAsync<GameObject>("agereading.seg/prefab/detailpanel/detailpanel.prefab", Token)
                    .AsUniTask()
                    .SuppressCancellationThrow();
                if (Destroyed || result.Item1)
                {
                    return;
                }
                if (_chineseDetailPanelWidget == null)
                {
                    _chineseDetailPanelWidget = AddWidget<ArChineseDetailPanelWidget>(MonoBehaviour.Instantiate(result.Item2.Result, AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer)).transform);
                    _chineseDetailPanelWidget.InitDetailPanel();
                }
            }

            // Moved to last sibling so it draws above the other window-layer panels, including the
            // search panel it was opened from.
            _chineseDetailPanelWidget.transform.SetAsLastSibling();
            // compositionId is parsed with int.Parse, which throws for text that is not a whole
            // number.
            _chineseDetailPanelWidget.ShowPanel(_ageReadingProxy.GetTargetChineseHistoryData(data.albumId), int.Parse(data.compositionId), false);
        }

        private void HideChineseHistoryDetailPanel()
        {
            _ageReadingProxy.DownloadControl.RemoveAllDownloadAutoEndCallback();
            HideClickMask();
            _chineseDetailPanelWidget?.HidePanel();
        }

        /// <summary>
        /// Both mask helpers do nothing while no panel exists for the current band, for example
        /// before the first build or during an age switch.
        /// </summary>
        private void ShowClickMask()
        {
            if (_mainPanelDic.ContainsKey(_ageType))
            {
                _mainPanelDic[_ageType].ShowClickMask();
            }
        }

        private void HideClickMask()
        {
            if (_mainPanelDic.ContainsKey(_ageType))
            {
                _mainPanelDic[_ageType].HideClickMask();
            }
        }
    }
}
