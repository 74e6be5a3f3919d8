/*
 * Runs a scripted holiday show on top of the homeland screen. OnShowed must run first, because it
 * reads the enter type and the entrance object from the view data. The start notice then adds a
 * character widget, and once it is ready starts PlayPerformProgress on the current scene. That
 * coroutine starts PlayTalk as a second coroutine and waits on a local flag, which the talk's end
 * or the skip button clears. It then plays the effect, flies it to the entrance, plays an optional
 * closing voice and sends the end notice. OnRemoved stops both coroutines.
 */
using Babybus.CodingTools;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using App.Main.Effects;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.Homeland {
	public class UI_Frm_HlHolidayPerformMediator : ViewMediator {
		public const string NAME = "UI_Frm_HlHolidayPerformMediator";
		readonly UI_Frm_HlHolidayPerformView _view;
		/// <summary>
		/// Set in OnShowed from _view.data[0]; it picks the picture, the voice clips and whether a
		/// closing voice plays.
		/// </summary>
		HolidayEnterType _holidayEnterType;
		/// <summary>
		/// Set in OnShowed from _view.data[1]; its TypeIndex selects voices, and it is both the
		/// target and the reveal of the flight.
		/// </summary>
		HlHolidayEntranceBase _holidayEntrance; //入口基类
		/// <summary>
		/// Coroutine handles kept so that OnRemoved and the skip button can stop them; null means
		/// none is running.
		/// </summary>
		private CoroutineID _playProgressCor;
		private CoroutineID _playTalkCor;
		private HlHolidayCharacter _holidayCharacter;



		public UI_Frm_HlHolidayPerformMediator(object viewComponent) : base(NAME, viewComponent) {
			_view = viewComponent as UI_Frm_HlHolidayPerformView;
		}

		public override List<string> ListenNotices() {
			var l = new List<string>();
			l.Add("homelandmainlandcmds_start_holiday_perform"); 
			l.Add("homelandmainlandcmds_set_perform_mask_state");
			return l;
		}

		public override void HandleNotices(string name, object[] args) {
			switch (name) {
				case "homelandmainlandcmds_start_holiday_perform":
					OnGetPerform();
					break;
				case "homelandmainlandcmds_set_perform_mask_state":
					// args[0] must be a boxed bool, or the cast throws.
					_view.Mask.SetActive((bool)args[0]);
					break;
			}
		}

		public override void OnInitData() {
		}

		public override void OnInitWidget() {
		}

		protected override void OnRegistered() {

		}

		protected override void OnRemoved() {
			// Removing both coroutines stops them from touching the view or the widgets after the
			// mediator is gone.
			if (null != _playTalkCor) {
				SGlobal.CurrentScene.Coroutine.Remove(_playTalkCor);
				_playTalkCor = null;
			}
			if (null != _playProgressCor) {
				SGlobal.CurrentScene.Coroutine.Remove(_playProgressCor);
				_playProgressCor = null;
			}
		}

		public override void OnShowed() {
			base.OnShowed();
			// Expects data laid out as [HolidayEnterType, HlHolidayEntranceBase].
			_holidayEnterType = (HolidayEnterType)_view.data[0];
			_holidayEntrance = (HlHolidayEntranceBase)_view.data[1];
		}



		//获取表演消息
		void OnGetPerform() {
			Log.Info($"开始进行展示表演：{_holidayEnterType}");
			_holidayCharacter = AddWidget<HlHolidayCharacter>(_view.Jie_ri_xuan_gao_dian.transform.Find("NewProtagonist"));
			// The flow starts only in InitCharacter's callback, so it never runs on a character
			// that is not ready.
			_holidayCharacter.InitCharacter(() => {
				_playProgressCor = SGlobal.CurrentScene.Coroutine.Add(
					SGlobal.CurrentScene, PlayPerformProgress());
			});
		}

		//播放对白
		IEnumerator PlayTalk(Action completeCallback) {
			// 2 seconds is the wait when the enter type matches none of the four cases and no
			// voice plays.
			var voiceTime = 2f;
			
			// Each case first reports preview or show completion to HomelandProxy, then shows the
			// backdrop and the announcement node.
			switch (_holidayEnterType) {
				case HolidayEnterType.端午节预告表演:
					AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").CompletePreviewHoliday();
					_view.Bei_jing_zhe_zhao.SetActive(true);
					_view.Jie_ri_xuan_gao_dian.SetActive(true);
					// TypeIndex 1 to 4 each pick their own clip; any other value, including 0,
					// falls through to the default clip.
					switch (_holidayEntrance.TypeIndex) {
						case 1:
							voiceTime = Audio.Voice.Play($"homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09005.ogg").Length;
							break;
						case 2:
							voiceTime = Audio.Voice.Play($"homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09004.ogg").Length;
							break;
						case 3:
							voiceTime = Audio.Voice.Play($"homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09003.ogg").Length;
							break;
						case 4:
							voiceTime = Audio.Voice.Play($"homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09002.ogg").Length;
							break;
						default:
							voiceTime = Audio.Voice.Play($"homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09001.ogg").Length;
							break;
					}
					break;
				case HolidayEnterType.端午节开场表演:
					AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").CompleteShowHoliday();
					_view.Bei_jing_zhe_zhao.SetActive(true);
					_view.Jie_ri_xuan_gao_dian.SetActive(true);
					voiceTime = Audio.Voice.Play($"homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09006.ogg").Length;
					break;
				case HolidayEnterType.游泳比赛预告表演:
					AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").CompletePreviewHoliday();
					_view.Bei_jing_zhe_zhao.SetActive(true);
					_view.Jie_ri_xuan_gao_dian.SetActive(true);
					// For this type the clip path comes from HomelandProxy, chosen by TypeIndex.
					string talkVoicePath = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").GetSwimmingGameLessDayVoiceKey(_holidayEntrance.TypeIndex);
					voiceTime = Audio.Voice.Play(talkVoicePath).Length;
					break;
				case HolidayEnterType.游泳比赛开场表演:
					AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").CompleteShowHoliday();
					_view.Bei_jing_zhe_zhao.SetActive(true);
					_view.Jie_ri_xuan_gao_dian.SetActive(true);
					voiceTime = Audio.Voice.Play($"homelandaudio.seg/homelandholiday/swimminggame/audio/voice/vjld10016.ogg").Length;
					break;
			}
			
			_holidayCharacter.PlayTalk();
			// Waits the clip's length. When skip removes this coroutine, the callback never runs
			// and skip clears the flag itself.
			yield return Coro.Wait(voiceTime);
			completeCallback?.Invoke();
		}

		//更新UI自适应
		void UpdateAdap() {
			AppCore.Facade.SendNotification("screenadaptivecmds_adapt_ui", new object[] { _view.SkipButton.transform.parent.GetComponent<SafeAreaAdaptiveContainer>() });
		}

		//播放表演流程
		IEnumerator PlayPerformProgress() {
			Image ima=null;
			// Both cases of a holiday share one picture.
			switch (_holidayEnterType) {
				case HolidayEnterType.端午节预告表演:
				case HolidayEnterType.端午节开场表演:
					ima=_view.Jie_ri_xuan_gao_dian.transform.Find("图片宣传_端午").GetComponent<Image>();
					break;
				case HolidayEnterType.游泳比赛预告表演:
				case HolidayEnterType.游泳比赛开场表演:
					ima = _view.Jie_ri_xuan_gao_dian.transform.Find("图片宣传_游泳比赛").GetComponent<Image>();
					break;
			}
			ima.gameObject.SetActive(true);
			// One flag is reused as a gate for three waits in turn (talk, scale tween, flight) and
			// is set back to true before each.
			var isChecking = true;
			var skipButton = AddWidget<HlNormalClickBaseWidget>(_view.SkipButton.transform);
			// Skip stops the talk coroutine and all voices, then opens the gate directly.
			skipButton.SetClickCallback(() => {
				if (null != _playTalkCor) {
					SGlobal.CurrentScene.Coroutine.Remove(_playTalkCor);
					_playTalkCor = null;
				}

				isChecking = false;
				Audio.Voice.StopAll();
				skipButton.HideButton();
			});
			skipButton.ShowButton();
			// Sends the screen-adapt notice for the SafeAreaAdaptiveContainer on the skip button's
			// parent.
			UpdateAdap();
			
			_playTalkCor = SGlobal.CurrentScene.Coroutine.Add(
				SGlobal.CurrentScene, PlayTalk(() => {
					isChecking = false;
					skipButton.HideButton();
				}));

			while (isChecking) {
				yield return null;
			}
			
			_holidayCharacter.StopTalk();
			_holidayCharacter.gameObject.SetActive(false);
			isChecking = true;

			var movePoint = _view.Jie_ri_xuan_gao_dian.transform.Find("插画拖尾特效节点");
			var perfEffect = _view.EffectPlayer.GetComponent<EffectPlayer>();
			perfEffect.Play("插画拖尾特效");
			Audio.Sound.Play($"homelandmainland.seg/audio/sound/sfxcgjld03026.ogg");
			// The picture shrinks to 0 over 0.25s. Its material is copied first, so the alpha fade
			// does not change a shared material. The fade starts at 0.13s and ends at 0.23s.
			ima.transform.DOScale(0f, 0.25f).SetLink(ima.gameObject);
			var mat = new Material(ima.material);
			ima.material = mat;
			mat.DOColor(new Color(1f, 1f, 1f, 0f), "_MColor", 0.1f).SetDelay(0.13f).SetLink(ima.gameObject);
			// The trail node grows to scale 7 from 0.1s to 0.35s; the end of that step opens the
			// gate.
			movePoint.DOScale(7f, 0.25f).SetDelay(0.1f).SetLink(movePoint.gameObject)
				.OnStepComplete(() => {
					isChecking = false;
				});

			while (isChecking) {
				yield return null;
			}

			// A further 0.125s pause before the flight.
			yield return Coro.Wait(0.125f);
			
			isChecking = true;
			// The backdrop image fades out after 0.3s; SetLink ends the tween if that object is
			// destroyed.
			_view.Bei_jing_zhe_zhao_Image.DOFade(0f, 0.2f).SetDelay(0.3f).SetLink(_view.Bei_jing_zhe_zhao);
			// The entrance's world position goes through the main camera to screen space, then
			// through the UI camera back to world space. The trail therefore flies to where the
			// entrance appears on screen.
			var movePos = AppCore.Facade.GetProxy<HlMainLandProxy>("HlMainLandProxy").mainCamera.WorldToScreenPoint(_holidayEntrance.GetCurrentObjPos());
			movePos = AppCore.UI.UICamera.ScreenToWorldPoint(movePos);
			// Scaling back to 1 takes 0.5s, the same as the flight, so both end together.
			movePoint.DOScale(1f, 0.5f).SetLink(movePoint.gameObject);
			// When the flight ends, the trail particles are hidden, the entrance object is shown
			// and the backdrop is switched off.
			CurveMover.Move(movePoint.gameObject, movePos, 0.5f, () => {
				isChecking = false;
				movePoint.Find("插画拖尾特效/Eff_nenengliangqiu01").gameObject.SetActive(false);
				movePoint.Find("插画拖尾特效/Eff_nenengliangqiu02").gameObject.SetActive(false);
				movePoint.Find("插画拖尾特效/Eff_nenengliangqiu03").gameObject.SetActive(false);
				movePoint.Find("插画拖尾特效/Eff_trails01").gameObject.SetActive(false);
				Log.Info("插画拖尾特效位移结束");
				_holidayEntrance.ShowObj();
				_view.Bei_jing_zhe_zhao.SetActive(false);
			});
			while (isChecking) {
				yield return null;
			}

			// Only the two 开场 types play a closing voice; for the others the wait is 0.
			float voiceTime = 0;
			switch (_holidayEnterType) {
				case HolidayEnterType.端午节开场表演:
					voiceTime = Audio.Voice.Play($"_com#storymap/audio/voice/vjld09009.ogg").Length;
					break;
				case HolidayEnterType.游泳比赛开场表演:
					voiceTime = Audio.Voice.Play($"_com#storymap/audio/voice/vjld10017.ogg").Length;
					break;
			}

			// Same object as _view.Mask, looked up again by name.
			_view.transform.Find("Mask").gameObject.SetActive(false);
			yield return Coro.Wait(voiceTime);
			// Sent only after the closing voice has finished.
			AppCore.Facade.SendNotification("homelandmainlandcmds_holiday_perform_end", Array.Empty<object>());
		}
	}
}
