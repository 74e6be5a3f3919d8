//Prefab(原预制体) Path_Ref:_com#accountcenter/prefab/hldaynighttimeset.prefab

using System;
using System.Collections.Generic;
using App.Main;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using XPI;

namespace Hotfix.ChineseCharacter
{
	/// <summary>
	/// Edits the homeland's day (play) and night (rest) lengths through two scroll pickers created
	/// in Initialize. Show snapshots the stored lengths, fills in defaults, builds the picker items
	/// once and centres each picker on its snapshot. Save compares the picked values with that
	/// snapshot and stores and uploads only changes, but always sends the reset command. Close and
	/// Save both hide the panel, stop the pickers' updates, resume the day count and remove the
	/// escape handler that Show registered.
	/// </summary>
	public class HlDayNightTimeSetWidget : BaseWidget
	{
		public GameObject Content { get; private set; }
		public GameObject RestContent { get; private set; }
		public GameObject Close { get; private set; }
		public Button Close_Button { get; private set; }
		public GameObject Save { get; private set; }
		public Button Save_Button { get; private set; }
		public GameObject NetTip { get; private set; }

		private EnhanceScrollViewWidget _durationWidget;
		private EnhanceScrollViewWidget _pauseWidget;
		private bool _isInit;
		/// <summary>
		/// These are the values captured when the panel is shown; SaveBtnOnClick compares the
		/// picked values against them to decide whether anything changed.
		/// </summary>
		private int _durationTime;
		private int _restTime;

		private StorageBabyInfoProxy _babyInfoProxy;
		private HomelandCommonProxy _homelandCommonProxy;
		private NetworkMessageProxy _networkMessageProxy;
		private NetworkStatusProxy _networkStatusProxy;
		private GameProxy _gameProxy;

		public const string AB = "_com#accountcenter/prefab/hldaynighttimeset.prefab";

		/// <summary>
		/// This timer tween hides the no-network tip. It is killed before a new one starts and
		/// whenever the panel closes.
		/// </summary>
		private Tweener _tweener;

		protected override void Initialize()
		{
			base.Initialize();
			_durationWidget = AddWidget<EnhanceScrollViewWidget>(Content.transform);
			_durationWidget.ManualInit(60);
			_pauseWidget = AddWidget<EnhanceScrollViewWidget>(RestContent.transform);
			_pauseWidget.ManualInit(60);
			Close_Button.onClick.AddListener(CloseBtnOnClick);
			Save_Button.onClick.AddListener(SaveBtnOnClick);
			_homelandCommonProxy = AppCore.Facade.GetProxy<HomelandCommonProxy>("HomelandCommonProxy");
			_babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
			_networkMessageProxy = AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy");
			_gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
			_networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			// Clears the three panel-visibility flags on HomelandCommonProxy so they don't stay
			// set after the widget is gone.
			_homelandCommonProxy.SetMainlandIsShowDayNightSet(false);
			_homelandCommonProxy.SetIsShowNightSetPanel(false);
			_homelandCommonProxy.SetIsShowDaySetPanel(false);
			Close_Button.onClick.RemoveAllListeners();
			Save_Button.onClick.RemoveAllListeners();
			UnRegisterEscapeHandler();
		}

		private void UnRegisterEscapeHandler()
		{
			if (ChineseCharacterUtility.IsOpenBackButton())
			{
				EscapeHandler.UnRegisterHandler(OnPressEscape);
			}
		}

		private void CloseBtnOnClick()
		{
			if (_tweener != null)
			{
				_tweener.Kill();
			}
			NetTip.SetActive(false);
			gameObject.SetActive(false);
			_durationWidget.IsShowUpdate(false);
			_pauseWidget.IsShowUpdate(false);
			_homelandCommonProxy.GetNightPauseSecond();
			_homelandCommonProxy.ContinueDayCount();
			_homelandCommonProxy.SetMainlandIsShowDayNightSet(false);
			UnRegisterEscapeHandler();
		}

