/*
 * Runs the parent-center window. It listens for app notifications that open the window on a chosen
 * page. It records login and account changes so the scene can be refreshed on exit, and on TV
 * builds it wires remote-control navigation and the back key. SetOpenView parses the open
 * arguments, then Enter binds input, selects the matching menu toggle, mutes audio and reports the
 * entry. Exit undoes these steps and clears the refresh flag. _isShow limits native callbacks and
 * remote selections to the time the window is open, and ShowWordCard loads a card icon in the
 * background from a global config.
 */
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.Product;
using Babybus.Evo.RemoteControl;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.WordTable;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_ParentCenterMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_ParentCenterMediator";
        private readonly UI_Wnd_ParentCenterView _view;
        private ParentCenterProxy _parentCenterProxy;
        private ParentCenterMenuItem[] _items;
        /// <summary>
        /// Ids returned by RegisterBlock; OnRemove releases each one and then sets the list to
        /// null.
        /// </summary>
        protected List<string> _blockId;
        /// <summary>
        /// Page selected by the next Enter; it keeps its last value between openings unless
        /// SetOpenView is given a page.
        /// </summary>
        private ParentCenterPages _openView = ParentCenterPages.None;

        /// <summary>
        /// Set by the login and account notices or by the open arguments; Exit reads it to ask for
        /// a scene refresh and then resets it to false.
        /// </summary>
        private bool _isNeedRefresh;
        /// <summary>
        /// When true, Enter and Exit still send the on-show and on-close notices but skip muting,
        /// unmuting and the enter, exit and refresh-scene notices.
        /// </summary>
        private bool _isCustomCenterEnter;
        private SharjahEventProxy _sharjahEventProxy;
        private GameProxy _gameProxy;
        private SegmentProxy _segmentProxy;
        private SegmentDownloadProxy _downloadProxy;
        private ShopMallWidget _mallWidget;
        private NativeProtocolProxy _nativeProtocolProxy;
        /// <summary>
        /// True from Enter until Exit.
        /// </summary>
        private bool _isShow;
        private string _iconUrl;
        private string _link;
        /// <summary>
        /// True while Back_btn and Menu_setting are taken out of remote navigation; RecoverBindBtn
        /// puts them back once and clears it.
        /// </summary>
        private bool _isRemove;
        /// <summary>
        /// Manifest key captured on a remote press, so the release only acts when the press
        /// happened while this window's manifest was current.
        /// </summary>
        private string _currentManifestKey;

        public UI_Wnd_ParentCenterMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_ParentCenterView;
        }

        protected override void OnRegistered()
        {
            //监听开关会员中心通知
            NativeCallbackInterface.RegisterHandler("MEMBER_CENTER_CALLBACK", MemberCenterCallback);
        }

        /// <summary>
        /// Removal also reports state 0 to the native side, the same value Exit sends.
        /// </summary>
        protected override void OnRemoved()
        {
            NativeCallbackInterface.UnRegisterHandler("MEMBER_CENTER_CALLBACK", MemberCenterCallback);
            _nativeProtocolProxy.GameParentCenterState(0);
        }

        /// <summary>
        /// When the native side reports "close", state 1 is sent again, as Enter does, but only
        /// while this window is open.
        /// </summary>
        private void MemberCenterCallback(BBJsonObject jsonObject)
        {
            var tips = jsonObject.AsString();
            Log.Info("家长中心 关闭会员中心回调: " + tips + " -_isShow " + _isShow);
            if (tips.Equals("close") && _isShow)
            {
                _nativeProtocolProxy.GameParentCenterState(1);
            }
        }

        public override List<string> ListenNotices()
        {
            var list = new List<string>();
            list.Add("appcmd_open_parent_center");
            list.Add("appcmd_login_success");
            list.Add("appcmd_update_account_info");
            list.Add("nativeloginmanagercmds_auto_login_update_baby_game_data");
            list.Add("appcmd_parent_center_login_out");
            list.Add("parentcenterpagecmds_open_night_set");
            list.Add("parentcenterpagecmds_show_shop_mall");
            list.Add("parentcenterpagecmds_hide_shop_mall");
            list.Add("parentcenterpagecmds_open_duration_set");
            list.Add("parentcenterpagecmds_open_hl_duration_set");
            list.Add("skiptablecmds_close_table");
            list.Add("appcmd_click_parent_center_menu");
            return list;
        }

        /// <summary>
        /// The four login and account notices only raise _isNeedRefresh; the refresh itself is
        /// requested later, in Exit.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "appcmd_open_parent_center":
                    SetOpenView(args);
                    Enter();
                    break;
                case "parentcenterpagecmds_open_night_set":
                    _view.NightSetting_Widget.Show();
                    break;
                case "parentcenterpagecmds_open_duration_set":
                    _view.DurationSet_Widget.Show();
                    break;
                case "parentcenterpagecmds_open_hl_duration_set":
                    _view.HlDayNightTimeSet_Widget.Show();
                    break;
                case "appcmd_login_success":
                    _isNeedRefresh = true;
                    break;
                case "appcmd_update_account_info":
                    _isNeedRefresh = true;
                    break;
                case "nativeloginmanagercmds_auto_login_update_baby_game_data":
                    _isNeedRefresh = true;
                    break;
                case "appcmd_parent_center_login_out":
                    _isNeedRefresh = true;
                    break;
                // args[0] is the switch-success flag and args[1] the module; the window is shown
                // again only for the parent-center module, and refresh is flagged only when the
                // switch succeeded.
                case "skiptablecmds_close_table":
                    var moduleType = (SharjahEventProxy.ModuleType)args[1];
                    if (moduleType == SharjahEventProxy.ModuleType.家长中心)
                    {
                        AppCore.UI.Show(UIs.WndParentCenter);
                        var isSwitchSuccess = (bool)args[0];
                        if (isSwitchSuccess)
                        {
                            _isNeedRefresh = true;
                        }
                    }
                    break;
                case "parentcenterpagecmds_show_shop_mall":
                    _mallWidget.Show();
                    break;
                case "parentcenterpagecmds_hide_shop_mall":
                    _mallWidget.Hide();
                    break;
                // TV only; args[1] asks for the buttons that OnSelected removed to be added back.
                case "appcmd_click_parent_center_menu":
                    if (ChineseCharacterUtility.IsTV())
                    {
                        var page = (ParentCenterPages)args[0];
                        var isNeedRecover = (bool)args[1];
                        if (isNeedRecover)
                            RecoverBindBtn();
                    }
                    break;
            }
        }

        /// <summary>
        /// The proxies must be fetched before SetOpenView, which uses the game, segment and
        /// download proxies; on TV the manifest is registered under NAME so BindTvAndEscape can
        /// later open it.
        /// </summary>
        public override void OnInitData()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                SendNotification("tvremotecontrollercmds_add_manifest", NAME);
            }

            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
            _downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            _nativeProtocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            SetOpenView(_view.data);
        }

        /// <summary>
        /// Menu items and _parentCenterProxy must exist before Enter, which reads both. _mallWidget
        /// is created after Enter, so the null check there skips Show on this first call.
        /// </summary>
        public override void OnInitWidget()
        {
            InitMenuItemWidget();
            _blockId = new List<string> { RegisterBlock<ParentCenterPageBlock>(_view) };
            _parentCenterProxy = AppCore.Facade.GetProxy<ParentCenterProxy>("ParentCenterProxy");
            _view.Back_btn_Button.onClick.AddListener(OnClickBackBtn);
            RemoteControlManager.Caster.Add(nameof(OnSelected), OnSelected);
            BindTvButtons();
            ShowWordCard().Forget();

            Enter();
            _mallWidget = AddWidget<ShopMallWidget>(_view.ShopMall.transform);
            if (ChineseCharacterUtility.IsForeignChannel())
            {
                // On foreign channels the card button is moved to a fixed anchored position.
                var rect = _view.Card_btn.GetComponent<RectTransform>();
                rect.anchoredPosition = new Vector2(-120, 80);
            }
        }

        /// <summary>
        /// If the window is removed while still shown, the close notice is sent with refresh false
        /// instead of the pending flag.
        /// </summary>
        public override void OnRemove()
        {
            for (int i = 0; i < _blockId.Count; i++)
            {
                RemoveBlock(_blockId[i]);
            }

            _blockId = null;
            UnBindTvAndEscape();
            if (_isShow)
            {
                SendNotification("appcmd_on_close_parent", false, _isCustomCenterEnter);
            }
        }

        private void OnClickBackBtn()
        {
            AppCore.UI.Hide(UIs.WndParentCenter);
            Exit();
        }


        /// <summary>
        /// args[0] is expected to wrap an object[] of page, show-infix flag, refresh flag and
        /// custom-entry flag, each after the page optional. Example: a wrapped {每日报告, true} gives
        /// page 每日报告 and infix true, and leaves refresh unchanged and custom entry false.
        /// </summary>
        private void SetOpenView(object[] args)
        {
            // Reset on each call so a previous custom entry does not carry over to a plain open.
            _isCustomCenterEnter = false;
            if (args != null && args.Length != 0)
            {
                // Unwraps the inner array; if args[0] is not an object[], args becomes null and
                // none of the fields below are set.
                args = args[0] as object[];
            }

            if (args != null && args.Length != 0)
            {
                _openView = (ParentCenterPages)args[0];
                if (args.Length > 1)
                {
                    // With only a page given, the infix flag is set back to false rather than
                    // kept.
                    _gameProxy.SetShowParentCenterInfix((bool)args[1]);
                }
                else
                {
                    _gameProxy.SetShowParentCenterInfix(false);
                }


                if (args.Length > 2)
                {
                    _isNeedRefresh = (bool)args[2];
                }

                if (args.Length > 3)
                {
                    _isCustomCenterEnter = (bool)args[3];
                }
            }

            if (_openView == ParentCenterPages.None)
            {
                _openView = ParentCenterPages.账户中心;
            }

            if (_openView == ParentCenterPages.None)
            {
                return;
            }

            // If any parent-center segment still needs an update, the requested page is overridden
            // with 账户中心.
            var isNeedUpdate = _downloadProxy.CheckNeedUpdateSegmentAll(_segmentProxy.GetParentCenterSegs(), false);
            if (isNeedUpdate)
            {
                _openView = ParentCenterPages.账户中心;
            }
        }

        private void Enter()
        {
            BindTvAndEscape();
            _mallWidget?.Show();
            // The page is stored on the proxy before the toggles are changed.
            _parentCenterProxy.openPage = _openView;
            DefaultSelectPage(_openView);
            SendNotification("appcmd_on_show_parent", _isCustomCenterEnter);
            if (!_isCustomCenterEnter)
            {
                SendNotification("audioplaymanagercmds_mute_all");
                SendNotification("appcmd_enter_parent_center");
            }

            _nativeProtocolProxy.GameParentCenterState(1);
            _sharjahEventProxy.SendEnterModule(SharjahEventProxy.ModuleType.家长中心);
            SendNotification("appcmd_send_active_scene", ActiveSceneType.家长中心);

            _isShow = true;
        }

        private void Exit()
        {
            _isShow = false;
            _sharjahEventProxy.SendFinishModule(SharjahEventProxy.ModuleType.家长中心);
            SendNotification("appcmd_on_close_parent", _isNeedRefresh, _isCustomCenterEnter);
            if (!_isCustomCenterEnter)
            {
                SendNotification("appcmd_exit_parent_center", _isNeedRefresh);
                SendNotification("audioplaymanagercmds_unmute_all");
                if (_isNeedRefresh)
                {
                    SendNotification("appcmd_need_refresh_scene");
                }
            }

            // Selecting None turns the None toggle on and the others off; no TV default item is
            // sent for None.
            DefaultSelectPage(ParentCenterPages.None);
            _isNeedRefresh = false;
            _nativeProtocolProxy.GameParentCenterState(0);
            UnBindTvAndEscape();
        }

        /// <summary>
        /// The TV layout has four items and hides the download entry, moving account into report's
        /// position and report into download's position. Index 1 is the 账户中心 item in both layouts,
        /// which DefaultSelectPage uses as its fallback.
        /// </summary>
        private void InitMenuItemWidget()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                _items = new ParentCenterMenuItem[4];
                _items[0] = AddWidget<ParentCenterMenuItem>(_view.Menu_none.transform);
                _items[0].InitData(ParentCenterPages.None);
                _items[1] = AddWidget<ParentCenterMenuItem>(_view.Menu_account.transform);
                _items[1].InitData(ParentCenterPages.账户中心);
                _items[2] = AddWidget<ParentCenterMenuItem>(_view.Menu_setting.transform);
                _items[2].InitData(ParentCenterPages.学习设置);
                _items[3] = AddWidget<ParentCenterMenuItem>(_view.Menu_report.transform);
                _items[3].InitData(ParentCenterPages.每日报告);
                
                _view.Menu_account.transform.position = _view.Menu_report.transform.position;
                _view.Menu_report.transform.position = _view.Menu_download.transform.position;
                
                _view.Menu_download.SetActive(false);
                _view.Shu_xian.SetActive(false);
            }
            else
            {
                _items = new ParentCenterMenuItem[5];
                _items[0] = AddWidget<ParentCenterMenuItem>(_view.Menu_none.transform);
                _items[0].InitData(ParentCenterPages.None);
                _items[1] = AddWidget<ParentCenterMenuItem>(_view.Menu_account.transform);
                _items[1].InitData(ParentCenterPages.账户中心);
                _items[2] = AddWidget<ParentCenterMenuItem>(_view.Menu_setting.transform);
                _items[2].InitData(ParentCenterPages.学习设置);
                _items[3] = AddWidget<ParentCenterMenuItem>(_view.Menu_report.transform);
                _items[3].InitData(ParentCenterPages.每日报告);
                _items[4] = AddWidget<ParentCenterMenuItem>(_view.Menu_download.transform);
                _items[4].InitData(ParentCenterPages.离线缓存);
            }
        }

        private void DefaultSelectPage(ParentCenterPages page)
        {
            if (_items == null || _items.Length == 0)
            {
                return;
            }

            // 跳字设置 has no menu item of its own, so the 学习设置 toggle is shown for it.
            var showPage = page == ParentCenterPages.跳字设置 ? ParentCenterPages.学习设置 : page;
            for (var i = 0; i < _items.Length; i++)
            {
                // Every other toggle that is on is turned off before the target is turned on,
                // leaving only the target page's toggle on.
                if (_items[i].ItemToggle.isOn && _items[i].pageType != showPage)
                {
                    _items[i].ItemToggle.isOn = false;
                }
            }

            // A page with no item, such as 离线缓存 on TV, falls back to _items[1], the 账户中心 item.
            var item = _items.FindItem(x => x.pageType == showPage) ?? _items[1];
            item.ItemToggle.isOn = true;
            if (ChineseCharacterUtility.IsTV() && showPage != ParentCenterPages.None)
            {
                // On TV the chosen item becomes the remote's default focus in this manifest.
                SendNotification("tvremotecontrollercmds_set_default_item", NAME, item.gameObject);
            }
        }

        /// <summary>
        /// Registers the back button and three menu buttons with this window's manifest, using
        /// horizontal navigation with the dot shown.
        /// </summary>
        private void BindTvButtons()
        {
            var objects = new List<GameObject>()
            {
                _view.Back_btn,
                _view.Menu_account,
                _view.Menu_setting,
                _view.Menu_report
            };
            SendNotification("tvremotecontrollercmds_add_buttons", NAME, 0, objects.ToArray());
            SendNotification("tvremotecontrollercmds_set_navigation_mode", NAME, 0, RemoteControlNavigation.Mode.Horizontal);
            SendNotification("tvremotecontrollercmds_set_navigation_dot", NAME, 0, true);
        }

        /// <summary>
        /// Reacts to a remote selection only while the window is open; a menu button selected this
        /// way turns on the toggle of its page.
        /// </summary>
        private void OnSelected(object obj)
        {
            if (!_isShow)
            {
                return;
            }

            GameObject go = obj as GameObject;
            string name = go.name;
            // Selecting the object named "1宝信息" takes Back_btn and Menu_setting out of navigation
            // and sets _isRemove so they can be restored later.
            if (name == "1宝信息")
            {
                _isRemove = true;
                SendNotification("tvremotecontrollercmds_remove_buttons", NAME, 0, new[] { _view.Back_btn, _view.Menu_setting });
            }

            // Only the account, setting and report buttons go on; any other selection stops here.
            if (name != _view.Menu_account.name && name != _view.Menu_setting.name && name != _view.Menu_report.name)
            {
                return;
            }

            // Moving to a menu button restores any buttons removed above.
            RecoverBindBtn();
            // In mouse mode a selection restores buttons but does not switch the page.
            if (RemoteControlManager.MouseMode)
            {
                return;
            }

            ParentCenterMenuItem item = null;
            if (name == _view.Menu_account.name)
            {
                item = GetMenuItem(ParentCenterPages.账户中心);
            }
            else if (name == _view.Menu_setting.name)
            {
                item = GetMenuItem(ParentCenterPages.学习设置);
            }
            else if (name == _view.Menu_report.name)
            {
                item = GetMenuItem(ParentCenterPages.每日报告);
            }

            if (item == null)
            {
                return;
            }

            item.ItemToggle.isOn = true;
        }

        /// <summary>
        /// Returns null when _items is empty or when no item has the page.
        /// </summary>
        private ParentCenterMenuItem GetMenuItem(ParentCenterPages page)
        {
            if (_items?.Length == 0)
            {
                return null;
            }

            return _items.FindItem(x => x.pageType == page);
        }

        /// <summary>
        /// Adds back the two buttons only if they were removed, so repeated calls add them once.
        /// </summary>
        private void RecoverBindBtn()
        {
            if (_isRemove)
            {
                _isRemove = false;
                SendNotification("tvremotecontrollercmds_add_buttons", NAME, 0, new[] { _view.Back_btn, _view.Menu_setting });
            }
        }

        /// <summary>
        /// TV builds hook remote selection, press and release and open the manifest; escape is
        /// registered on TV or when the back button option is on.
        /// </summary>
        private void BindTvAndEscape()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                RemoteControlManager.Caster.Add(nameof(OnSelected), OnSelected);
                SendNotification("tvremotecontrollercmds_open_manifest", NAME);
                RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
                RemoteControlManager.Caster.Add("HandleRelease", OnReleaseTVButton);
            }

            if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
                EscapeHandler.RegisterHandler(OnPressEscape);
        }

        private void UnBindTvAndEscape()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                // Unbinding on TV also hides the remote cursor and closes the manifest, reversing
                // BindTvAndEscape.
                RemoteControlManager.IsShowCursor = false;
                RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
                RemoteControlManager.Caster.Remove("HandleRelease", OnReleaseTVButton);
                RemoteControlManager.Caster.Remove(nameof(OnSelected), OnSelected);
                SendNotification("tvremotecontrollercmds_close_manifest", NAME);
            }

            if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
                EscapeHandler.UnRegisterHandler(OnPressEscape);
        }

        private void OnPressTVButton(object buttonObject)
        {
            _currentManifestKey = RemoteControlManager.CurrentManifest.key;
        }

        /// <summary>
        /// The key is cleared on every release, so a release with no matching press inside this
        /// window is ignored.
        /// </summary>
        private void OnReleaseTVButton(object buttonObject)
        {
            if (_currentManifestKey != NAME)
            {
                _currentManifestKey = null;
                return;
            }

            _currentManifestKey = null;
            // The Back button restores removed buttons before closing, so navigation is complete
            // the next time the window opens.
            if ((RemoteControlButton)buttonObject == RemoteControlButton.Back)
            {
                RecoverBindBtn();
                OnClickBackBtn();
            }
        }

        /// <summary>
        /// Closes only on non-TV builds with the back button option on; on TV the back key is
        /// handled through OnReleaseTVButton instead.
        /// </summary>
        private bool OnPressEscape()
        {
            if (!ChineseCharacterUtility.IsTV() && ChineseCharacterUtility.IsOpenBackButton())
            {
                OnClickBackBtn();
            }

            return true;
        }

        /// <summary>
        /// The card button stays hidden until the icon has loaded; audit state, missing config, no
        /// network or a failed load each leave it hidden.
        /// </summary>
        private async UniTaskVoid ShowWordCard()
        {
            _view.Card_btn.SetActive(false);
            // The card widget is attached before the checks, so it exists even when the button
            // stays hidden.
            AddWidget<WtCardActivityWidget>(_view.Card_btn.transform);
            var isAudit = _nativeProtocolProxy.GetAuditState();
            if (isAudit)
            {
                return;
            }

            if (!GetWordCardConfig() || string.IsNullOrEmpty(_iconUrl) || string.IsNullOrEmpty(_link))
            {
                _view.Card_btn.SetActive(false);
                return;
            }

            var networkProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            if (!networkProxy.CheckNetworkConnected())
            {
                return;
            }

            var resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            // Token is passed to the load, and Destroyed is checked after the await because the
            // window can be removed while loading.
            var sprite = await resourceUtilityProxy.LoadServerSprite(_iconUrl, Token);
            if (sprite == null || Destroyed)
            {
                return;
            }

            _view.Card_btn.GetComponent<Image>().sprite = sprite;
            // Textures narrower than 150 pixels resize the image to their native size; wider ones
            // keep the prefab's rect.
            if (sprite.texture.width < 150)
            {
                _view.Card_btn.GetComponent<Image>().SetNativeSize();
            }

            _view.Card_btn.SetActive(true);
        }

        /// <summary>
        /// Fills _iconUrl and _link and returns true only when the config parses as a dictionary;
        /// the editor uses fixed values. Any exception is logged and gives false.
        /// </summary>
        private bool GetWordCardConfig()
        {
            if (Application.isEditor)
            {
                _iconUrl = "https://cdn.example/AppConfig/AppFile/20250723/d9598e691dfe4513a85fc91a94cc6cca.png";
                _link = "kidsapp://util/openWebView";
                return true;
            }

            var proxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            var json = proxy.GetGlobalConfig("appWordCardConfig");
            try
            {
                if (json != null)
                {
                    var configs = BBJson.Deserialize(json.AsString());
                    if (configs != null && configs.IsDictionary)
                    {
                        var _configs = configs.AsDictionary();
                        if (_configs.ContainsKey("centerCardIcon"))
                            _iconUrl = _configs["centerCardIcon"].AsString();
                        _link = _configs["cardLink"].AsString();
                        return true;
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
            }

            return false;
        }
    }
}
