/*
 * Plays the new-subpackage reveal: a box appears and opens on a tap or after three seconds. The
 * icon then flies to its target item in the panel, and the window closes itself. OnInitData loads
 * and instantiates the box, starts two effect prefab loads without awaiting them, and calls
 * ShowWindow with the type and ID held by NewSubpackageIconProxy. From there, control runs as a
 * chain of tween, delay and audio callbacks through ShowBox, OnDownBox and OnBoxOpen. The UI mask
 * is switched on at the start and off only in the last callback.
 */
using Hotfix;
using UnityEngine;
using static XPI.Res;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using App.Main;
using Babybus.Evo.Gestures;
using UnityEngine.UI;
using static XPI.Aud;
using DG.Tweening;
using Babybus.Evo.InformationSave;
using UnityEngine.Events;

namespace Hotfix.VehicleWorld
{
	public class UI_Wnd_UpdateWindowMediator : ViewMediator
	{
		public const string NAME = "UI_Wnd_UpdateWindowMediator";
		private readonly UI_Wnd_UpdateWindowView _view;
		private Animator _boxAni;
		private GameObject _openBoxEffect;
		private GameObject _showNewSubpackageEffect;
		private GameDataProxy.PanelType _panelType;
		private string _panelItemID;
		/// <summary>
		/// Returns the game or the story icon node depending on _panelType, and null for any other
		/// type.
		/// </summary>
		private Image NewSubpackageImage
		{
			get
			{
				switch (_panelType)
				{
					case GameDataProxy.PanelType.Game:
						return _view.imgGameIcon;
					case GameDataProxy.PanelType.Story:
						return _view.imgStoryIcon;
					default:
						return null;
				}
			}
		}
		/// <summary>
		/// One-shot guard so the box opens once, even when a tap and the auto-open both reach
		/// OnDownBox.
		/// </summary>
		private bool _hasDownBox;
		/// <summary>
		/// Started in OnInitData and awaited by PlayOpenBoxEffect and PlayShowNewSubpackageEffect,
		/// so the effects load while the earlier animations run.
		/// </summary>
		private Task<IRes<GameObject>> _openBoxEffectPrefabTask;
		private Task<IRes<GameObject>> _showNewSubpackageEffectPrefabTask;

		private NewSubpackageIconProxy _newSubpackageIconProxy;
		private IAudioPlaybackInfo _boxSound;

		public UI_Wnd_UpdateWindowMediator(object viewComponent) : base(NAME, viewComponent)
		{
			_view = viewComponent as UI_Wnd_UpdateWindowView;
		}

		public override List<string> ListenNotices()
		{
			return null;
		}

		public override void HandleNotices(string name, object[] args)
		{
		}

		protected override void OnRemoved()
		{
		}

		public override async void OnInitData()
		{
			var prefabResult = await AppCore.Res.LoadAsync<GameObject>("main/prefab/ui/newsubpackagebox.prefab", releasePolicy: ReleasePolicy.OnDestroy);
			_boxAni = UnityEngine.Object.Instantiate(prefabResult.Result, _view.rtNewSubpackageBG.transform).GetComponent<Animator>();
			_boxAni.gameObject.OnDown(OnDownBox);
			_openBoxEffectPrefabTask = AppCore.Res.LoadAsync<GameObject>("main/prefab/effect/newsubpackage/newsubpackageopenboxeffect.prefab", releasePolicy: ReleasePolicy.OnDestroy);
			_showNewSubpackageEffectPrefabTask = AppCore.Res.LoadAsync<GameObject>("main/prefab/effect/newsubpackage/newsubpackageshoweffect.prefab", releasePolicy: ReleasePolicy.OnDestroy);
			_newSubpackageIconProxy = AppCore.Facade.GetProxy<NewSubpackageIconProxy>("NewSubpackageIconProxy");
			ShowWindow(_newSubpackageIconProxy.panelType, _newSubpackageIconProxy.panelItemID);
		}

		public override void OnInitWidget()
		{
		}

		private async void ShowWindow(GameDataProxy.PanelType panelType, string panelItemID)
		{
			_panelType = panelType;
			_panelItemID = panelItemID;
			// The mask-on notice is awaited before the sprite loads, so the mask is up before
			// anything else in the window changes.
			await AppCore.Facade.SendNotificationAsync("change_u_i_mask_state", true);
			var spriteResult = await AppCore.Res.LoadAsync<Sprite>("main/ui/newsubpackage/newsubpackageicon.png", releasePolicy: ReleasePolicy.OnDestroy);
			NewSubpackageImage.sprite = spriteResult.Result;
			NewSubpackageImage.SetNativeSize();
			Audio.GetSoundChannel().Play("main/audio/sound/sfxczy001.ogg", false);
			// Only when the 0.5 s slide of the first child ends does the panel switch to the
			// target type and the box appear.
			_view.transform.GetChild(0).DOLocalMove(Vector3.zero, 0.5f)
				.OnComplete(() =>
				{
					AppCore.Facade.SendNotification("change_to_target_panel", panelType);
					ShowBox();
				});
		}

