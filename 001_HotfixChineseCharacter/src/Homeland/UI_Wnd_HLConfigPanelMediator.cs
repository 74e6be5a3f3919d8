/*
 * Drives the homeland settings window, which has two on/off switches and two scrolling pickers for
 * play duration and rest time. OnInitData loads the current values from the stored baby-info
 * settings, falling back to the game config, and OnInitWidget then builds the switches and pickers
 * from those values, so data must be loaded first. Switch toggles are written to storage at once.
 * Picked times stay in fields until Close or Save runs CheckSaveConfig, which compares them with
 * the last saved snapshot, saves through the day-night proxy and notifies the rest of the app.
 * When the master switch is off, closing goes to the stored close command or the map instead of
 * hiding the window.
 */
using App.Main;
using System;
using System.Collections.Generic;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.ParentCenter;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.Homeland
{
	public class UI_Wnd_HLConfigPanelMediator : ViewMediator
	{
		public const string NAME = "UI_Wnd_HLConfigPanelMediator";
		private readonly UI_Wnd_HLConfigPanelView _view;
		
		private StorageBabyInfoProxy _babyInfoProxy;
		private GameProxy _gameProxy;
		private NetworkStatusProxy _networkStatusProxy;
		private HomelandDayNightProxy _homelandDayNightProxy;

		#region 控件引用
		private SwitchButtonWidget _allSwitch;
		private SwitchButtonWidget _enterSwitch;

		private EnhanceScrollViewWidget _durationWidget;
		private EnhanceScrollViewWidget _pauseWidget;
		#endregion
		
		#region 数据
		private bool _isHomeSwitch;	//家园总开关
		/// <summary>
		/// 1 when the enter switch is on, 0 when it is off.
		/// </summary>
		private int _enterState;	//进入限制状态
		/// <summary>
		/// Minutes; 0 means unlimited and is shown with the no-limit label.
		/// </summary>
		private int _durationTime;	//使用时间
		private int _customRestTime;		//休息时间
		
		/// <summary>
		/// Snapshot of the values as last loaded or saved. CheckSaveConfig compares the live fields
		/// with it to decide whether to save, then copies the live values over.
		/// </summary>
		private int _lastDurationTime;	//上一次使用时间
		private int _lastRestTime;		//上一次休息时间
		private int _lastEnterState;	//上一次进入限制状态
		private bool _isLastHomeSwitch;	//上一次家园总开关
		
		/// <summary>
		/// Notice name taken from the first view data item when shown; empty means closing opens
		/// the map instead.
		/// </summary>
		private string _closeCmd;
		#endregion
		public UI_Wnd_HLConfigPanelMediator(System.Object viewComponent) : base(NAME, viewComponent)
		{
			_view = viewComponent as UI_Wnd_HLConfigPanelView;
		}
		
		public override List<string> ListenNotices()
		{
			// No notices are listened for, so HandleNotices stays empty.
			return null;
		}

		public override void HandleNotices(string name, object[] args)
		{
		}

		public override void OnInitData()
		{
			_view.transform.localScale *= 1.2f;
			
			_gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
			_babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
			_networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
			_homelandDayNightProxy = AppCore.Facade.GetProxy<HomelandDayNightProxy>("HomelandDayNightProxy");

			_isLastHomeSwitch = _isHomeSwitch = _babyInfoProxy.SpriteIslandState;
			_lastEnterState = _enterState = _babyInfoProxy.HomelandEnterState;
			// A negative stored duration means none has been saved yet, so the config default is
			// used and saved below.
			_durationTime = _babyInfoProxy.HomelandDuration<0? _gameProxy.Config.homelandDuration:_babyInfoProxy.HomelandDuration;

			bool isNeedSave = _babyInfoProxy.HomelandDuration<0;
			// Durations divisible by 6 are scaled by 5/6 and written straight back to storage,
			// e.g. 30 becomes 30 / 6 * 5 = 25 and 12 becomes 10; 0 stays 0.
			if (_durationTime%6 == 0)
			{
				_babyInfoProxy.HomelandDuration = _durationTime / 6 * 5;
				_durationTime = _babyInfoProxy.HomelandDuration;
			}
			_lastDurationTime = _durationTime;

			// Rest time falls back to the config default when the stored value is zero or
			// negative.
			_lastRestTime = _customRestTime = _babyInfoProxy.HomelandRestDuration<=0?_gameProxy.Config.homelandRestDuration:_babyInfoProxy.HomelandRestDuration;

			// The defaults are persisted only when no duration had been stored.
			if (isNeedSave)
			{
				SaveConfig();
			}
		}

		public override void OnInitWidget()
		{
			_allSwitch= AddWidget<SwitchButtonWidget>(_view.AllSwitchButton.transform);
			_enterSwitch= AddWidget<SwitchButtonWidget>(_view.EnterSwitchButton.transform);
			
			_allSwitch.Init(_isHomeSwitch,false,false,OnClickAllSwitchBtn);
			// The enter switch starts on only when the stored state is exactly 1.
			_enterSwitch.Init(_enterState==1,false,false,OnClickEnterSwitchBtn);
			
			_durationWidget = AddWidget<EnhanceScrollViewWidget>(_view.UseTimeContent.transform);
			_durationWidget.ManualInit();
			_pauseWidget = AddWidget<EnhanceScrollViewWidget>(_view.RestTimeContent.transform);
            _pauseWidget.ManualInit();
            
            // RefreshTime must follow InitSelectTime, because it finds picker items by the values
            // InitSelectTime gives them.
            SetPanelState();
			SetConfigTime();
			InitSelectTime();
			RefreshTime(_durationTime,_customRestTime);
		}
		
		protected override void OnRegistered()
		{
			_view.Close_Button.onClick.AddListener(OnClickClose);
			_view.Save_Button.onClick.AddListener(OnClickSave);
			_view.UseTimeObj_Button.onClick.AddListener(OnClickUseTimeBtn);
			_view.UseTimeSelect_Button.onClick.AddListener(OnClickCloseSelectUseTime);
			
			_view.RestTimeObj_Button.onClick.AddListener(OnClickRestTimeBtn);
			_view.RestTimeSelect_Button.onClick.AddListener(OnClickCloseSelectRestTime);
		}

		protected override void OnRemoved()
		{
			if (ChineseCharacterUtility.IsOpenBackButton())
			{
				EscapeHandler.UnRegisterHandler(OnPressEscape);
			}
		}
		
		public override void OnShowed()
		{
			base.OnShowed();
			_closeCmd = _view.data!=null && _view.data.Length>0?_view.data[0].ToString():"";
			// While the game is paused with a time scale of zero, both pickers have self update
			// turned off.
			if (Mathf.Approximately(Time.timeScale, 0))
			{
				_durationWidget.SetUseSelfUpdate(false);
				_pauseWidget.SetUseSelfUpdate(false); 
			}
			// The handler registered here is removed in OnRemoved, in Hide, or in CheckSaveConfig
			// when the master switch is off.
			if (ChineseCharacterUtility.IsOpenBackButton())
			{
				EscapeHandler.RegisterHandler(OnPressEscape);
			}
		}
		
		private bool OnPressEscape()
		{
			// Escape runs the same save-and-close path as the close button and reports true to
			// EscapeHandler.
			OnClickClose();
			return true;
		}
		
		#region 操作
		private void SetPanelState()
		{
			// The gray group replaces the normal controls while the master switch is off.
			_view.GrayObj.SetActive(!_isHomeSwitch);
			_view.NormalObj.SetActive(_isHomeSwitch);
		}
		
		private void SetConfigTime()
		{
			//使用时间
			_view.ShowUseTime_TextMeshProUGUI.text = _durationTime == 0 ? "无限制" : $"{_durationTime}分钟";
			//休息时间
			_view.ShowRestTime_TextMeshProUGUI.text = $"{_customRestTime}分钟";
			
			// The gray labels mirror the normal ones so the values stay visible when the panel is
			// grayed out.
			_view.GrayUseTime_TextMeshProUGUI.text = _durationTime == 0 ? "无限制" : $"{_durationTime}分钟";
			_view.GrayRestTime_TextMeshProUGUI.text = $"{_customRestTime}分钟";
		}

		private void RefreshTime(int dTime,int pTime)
		{
			// Find returns the first item with the value, so the first copy in the repeated list
			// is targeted. A value not in the list, such as 25, leaves the picker where it was.
			var duItem = _durationWidget.listEnhanceItems.Find(x=>x.GetValue() == dTime);
            if (duItem != null)
			{
				_durationWidget.SetHorizontalTargetItemIndex(duItem);
            }

            var pauseItem = _pauseWidget.listEnhanceItems.Find(x => x.GetValue() == pTime);
            if (pauseItem != null)
			{
				_pauseWidget.SetHorizontalTargetItemIndex(pauseItem);
			}
		}
		#endregion
		private void OnClickAllSwitchBtn(bool isOpen)
		{
			// The master switch is stored immediately, not only on save.
			_babyInfoProxy.SpriteIslandState = isOpen;
			_isHomeSwitch = isOpen;
			SetPanelState();
		}

		private void OnClickEnterSwitchBtn(bool isOpen)
		{
			_enterState = isOpen ? 1 : 0;
			_babyInfoProxy.HomelandEnterState = _enterState; 
		}

		private void OnClickUseTimeBtn()
		{
			_view.UseTimeSelect.SetActive(true);
		}

		private void OnClickCloseSelectUseTime()
		{
			_view.UseTimeSelect.SetActive(false);
			// Closing the dropdown commits whichever item the picker has centered.
			_durationTime = _durationWidget.CurCenterItem.GetValue(); 
			SetConfigTime();
		}

		private void OnClickRestTimeBtn()
		{
			_view.RestTimeSelect.SetActive(true);
		}
		
		private void OnClickCloseSelectRestTime()
		{
			_view.RestTimeSelect.SetActive(false);
			_customRestTime = _pauseWidget.CurCenterItem.GetValue();  
			SetConfigTime();
		}

		private void OnClickClose()
		{
			// Close and Save run the same path.
			CheckSaveConfig();
		}
		
		private void OnClickSave()
		{
			CheckSaveConfig();
		}

		private void AutoSelect()
		{
			// Commits an open dropdown's centered value before saving so that an unconfirmed pick
			// still counts. The use-time dropdown is checked first, and only one is committed.
			if (_view.UseTimeSelect.activeSelf)
			{
				OnClickCloseSelectUseTime();
				return;
			}
			if (_view.RestTimeSelect.activeSelf)
			{
				OnClickCloseSelectRestTime();
			}
		}

		private void CheckSaveConfig()
		{
			AutoSelect();
			// Being offline only shows a toast; saving still goes ahead.
			if (!_networkStatusProxy.CheckNetworkConnected())
			{
				SendNotification("appcmd_skip_show_toast",
					AppCore.GetText("100005",null));
			}

			bool isNightTimeChange = false;
			// Nothing is saved or notified when all four values match the snapshot.
			if (_lastDurationTime!=_durationTime || _lastRestTime!=_customRestTime || _lastEnterState!=_enterState || _isLastHomeSwitch!=_isHomeSwitch)
			{
				// The night count is reset when the duration is unlimited or the rest time
				// changed; a changed duration alone does not reset it.
				if (_durationTime==0 || _lastRestTime!=_customRestTime)
				{
					isNightTimeChange = true;
				}
				_lastDurationTime = _durationTime;
				_lastRestTime = _customRestTime;
				_lastEnterState = _enterState;
				_isLastHomeSwitch = _isHomeSwitch;
				SaveConfig();
				SendNotification("parentcenterpagecmds_save_hl_duration_set");
			}

			// Sent on every close, whether or not anything changed.
			SendNotification("homelandcmds_reset_day_night_time",_durationTime,_customRestTime,true);
			
			// With the master switch on, the window is hidden and the method returns after the
			// day-night updates. With it off, the window is not hidden here and control passes to
			// the close command or the map.
			if (_isHomeSwitch)
			{
				Hide();
			}

			if (isNightTimeChange)
			{
				// The second argument is true only when the duration is unlimited.
				_homelandDayNightProxy.ResetNightCount(true,_durationTime==0);
			}
			else
			{
				_homelandDayNightProxy.GetNightPauseSecond();
			}
			_homelandDayNightProxy.ContinueDayCount();
			
			if (_isHomeSwitch)
			{
				return;
			}
			
			if (ChineseCharacterUtility.IsOpenBackButton())
			{
				EscapeHandler.UnRegisterHandler(OnPressEscape);
			}
			
			// Without a close command, the HomelandProxy temp flag is set to 0 and the map is
			// opened; otherwise the stored command is sent as a notice.
			if (StringExtention.IsNullOrEmpty(_closeCmd))
			{
				AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").SetTempIsFormInteractiveScene(0);
				SendNotification("appcmd_open_map");
				return;
			}
			
			SendNotification(_closeCmd);
		}

		private void Hide()
		{
			_view.UseTimeSelect.SetActive(false);
			_view.RestTimeSelect.SetActive(false);
			
			AppCore.UI.Hide(Main.UIs.WndHLConfigPanel);
			_durationWidget.IsShowUpdate();
			_pauseWidget.IsShowUpdate();
			AppCore.Facade.SendNotification("homelandcmds_exit_day_night_duration_set");
			if (ChineseCharacterUtility.IsOpenBackButton())
			{
				EscapeHandler.UnRegisterHandler(OnPressEscape);
			}
		}

		private void SaveConfig()
		{
			// Logs the pair and hands both minute values to the day-night proxy, which does the
			// saving.
			Log.Info("使用时长："+_durationTime + " - " + _customRestTime);
			_homelandDayNightProxy.SaveConfig(_durationTime,_customRestTime);
		}
		
		private void InitSelectTime()
		{
			// Fills ten duration items with 0, 5, 10, 15, 20 repeated twice (i = 7 gives (7 - 5) *
			// 5 = 10), and 0 gets the no-limit label. Indexes beyond the widget's item count are
			// skipped.
			for (int i = 0; i < 10; i++)
			{
				int time = i * 5;
				if (i >= 5)
				{
					time = (i-5) * 5;
				}
				if (_durationWidget.listEnhanceItems.Count > i)
				{
					if (time == 0)
					{
						_durationWidget.listEnhanceItems[i].Init("无限制");
					}
					else
					{
						_durationWidget.listEnhanceItems[i].Init(time,"分钟");
					}
				}
			}
			// Init is called only after every item has its value.
			_durationWidget.Init();
			if (Mathf.Approximately(Time.timeScale, 0))
			{
				_durationWidget.SetUseSelfUpdate(false);
			}
			
			// Fills eight rest items with 2, 3, 4, 5 repeated twice, e.g. i = 6 gives (6 - 4) + 2
			// = 4.
			for (int i = 0; i < 8; i++)
			{
				int time = i + 2;
				if (i >= 4)
				{
					time = (i-4) + 2;
				}
				if (_pauseWidget.listEnhanceItems.Count > i)
				{
					_pauseWidget.listEnhanceItems[i].Init(time,"分钟");
				}
			}
			_pauseWidget.Init();
			if (Mathf.Approximately(Time.timeScale, 0))
			{
				_pauseWidget.SetUseSelfUpdate(false); 
			}
		}
	}
}