		private void SaveBtnOnClick()
		{
			// This runs before the picked values are read and before anything is saved.
			_homelandCommonProxy.CheckIsResetNightParameter();
			int duration = _durationWidget.CurCenterItem.GetValue();
			int rest = _pauseWidget.CurCenterItem.GetValue();
			// Only changed values are written, saved and announced. For example, with a snapshot
			// of 50/2, picking 50/3 saves, while picking 50/2 skips this block.
			if (_durationTime != duration || _restTime != rest)
			{
				_babyInfoProxy.HomelandDuration = duration;
				_babyInfoProxy.HomelandRestDuration = rest;
				_durationTime = duration;
				_restTime = rest;
				SaveConfig();
				AppCore.Facade.SendNotification("parentcenterpagecmds_save_hl_duration_set");
			}
			Log.Info($"白天黑夜---保存；是否是在精灵岛场景设置：{false}");
			// The reset command is sent even when nothing changed, carrying the picked duration,
			// the picked rest and false.
			AppCore.Facade.SendNotification(_homelandCommonProxy.GetResetDayAndNightCmd(), duration, rest, false);
			
			if (_tweener != null)
			{
				_tweener.Kill();
			}
			
			gameObject.SetActive(false);
			_durationWidget.IsShowUpdate(false);
			_pauseWidget.IsShowUpdate(false);
			// Whether the picked duration is 0 is passed as the second flag.
			_homelandCommonProxy.ResetNightCount(false, duration == 0);
			_homelandCommonProxy.ContinueDayCount();
			_homelandCommonProxy.SetMainlandIsShowDayNightSet(false);
			UnRegisterEscapeHandler();
		}

		public void SaveConfig()
		{
			Log.Info($"2.devuser 修改精灵岛配置：{_babyInfoProxy.HomelandDuration},{_babyInfoProxy.HomelandRestDuration}", Color.yellow);
			// When no baby is logged in, the values are only saved locally through the proxy and
			// nothing goes to the server.
			if (!_gameProxy.IsLoginBaby())
			{
				_babyInfoProxy.Save();
				return;
			}

			// When offline with a logged-in baby, the change is neither uploaded nor saved locally
			// here; only a log line is written.
			if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
			{
				Log.Info("没有网络了", Color.cyan);
				return;
			}

			Dictionary<string, object> keyValuePairs = new Dictionary<string, object>();
			// The stored flag is inverted: true is sent as 0 and false as 1.
			var state = _babyInfoProxy.SpriteIslandState ? 0 : 1;
			keyValuePairs["SpriteIslandState"] = state;

			Dictionary<string, int> config = new Dictionary<string, int>();
			config["SpiritCustomDuration"] = _babyInfoProxy.HomelandDuration;
			config["SpiritCustomRestDuration"] = _babyInfoProxy.HomelandRestDuration;
			config["IslandEnterState"] = _babyInfoProxy.HomelandEnterState;
			keyValuePairs["SpiritIslandConfig"] = config;

			if (keyValuePairs.Count == 0)
				return;
			// The request body ends up with three keys: SpriteIslandState, SpiritIslandConfig
			// (duration, rest and enter state) and BabyID.
			keyValuePairs["BabyID"] = _babyInfoProxy.BabyId;
			SaveBabyConfigRequest request = new SaveBabyConfigRequest();
			request.body = keyValuePairs;
			_networkMessageProxy.SendGameMessage(request);
		}

