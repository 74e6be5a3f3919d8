/*
 * Runs the AR card operation-demo window. When shown, it freezes Time.timeScale, tells the scanner
 * to pause and reads the publicity config once. If the network is connected it streams the
 * config's video through AVPro behind a flipping loading icon, and otherwise it hides the video
 * area. Once the first frame is ready, a tap, or a 3-second timer, toggles the player between its
 * original rect and a 16:9 full-canvas rect. Closing restores time scale, unpauses scanning and
 * stops playback. On iOS, application pause events pause and resume the video. The flags _isShow,
 * _isPlay and _isPause gate every callback.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Babybus.Uno;
using Hotfix.ChineseCharacter.Main;
using Babybus.Evo.ScriptEngine;

namespace Hotfix.ChineseCharacter.ArCard
{
	public class UI_Wnd_ArCardOprationMediator : ViewMediator
	{
		public const string NAME = "UI_Wnd_ArCardOprationMediator";
		
		private readonly UI_Wnd_ArCardOprationView _view;

		/// <summary>
		/// Alternates between 1 and -1 so that the loading icon mirrors horizontally on each 0.25 s
		/// tick.
		/// </summary>
		private int _scaleX = 1;
		
		private NetworkStatusProxy _networkStatusProxy;
		
		private NativeProtocolProxy _protocolProxy;

		/// <summary>
		/// Captured in OnInitData and restored by ChangeWindowView when leaving full view.
		/// </summary>
		private Vector2 _originSize;

		private Vector3 _originLocalPos;

		private bool _isFullView;

		/// <summary>
		/// True from OnShowed until the back button is pressed. Media events and loading ticks that
		/// arrive after that are ignored.
		/// </summary>
		private bool _isShow;

		/// <summary>
		/// Set only by SetPlayState. While it is true, taps do not toggle the view and no auto
		/// full-view timer is started.
		/// </summary>
		private bool _isPause;

		/// <summary>
		/// Becomes true on FirstFrameReady, so taps before the video shows a frame are ignored.
		/// </summary>
		private bool _isPlay;

		private Tween _fullTimeTween;

		private Tween _intervalTween;

		/// <summary>
		/// Loaded on the first show that finds a config. A null result is tried again on the next
		/// show.
		/// </summary>
		private ArCardPublicizeResult _config;
		
		public UI_Wnd_ArCardOprationMediator(object viewComponent) : base(NAME, viewComponent)
		{
			_view = viewComponent as UI_Wnd_ArCardOprationView;
		}

		public override List<string> ListenNotices()
		{
			var notifications = new List<string>();
			notifications.Add("appcmd_application_pause");
			return notifications;
		}

		public override void HandleNotices(string name, object[] args)
		{
			switch (name)
			{
				case "appcmd_application_pause":
					// args[0] is expected to be a bool that gives the pause state.
					OnApplicationPause((bool)args[0]);
					break;
			}
		}

		public override void OnInitData()
		{
			_networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
			_protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
			_originSize = _view.View_RectTransform.sizeDelta;
			_originLocalPos = _view.View_RectTransform.localPosition;
		}

		public override void OnInitWidget()
		{
			
		}

		protected override void OnRegistered()
		{
			_view.Close_Button.onClick.AddListener(OnClickBackBtn);
			_view.FullBack_Button.onClick.AddListener(OnClickView);
			_view.View_Button.onClick.AddListener(OnClickView);
		}

		protected override void OnRemoved()
		{
			_view.Close_Button.onClick.RemoveAllListeners();
			_view.FullBack_Button.onClick.RemoveAllListeners();
			_view.View_Button.onClick.RemoveAllListeners();
			_fullTimeTween?.Kill();
			_intervalTween?.Kill();
			// Unregistering only when IsOpenBackButton holds mirrors the condition under which
			// OnShowed registered the handler.
			if (ChineseCharacterUtility.IsOpenBackButton())
			{
				App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
			}
		}

		public override void OnShowed()
		{
			base.OnShowed();
			// A bool in data[0] picks Default1 when true. Missing or empty data gives false, which
			// shows Default2.
			var isversion = false;
			if (_view.data is { Length: > 0 })
			{
				isversion = (bool)_view.data[0];
			}
			_view.Default1.SetActive(isversion);
			_view.Default2.SetActive(!isversion);
			_isShow = true;
			_isPlay = false;
			// Setting timeScale to 0 freezes scaled game time until OnClickBackBtn or OnRemove
			// sets it back to 1.
			Time.timeScale = 0;
			SendNotification("arcardcmds_pause_scan");
			if (_config == null)
			{
				_config = GetShowingConfig();
			}
			if (_config != null)
			{
				ShowLoadVideoView(_config.opVideoUrl);
			}
			
			if (ChineseCharacterUtility.IsOpenBackButton())
			{
				App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
			}
		}
		
		private ArCardPublicizeResult GetShowingConfig()
		{
			BBJsonObject content;
			// The editor reads the same key from ConfigPageDataProxy, while devices read it from
			// the native protocol proxy.
			if (XPI.Sys.Info.IsEditor)
			{
				content = AppCore.Facade.GetProxy<ConfigPageDataProxy>("ConfigPageDataProxy")
					.GetGlobalConfig("entityCardPublicizeConfig");
			}
			else
			{
				content = _protocolProxy.GetGlobalConfig("entityCardPublicizeConfig");
			}
			return content != null ? new ArCardPublicizeResult(content) : null;
		}
		
		private void OnClickView()
		{
			// Taps do nothing until the first frame is ready, and nothing while playback is
			// paused.
			if(!_isPlay || _isPause) return;
			// Killing the pending 3-second auto toggle means a manual tap is not followed by a
			// second toggle.
			_fullTimeTween?.Kill();
			_isFullView = !_isFullView;
			if (_isFullView)
			{
				ChangeFullView();
				return;
			}
			ChangeWindowView();
		}

		private void ChangeFullView()
		{
			var bgRect = App.Main.TransformExtension.GetRectTransform(AppCore.UI.UICanvas).sizeDelta;
			// Fits a 16:9 rect inside the canvas. For example, a 2400×1080 canvas (ratio 2.22)
			// gives 1920×1080, and a 1024×768 canvas (ratio 1.33) gives 1024×576.
			var check = 16.0f / 9.0f;
			if (bgRect.x / bgRect.y > check)
			{
				var newSize = new Vector2(bgRect.y * check, bgRect.y);
				_view.View_RectTransform.sizeDelta = newSize;
			}
			else
			{
				var newSize = new Vector2(bgRect.x, bgRect.x / check);
				_view.View_RectTransform.sizeDelta = newSize;
			}
			_view.View_RectTransform.localPosition = Vector3.zero;
			_view.Content.SetActive(false);
			_view.FullBack.SetActive(true);
		}

		private void ChangeWindowView()
		{
			_view.Content.SetActive(true);
			_view.FullBack.SetActive(false);
			_view.View_RectTransform.sizeDelta = _originSize;
			_view.View_RectTransform.localPosition = _originLocalPos;
		}
		
		private void ShowLoadVideoView(string videoUrl)
		{
			// When offline, ShowDefaultView hides the video area so that only the default image
			// stays visible.
			if (_networkStatusProxy.CheckNetworkConnected())
			{
				ShowLoading();
				LoadVideoAvPro(videoUrl);
				return;
			}
			ShowDefaultView();
		}

		private void LoadVideoAvPro(string videoUrl)
		{
			try
			{
				if (!App.Main.StringExtention.IsNullOrEmpty(videoUrl))
				{
					_view.View.SetActive(true);
					_view.DisplayUGUI.SetActive(true);
					// The final true argument asks AVPro to start playing once the media opens.
					_view.DisplayUGUI_MediaPlayer.OpenMedia(RenderHeads.Media.AVProVideo.MediaPathType.AbsolutePathOrURL, videoUrl, true);
					// Removing the handler before adding it keeps repeated shows from registering
					// MediaPlayerEvents more than once.
					_view.DisplayUGUI_MediaPlayer.Events.RemoveListener(MediaPlayerEvents);
					_view.DisplayUGUI_MediaPlayer.Events.AddListener(MediaPlayerEvents);
					return;
				}
				ShowDefaultView();
			}
			catch (Exception e)
			{
				XPI.Log.Error("操作加载视频报错");
				XPI.Log.Error(e);
				ShowDefaultView();
			}
		}

		private void MediaPlayerEvents(RenderHeads.Media.AVProVideo.MediaPlayer player, RenderHeads.Media.AVProVideo.MediaPlayerEvent.EventType eventType, RenderHeads.Media.AVProVideo.ErrorCode errorCode)
		{
			if(!_isShow || Destroyed) return;
			switch (eventType)
			{
				case RenderHeads.Media.AVProVideo.MediaPlayerEvent.EventType.Started:
					_view.DisplayUGUI_DisplayUGUI.enabled = true;
					HideLoading();
					// If the app was paused before playback started, the video is paused as soon
					// as it starts.
					if (_isPause)
					{
						_view.DisplayUGUI_MediaPlayer.Pause();
					}
					break;
				case RenderHeads.Media.AVProVideo.MediaPlayerEvent.EventType.FirstFrameReady:
					if (!_isPause)
					{
						// After 3 s, OnClickView switches to full view. SetLink ties the tween to
						// the view object's lifetime.
						_fullTimeTween = DOVirtual.DelayedCall(3, OnClickView).SetLink(_view.gameObject);
					}
					_isPlay = true;
					break;
				case RenderHeads.Media.AVProVideo.MediaPlayerEvent.EventType.Error:
					XPI.Log.Info("宣传视频播放出错：" + eventType + " - " + errorCode);
					ShowDefaultView();
					break;
			}
		}

		private void ShowLoading()
		{
			_view.WindBack.SetActive(true);
			_view.LoadingView.SetActive(true);
			RunDoTween();
		}

		private void RunDoTween()
		{
			// Each tick calls IntervalCall, which schedules the next one, so the chain continues
			// until HideLoading kills it or the window closes.
			_intervalTween = DOVirtual.DelayedCall(0.25f, IntervalCall).SetLink(_view.NetLoadingView);
		}

		private void IntervalCall()
		{
			if(!_isShow || Destroyed) return;
			// The scale goes 1 → -1 → 1 on successive ticks.
			_scaleX *= -1;
			_view.NetLoadingView.transform.localScale = new Vector3(_scaleX, 1, 1);
			RunDoTween();
		}
		
		private void HideLoading()
		{
			_intervalTween?.Kill();
			_view.LoadingView.SetActive(false);
		}
		
		private void ShowDefaultView()
		{
			HideLoading();
			_view.WindBack.SetActive(false);
			_view.View.SetActive(false);
		}

		private void SetPlayState(bool isPlay)
		{
			_isPause = !isPlay;
			// _isPause is recorded even before the display is enabled, so the Started event can
			// apply a pause that arrived early.
			if(!_view.DisplayUGUI_DisplayUGUI.enabled) return;
			if (isPlay)
			{
				_view.DisplayUGUI_MediaPlayer.Play();
				return;
			}
			_view.DisplayUGUI_MediaPlayer.Pause();
		}

		private void OnApplicationPause(bool isPause)
		{
			// Only iOS, and only while the window is showing, reacts to application pause.
			if(!XPI.Sys.Info.IsIOSPlatform || !_isShow) return;
			if (isPause)
			{
				SetPlayState(false);
				return;
			}
			// Resuming is delayed by one frame's deltaTime through the scene timer rather than
			// happening in the notification itself.
			SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => 
			{
				SetPlayState(true);
			}, Time.deltaTime);
		}

		private void OnClickBackBtn()
		{
			Time.timeScale = 1;
			_isShow = false;
			AppCore.UI.Hide(UIs.WndArCardOpration);
			SendNotification("arcardcmds_unpause_scan");
			SendNotification("arcardcmds_close_opration_window");
			HideLoading();
			_fullTimeTween?.Kill();
			// Stop is called only when the player has a Control and is actually playing.
			if (_view.DisplayUGUI_MediaPlayer != null && _view.DisplayUGUI_MediaPlayer.Control != null && _view.DisplayUGUI_MediaPlayer.Control.IsPlaying())
			{
				_view.DisplayUGUI_MediaPlayer.Stop();
			}
			_view.DisplayUGUI.SetActive(false);
			
			if (ChineseCharacterUtility.IsOpenBackButton())
			{
				App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
			}
		}

		private bool OnPressEscape()
		{
			// Escape first leaves full view. Only a press made in window view closes the window.
			if (_isFullView)
			{
				_isFullView = false;
				ChangeWindowView();
			}
			else
			{
				OnClickBackBtn();
			}
			return true;
		}
		
		public override void OnRemove()
		{
			// Resetting timeScale here as well undoes the freeze from OnShowed even if the window
			// is removed without pressing back.
			Time.timeScale = 1;
			base.OnRemove();
		}
	}
}
