/*
 * Runs the customer-service screen. Registration loads the back button and the activity banner,
 * wires the four buttons, lays out the panel and builds the self-help block. Each showing pauses
 * the rest timer and mutes audio, then preloads three item prefabs. Except on foreign channels, it
 * then builds menu tabs and question rows from the local table and from a help-center request to
 * the server. ShowEnd finishes a showing once, either when the request returns or after a 5-second
 * fallback: it selects the first tab, shows the message badge and registers Escape. The back path
 * undoes this and reports whether the scene must refresh.
 */
using System;
using System.Collections.Generic;
using App.Main;
using ILRuntime.Redstone;
using Babybus.Evo.Product;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Table;
using Hotfix.ChineseCharacter.Main;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using XPI;
using static XPI.Res;
using Hotfix.Table;
using Object = UnityEngine.Object;
using Babybus.Evo.ScreenAdapter;


namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// Notices flip the refresh, parent-screen and badge state. The widget lists and the
    /// per-category counter keep growing across showings, because the local table is read only
    /// once.
    /// </summary>
    public class UI_Frm_CustomerCenterMediator : ViewMediator
    {
        public new const string NAME = "UI_Frm_CustomerCenterMediator";

        /// <summary>
        /// Cast from the view component given to the constructor; null if that component is some
        /// other type.
        /// </summary>
        private readonly UI_Frm_CustomerCenterView _view;
        private NativeProtocolProxy _protocolProxy;
        private NetworkStatusProxy _networkStatusProxy;
        private NetworkMessageProxy _networkMessageProxy;
        private SharjahEventProxy _sharjahEventProxy;
        private GameProxy _gameProxy;

        /// <summary>
        /// One widget per distinct menu title, in creation order; ShowEnd selects element 0 as the
        /// default tab.
        /// </summary>
        private List<CSMenuItemWidget> _menuItemWidgets = new List<CSMenuItemWidget>();
        /// <summary>
        /// Holds both local-table rows and server rows; ChangeMenuContent asks each one whether it
        /// belongs to the chosen tab.
        /// </summary>
        private List<CSContentItemWidget> _contentItemWidgets = new List<CSContentItemWidget>();

        //用于本地配置，保存每种分类的下标
        private Dictionary<string, int> _indexDic = new Dictionary<string, int>();

        /// <summary>
        /// Timed banner settings; OnClickActivity reads it again, so it must stay set after
        /// LoadActivity.
        /// </summary>
        private ActivityPicConfig _picConfig;
        private GameObject _serviceItemPrefab;
        private GameObject _menuItemPrefab;
        private GameObject _contentItemPrefab;
        private BackButtonWidget _backButtonWidget;
        /// <summary>
        /// True from the first ShowEnd of a showing until HideView. It stops ShowEnd from running
        /// twice and makes the native phone callbacks ignore results while the screen is closed.
        /// </summary>
        private bool _isShow = false;

        private GetCatgoryInfosResult _infosResult;

        private SelfHelpWidget _selfHelpWidget;

        //是否已经显示自助服务
        private bool _isShowSelf = false;
        /// <summary>
        /// Set by account, login and scene notices. It is sent with the exit notice and then
        /// cleared, so one refresh is requested per showing.
        /// </summary>
        private bool _isNeedRefresh = false;
        /// <summary>
        /// While the parent screen is open, the phone callbacks here stay silent.
        /// </summary>
        private bool _isShowParent = false;
        /// <summary>
        /// The previously chosen tab, so its highlight can be cleared before another is set.
        /// </summary>
        private CSMenuItemWidget _lastMenuItem;
        /// <summary>
        /// Once the local table has been turned into widgets, later showings skip it so rows are
        /// not duplicated.
        /// </summary>
        private bool _isLoadDefaut = false;
        /// <summary>
        /// The 5-second fallback that forces ShowEnd if the help-center request never answers. It
        /// is stopped in ShowEnd, HideView and OnRemoved.
        /// </summary>
        private ITimeHandler _timeHandler;

        public UI_Frm_CustomerCenterMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_CustomerCenterView;
        }

        /// <summary>
        /// Every name returned here must have a case in HandleNotices, or it is received and
        /// ignored.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();
            notices.Add("storymapuicmds_hide_customer_center");
            notices.Add("storymapcmds_login_out");
            notices.Add("storymapcmds_login_out_check");
            notices.Add("storymapcmds_confirm_change_phone");
            notices.Add("storymapcmds_quit_app");
            notices.Add("appcmd_login_success");
            notices.Add("appcmd_update_account_info");
            notices.Add("appcmd_open_online_service");
            notices.Add("appcmd_need_refresh_scene");
            notices.Add("appcmd_update_online_msg");
            notices.Add("appcmd_check_force_transition_data_success");
            notices.Add("nativeloginmanagercmds_auto_login_update_baby_game_data");
            notices.Add("appcmd_on_show_parent");
            notices.Add("appcmd_on_close_parent");
            notices.Add("appcmd_force_logout");
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "storymapuicmds_hide_customer_center":
                    // args[0] is expected to be present; a notice with no arguments would throw
                    // here.
                    string linkInfo = args[0].ToString();
                    HandleLink(linkInfo);
                    break;
                case "storymapcmds_login_out_check":
                    // _selfHelpWidget is created in OnRegistered through CheckAutoService, so
                    // these self-help cases rely on registration having run first.
                    _selfHelpWidget.CheckLoginOut();
                    break;
                case "storymapcmds_login_out":
                case "appcmd_need_refresh_scene":
                case "appcmd_login_success":
                case "appcmd_update_account_info":
                case "nativeloginmanagercmds_auto_login_update_baby_game_data":
                    // Account-changing notices only mark the scene dirty here; the actual refresh
                    // request goes out on exit in OnClickBackButton.
                    _isNeedRefresh = true;
                    _selfHelpWidget.RefreshItem();
                    break;
                case "appcmd_open_online_service":
                    // Reverses what InitView does when the online-service switch is off, showing
                    // the button again and restoring the other label.
                    _view.ServiceOnline.SetActive(true);
                    _view.OtherWayInfo_TextMeshProUGUI.text = "其他方式";
                    break;
                case "appcmd_on_show_parent":
                    _isShowParent = true;
                    break;
                case "appcmd_on_close_parent":
                    _isShowParent = false;
                    // The optional first argument is cast straight to bool, so a non-bool value
                    // would throw InvalidCastException.
                    if (args.Length > 0 && (bool)args[0])
                    {
                        _isNeedRefresh = true;
                    }

                    break;
                case "appcmd_update_online_msg":
                    CheckShowServerMsg();
                    break;
                case "storymapcmds_confirm_change_phone":
                    _selfHelpWidget.ShowChangePhoneDialog();
                    break;
                case "appcmd_check_force_transition_data_success":
                    //重新加载
                    _isNeedRefresh = true;
                    // Closes the help-content window first so the back path below exits with
                    // _isNeedRefresh already true.
                    AppCore.UI.Hide(UIs.WndHelpContent);
                    OnClickBackButton();
                    break;
                case "appcmd_force_logout":
                    _protocolProxy.StartRestTimer();
                    break;
                case "storymapcmds_quit_app":
                    _protocolProxy.Quit();
                    break;
            }
        }

        /// <summary>
        /// Maps a link code from the self-help content to a destination. Any code not listed does
        /// nothing.
        /// </summary>
        private void HandleLink(string linkInfo)
        {
            switch (linkInfo)
            {
                case "LearnSetting":
                    // The inner array is one argument. Only its first element differs between the
                    // two cases (1 here, 0 for Account), and its third element carries the pending
                    // refresh flag.
                    SendNotification("appcmd_open_parent_center", new object[] { new object[] { 1, true, _isNeedRefresh, true } });
                    break;
                case "Account":
                    SendNotification("appcmd_open_parent_center", new object[] { new object[] { 0, true, _isNeedRefresh, true } });
                    break;
                case "MemberCenter":
                    _gameProxy.ToMemberCenter("客服问题", "VIP中心", null, -1, "");
                    break;
                case "OrderOut":
                    _protocolProxy.ShowVipOrderOut();
                    break;
            }
        }

        /// <summary>
        /// Proxies are looked up by name once; every later handler assumes these five are non-null.
        /// </summary>
        public override void OnInitData()
        {
            _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            _networkMessageProxy = AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy");
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
        }

        public override void OnInitWidget()
        {
        }

        /// <summary>
        /// The two loads are async void and are not awaited, so buttons are wired and InitView runs
        /// before the back button or banner exist.
        /// </summary>
        protected override void OnRegistered()
        {
            LoadBackButton();
            LoadActivity();
            _view.Activity_Button.onClick.AddListener(OnClickActivity);
            _view.ServiceOnline_Button.onClick.AddListener(OnClickServiceOnline);
            _view.OtherWay_Button.onClick.AddListener(OnClickOtherWay);
            _view.Feedback_Button.onClick.AddListener(OnClickFeedback);
            InitView();
            CheckAutoService();
        }

        /// <summary>
        /// Foreign channels return early, so the union and online-switch adjustments below apply
        /// only to domestic builds.
        /// </summary>
        private void InitView()
        {
            if (ChineseCharacterUtility.IsForeignChannel())
            {
                _view.Question.SetActive(false);
                _view.Userback.SetActive(true);
                _view.Mail_TextMeshProUGUI.text = "联系邮箱：support@help.example";
                return;
            }

            // Channel A004 on a union build hides the other-contact button entirely.
            if (Sys.Info.Channel == "A004" && _protocolProxy.IsUnion())
            {
                _view.OtherWay.SetActive(false);
            }

            if (_gameProxy.OnlineServiceSwitch)
            {
                return;
            }

            // With the online switch off, the other-contact button takes over the label, and the
            // online button is hidden until the open-online-service notice arrives.
            _view.ServiceOnline.SetActive(false);
            _view.OtherWayInfo_TextMeshProUGUI.text = "联系客服";
        }

        /// <summary>
        /// Teardown mirrors OnShowed and ShowEnd: it unmutes, stops the fallback timer, drops the
        /// native handlers and removes the Escape handler.
        /// </summary>
        protected override void OnRemoved()
        {
            SendNotification("audioplaymanagercmds_unmute_all");
            _timeHandler?.Stop();
            RemoveNativeCallback();
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// async void, so exceptions after the first await surface only through the catch below.
        /// Any failure still calls ShowEnd, so the waiting UI closes and Escape works.
        /// </summary>
        public override async void OnShowed()
        {
            base.OnShowed();
            try
            {
                _protocolProxy.PauseRestTimer();
                SendNotification("storymapcmds_on_enter_customer");
                SendNotification("storymapcmds_character_tip_show", false);
                SendNotification("audioplaymanagercmds_mute_all");
                // Cancellation is suppressed, so a cancelled preload continues with whatever
                // prefabs did load.
                await Preload().SuppressCancellationThrow();

                if (!_isShowSelf)
                {
                    // The self-help block is built again only if the previous attempt reported
                    // nothing to show; each attempt adds a new widget on the same transform.
                    CheckAutoService();
                }

                if (ChineseCharacterUtility.IsForeignChannel())
                {
                    ShowEnd();
                }
                else
                {
                    // Both loads need the prefabs from Preload, which is why they run after it.
                    // The server request may finish later, and the 5-second timer guarantees
                    // ShowEnd either way.
                    LoadLocalHelpData();
                    LoadAppHelpCenterData();
                    // ShowEnd is passed as the callback. If the server answers first, ShowEnd
                    // stops this timer; if the timer fires first, the later answer's ShowEnd only
                    // closes the waiting UI.
                    _timeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, ShowEnd, 5f, true);
                }
            }
            catch (Exception e)
            {
                Log.Exception(e);
                ShowEnd();
            }

            // This runs after the try/catch, so native handlers, scene and module reporting happen
            // even when loading threw.
            AddNativeCallback();
            SendNotification("appcmd_send_active_scene", ActiveSceneType.客服中心);
            _sharjahEventProxy.SendEnterModule(SharjahEventProxy.ModuleType.客服中心);
            // The back button may still be loading; if so, LoadBackButton sends the same adapt
            // notice once it arrives.
            if (_backButtonWidget != null)
            {
                SendNotification("screenadaptivecmds_adapt_ui", _backButtonWidget.transform.GetComponent<SafeAreaAdaptiveContainer>());
            }
        }

        /// <summary>
        /// The waiting UI is closed on every call. Everything after the guard runs once per
        /// showing, whichever of the timer, the server reply, the failure path or the
        /// foreign-channel path arrives first.
        /// </summary>
        private void ShowEnd()
        {
            SendNotification("appcmd_close_waiting_ui");

            if (_isShow)
            {
                return;
            }

            _isShow = true;
            if (!ChineseCharacterUtility.IsForeignChannel())
            {
                _timeHandler?.Stop();

                // Selecting the first tab fills and sizes the content area through OnClickMenuItem
                // and ChangeMenuContent; with no tabs the area stays empty.
                if (_menuItemWidgets?.Count > 0)
                {
                    _menuItemWidgets[0].OnClick();
                }

                CheckShowServerMsg();
            }

            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// The badge is shown only when an account is logged in, the online switch is on and the
        /// unread count is positive; otherwise the badge is left as it was.
        /// </summary>
        private void CheckShowServerMsg()
        {
            if (!_gameProxy.IsLoginAccount())
            {
                //没有登录
                return;
            }

            if (!_gameProxy.OnlineServiceSwitch)
            {
                //没有开启客服
                return;
            }

            if (_gameProxy.OnlineServiceMsg <= 0)
            {
                //没有客服消息
                return;
            }

            var count = _gameProxy.OnlineServiceMsg;
            // The badge holds one digit, so counts above nine read 9; for example 14 unread shows
            // "9".
            if (count > 9)
            {
                count = 9;
            }

            _view.Count_Text.text = count.ToString();
            _view.MsgTip.SetActive(true);
        }

        /// <summary>
        /// Clears the badge locally, zeroes the stored count and notifies others so their copies
        /// are cleared too.
        /// </summary>
        private void HideServerMsg()
        {
            _view.Count_Text.text = "";
            _view.MsgTip.SetActive(false);
            _gameProxy.SetOnlineServiceMsg(0);
            SendNotification("appcmd_clear_online_msg");
        }

        private async void LoadBackButton()
        {
            // The mediator token cancels the load. The Destroyed check below covers the mediator
            // being torn down while awaiting.
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("_com/prefab/backbutton.prefab",
                this.Token)!;
            if (!Destroyed)
            {
                if (res.IsLoaded)
                {
                    GameObject prefab = GameObject.Instantiate(res.Result, _view.transform);
                    _backButtonWidget = AddWidget<BackButtonWidget>(prefab.transform);
                    _backButtonWidget.SetClickCallBack(OnClickBackButton);
                    SendNotification("screenadaptivecmds_adapt_ui", _backButtonWidget.transform.GetComponent<SafeAreaAdaptiveContainer>());
                }
            }
        }

        /// <summary>
        /// In the editor the config-page proxy value replaces the game proxy value. A video URL
        /// wins over an image; with neither, the banner stays hidden.
        /// </summary>
        private async void LoadActivity()
        {
            _picConfig = AppCore.Facade.GetProxy<GameProxy>("GameProxy").GetTimingImage("hz_service");

            if (Application.isEditor)
            {
                var configPageDataProxy =
                    AppCore.Facade.GetProxy<ConfigPageDataProxy>("ConfigPageDataProxy");
                _picConfig = configPageDataProxy.GetTimingImage("hz_service");
            }

            if (_picConfig != null)
            {
                if (_picConfig.PicData.VideoUrl.IsNotNullAndEmpty())
                {
                    _view.VideoButton_Widget.Init(_picConfig.PicData.VideoUrl, OnClickActivity, null);
                }
                else if (_picConfig.PicData.ImageUrl.IsNullOrEmpty())
                    return;
                else
                {
                    // On cancellation the tuple comes back without a texture, so the null check
                    // below also covers that case.
                    var (success, texture) = await AppCore.Facade
                        .GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy")
                        .LoadServerTexture(_picConfig.PicData.ImageUrl, Token).SuppressCancellationThrow();

                    if (!Destroyed && texture != null)
                    {
                        _view.Activity_RawImage.texture = texture;
                        _view.Activity.SetActive(true);
                    }
                }
            }
        }

        private void OnClickActivity()
        {
            try
            {
                // Without banner data, or when the jump URL lacks the app's protocol scheme, the
                // click goes to the VIP center instead. A null JumpUrl throws here and is only
                // logged.
                if (_picConfig?.PicData == null || !_picConfig.PicData.JumpUrl.StartsWith("babybus://"))
                {
                    _gameProxy.ToMemberCenter("客服活动", "VIP中心", null, -1, "");
                    return;
                }

                _protocolProxy.OpenProtocol(_picConfig.PicData.JumpUrl);
            }
            catch (Exception e)
            {
                Log.Exception(e);
            }
        }

        /// <summary>
        /// Logged-in users go straight to native online service and the badge is cleared. Others
        /// get the login screen, tagged with the map online-service source.
        /// </summary>
        private void OnClickServiceOnline()
        {
            if (_gameProxy.IsLoginAccount())
            {
                _protocolProxy.ShowCustomServiceActivity();
                HideServerMsg();
                return;
            }

            SendNotification("appcmd_open_login", new object[] { LoginSource.大地图在线客服.ToString() });
        }

        private void OnClickOtherWay()
        {
            AppCore.UI.Show(UIs.WndLocalCustom);
        }

        private void OnClickFeedback()
        {
            _protocolProxy.ShowFeedback();
        }

        /// <summary>
        /// Native handlers are removed first so phone results after closing are not handled. The
        /// exit notice carries the refresh flag before it is reset below.
        /// </summary>
        private void OnClickBackButton()
        {
            RemoveNativeCallback();
            HideView();
            SendNotification("audioplaymanagercmds_unmute_all");
            SendNotification("storymapcmds_on_exit_customer", _isNeedRefresh);
            _protocolProxy.StartRestTimer();
            if (_isNeedRefresh)
            {
                SendNotification("appcmd_need_refresh_scene");
            }

            _isNeedRefresh = false;

            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// Returning true reports Escape as handled, so it does not pass on.
        /// </summary>
        private bool OnPressEscape()
        {
            OnClickBackButton();
            return true;
        }

        /// <summary>
        /// Guarded by _isShow, so a second back press or the force-transition path does not hide
        /// twice or send a second finish-module event.
        /// </summary>
        private void HideView()
        {
            if (!_isShow)
            {
                return;
            }

            _isShow = false;
            _view.VideoButton_Widget.Cancel();
            AppCore.UI.Hide(UIs.FrmCustomerCenter);
            _timeHandler?.Stop();
            SendNotification("storymapcmds_character_tip_show", true);
            _sharjahEventProxy.SendFinishModule(SharjahEventProxy.ModuleType.客服中心);
        }

        /// <summary>
        /// Init reports whether the self-help block has items. The question and feedback panels
        /// move down to y -137 to make room for it, or sit at y 30 without it.
        /// </summary>
        private void CheckAutoService()
        {
            //找到自助服务
            _selfHelpWidget = AddWidget<SelfHelpWidget>(_view.AutoService.transform);
            if (_selfHelpWidget.Init(_view.ASContent.transform, _view))
            {
                _isShowSelf = true;
                _view.AutoService.SetActive(true);
                _view.Question_RectTransform.anchoredPosition = new Vector2(0, -137f);
                _view.Userback_RectTransform.anchoredPosition = new Vector2(0, -137f);
            }
            else
            {
                _isShowSelf = false;
                _view.AutoService.SetActive(false);
                _view.Question_RectTransform.anchoredPosition = new Vector2(0, 30f);
                _view.Userback_RectTransform.anchoredPosition = new Vector2(0, 30f);
            }
        }

        /// <summary>
        /// Each prefab is loaded only while its field is null. A failed or cancelled load leaves
        /// the field null, so the next showing tries again.
        /// </summary>
        private async UniTask Preload()
        {
            if (_serviceItemPrefab == null)
            {
                var seviceRes = await AppCore.Res
                    .LoadAsync<GameObject>("storymapuiaddition.seg/prefab/customerservice/autoserviceitem.prefab",
                        this.Token)!;
                if (!Destroyed && seviceRes.IsLoaded)
                {
                    _serviceItemPrefab = seviceRes.Result;
                }
            }

            if (_menuItemPrefab == null)
            {
                var menuItemRes = await AppCore.Res
                    .LoadAsync<GameObject>("storymapuiaddition.seg/prefab/customerservice/csmenuitem.prefab",
                        this.Token)!;
                if (!Destroyed && menuItemRes.IsLoaded)
                {
                    _menuItemPrefab = menuItemRes.Result;
                }
            }

            if (_contentItemPrefab == null)
            {
                var contentItemRes = await AppCore.Res
                    .LoadAsync<GameObject>("storymapuiaddition.seg/prefab/customerservice/cscontentitem.prefab",
                        this.Token)!;
                if (!Destroyed && contentItemRes.IsLoaded)
                {
                    _contentItemPrefab = contentItemRes.Result;
                }
            }
        }

        /// <summary>
        /// A tab is created for every row's type, even when all rows of that type are hidden by
        /// CheckIsHide, so such a tab can show no rows.
        /// </summary>
        private void LoadLocalHelpData()
        {
            if (_isLoadDefaut)
            {
                //只显示一次
                return;
            }

            IReadOnlyList<CustomQuestion> autoReplyQuestions = Hotfix.Table.Finder.All<CustomQuestion>();
            for (int i = 0; i < autoReplyQuestions.Count; i++)
            {
                CreateMenu(autoReplyQuestions[i].TypeStr);
                QuestionData data = new QuestionData(true, autoReplyQuestions[i].TypeStr, autoReplyQuestions[i]);
                string linkInfo = data.localQuestion.LinkInfo;
                if (!CheckIsHide(linkInfo))
                {
                    CreateContent(data);
                }
            }

            _isLoadDefaut = true;
        }

        /// <summary>
        /// Only the "AutoRenew" link is ever hidden: always on iOS, and on channels A004 or C026
        /// only when the build is a union build.
        /// </summary>
        private bool CheckIsHide(string linkInfo)
        {
            if (!string.IsNullOrEmpty(linkInfo))
            {
                if (linkInfo.Equals("AutoRenew"))
                {
                    if (Sys.Info.IsIOSPlatform)
                    {
                        return true;
                    }

                    if (Sys.Info.Channel == "A004" || Sys.Info.Channel == "C026")
                    {
                        if (_protocolProxy.IsUnion())
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        #region 本地帮助中心使用

        /// <summary>
        /// Titles are unique, so a server category named like a local type shares its tab. Each new
        /// tab widens the strip by 220; three tabs add 660.
        /// </summary>
        private void CreateMenu(string title)
        {
            var find = _menuItemWidgets.Find(x => x.MenuTitle == title);
            if (find != null)
            {
                return;
            }

            var prefab = Object.Instantiate(_menuItemPrefab, _view.MContent.transform);
            var item = AddWidget<CSMenuItemWidget>(prefab.transform);
            item.Init(title, OnClickMenuItem);
            _menuItemWidgets.Add(item);
            //宽度220
            _view.MContent_RectTransform.sizeDelta += new Vector2(220, 0);
        }

        /// <summary>
        /// Clears the old highlight before setting the new one, then rebuilds the content layout
        /// for that title.
        /// </summary>
        private void OnClickMenuItem(CSMenuItemWidget item)
        {
            _lastMenuItem?.SetChoose(false);

            item.SetChoose(true);
            _lastMenuItem = item;
            ChangeMenuContent(item.MenuTitle);
        }

        /// <summary>
        /// The 90-unit growth here is temporary; ChangeMenuContent recomputes the height from the
        /// visible rows when a tab is chosen.
        /// </summary>
        private void CreateContent(QuestionData data)
        {
            GameObject prefab = Object.Instantiate(_contentItemPrefab, _view.CContent.transform);
            CSContentItemWidget item = AddWidget<CSContentItemWidget>(prefab.transform);
            item.Init(GetIndex(data.typeStr), data, OnClickContentItem);
            _contentItemWidgets.Add(item);
            //高度90
            _view.CContent_RectTransform.sizeDelta += new Vector2(0, 90);
        }

        /// <summary>
        /// Numbers rows per category starting at 1. The calls "A", "A", "B" return 1, 2, 1. Local
        /// and server rows with the same category name share one sequence.
        /// </summary>
        private int GetIndex(string type)
        {
            int index = 1;
            if (_indexDic.ContainsKey(type))
            {
                index = _indexDic[type];
                index++;
                _indexDic[type] = index;
            }
            else
            {
                _indexDic[type] = index;
            }

            return index;
        }

        /// <summary>
        /// Local rows go to OnClickLocalContent. A server URL with the app's protocol scheme opens
        /// natively; any other URL opens in a web view with display parameters added.
        /// </summary>
        private void OnClickContentItem(CSContentItemWidget item)
        {
            if (item.Data.isLocal)
            {
                OnClickLocalContent(item);
                return;
            }

            try
            {
                string url = item.Data.serviceQuestion.contentUrl;
                if (url.StartsWith("babybus://"))
                {
                    _protocolProxy.OpenProtocol(url);
                }
                else
                {
                    // A URL that already has a query gets the parameters joined with "&"; one
                    // without gets "?". For example, "page?id=3" becomes
                    // "page?id=3&Transfer_IsHiddenTitle=1&...".
                    if (url.Contains("?"))
                    {
                        url += $"&Transfer_IsHiddenTitle=1&Transfer_BgColor=BFF0CA";
                    }
                    else
                    {
                        url += $"?Transfer_IsHiddenTitle=1&Transfer_BgColor=BFF0CA";
                    }

                    _protocolProxy.OpenWebView(url, true, true);
                }
            }
            catch (Exception e)
            {
                Log.Exception(e);
            }
        }

        /// <summary>
        /// Four codes go to dedicated native screens. Every other code opens the help-content
        /// window with the table row, after showing the waiting UI.
        /// </summary>
        private async void OnClickLocalContent(CSContentItemWidget item)
        {
            switch (item.Data.localQuestion.Code)
            {
                case "PersonalInfoList":
                    OnClickShowPersonInfoList();
                    break;
                case "ThirdInfoList":
                    _protocolProxy.ShowThirdInfoList();
                    break;
                case "AppRecordNumber":
                    _protocolProxy.OpenRecordNumberWeb();
                    break;
                case "PersonalizedRecommend":
                    _protocolProxy.ShowPersonalizedRecommend();
                    break;
                default:
                    SendNotification("appcmd_open_waiting_ui");
                    await AppCore.UI.ShowAsync(UIs.WndHelpContent, item.Data.localQuestion).SuppressCancellationThrow();
                    break;
            }
        }

        #endregion

        #region 我的信息

        /// <summary>
        /// Logged-in users see their personal-info list directly; anyone else is sent to login
        /// instead.
        /// </summary>
        private void OnClickShowPersonInfoList()
        {
            if (_gameProxy.IsLoginAccount())
            {
                _protocolProxy.ShowPersonInfoList();
                return;
            }

            //登录
            AppCore.Facade.SendNotification("appcmd_open_login", LoginSource.大地图在线客服.ToString());
        }

        #endregion

        /// <summary>
        /// Scrolls back to the top and starts the height at zero, then adds 90 for each row that
        /// reports it belongs to this tab. Four matching rows give a height of 360.
        /// </summary>
        private void ChangeMenuContent(string menuType)
        {
            _view.CContent_RectTransform.anchoredPosition = Vector2.zero;
            _view.CContent_RectTransform.sizeDelta = Vector2.zero;
            for (int i = 0; i < _contentItemWidgets.Count; i++)
            {
                var b = _contentItemWidgets[i].RefreshMenu(menuType);
                if (b)
                {
                    _view.CContent_RectTransform.sizeDelta += new Vector2(0, 90);
                }
            }
        }

        #region 帮助中心

        /// <summary>
        /// The server categories are requested once per mediator. Later showings reuse the loaded
        /// widgets and go straight to ShowEnd, as does a missing network connection.
        /// </summary>
        private void LoadAppHelpCenterData()
        {
            if (_infosResult == null)
            {
                if (_networkStatusProxy.CheckNetworkConnected())
                {
                    _networkMessageProxy.SendAppHelpCenterMessage(new GetCategoryInfos(), GetCategoryInfosCallback,
                        GetCategoryInfosFail);
                }
                else
                {
                    ShowEnd();
                }
            }
            else
            {
                ShowEnd();
            }
        }

        private void HideLocalHelpData()
        {
            for (int i = 0; i < _contentItemWidgets.Count; i++)
            {
                _contentItemWidgets[i].gameObject.SetActive(false);
            }

            _contentItemWidgets.Clear();
            _indexDic.Clear();
        }

        /// <summary>
        /// Categories with no questions get neither a tab nor rows. Any parse or build exception
        /// goes through the failure path, so ShowEnd still runs.
        /// </summary>
        private void GetCategoryInfosCallback(BBJsonObject jsonObject)
        {
            try
            {
                _infosResult = new GetCatgoryInfosResult(jsonObject);
                // If an exception occurs partway through the loop, the tabs and rows built before
                // it stay in place.
                for (int i = 0; i < _infosResult.categoryInfos.Length; i++)
                {
                    CategoryInfo info = _infosResult.categoryInfos[i];
                    if (info.questionInfos == null || info.questionInfos.Length == 0)
                    {
                        continue;
                    }

                    CreateMenu(info.categoryName);
                    CreateServerTypeContent(info);
                }

                ShowEnd();
            }
            catch (Exception e)
            {
                Log.Exception(e);
                GetCategoryInfosFail("-1", "解析帮助中心数据失败");
            }
        }

        /// <summary>
        /// Every question becomes a server-side row tagged with its category name, which GetIndex
        /// and tab filtering use as the key.
        /// </summary>
        private void CreateServerTypeContent(CategoryInfo info)
        {
            for (int i = 0; i < info.questionInfos.Length; i++)
            {
                QuestionData data = new QuestionData(false, info.categoryName, info.questionInfos[i]);
                CreateContent(data);
            }
        }

        /// <summary>
        /// The error is only logged; the screen still finishes showing with whatever local rows
        /// exist.
        /// </summary>
        private void GetCategoryInfosFail(string errorCode, string msg)
        {
            Log.Error("帮助中心获取失败：" + errorCode + " - " + msg);
            ShowEnd();
        }

        #endregion

        #region Native回调

        /// <summary>
        /// Registered on each showing in OnShowed; removed on back and in OnRemoved, so the
        /// handlers are active only while the screen is open.
        /// </summary>
        private void AddNativeCallback()
        {
            NativeCallbackInterface.RegisterHandler("ChangePhoneCallback", ChangePhoneCallback);
            NativeCallbackInterface.RegisterHandler("PhoneCheckResult", PhoneCheckResult);
        }

        private void RemoveNativeCallback()
        {
            NativeCallbackInterface.UnRegisterHandler("ChangePhoneCallback", ChangePhoneCallback);
            NativeCallbackInterface.UnRegisterHandler("PhoneCheckResult", PhoneCheckResult);
        }

        /// <summary>
        /// A success toast is shown when the result text contains "success"; any other result is
        /// only logged.
        /// </summary>
        private void ChangePhoneCallback(BBJsonObject obj)
        {
            if (!_isShow)
            {
                return;
            }

            if (_isShowParent)
            {
                return;
            }

            string result = obj.AsString();
            Log.Info("bblog 更换绑定手机结果:" + result);
            if (result.Contains("success"))
            {
                SendNotification("appcmd_skip_show_toast", "更换成功");
            }
        }

        /// <summary>
        /// Only an exact "success" proceeds. The parent-center catalog must load first; a cancelled
        /// or failed load, or teardown during the wait, stops before the delete-data window opens.
        /// </summary>
        private async void PhoneCheckResult(BBJsonObject obj)
        {
            if (!_isShow)
            {
                return;
            }

            if (_isShowParent)
            {
                return;
            }

            string result = obj.AsString();
            Log.Info("手机验证回调：" + result);
            if (result.Equals("success"))
            {
                var (_, enter) = await AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy")
                    .LoadSegmentCatalog("parentcenter", ProjectID.Main).SuppressCancellationThrow();
                if (Destroyed || !enter)
                {
                    return;
                }

                AppCore.UI.Show(Main.UIs.WndDeleteBabyData);
            }
        }

        #endregion
    }
}