		private void ShowBox()
		{
			PlayFlashEffect();
			var boxCollider = _boxAni.GetComponent<BoxCollider>();
			// The collider stays off while the box scales up to 300 over 0.3 s, so it cannot be
			// tapped mid-animation. When the scale ends, the looping sound starts and the collider
			// comes back on.
			boxCollider.enabled = false;
			_boxAni.transform.DOScale(Vector3.one * 300, 0.3f).OnComplete(() =>
			{
				_boxSound = Audio.GetSoundChannel().Play("main/audio/sound/sfxczy002.ogg", false);
				_boxSound.Loop = true;
				boxCollider.enabled = true;
			});
			// Using the box transform as this call's id lets the DOKill in OnDownBox cancel the
			// pending auto-open along with the box's own tweens.
			DOVirtual.DelayedCall(3, () =>
			{
				OnDownBox();
			}).SetId(_boxAni.transform);
		}

		private void PlayFlashEffect()
		{
			var pointLight = _view.imgFlash.transform;
			pointLight.gameObject.SetActive(true);
			pointLight.DOScale(Vector3.one * 1.8f, 0.3f).OnComplete(() =>
			{
				// After growing to 1.8, the flash spins 360° every 5 s without end. The final
				// callback in OnBoxOpen kills it.
				pointLight.DOLocalRotate(new Vector3(0, 0, 360), 5, RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
			});
		}

		private void OnDownBox()
		{
			if (_hasDownBox)
			{
				return;
			}
			_boxSound.Stop(false, true);
			_hasDownBox = true;
			_boxAni.transform.DOKill();
			_boxAni.SetBool("open", true);
			DOVirtual.DelayedCall(0.35f, () =>
			{
				OnBoxOpen();
			});
			_view.imgBoxBG.gameObject.SetActive(false);
		}

		private void OnBoxOpen()
		{
			Audio.GetSoundChannel().Play("main/audio/sound/sfxczy003.ogg", false);
			PlayOpenBoxEffect();
			NewSubpackageImage.gameObject.SetActive(true);
			var icon = NewSubpackageImage.GetComponent<RectTransform>();
			icon.localScale = Vector3.zero;
			// The 0.7 s scale and 720° spin match the 0.25 s rise to 最高点 plus the 0.45 s drop to
			// 终点, so the icon reaches full size as it lands.
			icon.DOScale(Vector3.one, 0.7f).SetEase(Ease.Linear);
			icon.DOLocalRotate(new Vector3(0, 720, 0), 0.7f, RotateMode.LocalAxisAdd);
			icon.SetAnchoredPosition("初始");
			icon.DOAnchorPos(icon.GetAnchoredPosition("最高点"), 0.25f).SetEase(Ease.Linear)
				.OnComplete(() =>
				{
					icon.DOAnchorPos(icon.GetAnchoredPosition("终点"), 0.45f).SetEase(Ease.Linear)
						.OnComplete(() =>
						{
							_boxAni.gameObject.SetActive(false);
							PlayShowNewSubpackageEffect();
							AppCore.Facade.SendNotification("update_new_subpackage_icon_info", _panelType);
							var panelItemVoiceID = AppCore.Facade.GetProxy<NewSubpackageIconProxy>("NewSubpackageIconProxy").panelItemVoiceID;
							// Everything after this waits for the item's name voice to finish. The
							// icon then moves to the target item's icon, keeping its own z so only
							// x and y change.
							Audio.GetVoiceChannel().Play(panelItemVoiceID, false).PlaybackComplete.AddListener(info =>
							{
								_view.rtNewSubpackageBG.gameObject.SetActive(false);
								_showNewSubpackageEffect.gameObject.SetActive(false);
								var targetPos = _newSubpackageIconProxy.targetItemObjBase.IconImage.transform.position;
								targetPos.z = icon.transform.position.z;
								icon.DOMove(targetPos, 0.5f).OnComplete(() =>
								{
									Audio.GetSoundChannel().Play("main/audio/sound/sfxczy004.ogg", false);
									AppCore.Facade.SendNotification("change_u_i_mask_state", false);
									_view.imgFlash.transform.DOKill();
									_newSubpackageIconProxy.targetItemObjBase.FinishDownloadEffect.PlayEffect();
									AppCore.UI.Close(UIs.WndUpdateWindow);
								});
							});
						});
				});
		}

		private void PlaySubpackageNameVoice()
		{
		}

		private async void PlayOpenBoxEffect()
		{
			// The prefab is instantiated once under the view's first child after its load is
			// awaited; later calls reuse that object.
			if (_openBoxEffect == null)
			{
				await _openBoxEffectPrefabTask;
				_openBoxEffect = UnityEngine.Object.Instantiate(_openBoxEffectPrefabTask.Result.Result, _view.transform.GetChild(0));
			}

			_openBoxEffect.SetActive(true);
			_openBoxEffect.PlayEffect();
		}

		private async void PlayShowNewSubpackageEffect()
		{
			if (_showNewSubpackageEffect == null)
			{
				await _showNewSubpackageEffectPrefabTask;
				_showNewSubpackageEffect = UnityEngine.Object.Instantiate(_showNewSubpackageEffectPrefabTask.Result.Result, _view.transform.GetChild(0));
			}

			_showNewSubpackageEffect.SetActive(true);
			_showNewSubpackageEffect.PlayEffect();
		}
	}
}
