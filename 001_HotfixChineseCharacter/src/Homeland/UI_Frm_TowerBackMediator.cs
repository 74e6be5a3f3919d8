/*
 * Runs the tower screen's corner button in one of two modes, chosen by the view's first data item.
 * In back-only mode the pause button acts as Back; in pause mode there are pause, continue and
 * back buttons. Pausing freezes scaled time, raises the UI camera depth, shows a mask and plays a
 * voice line. ResetProperty undoes the time, tween and audio changes on continue, back and
 * removal. The view stays hidden until its button sprite loads. The Escape handler is registered
 * on show and removed on back or removal.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Aud;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
	public class UI_Frm_TowerBackMediator : ViewMediator
	{
		public const string NAME = "UI_Frm_TowerBackMediator";
		private UI_Frm_TowerBackView _view;
		private bool _isChangeToPause;
		private bool _isGuide;
		private bool _isPause;
		private IAudioPlaybackInfo _pauseVoiceInfo;
		private ButtonGestureEvent _pauseWidget;
		private ButtonGestureEvent _continueWidget;
		private ButtonGestureEvent _backWidget;
		private float _oriUICameraDepth;
		private Tween _readToolNameTween;

		public UI_Frm_TowerBackMediator(object viewComponent): base(NAME, viewComponent)
		{
			_view = viewComponent as UI_Frm_TowerBackView;
		}

		/// <summary>
		/// Reads _isChangeToPause, so it relies on OnInitData having set the mode already.
		/// </summary>
		protected override void OnRegistered()
		{
			if (_isChangeToPause)
			{
				_view.Back_Button.onClick.AddListener(Back);
				_view.Pause_Button.onClick.AddListener(PauseClick);
				_view.Continue_Button.onClick.AddListener(ContinueClick);
				_view.ContinueClick.OnClick(ContinueClick);
			}
			else
			{
				_view.Pause_Button.onClick.AddListener(Back);
			}
		}

		protected override void OnRemoved()
		{
			if (ChineseCharacterUtility.IsOpenBackButton())
			{
				App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
			}
		}

		public override List<string> ListenNotices()
		{
			List<string> noticeList = new List<string>();
			noticeList.Add("appcmd_show_back");
			noticeList.Add("appcmd_hide_back");
			noticeList.Add("appcmd_update_pause_panel");
			return noticeList;
		}

		public override void HandleNotices(string name, object[] args)
		{
			switch (name)
			{
				case "appcmd_show_back":
					PauseOrBack(true);
					break;
				case "appcmd_hide_back":
					PauseOrBack(false);
					break;
				case "appcmd_update_pause_panel":
					_view.transform.SetAsLastSibling();
					break;
				default:
					break;
			}
		}

		public override void OnInitData()
		{
			_view.gameObject.SetActive(false);
			if (_view.data != null && _view.data.Length != 0)
			{
				_isChangeToPause = (bool)_view.data[0];
			}
			else
			{
				_isChangeToPause = false;
			}
			LoadSprite(_isChangeToPause);
			// The depth is captured before any pause raises it, so Back and ContinueClick can
			// restore it.
			_oriUICameraDepth = AppCore.UI.UICamera.depth;
		}

		public override void OnInitWidget()
		{
			_pauseWidget = AddWidget<ButtonGestureEvent>(_view.Pause.transform);
			_pauseWidget.Init();
			_continueWidget = AddWidget<ButtonGestureEvent>(_view.Continue.transform);
			_continueWidget.Init();
			_backWidget = AddWidget<ButtonGestureEvent>(_view.Back.transform);
			_backWidget.Init();
		}

		public override void OnShowed()
		{
			base.OnShowed();
			if (ChineseCharacterUtility.IsOpenBackButton())
			{
				App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
			}
		}

		private bool OnPressEscape()
		{
			// Escape acts as Back while the back button is showing or in back-only mode, and as
			// Pause otherwise; returning true marks the key press as handled.
			if (_view.Back.activeSelf || !_isChangeToPause)
			{
				Back();
			}
			else
			{
				PauseClick();
			}
			return true;
		}

		private void Back()
		{
			// While a scene session is pending, the request is logged and dropped, leaving the
			// pause state and the Escape handler as they were.
			if (Scene.HasSession)
			{
				Log.Info("当前场景跳转未结束,忽略Back请求");
				return;
			}
			AppCore.UI.UICamera.depth = _oriUICameraDepth;
			_view.Mask.SetActive(false);
			ResetProperty();
			Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false).MarkAsCrossSceneAudio();
			if (_isGuide)
			{
				AppCore.Facade.SendNotification("appcmd_hide_guide");
				_isGuide = false;
			}
			SendNotification("appcmd_back");
			if (ChineseCharacterUtility.IsOpenBackButton())
			{
				App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
			}
		}

		private void PauseClick()
		{
			_view.transform.SetAsLastSibling();
			// A timeScale of 0 freezes scaled time, which is why the voice-timed sequence below
			// runs with SetUpdate(true) on unscaled time.
			Time.timeScale = 0f;
			// PauseOrBack(true) hides Pause and shows Back, so while paused OnPressEscape routes
			// Escape to Back.
			PauseOrBack(true);
			_isPause = true;
			SendNotification("audioplaymanagercmds_pause_audio");
			SendNotification("appcmd_click_pause_button");
			HlChallengeTowerProxy challengeTowerProxy = AppCore.Facade.GetProxy<HlChallengeTowerProxy>("HlChallengeTowerProxy");
			if (challengeTowerProxy.isSpecialWithSpriteHouse)
			{
				_view.ToolImage.gameObject.SetActive(false);
				_view.Flower.SetActive(true);
				_view.PanelText.text = "退出无法获得小红花哦~";
				_pauseVoiceInfo = Audio.Voice.Play("homelandaudio.seg/homelandchallengetower/audio/voice/vjld00356.ogg", new PlayOptions { PlayPolicy = PlayPolicy.Force });
			}
			else
			{
				_view.ToolImage.sprite = challengeTowerProxy.GetGiftSeedSprite();
				_pauseVoiceInfo = Audio.Voice.Play("homelandaudio.seg/homelandchallengetower/audio/voice/vjld00301.ogg", new PlayOptions { PlayPolicy = PlayPolicy.Force });
				// Once the pause voice line has played for its full length, the proxy reads the
				// seed name; the tween is kept so ResetProperty can kill it if play resumes first.
				_readToolNameTween = DOTween.Sequence()
				.AppendInterval(_pauseVoiceInfo.Length)
				.AppendCallback(() =>
				{
					challengeTowerProxy.ReadSeedName();
				})
				.SetUpdate(true)
				.SetLink(_view.gameObject);
			}
			if (null != AppCore.UI.UICamera)
			{
				// Depth 99 makes the UI camera render after cameras of lower depth, so the pause
				// overlay is drawn on top.
				AppCore.UI.UICamera.depth = 99f;
			}
			if (_view != null)
			{
				_view.Mask.SetActive(true);
				_view.transform.SetAsLastSibling();
				_view.Pause.SetActive(false);
			}
			if (_continueWidget != null)
			{
				_continueWidget.BreathScaleSelf();
			}
			if (_pauseWidget != null)
			{
				_pauseWidget.OnDisable();
			}
		}

		private void ContinueClick()
		{
			PauseOrBack(false);
			AppCore.UI.UICamera.depth = _oriUICameraDepth;
			_view.Mask.SetActive(false);
			SendNotification("appcmd_click_continue_button");
			ResetProperty();
		}

		/// <summary>
		/// Shared by Back, ContinueClick and OnRemove, so leaving the pause by any of these paths
		/// restores timeScale to 1, stops the pending seed-name read, unpauses audio and stops the
		/// voice line if it is still playing.
		/// </summary>
		private void ResetProperty()
		{
			Time.timeScale = 1f;
			if (_readToolNameTween != null)
			{
				_readToolNameTween.Kill();
			}
			SendNotification("audioplaymanagercmds_unpause_audio");
			_isPause = false;
			if (_pauseVoiceInfo != null && _pauseVoiceInfo.IsPlaying)
			{
				_pauseVoiceInfo.Stop(false, true);
			}
		}

		/// <summary>
		/// true shows Back and hides Pause; false does the reverse.
		/// </summary>
		private void PauseOrBack(bool isBack)
		{
			_view.Pause.SetActive(!isBack);
			_view.Back.SetActive(isBack);
		}

		public override void OnRemove()
		{
			base.OnRemove();
			ResetProperty();
		}

		private async void LoadSprite(bool isToPause)
		{
			// Pause mode puts the pause sprite on the Pause button, and back-only mode puts the
			// back sprite on the same button.
			string spriteName = isToPause ? "_com/ui/dynamicload/pause.png" : "_com/ui/dynamicload/back.png";
			IRes<Sprite> res = await AppCore.Res.LoadAsync<Sprite>(spriteName, Token);
			// The view was hidden in OnInitData and becomes visible only here; if the load yields
			// no sprite or the mediator was destroyed during the await, it stays hidden.
			if (null != res.Result && !Destroyed)
			{
				_view.Pause.GetComponent<Image>().sprite = res.Result;
				_view.gameObject.SetActive(true);
			}
		}
	}
}