		public void Show()
		{
			Log.Info($"===白天黑夜设置显示：TimeScale={Time.timeScale}=====网络状态：{_networkStatusProxy.CurrentStatus}", Color.red);
			gameObject.SetActive(true);

			if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
			{
				NetTip.SetActive(true);

				// Killing the old timer stops an earlier tween from hiding a freshly shown tip too
				// soon.
				if (_tweener != null)
				{
					_tweener.Kill();
				}
				// A 0-to-1 tween with an empty setter acts only as a 2-second timer. SetLink ties
				// it to NetTip so the tween dies with that object.
				_tweener = DOTween.To(() => 0, x => {}, 1, 2f).OnComplete(() =>
				{
					NetTip.SetActive(false);
				}).SetLink(NetTip);
			}

			// This is repeated here because Init builds the pickers only once, so later Show calls
			// must still turn off self-update while the homeland game is paused.
			if (AppCore.Facade.sceneName.Contains("Homeland") && Mathf.Approximately(Time.timeScale, 0))
			{
				_durationWidget.SetUseSelfUpdate(false);
				_pauseWidget.SetUseSelfUpdate(false);
			}

			// This is true when no duration is stored (a negative value); the config default is
			// then used and written back below.
			var haveValue = _babyInfoProxy.HomelandDuration < 0;
			_durationTime = _babyInfoProxy.HomelandDuration < 0 ? _gameProxy.Config.homelandDuration : _babyInfoProxy.HomelandDuration;
			// Durations divisible by 6 are scaled by 5/6. For example, 60 becomes 50 and 30
			// becomes 25, while 0 stays 0.
			if (_durationTime % 6 == 0)
			{
				_durationTime = _durationTime / 6 * 5;
			}
			// A rest of 0 or less falls back to 2.
			_restTime = _babyInfoProxy.HomelandRestDuration <= 0 ? 2 : _babyInfoProxy.HomelandRestDuration;
			if (haveValue)
			{
				// Example: a stored duration of -1 with a config value of 60, plus a stored rest
				// of 0, gives 50 and 2, and these are saved as the new values.
				_homelandCommonProxy.HlDayAndNightSaveConfig(_durationTime, _restTime);
			}
			Init();
			RefreshTime(_durationTime, _restTime);
			if (ChineseCharacterUtility.IsOpenBackButton())
			{
				EscapeHandler.RegisterHandler(OnPressEscape);
			}
		}

		private void Init()
		{
			if (_isInit)
				return;
			_isInit = true;

			// The ten duration items get 0, 5, 10, 15, 20 twice. Value 0 gets a text-only label,
			// and the others get a number with a minutes unit. Indexes beyond the list's count are
			// skipped.
			for (int i = 0; i < 10; i++)
			{
				int val = 5 * i;
				if (i >= 5)
					val = 5 * (i - 5);
				if (_durationWidget.listEnhanceItems.Count > i)
				{
					if (val == 0)
					{
						_durationWidget.listEnhanceItems[i].Init("无限制");
					}
					else
					{
						_durationWidget.listEnhanceItems[i].Init(val, "分钟");
					}
				}
			}
			_durationWidget.Init();

			//游戏暂停时，不需要自动刷新
			if (AppCore.Facade.sceneName.Contains("Homeland") && Mathf.Approximately(Time.timeScale, 0))
			{
				_durationWidget.SetUseSelfUpdate(false);
			}

			// The eight rest items get 2, 3, 4, 5 twice, each labelled in minutes.
			for (int i = 0; i < 8; i++)
			{
				int val = (i + 2);
				if (i >= 4)
					val = i - 4 + 2;
				if (_pauseWidget.listEnhanceItems.Count > i)
					_pauseWidget.listEnhanceItems[i].Init(val, "分钟");
			}
			_pauseWidget.Init();
			//游戏暂停时，不需要自动刷新
			if (AppCore.Facade.sceneName.Contains("Homeland") && Mathf.Approximately(Time.timeScale, 0))
			{
				_pauseWidget.SetUseSelfUpdate(false);
			}
		}

		private void RefreshTime(int dTime, int pTime)
		{
			// Find returns the first matching item, so with duplicated values the first copy is
			// centred. With no match, for example 25, the picker stays where it is.
			var durationItem = _durationWidget.listEnhanceItems.Find(x => x.GetValue() == dTime);
			if (durationItem != null) _durationWidget.SetHorizontalTargetItemIndex(durationItem);
			
			var pauseItem = _pauseWidget.listEnhanceItems.Find(x => x.GetValue() == pTime);
			if (pauseItem != null) _pauseWidget.SetHorizontalTargetItemIndex(pauseItem);
		}
		
		/// <summary>
		/// Escape closes the panel the same way as the Close button and reports the press as
		/// handled.
		/// </summary>
		private bool OnPressEscape()
		{
			CloseBtnOnClick();
			return true;
		}

		protected HlDayNightTimeSetWidget(Transform transform) : base(transform)
		{
		}
		
		protected override void InitFinder()
		{
			base.InitFinder();
			Content = FindObject("白天时长设置/选择时间/Content", transform);
			RestContent = FindObject("黑夜时长设置/选择时间/Content", transform);
			Close = FindObject("关闭", transform);
			Close_Button = Close.GetComponent<Button>();
			Save = FindObject("保存", transform);
			Save_Button = Save.GetComponent<Button>();
			NetTip = FindObject("无网络提示", transform);
		}
	}
}
