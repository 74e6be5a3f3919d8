/*
 * Drives the buttons and widgets laid over the story map and turns taps and framework notices into
 * notifications for the rest of the app. OnInitData fetches the proxies that every later step
 * uses, OnInitWidget and OnRegistered bind buttons, native callbacks and TV navigation, and
 * OnRemoved and OnPrepareDispose undo them. HandleNotices is the central router: many flows leave
 * through one notification and come back through another, such as a verification step that later
 * sends ENTER_MEMBER_CENTER or OPEN_CUSTOM_SERVICE. The fields _source, _grade and _targetMapId
 * carry values across these round trips, and _isOpenParentCenter and _isActivityShowing decide
 * whether refresh and re-show requests are honoured.
 */
using System;
using App.Main;
using static Hotfix.AppCore;
using Babybus.Evo.Product;
using Babybus.Evo.RemoteControl;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.StoryMap
{
	public class UI_Frm_StoryMapMediator : ViewMediator
	{
		public const string NAME = "UI_Frm_StoryMapMediator";

		private readonly UI_Frm_StoryMapView _view;
		
		private NativeProtocolProxy _nativeProtocolProxy;
		
		private StoryMapProxy _mapProxy;
		
		private GameProxy _gameProxy;
		
		private SharjahEventProxy _sharjahProxy;
		
		private SegmentDownloadProxy _downloadProxy;

		private SegmentProxy _segmentProxy;
		
		private NetworkStatusProxy _networkStatusProxy;

		private SegmentDownloadProxy _segmentDownloadProxy;
		
		/// <summary>
		/// True while the parent center, AR card or customer view is open; while it is set, scene
		/// refresh requests are dropped.
		/// </summary>
		private bool _isOpenParentCenter;

		/// <summary>
		/// Tracks whether the welcome activity was last shown by ShowMapActivity, so a screen-adapt
		/// notice re-shows it only in that case.
		/// </summary>
		private bool _isShowService;
		
		private bool _isActivityShowing;
		
		/// <summary>
		/// Member-center entry source kept between CheckEnterMember and a later EnterMemberCenter
		/// that may run after verification.
		/// </summary>
		private string _source = "商城按钮";
		
		/// <summary>
		/// Grade chosen through PLAN_VERIFY; it selects the stage config row and the guide voice
		/// clip.
		/// </summary>
		private int _grade = 1;
		
		/// <summary>
		/// Map id worked out in LoadMapCheck and read again by LoadMapNetVerification and
		/// SendLoadMap, possibly after a download confirmation round trip.
		/// </summary>
		private int _targetMapId = 1;

		public UI_Frm_StoryMapMediator(object viewComponent) : base(NAME, viewComponent)
		{
			_view = viewComponent as UI_Frm_StoryMapView;
		}

		protected override void OnRegistered()
		{
			// Uses proxies assigned in OnInitData, so that method must already have run.
			_nativeProtocolProxy.InitCustomServiceConfig();
			_view.AREntrance_Widget.ShowEntry(OnClickArCardButton,OnEnterArCardButton, ArEntryType.大地图);
			
			// When the AR entry is hidden, the member center entrance moves to x = -300 to take
			// its place; the TopCenter shift below happens in every case.
			if (_view.AREntrance_Widget.IsHideArEntry(ArEntryType.大地图))
			{
				_view.MemberCenterEntrance.GetComponent<RectTransform>().AnchorPosX(-300);
			}
			
			_view.TopCenter.GetComponent<RectTransform>().anchoredPosition -= new Vector2(55, 0);
			//贯通课程按钮显示
			InitConnectCourse();
			//TV 绑定
			BindTVButton();
		}

		private void InitConnectCourse()
		{
			_view.ConnectCourse_Widget.ShowEntry();
			// Clears the connect-course entry state kept on GameProxy, so returning to the map
			// does not keep a previous course id.
			_gameProxy.isFromConnectCourse = false;
			_gameProxy.curEntryCourseId = 0;
		}

		private void OnClickArCardButton()
		{
			// Guard order used by the entry buttons: preview mode asks for full mode, the
			// spirit-island guide blocks the tap, then the map must be ready to accept clicks.
			if (ChineseCharacterUtility.IsPreviewMode())
			{
				SendNotification(AppCmd.OPEN_ENABLE_FULL_MODE);
				return;
			}
			if (CheckIsGuideSprite())
			{
				return;
			}
			//只要判断地图配置数据 和 地图资源是否加载完成即可
			if (!_mapProxy.CheckCanClick())
			{
				return;
			}
			_view.AREntrance_Widget.OnClickAction();
		}
		
		
		private void OnEnterArCardButton()
		{
			// Entering the AR card needs the map to accept clicks and no other map UI to be open.
			if (!_mapProxy.CheckCanClick() || _mapProxy.IsOpenAnyUI())
			{
				return;
			}
			
			_view.AREntrance_Widget.EnterArCardAction();
		}

		/// <summary>
		/// Removes the welcome activity and the button and native callback bindings; TV buttons are
		/// released separately in OnPrepareDispose.
		/// </summary>
		protected override void OnRemoved()
		{
			_nativeProtocolProxy.RemoveWelcomeActivity();
			UnbindButton();
			_view.MemberCenterEntrance_Widget.StopInfoPlay();
		}

		public override void OnPrepareDispose()
		{
			UnBindTVButton();
		}

		public override System.Collections.Generic.List<string> ListenNotices()
		{
			// Each name added here has a matching case in HandleNotices; the two network names are
			// plain strings and must match those case labels exactly.
			var result = new System.Collections.Generic.List<string>();
			result.Add(AppCmd.ENTER_PARENT_CENTER);
			result.Add(AppCmd.EXIT_PARENT_CENTER);
			result.Add(AppCmd.NEED_REFRESH_SCENE);
			result.Add(AppCmd.OPEN_VERIFICATION);
			result.Add(AppCmd.CLOSE_VERIFICATION);
			result.Add(AppCmd.UPDATE_ONLINE_MSG);
			result.Add(AppCmd.CLEAR_ONLINE_MSG);
			result.Add(AppCmd.OPEN_MAP_DOWNLOAD_VIEW);
			result.Add(AppCmd.CLOSE_MAP_DOWNLOAD_VIEW);
			result.Add(AppCmd.SET_AUDIO_SESSION_ACTIVE);
			result.Add(AppCmd.APPLICATION_PAUSE);
			result.Add(StoryMapCmds.OPEN_MEMBER_CENTER);
			result.Add(StoryMapCmds.SHOW_MAP_ACTIVITY);
			result.Add(StoryMapCmds.HIDE_MAP_ACTIVITY);
			result.Add(StoryMapCmds.SET_ENABLE_CONTORL);
			result.Add(StoryMapCmds.ENTER_MEMBER_CENTER);
			result.Add(StoryMapCmds.HIDE_MAP_MENU_UI);
			result.Add(StoryMapCmds.SHOW_MAP_MENU_UI);
			result.Add(StoryMapCmds.OPEN_CUSTOM_SERVICE);
			result.Add(StoryMapCmds.GUIDE_CLICK_SPRITE_ISLAND_STOP);
			result.Add(StoryMapUICmd.ON_ENTER_CUSTOMER);
			result.Add(StoryMapUICmd.ON_EXIT_CUSTOMER);
			result.Add(StoryMapUICmd.PLAN_VERIFY);
			result.Add(StoryMapCmds.START_GUIDE_CHECK);
			result.Add(StoryMapUICmd.DOWNLOAD_CUSTOM_FINISH);
			result.Add(StoryMapUICmd.DOWNLOAD_COURSEPLAN_FINISH);
			result.Add(StoryMapUICmd.PLAN_DOWNLOAD_VERIFY);
			result.Add(ArCardCmds.ENTER_ARCARD);
			result.Add(ArCardCmds.EXIT_ARCARD);
			result.Add(ArCardCmds.NEED_REFRESH_SCENE);
			result.Add(ScreenAdaptiveCmds.ADAPT_CHANGE_UI);
			result.Add(StoryMapUICmd.DOWNLOAD_CONNECT_COURSE);
			result.Add("networkstatuscmds_network_connected");
			result.Add("networkstatuscmds_network_disconnected"); 
			return result;
		}

		/// <summary>
		/// 处理接受到的事件
		/// </summary>
		/// <param name="name"></param>
		/// <param name="args"></param>
		public override void HandleNotices(string name, object[] args)
		{
			switch (name)
			{
				case AppCmd.NEED_REFRESH_SCENE:
				case ArCardCmds.NEED_REFRESH_SCENE:
					// Refresh requests are ignored while a covering view is open, so the map is
					// not reloaded underneath it.
					if (_isOpenParentCenter)
					{
						return;
					}
					RefreshScene();
					break;
				case AppCmd.ENTER_PARENT_CENTER:
				case ArCardCmds.ENTER_ARCARD:
				case StoryMapUICmd.ON_ENTER_CUSTOMER:
					// All three "enter" notices share one flag, so any covering view suppresses
					// refresh until one of the matching exit notices clears it.
					_isOpenParentCenter = true;
					//如果有引导，先隐藏引导
					SendNotification(AppCmd.HIDE_GUIDE);
					break;
				case AppCmd.EXIT_PARENT_CENTER:
				case ArCardCmds.EXIT_ARCARD:
				case StoryMapUICmd.ON_EXIT_CUSTOMER:
					_isOpenParentCenter = false;
					// On exit, the activity is re-shown only if the map is initialised and the
					// first argument is false; these cases need args with a bool at index 0.
					if (!_mapProxy.isInitMap)
					{
						return;
					}
					if ((bool)args[0])
					{
						return;
					}
					ShowMapActivity();
					break;
				case StoryMapCmds.OPEN_MEMBER_CENTER:
					// A missing or empty argument leaves source empty; EnterMemberCenter later
					// falls back to the default store source, e.g. null args lead to "商城按钮".
					string source = "";
					if (args != null && args.Length > 0)
					{
						source = args[0].ToString();
					}
					CheckEnterMember(source);
					break;
				case AppCmd.CLOSE_VERIFICATION:
				case AppCmd.CLOSE_MAP_DOWNLOAD_VIEW:
				case StoryMapCmds.SHOW_MAP_ACTIVITY:
					ShowMapActivity();
					break;
				case AppCmd.OPEN_VERIFICATION:
				case AppCmd.OPEN_MAP_DOWNLOAD_VIEW:
				case StoryMapCmds.HIDE_MAP_ACTIVITY:
					HideMapActivity();
					break;
				case StoryMapCmds.SET_ENABLE_CONTORL:
					// Expects a bool in args[0] and passes it to every control toggled by
					// SetButtonInteractable.
					SetButtonInteractable((bool)args[0]);
					break;
				case StoryMapCmds.ENTER_MEMBER_CENTER:
					EnterMemberCenter();
					break;
				case StoryMapCmds.HIDE_MAP_MENU_UI:
					_view.MemberCenterEntrance_Widget.PauseVideo();
					_view.gameObject.SetActive(false);
					break;
				case StoryMapCmds.SHOW_MAP_MENU_UI:
					_view.gameObject.SetActive(true);
					_view.MemberCenterEntrance_Widget.PlayVideo();
					break;
				case StoryMapCmds.OPEN_CUSTOM_SERVICE:
					EnterCustomerServiceCenter();
					break;
				case StoryMapCmds.GUIDE_CLICK_SPRITE_ISLAND_STOP:
					//退出去精灵岛
					_view.LearningPlan_Widget.ClearForceState();
					break;
				case StoryMapCmds.START_GUIDE_CHECK:
				case AppCmd.UPDATE_ONLINE_MSG:
					CheckShowServerMsg();
					break;
				case AppCmd.CLEAR_ONLINE_MSG:
					HideServerMsg();
					break;
				case StoryMapUICmd.DOWNLOAD_CUSTOM_FINISH:
					// Follows the UI-addition download started from ParentGuideOnClick and
					// continues into verification for customer service.
					EnterCustomerVerification();
					break;
				case StoryMapUICmd.DOWNLOAD_COURSEPLAN_FINISH:
					_view.LearningPlan_Widget.ShowCoursePlan();
					break;
				case StoryMapUICmd.PLAN_VERIFY:
					// Expects an int grade in args[0]; it is stored before LoadMapCheck because
					// the download confirmation path reads it later through SendLoadMap.
					_grade = (int)args[0];
					LoadMapCheck();
					break;
				case StoryMapUICmd.PLAN_DOWNLOAD_VERIFY:
					// Sent back after the download verification dialog that LoadMapNetVerification
					// opened, and loads the map id stored earlier.
					SendLoadMap();
					break;
				case ScreenAdaptiveCmds.ADAPT_CHANGE_UI:
					// Screen adaptation re-shows the activity only when it was showing, which
					// keeps a hidden activity from reappearing.
					if (!_isActivityShowing)
					{
						return;
					}
					ShowMapActivity();
					break;
				case AppCmd.SET_AUDIO_SESSION_ACTIVE:
					_view.MemberCenterEntrance_Widget.ReplayVideo();
					break;
				case AppCmd.APPLICATION_PAUSE:
					// Refreshes the member center's remaining time only when the first argument is
					// false.
					if ((bool)args[0])
					{
						return;
					}
					_view.MemberCenterEntrance_Widget.RefreshLeftTime();
					break;
				case "networkstatuscmds_network_connected":
					_view.MemberCenterEntrance_Widget.ReConnectNet();
					break;
				case "networkstatuscmds_network_disconnected":
					_view.MemberCenterEntrance_Widget.DisConnectNet();
					break;
				case StoryMapUICmd.DOWNLOAD_CONNECT_COURSE:
					_view.ConnectCourse_Widget.OnClick();
					break;
			}
		}

		public override void OnInitData()
		{
			_gameProxy = AppCore.Facade.GetProxy<GameProxy>();
			_nativeProtocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>();
			_mapProxy = AppCore.Facade.GetProxy<StoryMapProxy>();
			_sharjahProxy = AppCore.Facade.GetProxy<SharjahEventProxy>();
			_downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>();
			_segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>();
			_networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>();
			// Both download proxy fields come from the same proxy type lookup.
			_segmentDownloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>();
			// Registers the entry-management block against this view.
			this.RegisterBlock<StoryMapUIEntryManageBlock>(_view);
		}

		public override void OnInitWidget()
		{
			BindButton();
			// Shares the player info widget with the map proxy so other code using StoryMapProxy
			// can reach it.
			_mapProxy.PlayerInfoWidget = _view.PlayerInfo_Widget;

			try
			{
				// If reading or applying the VIP config throws, the error is logged and setup
				// continues; when the config call itself throws, the store click handler is not
				// attached.
				VipPublicizeConfig info = _gameProxy.GetVipPublicizeConfig();
				_view.MemberCenterEntrance_Widget.SetClick(StoreButtonOnClick);
				_view.MemberCenterEntrance_Widget.SetVipInfo(info);
				_view.MemberCenterEntrance_Widget.SetVideo(info.videoUrl);
			}
			catch (Exception e)
			{
				Log.Info(e, color: Color.red);
				Log.Info(e.Message, color: Color.red);
			}

			// The show-member event is sent at most once while GameProxy keeps isSendShowMember
			// set, even if this mediator is created again.
			if (!_gameProxy.isSendShowMember)
			{
				_sharjahProxy.SendShowMember(MemberSource.大地图按钮);
				_gameProxy.isSendShowMember = true;
			}
		}

		private void RefreshScene()
		{
			// Reloads the last map recorded by GameProxy, passing true as the extra LOAD_MAP
			// argument.
			int pageId = _gameProxy.GetLastMap();
			SendNotification(AppCmd.LOAD_MAP, pageId, true);
		}

		private void BindButton()
		{
			_view.ParentCenterButton_Button.onClick.AddListener(ParentCenterOnClick);
			_view.ParentGuideButton_Button.onClick.AddListener(ParentGuideOnClick);
			// The native member-center close callback is registered under a fixed key;
			// UnbindButton must remove it with the same key and handler.
			NativeCallbackInterface.RegisterHandler("MEMBER_CENTER_CALLBACK", MemberCenterCallback);
		}

		private void UnbindButton()
		{
			_view.ParentCenterButton_Button.onClick.RemoveAllListeners();
			_view.ParentGuideButton_Button.onClick.RemoveAllListeners();
			NativeCallbackInterface.UnRegisterHandler("MEMBER_CENTER_CALLBACK", MemberCenterCallback);
		}

		/// <summary>
		/// 检测当前是否处于引导去精灵岛状态
		/// </summary>
		/// <returns></returns>
		private bool CheckIsGuideSprite()
		{
			//  如果当前处于引导去精灵岛状态，商店和家长中心按钮无功能，直接return出来
			var guideProxy = AppCore.Facade.GetProxy<StoryMapGuideProxy>();
			// Only the spirit-island guide state blocks the buttons; a missing guide proxy counts
			// as not guiding.
			if (guideProxy != null && guideProxy.GuideState == StoryMapGuideProxy.GuideType.引导去精灵岛)
			{
				return true;
			}

			return false;
		}
		private void MemberCenterCallback(BBJsonObject jsonObject)
		{
			string content = jsonObject.AsString();
			Log.Info($"关闭会员中心回调: {content}");
			// After the native member center closes, the map is reported as the active scene again
			// and audio is checked; a "jump" reply also sets the map to force the learning entry.
			SendNotification(AppCmd.SEND_ACTIVE_SCENE, ActiveSceneType.大地图);
			SendNotification(AudioPlayManagerCmds.CHECK_AUDIO);

			if (content.Equals("jump"))
			{
				_gameProxy.SetMapForceEnterType(MapForceEnterType.去学习);
			}
		}
		private void ParentCenterOnClick()
		{
			if (ChineseCharacterUtility.IsPreviewMode())
			{
				SendNotification(AppCmd.OPEN_ENABLE_FULL_MODE);
				return;
			}
			if (CheckIsGuideSprite())
			{
				return;
			}
			if (!_mapProxy.CheckCanClick())
			{
				return;
			}
			// The welcome activity is removed before the parent center opens; it returns through
			// the exit notice handled in HandleNotices.
			HideMapActivity();
			_nativeProtocolProxy.LoadParentCenterInfix();
			if (_gameProxy.IsLoginBaby())
			{
				// Passes 1 when a baby profile is logged in and 0 otherwise.
				SendNotification(GlobalEventHandleCmds.OPEN_PARENT_CENTER, 1, true);
			}
			else
			{
				SendNotification(GlobalEventHandleCmds.OPEN_PARENT_CENTER, 0, true);
			}
			_sharjahProxy.SendOnClickModule(SharjahEventProxy.ModuleType.家长中心, SharjahEventProxy.ClickState.已下载);
		}

		private void StoreButtonOnClick()
		{
			if (ChineseCharacterUtility.IsPreviewMode())
			{
				SendNotification(AppCmd.OPEN_ENABLE_FULL_MODE);
				return;
			}
			if (CheckIsGuideSprite())
			{
				return;
			}
			CheckEnterMember("商城按钮");
		}

		private void CheckEnterMember(string source)
		{
			// The source is saved before the click check so the verification path can still use it
			// when ENTER_MEMBER_CENTER arrives later.
			_source = source;
			if (!_mapProxy.CheckCanClick())
			{
				return;
			}
			// When the audit state is on, entry goes through verification, which is expected to
			// send ENTER_MEMBER_CENTER back; otherwise it enters at once. The click event is sent
			// in both cases.
			if (_nativeProtocolProxy.GetAuditState())
			{
				SendNotification(AppCmd.OPEN_VERIFICATION, StoryMapCmds.ENTER_MEMBER_CENTER);
			}
			else
			{
				EnterMemberCenter();
			}
			_sharjahProxy.SendOnClickModule(SharjahEventProxy.ModuleType.商城, SharjahEventProxy.ClickState.已下载);
		}
		
		
		private void EnterMemberCenter()
		{
			//自动点击引导购买进入时 没有source 兜底
			if (string.IsNullOrEmpty(_source))
			{
				_source = "商城按钮";
			}

			_gameProxy.ToMemberCenter(_source, "VIP中心", null);
		}

		private void ParentGuideOnClick()
		{
			if (ChineseCharacterUtility.IsPreviewMode())
			{
				SendNotification(AppCmd.OPEN_ENABLE_FULL_MODE);
				return;
			}
			if (CheckIsGuideSprite())
			{
				return;
			}
			if (!_mapProxy.CheckCanClick())
			{
				return;
			}
			// TV builds show a not-supported tip instead of opening customer service.
			if (ChineseCharacterUtility.IsTV())
			{
				SendNotification(AppCmd.TV_NOT_SUPPORT_TIP);
				return;
			}

			bool isShowCustomer = false;
			// If the map UI addition segments need no update, verification opens directly;
			// otherwise a download check runs and DOWNLOAD_CUSTOM_FINISH continues the flow once
			// it finishes.
			if (!_downloadProxy.CheckNeedUpdateSegmentAll(_segmentProxy.GetMapUIAdditionSegments()))
			{
				isShowCustomer = true;
				EnterCustomerVerification();
			}
			else
			{
				SendNotification(StoryMapPopupCmds.CHECK_MAP_UI_ADDITION, StoryMapUICmd.DOWNLOAD_CUSTOM_FINISH);
			}
			_sharjahProxy.SendOnClickModule(SharjahEventProxy.ModuleType.客服中心, isShowCustomer ? SharjahEventProxy.ClickState.已下载 : SharjahEventProxy.ClickState.未下载);
		}
		private void EnterCustomerVerification()
		{
			// Verification is given OPEN_CUSTOM_SERVICE as its follow-up, which HandleNotices
			// routes to EnterCustomerServiceCenter.
			SendNotification(AppCmd.OPEN_VERIFICATION, StoryMapCmds.OPEN_CUSTOM_SERVICE);
		}
		private async void EnterCustomerServiceCenter()
		{
			// Shows the waiting UI, ensures the font and the "storymapuiaddition" catalog are
			// loaded, and only then awaits showing the customer center.
			SendNotification(AppCmd.OPEN_WAITING_UI);
			AppCore.Facade.SendNotification(AppCmd.COUNT_WAITING_UI, "展示客服中心");
			var assetProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>();
			assetProxy.CheckLoadKaiFont();
			await assetProxy.LoadSegmentCatalog("storymapuiaddition");
			await AppCore.UI.ShowAsync(UIs.FrmCustomerCenter);
		}
		
		private void ShowMapActivity()
		{
			// Skipped while any map UI is open or on a foreign channel, and in that case the flag
			// stays unchanged.
			if (_mapProxy.IsOpenAnyUI() || ChineseCharacterUtility.IsForeignChannel())
			{
				return;
			}

			_nativeProtocolProxy.ShowWelcomeActivity();
			_isActivityShowing = true;
		}

		private void HideMapActivity()
		{
			_nativeProtocolProxy.RemoveWelcomeActivity();
			_isActivityShowing = false;
		}

		private void SetButtonInteractable(bool interactable)
		{
			// Toggles the parent center and guide buttons along with the player info, learning
			// plan and member center widgets together.
			_view.ParentCenterButton_Button.interactable = interactable;
			_view.ParentGuideButton_Button.interactable = interactable;
			_view.PlayerInfo_Widget.SetInteractable(interactable);
			_view.LearningPlan_Widget.SetInteractable(interactable);
			_view.MemberCenterEntrance_Widget.SetButtonInteractable(interactable);
		}

		#region TV遥控器支持
		private void BindTVButton()
		{
			// Registers four entries in navigation group 0 and the player info in group 3 of the
			// default manifest; both groups use vertical navigation.
			SendNotification(TVRemoteControllerCmds.ADD_BUTTON,TVRemoteProxy.DefaultManifestName,0,
				_view.LearningPlan, _view.ParentCenterButton, _view.ParentGuideButton, _view.MemberCenterEntrance);
			SendNotification(TVRemoteControllerCmds.ADD_BUTTON, TVRemoteProxy.DefaultManifestName, 3, _view.PlayerInfo);
			
			// Adds a config component on the player info object with a screen offset of (80, 40)
			// and keeps it on the map proxy for later use.
			RemoteControlItemConfig  remoteControlItemConfig = _view.PlayerInfo.AddComponent<RemoteControlItemConfig>();
			_mapProxy.remoteControlItemConfig = remoteControlItemConfig; 
			RemoteControlItemConfigInfo info = new RemoteControlItemConfigInfo()
			{
				item = _view.PlayerInfo,
				screenOffset = new Vector2(80, 40)
			};
			remoteControlItemConfig.configs.Add(info);
			SendNotification(TVRemoteControllerCmds.ADD_ITEM_CONFIG, TVRemoteProxy.DefaultManifestName, remoteControlItemConfig);

			SendNotification(TVRemoteControllerCmds.SET_NAVIGATION_MODE,TVRemoteProxy.DefaultManifestName,0, RemoteControlNavigation.Mode.Vertical);
			SendNotification(TVRemoteControllerCmds.SET_NAVIGATION_MODE,TVRemoteProxy.DefaultManifestName,3, RemoteControlNavigation.Mode.Vertical);
		}

		private void OnSelected(object o)
		{
			var name = ((GameObject)o).name;

			// Only "家长中心" and "PlayerInfo" get a horizontal or vertical cursor; any other selected
			// name resets the cursor type to None, always at unit scale.
			var info = true;
			switch (name)
			{
				case "家长中心":

					info = false;
					SendNotification(AppCmd.CHANGE_TELEVISON_CURSOR,
						TelevisionCursorGlobal.CursorChangeType.Horizontal,
						new Vector3(1f, 1f, 1f));
					break;
				case "PlayerInfo":
					info = false;
					SendNotification(AppCmd.CHANGE_TELEVISON_CURSOR,
						TelevisionCursorGlobal.CursorChangeType.Vertical,
						new Vector3(1f, 1f, 1f));
					break;
			}

			if (info)
			{
				SendNotification(AppCmd.CHANGE_TELEVISON_CURSOR,
					TelevisionCursorGlobal.CursorChangeType.None,
					new Vector3(1f, 1f, 1f));
			}
		}
		
		private void UnBindTVButton()
		{
			// Removes the same buttons from the same groups that BindTVButton added.
			SendNotification(TVRemoteControllerCmds.REMOVE_BUTTON,TVRemoteProxy.DefaultManifestName,0,
				_view.LearningPlan, _view.ParentCenterButton, _view.ParentGuideButton, _view.MemberCenterEntrance);
			SendNotification(TVRemoteControllerCmds.REMOVE_BUTTON, TVRemoteProxy.DefaultManifestName, 3, _view.PlayerInfo);
		}
		#endregion

		/// <summary>
		/// 检查是否显示红点
		/// </summary>
		private void CheckShowServerMsg()
		{
			//是否已登录 || 功能未开启 || 没有在线服务消息
			if (!_gameProxy.IsLoginAccount() || !_gameProxy.OnlineServiceSwitch ||
			    _gameProxy.OnlineServiceMsg <= 0)
			{
				return;
			}

			int count = _gameProxy.OnlineServiceMsg;
			// The badge shows at most 9; e.g. 12 waiting messages display as "9".
			if (count > 9)
			{
				count = 9;
			}
			//显示红点
			_view.ServerMsgCount_Text.text = count.ToString();
			_view.ServerMsgTip.SetActive(true);
		}
		/// <summary>
		/// 客服消息已清空
		/// </summary>
		private void HideServerMsg()
		{
			//清除未读人工回复信息
			_view.ServerMsgCount_Text.text = "";
			_view.ServerMsgTip.SetActive(false);
		}

		/// <summary>
		/// 播放分级引导
		/// </summary>
		/// <param name="grade"></param>
		private void PlayGradeAudio(int grade)
		{
			IAudioPlaybackInfo ai;
			// Grade 1 and grade 2 pick their own clips, and every other value, such as 0 or 3,
			// plays the third clip.
			if (grade == 1)
			{
				ai = Audio.CharacterVoice.Play("_com/audio/voice/vhzty00005.ogg");
			}
			else if (grade == 2)
			{
				ai = Audio.CharacterVoice.Play("_com/audio/voice/vhzty00006.ogg");
			}
			else
			{
				ai = Audio.CharacterVoice.Play("_com/audio/voice/vhzty00007.ogg");
			}

			//标记为跨场景音频 处理离开大地图时的结束
			ai.MarkAsCrossSceneAudio();
		}

		/// <summary>
		/// 检查下载网络环境
		/// </summary>
		private void LoadMapCheck()
		{
			// Maps the grade to a stage config, converts its minimum checkpoint to a chapter, and
			// stores that as the target map.
			var cfg = Finder.Get<StageWordsNumLimit>(_grade);
			_targetMapId = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").ConvertToChapter(cfg.MinCheckpoint);
			string[] segments = _segmentProxy.GetStoryMapSegment(_targetMapId, true);
			if (segments != null && segments.Length > 0)
			{
				// Loads at once when the network check returns true; LoadMapNetVerification is
				// passed as the callback the check can use to ask for download confirmation.
				bool isDownload = _networkStatusProxy.DownloadNetworkCheck(segments, LoadMapNetVerification);

				if (isDownload)
				{
					SendLoadMap(); 
				}
			}
			else
			{
				// With no segments to fetch, the grade is stored under "ClickLearningPlanButton"
				// before loading.
				XPI.TempData.SetInt("ClickLearningPlanButton", _grade, false);
				SendLoadMap();
			}
		}

		private void LoadMapNetVerification()
		{
			// Recomputes the segment list for the stored map to report its download size in the
			// verification dialog, whose reply comes back as PLAN_DOWNLOAD_VERIFY.
			long segmentSize = _segmentDownloadProxy.GetSegmentSize(_segmentProxy.GetStoryMapSegment(_targetMapId, true));
            AppCore.Facade.SendNotification(AppCmd.OPEN_DOWNLOAD_VERIFICATION, StoryMapUICmd.PLAN_DOWNLOAD_VERIFY,
                segmentSize);
		}
		private void SendLoadMap()
		{
			// Plays the grade voice, marked to survive leaving the map, and then requests the
			// target map.
			PlayGradeAudio(_grade);
			SendNotification(AppCmd.LOAD_MAP, _targetMapId);
		}
	}
}
