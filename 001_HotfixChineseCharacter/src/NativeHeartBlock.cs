/*
 * Watches whether the logged-in baby session is still alive and shows an offline tip when it seems
 * lost. Native heartbeat results arrive in HeartbeatCallback. A success resets a countdown in
 * _disConnectTime. Offline codes either re-select the baby or force the baby or account out. A
 * per-frame Update counts the countdown down and opens the offline tip window once it runs out and
 * the pointer is idle. Notices freeze the countdown while the parent center is open, and a cheat
 * mode shortens it to 3 seconds and ignores resets. OnRegistered must run before anything else to
 * fetch proxies and hook the callback and frame loop, and OnRemoved undoes both hooks.
 */
using System;
using Babybus.Evo.Product;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
	/// <summary>
	/// 网络心跳
	/// </summary>
	public class NativeHeartBlock : BlockMediator
	{
		public new const string NAME = "NativeHeartBlock";
	
		private GameProxy _gameProxy;
		private NetworkStatusProxy _networkStatusProxy;
		private NetworkMessageProxy _networkMessageProxy;
		private StorageBabyInfoProxy _babyInfoProxy;
		private NativeProtocolProxy _protocolProxy;
		private ConfigProxy _configProxy;
	
		/// <summary>
		/// Seconds left before the offline tip is due. Any value at or below zero means the
		/// countdown is not running.
		/// </summary>
		private float _disConnectTime = 0;
		private float _heartbeatTime = 0;
	
		private ITimeHandler _updateTimeHnadler;
	
		/// <summary>
		/// Set while a SelectBabyRequest is pending so repeated offline signals send only one
		/// request. Both the success and the fail callbacks clear it.
		/// </summary>
		private bool _isReconnecting = false;
	
		/// <summary>
		/// While true, Update returns at once, so the countdown is frozen rather than reset.
		/// </summary>
		private bool _isOpenParentCenter = false;
	
		public SharjahEventProxy SharjahEvent
		{
			get
			{
				if (_sharjahEventProxy == null)
				{
					_sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);
				}
				return _sharjahEventProxy;
			}
		}
		/// <summary>
		/// Armed when the countdown crosses zero and consumed by Update on the first frame with no
		/// pointer or touch input.
		/// </summary>
		private bool _isCheckShowDisconnectTip = false;
		private SharjahEventProxy _sharjahEventProxy;
		public NativeHeartBlock() : base(NAME)
		{
		}
		
		/// <summary>
		/// No proxies of its own are registered; the shared ones are fetched by name in
		/// OnRegistered.
		/// </summary>
		public override System.Collections.Generic.List<PureMVC.Interfaces.IProxy> RegisterProxies()
		{
			return null;
		}
		
		/// <summary>
		/// 注册Command
		/// </summary>
		/// <returns></returns>
		public override System.Collections.Generic.Dictionary<string, Type> RegisterCommandTypes()
		{
			return null;
		}
		
		/// <summary>
		/// Only the notice names returned here are dispatched to HandleNotices.
		/// </summary>
		public override System.Collections.Generic.List<string> ListenNotices()
		{
			var list = new System.Collections.Generic.List<string>();
			list.Add(NativeHeartCmds.CONFIRM_ENTER_SETTING);//设置中心
			list.Add(NativeHeartCmds.CHECK_SELECT_BABY);//自动登录选宝宝
			list.Add(NativeLoginManagerCmds.AUTO_LOGIN_UPDATE_BABY_GAME_DATA);//自动登录，重新选宝宝
			list.Add(AppCmd.LOGIN_SUCCESS);//登录成功
			list.Add(AppCmd.OFFLINE_TIP);//断连提示
			list.Add(AppCmd.CHEAT_SHOW_OFFLINE_TIP);//老师模式静默下线断连提示
			
			list.Add(AppCmd.ENTER_PARENT_CENTER);//进入家长中心
			list.Add(AppCmd.EXIT_PARENT_CENTER);//退出家长中心
	
			
			list.Add(AppCmd.STOP_CHEAT_SHOW_OFFLINE_TIP);//结束老师模式静默下线
			list.Add(AppCmd.START_OFFLINE_TIMER);//开始下线补偿时间
			list.Add(AppCmd.PAUSE_OFFLINE_TIMER);//暂停下线补偿时间

			return list;
		}
		
		public override void HandleNotices(string name, object[] args)
		{
			switch (name)
			{
				case AppCmd.LOGIN_SUCCESS:
				case NativeLoginManagerCmds.AUTO_LOGIN_UPDATE_BABY_GAME_DATA:
					// A fresh login or a baby data refresh restarts the countdown at its full
					// length.
					ResetHeartTime();
					ResetDisConnectTime();
					break;
				case NativeHeartCmds.CONFIRM_ENTER_SETTING:
					EnterSetting();
					break;
				case AppCmd.OFFLINE_TIP:
					ShowBabyDisConnect();
					break;
				// Pausing and entering the parent center share one flag, and either exit or start
				// clears it. A pause is therefore ended by whichever of the two comes next.
				case AppCmd.PAUSE_OFFLINE_TIMER:
				case AppCmd.ENTER_PARENT_CENTER:
					_isOpenParentCenter = true;
					break;
				case AppCmd.EXIT_PARENT_CENTER:
				case AppCmd.START_OFFLINE_TIMER:
					_isOpenParentCenter = false;
					break;
				case NativeHeartCmds.CHECK_SELECT_BABY:
					OfflineReconnect();
					break;
				case AppCmd.CHEAT_SHOW_OFFLINE_TIP:
					SetCheatMode();
					break;
				case AppCmd.STOP_CHEAT_SHOW_OFFLINE_TIP:
					StopCheatMode();
					break;
			}
		}
		
		protected override void OnRegistered()
		{
			_gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
			_networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>(NetworkStatusProxy.NAME);
			_babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(StorageBabyInfoProxy.NAME);
			_networkMessageProxy = AppCore.Facade.GetProxy<NetworkMessageProxy>(NetworkMessageProxy.NAME);
			_protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>(NativeProtocolProxy.NAME);
			_configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");

			// The key must match the one used in OnRemoved, or the handler stays attached after
			// removal.
			NativeCallbackInterface.RegisterHandler("HEARTBEATCALLBACK", HeartbeatCallback);

			// Update is driven every frame by the undead scene's timer, not by a MonoBehaviour.
			_updateTimeHnadler = SGlobal.UndeadScene.Time.AddFrameLoop(SGlobal.UndeadScene, Update, true);
		}
		
		protected override void OnRemoved()
		{
			NativeCallbackInterface.UnRegisterHandler("HEARTBEATCALLBACK", HeartbeatCallback);
			if (_updateTimeHnadler != null)
			{
				// Removal goes through the undead scene's timer, the one the loop was added to.
				SGlobal.UndeadScene?.Time?.Remove(_updateTimeHnadler);
				_updateTimeHnadler = null;
			}
		}
		
		public void HeartbeatCallback(Babybus.Uno.BBJsonObject jsonObject)
		{
			if (jsonObject == null)
			{
				SharjahEvent?.SendLoginHeartError("心跳数据为空");
				return;
			}

			// The payload can arrive as a JSON string, so it is re-parsed from its string form
			// before being read as a dictionary.
			if (!jsonObject.IsDictionary)
			{
				jsonObject = Babybus.Uno.BBJson.DeserializeSafeMode(jsonObject.AsString());
			}
			var dic = jsonObject?.AsDictionary();
			if (dic == null)
			{
				SharjahEvent?.SendLoginHeartError("解析错误-" + Babybus.Uno.BBJson.Serialize(jsonObject));
				return;
			}
			var resultMessage = string.Empty;
			if (dic.ContainsKey("resultCode"))
			{
				if (dic.ContainsKey("resultMessage"))
				{
					resultMessage = dic["resultMessage"].AsString();
				}

				var resultCode = dic["resultCode"].AsString();
				switch (resultCode)
				{
					// A success without data.serverDateTime neither syncs the server time nor
					// resets the countdown, so the tip can still appear.
					case "0":
						if (dic.ContainsKey("data"))
						{
							var data = dic["data"].AsDictionary();
							if (data != null && data.ContainsKey("serverDateTime"))
							{
								ChineseCharacterUtility.UpdateDiffTimeStamp(data["serverDateTime"].AsInt());
								ResetDisConnectTime();
							}
						}
						break;
					case "Error_Offline":
						SharjahEvent?.SendLoginHeartError("掉线");
						OfflineReconnect();
						break;
					case "Error_ForcedOffline":
						SharjahEvent?.SendLoginHeartError("宝宝强制下线" + resultCode);
						_gameProxy.ForceBabyOut();
						break;
					// The server's resultMessage is shown as a toast when present, otherwise a
					// default message, before the account is logged out.
					case "Login":
					case "Error_AccountOffline":
						SharjahEvent?.SendLoginHeartError("账号强制下线" + resultCode);
						if (string.IsNullOrEmpty(resultMessage))
						{
							resultMessage = "宝宝已在其他设备登录";
						}

						SendNotification(AppCmd.SHOW_TOAST, resultMessage);
						ForceLogout();
						break;
					default:
						SharjahEvent?.SendLoginHeartError("异常状态码-" + Babybus.Uno.BBJson.Serialize(jsonObject));
						break;
					
				}
			}
			else
			{
				SharjahEvent?.SendLoginHeartError("没有状态码-" + Babybus.Uno.BBJson.Serialize(jsonObject));
			}
		}
		
		private void OfflineReconnect()
		{
			var babyID = _babyInfoProxy.BabyId;

			// Outside the editor a lost protocol login ends reconnection. The account is logged
			// out only if a baby id is set.
			if (!_protocolProxy.IsLogin() && !Application.isEditor)
			{
				SharjahEvent?.SendLoginOffline("账号已下线-" + babyID.ToString());
				if (babyID != 0)
				{
					ForceLogout();
				}
				return;
			}

			// Baby id 0 means no baby is selected, so there is nothing to re-select.
			if (babyID == 0)
			{
				SharjahEvent?.SendLoginOffline("宝宝ID是0 - accountid: " + _gameProxy.AccountData.AccountId);
				return;
			}
			

			if (_isReconnecting)
			{
				return;
			}
			_isReconnecting = true;
			SharjahEvent?.SendLoginOffline("SelectBaby-" + babyID.ToString());
			var selectRequest = new SelectBabyRequest();
			selectRequest.babyID = babyID.ToString();
			_networkMessageProxy.SendGameMessage(selectRequest, SelectedBabySuccess, SelectBabyFail);
		}

		private void SelectedBabySuccess(Babybus.Uno.BBJsonObject jsonObject)
		{
			SharjahEvent?.SendLoginOffline("SelectBaby-Success");
			_isReconnecting = false;
			// The native heartbeat is restarted for the re-selected baby, and the countdown starts
			// over.
			_protocolProxy.StartHeatBeat(_babyInfoProxy.BabyId);
			ResetDisConnectTime();
		}

		private void SelectBabyFail(string code, string msg)
		{
			SharjahEvent?.SendLoginOffline("SelectBaby-Fail");
			_isReconnecting = false;
			// A failed re-selection goes straight to the offline tip instead of waiting for the
			// countdown.
			ShowBabyDisConnect();
		}

		private void ForceLogout()
		{
			_gameProxy.ForceLoginOut();
		}

		private void ResetHeartTime()
		{
		}
		
		private void ResetDisConnectTime()
		{
			// In cheat mode, heartbeats must not stretch the 3-second countdown back to the normal
			// length.
			if (_isCheatShowDisconnectTipMode)
			{
				return;
			}
			// For example, on a device the tip is due after 180 seconds without a successful
			// heartbeat. In the editor this is 30 seconds.
			_disConnectTime = Application.isEditor ? 30 : 180;
			_isCheckShowDisconnectTip = false;
		}
		private bool _isCheatShowDisconnectTipMode = false;

		private void Update(float time)
		{
			if (_isOpenParentCenter)
			{
				return;
			}
			if (_disConnectTime > 0)
			{
				// On the frame that takes the value to zero or below, the tip check is armed.
				// After that this branch is skipped until the next reset.
				_disConnectTime -= Time.deltaTime;
				if (_disConnectTime <= 0)
				{
					_isCheckShowDisconnectTip = true;
				}
			}

			// The tip waits while mouse button 0 is pressed, held or released this frame, or while
			// any touch is present. The flag stays set, so the tip opens on the first idle frame.
			if (_isCheckShowDisconnectTip &&
			    (!(Input.GetMouseButtonDown(0) || Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)
			       || Input.touchCount > 0)))
			{
				_isCheckShowDisconnectTip = false;
				ShowBabyDisConnect();
			}
		}
		
		private void CheckHeartbeat()
		{
			ResetHeartTime();
			// No request is sent without a logged-in baby or while the network status is
			// Disconnected.
			if (!_gameProxy.IsLoginBaby() || _networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
			{
				return;
			}

			var checkHeart = new HeartbeatRequest();
			checkHeart.babyID = _babyInfoProxy.BabyId;
			_networkMessageProxy.SendGameMessage(checkHeart, CheckHeartSuccess, CheckHeartFail);
		}
		
		private void CheckHeartSuccess(Babybus.Uno.BBJsonObject jsonObject)
		{
			ResetDisConnectTime();
			// The success payload is expected to hold serverDateTime at its top level.
			ChineseCharacterUtility.UpdateDiffTimeStamp(jsonObject.AsDictionary()["serverDateTime"].AsInt());
		}
		
		private void CheckHeartFail(string code, string smg)
		{
			// Outside the editor a failed heartbeat request is ignored, and the code handling
			// below runs only in the editor.
			if (!XPI.Sys.Info.IsEditor)
			{
				return;
			}
			switch (code)
			{
				case "Error_Offline":
					SharjahEvent?.SendLoginHeartError("掉线");
					OfflineReconnect();
					break;
				case "Error_ForcedOffline":
					SharjahEvent?.SendLoginHeartError("宝宝强制下线" + code );
					_gameProxy.ForceBabyOut();
					break;
				case "Login":
				case "Error_AccountOffline":
					SharjahEvent?.SendLoginHeartError("强制下线" + code );
					ForceLogout();
					break;
				default:
					XPI.Log.Error("CheckHeartFail-" + code + "-" + smg);
					break;
			}
		}

		private async void ShowBabyDisConnect()
		{
			// The tip is skipped when no baby is logged in or while the config proxy reports
			// loading.
			if (_gameProxy.IsLoginBaby() && !_configProxy.CheckIsInLoadong() )
			{
				SendNotification("appcmd_open_waiting_ui");
				// CONFIRM_ENTER_SETTING goes in as the window's argument; that notice is handled
				// here by opening settings. Cancellation is returned as a flag instead of thrown,
				// which matters in an async void method.
				var hide = await AppCore.UI.ShowAsync(Main.UIs.WndOfflineTip, NativeHeartCmds.CONFIRM_ENTER_SETTING).SuppressCancellationThrow();
			}
		}
		
		private void EnterSetting()
		{
			ChineseCharacterUtility.OpenSettings();
		}

		private void SetCheatMode()
		{
			// The tip becomes due about 3 seconds later once input is idle, and later resets are
			// ignored.
			_isCheatShowDisconnectTipMode = true;
			_disConnectTime = 3f;
		}
		private void StopCheatMode()
		{
			// The flag is cleared before the reset so that ResetDisConnectTime restores the normal
			// duration instead of returning early.
			_isCheatShowDisconnectTipMode = false;
			ResetDisConnectTime();
		}
	}
}
