/*
 * Drives the window where the user picks which child profile to log in with, or creates a new one.
 * On show it fills up to three profile slots and the add slots from GameProxy's baby list, may
 * pause the game, and opens TV remote and back-key handling; Hide undoes those on the way out.
 * Choosing a profile stores its ID on GameProxy and sends the login notice. Adding one goes
 * through a network check, a VIP check, a verification notice handled in HandleNotices, a lazily
 * loaded editor popup and a server create request. _lastTime is shared by slot clicks and confirm,
 * so rapid taps are dropped.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.RemoteControl;
using Babybus.Evo.ScreenAdapter;
using Babybus.Uno;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 选择宝宝
    /// </summary>
    public class UI_Wnd_ChooseBabyMediator : ViewMediator
    {
        /// <summary>
        /// Hides the base NAME; also used as the key of this window's TV remote manifest, which
        /// OnReleaseTVButton compares against.
        /// </summary>
        public new const string NAME = "UI_Wnd_ChooseBabyMediator";
        
        private readonly UI_Wnd_ChooseBabyView _view;

        /// <summary>
        /// 游戏数据
        /// </summary>
        private GameProxy _gameProxy;
        private ConfigProxy _configProxy;
        private NetworkStatusProxy _networkStatusProxy;
        private NetworkMessageProxy _networkMessageProxy;
        private SharjahEventProxy _sharjahEventProxy;
        
        public UI_Wnd_ChooseBabyMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = (viewComponent as UI_Wnd_ChooseBabyView)!;
        }
		
        /// <summary>
        /// The first notice is the confirm notice of the "switch device" tip raised in
        /// OnClickConfirmBtn; the second is the notice name CheckAddBaby hands to the verification
        /// screen.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
                // 选择宝宝确认切换登录
                "appcmd_choose_baby_tip_confirm",
                
                "appcmd_add_baby_verify",
                
                "parentcenterpagecmds_refresh_user_head",
            };
        }
	
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "appcmd_choose_baby_tip_confirm":
                    ConfirmSelectedBaby();
                    break;
                
                case "appcmd_add_baby_verify":
                    LoadEditorBabyInfo();
                    break;
                
                case "parentcenterpagecmds_refresh_user_head":
                    // Reaches the editor popup only after LoadEditorBabyInfo has created it;
                    // before that the null-conditional turns the notice into a no-op. A non-string
                    // args[0] arrives as null.
                    _editorBabyInfo?.RefreshHead(args[0] as string);
                    break;
            }
        }
	
        public override void OnInitData()
        {
            // Proxies are looked up here and reused by every handler below; the ! only silences
            // nullability, so a missing proxy stays null.
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy")!;
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy")!;
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy")!;
            _networkMessageProxy = AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy")!;
            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")!;
        }

        public override void OnInitWidget()
        {
            _view.Confirm_Button.onClick.AddListener(OnClickConfirmBtn);
            _view.Close_Button.onClick.AddListener(OnClickConfirmBtn);
            
            _view.CancelClose_Button.onClick.AddListener(OnClickCloseCancelBtn);
            _view.ConfirmClose_Button.onClick.AddListener(OnClickCloseConfirmBtn);
        }

	    /// <summary>
	    /// The TV button manifest is built once at registration; each showing only opens and closes
	    /// it.
	    /// </summary>
	    protected override void OnRegistered()
	    {
	        BindTvButtons();
	    }

        public override void OnShowed()
        {
            base.OnShowed();
            
            SendNotification("storymapcmds_hide_map_activity");
            SendNotification("appcmd_hide_guide");
            
            InitShow();
            _sharjahEventProxy.SendLoginChooseBaby("展示");
            
            // Reset before CheckPauseGame so a previous showing's pause or create attempt does not
            // carry over; CheckPauseGame sets _isNeedUnPauseGame again if it pauses.
            _isNeedUnPauseGame = false;
            _isClickAdd = false;
            CheckPauseGame();
            OpenTvManifest();
        }

        private void CheckPauseGame()
        {
            // Pauses only when the current scene is set for offline pause and time is still
            // running. If timeScale is already 0, _isNeedUnPauseGame stays false, so Hide will not
            // resume time it did not stop.
            if (_configProxy.CheckCurrentSceneOffLinePause())
            {
                if (Time.timeScale > 0)
                    PauseGame();
            }
        }

        /// <summary>
        /// 暂停视频或游戏
        /// </summary>
        private void PauseGame()
        {
            // Set first so Hide knows this showing owns the pause. The UI camera depth is saved,
            // then raised to 99 so that camera renders after lower-depth cameras.
            _isNeedUnPauseGame = true;
            Time.timeScale = 0;
            SendNotification("audioplaymanagercmds_pause_audio");
            SendNotification("appcmd_click_pause_button");
            if (AppCore.UI.UICamera != null)
            {
                _oriUICameraDepth = AppCore.UI.UICamera.depth;
                AppCore.UI.UICamera.depth = 99f;
            }
        }

        /// <summary>
        /// 解除暂停游戏
        /// </summary>
        private void UnpauseGame()
        {
            _isNeedUnPauseGame = false;
            SendNotification("appcmd_click_continue_button");
            // Time resumes at 1, not at any value saved before pausing; only the camera depth is
            // restored from the saved value.
            Time.timeScale = 1;
            SendNotification("audioplaymanagercmds_unpause_audio");
            if (AppCore.UI.UICamera != null)
                AppCore.UI.UICamera.depth = _oriUICameraDepth;
        }

        /// <summary>
        /// Drops every listener added in OnInitWidget and unhooks the TV and back-key handlers.
        /// </summary>
        protected override void OnRemoved()
        {
            _view.Confirm_Button.onClick.RemoveAllListeners();
            _view.Close_Button.onClick.RemoveAllListeners();
			
            _view.CancelClose_Button.onClick.RemoveAllListeners();
            _view.ConfirmClose_Button.onClick.RemoveAllListeners();
            CloseTvManifest();
        }

        private void InitShow()
        {
            // Slot 1 is always filled; slots 2 and 3 only when the array is long enough. Each Init
            // returns a bool that the switch below uses to pick the preselected slot.
            int count = _gameProxy.BabyInfo.babyInfos.Length;

            var isShowItem1 = _view.ChooseBabyInfo1_Widget.Init(_gameProxy.BabyInfo.babyInfos[0], _gameProxy, OnClickItem);
            bool isShowItem2 = false;
            bool isShowItem3 = false;
            if (count > 1)
            {
                isShowItem2 = _view.ChooseBabyInfo2_Widget.Init(_gameProxy.BabyInfo.babyInfos[1], _gameProxy, OnClickItem);
            }

            if (count > 2)
            {
                isShowItem3 = _view.ChooseBabyInfo3_Widget.Init(_gameProxy.BabyInfo.babyInfos[2], _gameProxy, OnClickItem);
            }

            // Picks the preselected slot and which add slots show. With one profile both add slots
            // show; with two, only the second; with three, none.
            switch (count)
            {
                case 1:
                    _lastItem = _view.ChooseBabyInfo1_Widget;
                    _lastItem.SetChoose(true);
                    _view.ChooseAddBaby_Widget.Init(OnClickAddBabyItem);
                    _view.ChooseBabyInfo2_Widget.Hide();
                    _view.ChooseAddBaby2_Widget.Init(OnClickAddBabyItem);
                    _view.ChooseBabyInfo3_Widget.Hide();
                    break;
                
                case 2:
                    // Example: two profiles where Init returned true for slot 1 and false for slot
                    // 2 → slot 2 is preselected; any other pair of results → slot 1.
                    if (isShowItem1 && !isShowItem2)
                    {
                        _lastItem = _view.ChooseBabyInfo2_Widget;
                    }
                    else
                    {
                        _lastItem = _view.ChooseBabyInfo1_Widget;
                    }
                    
                    _lastItem.SetChoose(true);
                    _view.ChooseAddBaby_Widget.Hide();
                    _view.ChooseAddBaby2_Widget.Init(OnClickAddBabyItem);
                    _view.ChooseBabyInfo3_Widget.Hide();
                    break;
                
                case 3:
                    // Three profiles: results (true, false, any) → slot 2; (true, true, false) →
                    // slot 3; anything else, e.g. (false, …) or all true → slot 1.
                    if (isShowItem1 && !isShowItem2)
                    {
                        _lastItem = _view.ChooseBabyInfo2_Widget;
                    }
                    else if (isShowItem1 && isShowItem2 && !isShowItem3)
                    {
                        _lastItem = _view.ChooseBabyInfo3_Widget;
                    }
                    else
                    {
                        _lastItem = _view.ChooseBabyInfo1_Widget;
                    }
                    
                    _lastItem.SetChoose(true);
                    _view.ChooseAddBaby_Widget.Hide();
                    _view.ChooseAddBaby2_Widget.Hide();
                    break;
            }
            
            SendNotification("appcmd_close_waiting_ui");
        }

        /// <summary>
        /// Tapping the slot that is already selected confirms it; tapping another slot moves the
        /// selection. The confirm branch skips the debounce here because OnClickConfirmBtn applies
        /// its own.
        /// </summary>
        private void OnClickItem(ChooseBabyInfoWidget item, bool isChoose)
        {
            if (isChoose)
            {
                OnClickConfirmBtn();
                return;
            }

            // Real time is used because timeScale may be 0 while this window pauses the game.
            // Example: select at 5.0 s, tap another slot at 5.2 s → ignored; at 5.35 s → accepted.
            // The shared _lastTime also blocks a confirm within 0.3 s of a selection change.
            if (Time.realtimeSinceStartup - _lastTime < 0.3f)
            {
                return;
            }

            _lastTime = Time.realtimeSinceStartup;
            _lastItem?.SetChoose(false);
            item.SetChoose(true);
            _lastItem = item;
        }

        private void OnClickAddBabyItem()
        {
            //次所必需联网状态，无网提示
            if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
            {
		        // The toast text comes from localisation key "100003". Any status other than
		        // Disconnected goes on to the VIP check.
		        AppCore.Facade.SendNotification("appcmd_skip_show_toast", AppCore.GetText("100003"));
            }
            else
            {
                CheckAddBaby();
            }
        }

        /// <summary>
        /// 检查添加宝宝按钮
        /// </summary>
        private void CheckAddBaby()
        {
            //没有VIP
            if (!_gameProxy.IsVip())
            {
                // Non-VIP users are sent to the member center, and no popup opens.
                _gameProxy.ToMemberCenter("选择宝宝", "VIP中心", null);
                return;
            }
            
            // This mediator listens for appcmd_add_baby_verify and answers it with
            // LoadEditorBabyInfo, so the editor popup opens only after the verification step sends
            // that notice.
            SendNotification("appcmd_open_verification", new object[]{"appcmd_add_baby_verify"});
        }

        /// <summary>
        /// 显示新增界面
        /// </summary>
        private async void LoadEditorBabyInfo()
        {
            // The popup widget is created once and reused for later adds.
            if (_editorBabyInfo != null)
            {
                EditorBabyInfo();
                return;
            }
            
            AppCore.Facade.SendNotification("appcmd_open_waiting_ui");
            
            // Awaited with the mediator's Token. If the window was destroyed during the await, or
            // the load failed, nothing is instantiated.
            IRes<GameObject> get = await AppCore.Res.LoadAsync<GameObject>("_com#accountcenter/prefab/informationeditingpop.prefab", Token);
            if (Destroyed || get == null || !get.IsLoaded)
                return;
            
            // Instantiated under the view's root and left inactive. EditorBabyInfo then asks the
            // widget to open its create form, with EditorNewBabyCallback as the result handler.
            var go = GameObject.Instantiate(get.Result, _view.transform);
            go.SetActive(false);
            _editorBabyInfo = AddWidget<EditorBabyInfoWidget>(go.transform)!;
            EditorBabyInfo();
        }

        private void EditorBabyInfo()
        {
            _editorBabyInfo.CreateBabyInfo(EditorNewBabyCallback);
        }
        
        private void EditorNewBabyCallback(int gender, string birthday, string nickName, int year, string avator)
        {
            // Guards against duplicate create requests until CreateFail or the next show clears
            // the flag; on success it stays set while the window hides.
            if (_isClickAdd)
                return;
            _isClickAdd = true;
            // A picked year equal to the current year counts as no birthday chosen, so birthday is
            // left unset in the request.
            int currentYear = ChineseCharacterUtility.GetCurrentTime().Year;
            AppCore.Facade.SendNotification("appcmd_open_waiting_ui");
            var request = new CreateBabyRequest
            {
                gender = gender,
                nickName = nickName,
                avatar = avator
            };
            //只传有效的生日
            if (year != currentYear)
                request.birthday = birthday;
            // The reply arrives through CreateBaby on success or CreateFail on error. CreateFail
            // closes the waiting UI opened above.
            _networkMessageProxy.SendGameMessage(request, CreateBaby, CreateFail);
        }

        /// <summary>
        /// Clearing _isClickAdd lets the user submit the form again. msg is empty when this is
        /// reached from CreateBaby.
        /// </summary>
        private void CreateFail(string code, string msg)
        {
            AppCore.Facade.SendNotification("appcmd_skip_show_toast", $"创建宝宝失败 {msg}");
            AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
            _isClickAdd = false;
        }

        private void CreateBaby(BBJsonObject jsonObject)
        {
            Log.Info("创建宝宝成功 " + BBJson.Serialize(jsonObject, null), Color.cyan);
            var result = new SingleBabyResult(jsonObject);
            // A reply without babyInfo, or with BabyID 0, counts as a failure and yields a toast
            // with no detail.
            if(result.babyInfo == null || result.babyInfo?.BabyID == 0)
            {
                CreateFail("", "");
                return;
            }
            // The new profile is marked not-new and added to GameProxy before the login flow
            // starts.
            result.babyInfo?.SetIsNew(false);
            _gameProxy.AddBaby(result.babyInfo!, true);

            AddBabyFinish();
        }
		
        /// <summary>
        /// Follows the same sequence as ConfirmSelectedBaby, but without SetChooseBaby, and it
        /// reports "新增" instead of "选择".
        /// </summary>
        private void AddBabyFinish()
        {
            SendNotification("appcmd_open_waiting_ui", "获取宝宝数据中...", true);
            _sharjahEventProxy.SendLoginChooseBaby("新增");
            SendNotification("appcmd_choose_baby_to_login");
            Hide();
        }

        /// <summary>
        /// 点击图标
        /// </summary>
        private void OnClickConfirmBtn()
        {
            if (Time.realtimeSinceStartup - _lastTime < 0.3f)
            {
                return;
            }
            
            _lastTime = Time.realtimeSinceStartup;
            
            // For a profile marked online, a tip is shown instead. Its confirm notice,
            // appcmd_choose_baby_tip_confirm, is listened for here and leads to
            // ConfirmSelectedBaby. Otherwise the choice is confirmed at once.
            if (_lastItem.IsOnline)
            {
                AppCore.Facade.SendNotification("appcmd_show_message_tip", "appcmd_choose_baby_tip_confirm", $"该宝宝正在学习中，\n确定要切换设备进行学习吗？");
            }
            else
            {
                ConfirmSelectedBaby();
            }
        }

        /// <summary>
        /// 确认选择的宝宝
        /// </summary>
        private void ConfirmSelectedBaby()
        {
            SendNotification("appcmd_open_waiting_ui", "获取宝宝数据中...", true);
            _sharjahEventProxy.SendLoginChooseBaby("选择");
            // Needs _lastItem, which InitShow sets. Its BabyID is stored on GameProxy before
            // appcmd_choose_baby_to_login is sent.
            _gameProxy.SetChooseBaby(_lastItem.BabyID);
            SendNotification("appcmd_choose_baby_to_login");
            Hide();
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        private void OnClickCloseBtn()
        {
            _view.CloseView.SetActive(true);
        }

        private void OnClickCloseConfirmBtn()
        {
            // Runs when exit is confirmed in the close dialog. It cancels the choice on a freshly
            // fetched GameProxy, hides the window, then sends the data conversion notice and the
            // "退出" event.
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            gameProxy?.ChooseBabyCancel(true);
            Hide();

            SendNotification("appcmd_corvert_old_version_data");
            _sharjahEventProxy.SendLoginChooseBaby("退出");
        }

        private void OnClickCloseCancelBtn()
        {
            _view.CloseView.SetActive(false);
        }

        /// <summary>
        /// 隐藏界面
        /// </summary>
        public void Hide()
        {
            // Removes the TV and back-key handlers and resets the exit dialog for the next
            // showing. Time resumes only if PauseGame ran during this showing.
            CloseTvManifest();
            _view.CloseView.SetActive(false);
            AppCore.UI.Hide(Main.UIs.WndChooseBaby);

            if (_isNeedUnPauseGame)
            {
                UnpauseGame();
            }
        }
        
		#region Tv Control
		
		/// <summary>
		/// Builds the manifest under NAME: Close is sent with 0; the add slot and the first two
		/// profile slots with 1; Confirm with 2. The crossed navigation mode applies to the set
		/// sent with 1.
		/// </summary>
		private void BindTvButtons()
		{
            SendNotification("tvremotecontrollercmds_add_manifest", NAME);
            
            SendNotification("tvremotecontrollercmds_add_button",
                NAME,
                0,
                _view.Close);
            
            SendNotification("tvremotecontrollercmds_add_buttons",
                NAME,
                1,
                new GameObject[] {
                    _view.ChooseAddBaby,
                    _view.ChooseBabyInfo1,
                    _view.ChooseBabyInfo2
                }
            );
            
            SendNotification("tvremotecontrollercmds_set_navigation_mode",
                NAME,
                1,
                RemoteControlNavigation.Mode.Crossed);

            SendNotification("tvremotecontrollercmds_add_button",
                NAME,
                2,
                _view.Confirm);
        }

        /// <summary>
        /// Only on TV does the manifest open, with Confirm as default focus, and only there do the
        /// press and release handlers attach. The back key is hooked on TV or where the back button
        /// is enabled. CloseTvManifest tests the same conditions so each Add or Register has a
        /// matching Remove or UnRegister.
        /// </summary>
        private void OpenTvManifest()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                SendNotification("tvremotecontrollercmds_open_manifest", NAME);

                SendNotification("tvremotecontrollercmds_set_default_item",
                    NAME,
                    _view.Confirm);
            
                RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
                RemoteControlManager.Caster.Add("HandleRelease", OnReleaseTVButton);
            }

            if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        private void CloseTvManifest()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                SendNotification("tvremotecontrollercmds_close_manifest", NAME);
                
                RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
                RemoteControlManager.Caster.Remove("HandleRelease", OnReleaseTVButton);

                // The remote cursor is hidden when the window closes on TV.
                RemoteControlManager.IsShowCursor = false;
            }
            if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }
        
        /// <summary>
        /// Returns true in every case. Escape acts only off TV with the back button enabled, and
        /// there it confirms the selection rather than closing the window.
        /// </summary>
        private bool OnPressEscape()
        {
            if (!ChineseCharacterUtility.IsTV() && ChineseCharacterUtility.IsOpenBackButton())
            {
                OnClickConfirmBtn();
            }

            return true;
        }

        private void OnPressTVButton(object buttonObject)
        {
            // Records which manifest was current when the button went down, so the release can be
            // ignored if the press began under another manifest.
            _currentManifestKey = RemoteControlManager.CurrentManifest.key;
        }

        private void OnReleaseTVButton(object buttonObject)
        {
            // Example: Enter is pressed while another manifest is current, and this window's
            // manifest opens before release → the key does not match and the release is ignored.
            // The key is cleared either way, so each release matches only its own press.
            if (_currentManifestKey != NAME)
            {
                _currentManifestKey = null;
                return;
            }

            _currentManifestKey = null;
            RemoteControlButton button = (RemoteControlButton)buttonObject;
            switch (button)
            {
                case RemoteControlButton.Enter:
                    OnClickConfirmBtn();
                    break;
            }
        }

		#endregion

	    /// <summary>
	    /// True only when this showing paused the game; Hide reads it to decide whether to resume.
	    /// </summary>
	    private bool _isNeedUnPauseGame;
	    /// <summary>
	    /// UI camera depth saved before PauseGame raised it to 99.
	    /// </summary>
	    private float _oriUICameraDepth;
        
	    /// <summary>
	    /// Currently selected slot. InitShow sets it and OnClickItem moves it; confirm reads its
	    /// IsOnline and BabyID.
	    /// </summary>
	    private ChooseBabyInfoWidget _lastItem;
	    /// <summary>
	    /// Real time of the last accepted click, shared by slot selection and confirm for the 0.3 s
	    /// debounce.
	    /// </summary>
	    private float _lastTime;
	    
	    /// <summary>
	    /// Created on the first add by LoadEditorBabyInfo and reused afterwards.
	    /// </summary>
	    private EditorBabyInfoWidget _editorBabyInfo;
	    /// <summary>
	    /// Stays true from submission until CreateFail or the next OnShowed.
	    /// </summary>
	    private bool _isClickAdd;

	    /// <summary>
	    /// Manifest key captured on press and cleared on release.
	    /// </summary>
	    private string _currentManifestKey;
    }
}
