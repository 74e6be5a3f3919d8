/*
 * Runs a night-time window over the homeland: it fades in a dark mask, scales in the character and
 * progress bar, drops three stars and plays looping night music and a particle effect. A
 * 0.1-second tween chain polls HomelandDayNightProxy until the wait time is over, moving a
 * progress icon and bar and showing the remaining time, and then exits the night. Notices from
 * elsewhere open the duration-setting panel after a verification step, leave the setting state, or
 * return to the map. OnInitData must run before OnInitWidget, because ShowPerformance uses the
 * proxies, widgets and effect player that OnInitData fetches.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using PureMVC.Interfaces;
using System.Collections.Generic;
using App.Main.Effects;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Aud;
using static XPI.Res;
using Babybus.Evo.ScreenAdapter;



namespace Hotfix.ChineseCharacter.Homeland
{
	public class UI_Wnd_HlChangeToNightPushMediator : ViewMediator
	{
		public const string NAME = "UI_Wnd_HlChangeToNightPushMediator";
		//View
		readonly UI_Wnd_HlChangeToNightPushView _view = null;

		//Proxy
		GameProxy _gameProxy;

		/// <summary>
		/// Holds the night timing state: used time, total rest time, time spent on the set panel,
		/// and whether the set panel is open.
		/// </summary>
		HomelandDayNightProxy _homelandDayNightProxy;

		private HomelandProxy _homelandProxy;

		//Mediator
		HlNormalClickBaseWidget _settingDuration;
		HlNormalClickBaseWidget _changeToPush;
		/// <summary>
		/// The pop widget also switches between the normal and setting looks, through
		/// EnterSettingState and ExitSettingState.
		/// </summary>
		HlNightPushPopWidget _pushPopWidget;


		/// <summary>
		/// Cached after the first load, so a later PlayNightBgm only replays it.
		/// </summary>
		AudioClip _bgmClip;

		IAudioPlaybackInfo _voiceTipInfo;

		private bool _isCanClickClock;

		private bool _isFirstShow;
		private bool _isHideNight;

		private Vector2 _moveIconEndPos;
		private Vector2 _currentMoveIconPos;

		private Vector2 _currentMoveProgressPos;
		private Vector2 _currentMoveProgressSizeDelta;

		private Vector2 _moveProgressEndSizeDelta;

		private EffectPlayer _effectPlayer;


		/// <summary>
		/// Last progress fraction applied. It starts at -1 so the first UpdatePointerAndTime call
		/// is not skipped as unchanged.
		/// </summary>
		private float _range = -1f;


		public UI_Wnd_HlChangeToNightPushMediator(object viewComponent) : base(NAME, viewComponent)
		{
			_view = viewComponent as UI_Wnd_HlChangeToNightPushView;
		}

		public override List<string> ListenNotices()
		{
			var result = new List<string>();
			result.Add("homelandcmds_open_day_night_duration_set_panel");
			result.Add("homelandcmds_hide_and_exit_night");
			result.Add("homelandcmds_close_homeland");
			result.Add("appcmd_close_verification");
			result.Add("homelandcmds_exit_day_night_duration_set");

			return result;
		}

		public override void HandleNotices(string name, object[] args)
		{
			switch (name)
			{
				case "homelandcmds_open_day_night_duration_set_panel":
					// The notice is ignored unless OnClickSetTime has set isShowNightSetPanel, so
					// the panel opens only after a click on the set-time button.
					if (!_homelandDayNightProxy.isShowNightSetPanel) return;
					AppCore.UI.Show(UIs.WndHLConfigPanel, "homelandcmds_close_homeland");
					break;
				case "homelandcmds_hide_and_exit_night":
					HideClockAndExitNight();
					break;
				case "appcmd_close_verification":
					ExitSettingState();
					// Runs after ExitSettingState, so the particle effect and pop state are back
					// before the proxy works out the paused time.
					_homelandDayNightProxy.GetNightPauseSecond();
					break;
				case "homelandcmds_close_homeland":
					BackToMap();
					break;
				case "homelandcmds_exit_day_night_duration_set":
					ExitSettingState();
					break;
			}
		}

		public override void OnInitData()
		{
			_gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
			_homelandDayNightProxy = AppCore.Facade.GetProxy<HomelandDayNightProxy>("HomelandDayNightProxy");
			_homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");

			// Only the x of these vectors is later scaled by the progress fraction. The y values
			// (-9 for the icon, 37 for the bar height) are kept from the end values.
			_moveIconEndPos = new Vector2(780f, -9f);
			_currentMoveIconPos = _moveIconEndPos;

			_moveProgressEndSizeDelta = new Vector2(780f, 37f);
			_currentMoveProgressSizeDelta = _moveProgressEndSizeDelta;

			_view.BackButton_Widget.SetClickCallBack(BackToMap);

			_settingDuration =
				AddWidget<HlNormalClickBaseWidget>(_view.gameObject.transform.Find("时常设置/设置时长按钮"));
			_settingDuration.SetIsIgnoreTimeCheck(true);
			_settingDuration.SetClickCallback(OnClickSetTime);

			_pushPopWidget = AddWidget<HlNightPushPopWidget>(_view.gameObject.transform.Find("画面/浮想款节点"));
			_pushPopWidget.InitData();

			// The character click area is wired only when the pop is shown, so _changeToPush may
			// stay null. Later calls use ?. for that reason.
			if (!_pushPopWidget.IsHidePushPop)
			{
				_changeToPush = AddWidget<HlNormalClickBaseWidget>(_view.gameObject.transform.Find("画面/角色点击区"));
				_changeToPush.SetClickCallback(_pushPopWidget.OnClickCallback);
				_changeToPush.SetIsCanClick(false);
				_changeToPush.SetIsIgnoreTimeCheck(true);
			}

			_effectPlayer = _view.transform.Find("EffectPlayer").GetComponent<EffectPlayer>();

			
			 SendNotification("screenadaptivecmds_adapt_ui", _view.BackButton.GetComponent<SafeAreaAdaptiveContainer>());
			 SendNotification("screenadaptivecmds_adapt_ui", _view.transform.Find("时常设置").GetComponent<SafeAreaAdaptiveContainer>());
		}

		public override void OnInitWidget()
		{
			var data = _view.data;
			if (AppCore.Facade.sceneName.Contains("SpriteHouse"))
				AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy")?.ForceEndAllInput();
			_homelandDayNightProxy.IsShowedNightUI = true;

			ShowPerformance();
		}

		protected override void OnRegistered()
		{
		}

		protected override void OnRemoved()
		{
		}


		private async void PlayNightBgm()
		{
			bool isCanceled = false;
			if (_bgmClip == null)
			{
				// The load is tied to Token and suppresses cancellation, so closing the window
				// ends the wait without an exception.
				var AudioClip = await AppCore.Res.LoadAsync<AudioClip>(
						"homeland.seg/audio/bgm/bgmcgjld03026.ogg",
						Token, ReleasePolicy.Reuse)
					.AsUniTask(true)
					.SuppressCancellationThrow();

				(var canceled, var bgmRes) = AudioClip;
				isCanceled = canceled;

				// Stops if the window was destroyed during the await, so the view's AudioSource is
				// not touched after teardown.
				if (Destroyed || canceled || bgmRes == null || bgmRes.Result == null) return;
				_bgmClip = bgmRes.Result;
				_view.BgmSource_AudioSource.clip = _bgmClip;
			}

			_view.BgmSource_AudioSource.Play();
		}

		private void StopNightBgm()
		{
			_view.BgmSource_AudioSource.Stop();
		}

		private void ShowPerformance()
		{
			PlayNightBgm();
			Audio.Voice.GetInfo("_com#storymap/audio/voice/vdt00003.ogg")?.Stop(false, true);

			var isFirstEnterNight = _homelandDayNightProxy.HlHasFirstEnterNight();
			_isFirstShow = isFirstEnterNight;
			var usedNightTime = _homelandDayNightProxy.GetUsedNightTime();
			var restTimeMin = _homelandDayNightProxy.GetRestTimeMin();
			var setPanelTime = _homelandDayNightProxy.showTotalSetPanelTime;

			Log.Info("白天黑夜---" + $"是否首次进入黑夜：{isFirstEnterNight}" +
			         $"===已用的时间：{usedNightTime} " +
			         $"===设定黑夜时间：{restTimeMin} " +
			         $"面板时间：{setPanelTime}", Color.red);

			_effectPlayer.Play("黑夜推送氛围特效_粒子");
			_view.Mask.SetActive(true);
			// The mask starts fully transparent and fades to 0.886 alpha over 0.5 seconds.
			// SetUpdate(true) makes these tweens run on unscaled time.
			_view.Mask_Image.color = new Color(0, 0, 0, 0f);
			_view.Mask_Image.DOFade(0.886f, 0.5f).SetLink(_view.Mask).SetUpdate(true);

			//显示主界面
			var performanceRoot = _view.transform.Find("画面/角色");
			performanceRoot.localScale = Vector3.zero;
			performanceRoot.DOScale(1, 0.25f).SetLink(performanceRoot.gameObject).SetUpdate(true);

			var progress = _view.transform.Find("进度");
			progress.localScale = Vector3.zero;
			progress.DOScale(1, 0.25f).SetLink(progress.gameObject).SetUpdate(true);


			// Each star is moved up 650 units at once and then slides back down over 0.25 seconds.
			// The delays are 0.2, 0.28 and 0.36 seconds for stars 1 to 3.
			for (int i = 0; i < 3; i++)
			{
				var star = _view.transform.Find($"画面/星星 ({i + 1})");
				star.DOLocalMoveY(650, 0).SetRelative().SetLink(star.gameObject).SetUpdate(true);
				star.DOLocalMoveY(-650, 0.25f).SetDelay(0.2f + i * 0.08f).SetRelative().SetLink(star.gameObject)
					.SetUpdate(true);
			}

	
			_pushPopWidget.ShowPop(null);
			_changeToPush?.SetIsCanClick(true);
			// Passes true so the first pointer position is set at once, without a tween.
			UpdatePointerAndTime(true);
			StartCountNightTime();
		}

		private void StartCountNightTime()
		{
			 // The empty tween works as a 0.1-second timer. Each completion schedules the next one
			 // until IsOverWaitNightTime is true. SetLink to the view kills the chain when the
			 // view is destroyed.
			 DOTween.To(() => 0, x => {}, 1, 0.1f).OnComplete(
			         () =>
			         {
			 
			         	 if (!_homelandDayNightProxy.IsOverWaitNightTime())
			         	 {
			         	 	// While the set panel is open, the pointer freezes but the polling
			         	 	// continues.
			         	 	if (!_homelandDayNightProxy.isShowNightSetPanel)
			         	 	{
			 		            UpdatePointerAndTime(false);
			         	 	}
			
			         	 	StartCountNightTime();
			         	 	return;
			         	 }
			
			 	        // The night parameters are reset before exiting, so the next day cycle
			 	        // starts from fresh values.
			 	        _homelandDayNightProxy.ResetNightParameter();
			         	HideClockAndExitNight();
			
			         }).SetLink(_view.gameObject).SetUpdate(true);
		}

		private void UpdatePointerAndTime(bool isFirstInit)
		{
			var usedNightTime = _homelandDayNightProxy.GetUsedNightTime();
			var totalRestTimeSecond = _homelandDayNightProxy.GetTotalRestTimeSecond();
			var totalSetPanelTime = _homelandDayNightProxy.showTotalSetPanelTime;
			var restTimeMin = _homelandDayNightProxy.GetRestTimeMin();
			// The fraction counts only night time spent outside the set panel. Example: used 300,
			// panel total 60, rest total 1260 gives (300-60)/(1260-60) = 0.2.
			var range = (usedNightTime - totalSetPanelTime) * 1f / (totalRestTimeSecond - totalSetPanelTime);

			// When the fraction has not changed, the method returns before the text update, so the
			// time label is refreshed only when the fraction moves.
			if (Mathf.Approximately(range, _range)) return;
			_range = range;
			_currentMoveIconPos.x = _moveIconEndPos.x * range;
			_currentMoveProgressSizeDelta.x = _moveProgressEndSizeDelta.x * range;
			// With the fraction 0.2, the icon x and bar width are both 780 × 0.2 = 156, and the
			// bar x is 78. The bar's x is half its width, so its position follows its growing
			// width.
			_currentMoveProgressPos.x = 0.5f * _currentMoveProgressSizeDelta.x;

			if (isFirstInit)
			{
				_view.MoveIcon_RectTransform.anchoredPosition = _currentMoveIconPos;
				_view.MoveProgress_RectTransform.sizeDelta = _currentMoveProgressSizeDelta;
				_view.MoveProgress_RectTransform.anchoredPosition = _currentMoveProgressPos;
			}
			else
			{
				// Each tween lasts 1 second with linear easing. The polling runs every 0.1
				// seconds, but a new target is only set when the fraction changes.
				_view.MoveIcon_RectTransform
					.DOAnchorPos(_currentMoveIconPos, 1)
					.SetEase(Ease.Linear).SetLink(_view.MoveIcon).SetUpdate(true);

				_view.MoveProgress_RectTransform
					.DOSizeDelta(_currentMoveProgressSizeDelta, 1)
					.SetEase(Ease.Linear).SetLink(_view.MoveProgress).SetUpdate(true);

				_view.MoveProgress_RectTransform
					.DOAnchorPos(_currentMoveProgressPos, 1)
					.SetEase(Ease.Linear).SetLink(_view.MoveProgress).SetUpdate(true);
			}

			Log.Info("白天黑夜---"
			         + $"_currentMoveIconPos:{_currentMoveIconPos} " +
			         $" _currentMoveProgressSizeDelta:{_currentMoveProgressSizeDelta} "
			         + $"  range:{range}  "
			         + $" 已用时间：{usedNightTime}==总的显示面板时间：{totalSetPanelTime}" +
			         $"==单次显示面板时间：{_homelandDayNightProxy.showSetTimePanelSecond}" +
			         $"=剩下时间：{totalRestTimeSecond - usedNightTime}===", Color.green);
			_view.NightTime_TextMeshProUGUI.text = ConvertSecondsToMinutes(totalRestTimeSecond - usedNightTime);
		}

		private void HideClockAndExitNight()
		{
			// Guards against running the exit steps again while they are in progress.
			if (_isHideNight) return;
			_isHideNight = true;
			StopNightState();
			StopNightBgm();

			_view.BackButton.SetActive(false);
			Log.Info("白天黑夜---结束黑夜，开启新一轮白天计时", Color.red);

			// Passes true here, while BackToMap passes the proxy's IsOverWaitNightTime result.
			AppCore.Facade.SendNotification("homelandcmds_exit_night", true);

			_isHideNight = false;

			AppCore.UI.Show(UIs.FrmBack);
			_view.Mask.SetActive(false);

			AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")
				.SendNightPushClick("无操作等待", "无操作");
		}

		private void BackToMap()
		{
			AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")
				.SendNightPushClick("返回键回大地图", "点击返回");

			AutoBackSendSharjia();
			
			// Tells listeners to leave the night first, then resets the temporary
			// interactive-scene flag, then asks for the map.
			AppCore.Facade.SendNotification("homelandcmds_exit_night", _homelandDayNightProxy.IsOverWaitNightTime());
			_homelandProxy.SetTempIsFormInteractiveScene(0);
            SendNotification("appcmd_open_map");
		}

		private string ConvertSecondsToMinutes(float seconds)
		{
			// Example: 125 seconds gives 2 minutes and 5 seconds, shown as "2:05". Negative input
			// is floored, not clamped.
			int minutes = Mathf.FloorToInt(seconds / 60);
			int remainingSeconds = Mathf.FloorToInt(seconds % 60);
			return string.Format("{0}:{1:00}", minutes, remainingSeconds);
		}

		private void AutoBackSendSharjia()
		{
			AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")
				.SendFinishModule(SharjahEventProxy.ModuleType.精灵岛);
		}


		private void OnClickSetTime()
		{
			// Stops each of the three voice clips that is still playing before the setting flow
			// starts.
			var info = Audio.Voice.GetInfo("homeland.seg/audio/voice/vjld02027.ogg");
			if (info != null && info.IsPlaying)
			{
				info.Stop(false, true);
			}

			info = Audio.Voice.GetInfo("homeland.seg/audio/voice/vjld02028.ogg");
			if (info != null && info.IsPlaying)
			{
				info.Stop(false, true);
			}
			
			info = Audio.Voice.GetInfo("homeland.seg/audio/voice/vjld02029.ogg");
			if (info != null && info.IsPlaying)
			{
				info.Stop(false, true);
			}

			EnterSettingState();
			// Setting this flag makes the polling loop freeze the pointer. It also lets the later
			// open-panel notice pass the check in HandleNotices.
			_homelandDayNightProxy.isShowNightSetPanel = true;
			_homelandDayNightProxy.SetEnterSetPanelTime(ChineseCharacterUtility.GetMachineCurrentTime());
            // Verification gets the name of the notice that HandleNotices turns into opening
            // WndHLConfigPanel.
            AppCore.Facade.SendNotification("appcmd_open_verification", "homelandcmds_open_day_night_duration_set_panel");
		}


		private void EnterSettingState()
		{
			_effectPlayer.Hide("黑夜推送氛围特效_粒子");
			_pushPopWidget.EnterSettingState();
		}


		private void ExitSettingState()
		{
			_effectPlayer.Play("黑夜推送氛围特效_粒子");
			_pushPopWidget.ExitSettingState();
		}

		/// <summary>
		/// Applies the same pop state and hides the same effect as EnterSettingState.
		/// HideClockAndExitNight uses it when the night ends.
		/// </summary>
		public void StopNightState()
		{
			_effectPlayer.Hide("黑夜推送氛围特效_粒子");
			_pushPopWidget.EnterSettingState();
		}
	}
}
