/*
 * Drives the sprite house UI container window. It answers notifications that build the sprite
 * option bar, run a one-time tap guide on the sprite button, return sprites to the bar, toggle a
 * click mask and open the cook book. The sprite button alternates between a show handler and a
 * hide handler. When the bar finishes sliding in, the hide handler and a per-frame Update check
 * are attached. Hiding removes them, and the show handler comes back when the slide back ends.
 * HlHouseProxy holds the shared flags hasOpenClickMask and isOpenUiContainer, and _isOpen is
 * shared by the bar and the cook book.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using PureMVC.Patterns.Mediator;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Res;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.Homeland
{
	public class UI_Frm_HlLHouseUiContainerMediator : ViewMediator
	{
		public new const string NAME = "UI_Frm_HlLHouseUiContainerMediator";

		private readonly UI_Frm_HlLHouseUiContainerView _view;

		private HlSpriteOptionBarWidget _spriteOptionBarWidget;

		/// <summary>
		/// Set by ShowSpriteBar and ShowCookBook and cleared by their hide methods, so the bar and
		/// the book cannot both open through this flag.
		/// </summary>
		private bool _isOpen;

		/// <summary>
		/// Recorded once, when bar init completes; HideSpriteBar tweens the button holder back to
		/// it.
		/// </summary>
		private Vector3 _oriSpriteButtonPos;

		private HlHouseCookBookWidget _cookBookWidget;

		private HlHouseProxy _houseProxy;

		/// <summary>
		/// Filled lazily from the proxy the first time the bar finishes opening; Update raycasts
		/// through it.
		/// </summary>
		private Camera _mainCamera;

		private Ray _ray;

		private RaycastHit[] _hits;

		/// <summary>
		/// True only while the tap guide is on screen, which makes CompleteGuide run its teardown
		/// at most once per guide.
		/// </summary>
		private bool _isInGuide;

		/// <summary>
		/// Handle of the looping guide voice coroutine, removed when the guide completes.
		/// </summary>
		private ILRSCoroutine.CoroutineID _loopGuideVoiceCor;

		private bool _isOpenBook;

		public UI_Frm_HlLHouseUiContainerMediator(object viewComponent) : base(NAME, viewComponent)
		{
			_view = viewComponent as UI_Frm_HlLHouseUiContainerView;
		}

		/// <summary>
		/// Exactly the names dispatched in HandleNotices.
		/// </summary>
		public override List<string> ListenNotices()
		{
			List<string> result = new List<string>();
			result.Add("hlhousespritecmds_first_init_ui_sprite_bar");
			result.Add("hlhousespritecmds_show_sprite_bar_guide");
			result.Add("homelandcmds_reset_sprite_to_ui_bar");
			result.Add("homelandcmds_show_click_mask");
			result.Add("homelandcmds_hide_click_mask");
			result.Add("homelandspritehousecmds_show_cook_book");
			result.Add("hlhousespritecmds_put_success_callback");
			return result;
		}

		/// <summary>
		/// Expected argument shapes: for a reset, args[0] and args[1] are strings and args[2] is a
		/// bool, and args[1] also names the scene sprite to destroy. For a put success with more
		/// than one argument, args[1] is the scene sprite to destroy and args[3] is the item
		/// widget, and the full array is forwarded. With a single argument, args[0] is the item
		/// widget and null is forwarded.
		/// </summary>
		public override void HandleNotices(string name, object[] args)
		{
			string text = name;
			if (!(text == "hlhousespritecmds_first_init_ui_sprite_bar"))
			{
				if (!(text == "hlhousespritecmds_show_sprite_bar_guide"))
				{
					if (!(text == "homelandcmds_reset_sprite_to_ui_bar"))
					{
						if (!(text == "hlhousespritecmds_put_success_callback"))
						{
							if (!(text == "homelandcmds_show_click_mask"))
							{
								if (!(text == "homelandcmds_hide_click_mask"))
								{
									if (text == "homelandspritehousecmds_show_cook_book")
									{
										ShowCookBook();
									}
								}
								else
								{
									// The flag lives in the proxy so OnClickSpriteButtonShow can
									// ignore taps while the mask is up.
									_houseProxy.hasOpenClickMask = false;
									_view.ClickMask.SetActive(false);
								}
							}
							else
							{
								_houseProxy.hasOpenClickMask = true;
								_view.ClickMask.SetActive(true);
							}
						}
						else if (args.Length > 1)
						{
							AppCore.Facade.SendNotification("hlhousespritecmds_destroy_target_scene_sprite", args[1]);
							_spriteOptionBarWidget.PutSuccessCallback(args[3] as HlSpriteOptionItemWidget, args);
						}
						else
						{
							_spriteOptionBarWidget.PutSuccessCallback(args[0] as HlSpriteOptionItemWidget, null);
						}
					}
					else
					{
						AppCore.Facade.SendNotification("hlhousespritecmds_destroy_target_scene_sprite", args[1]);
						_spriteOptionBarWidget.ResetSpriteToUiBar((string)args[0], (string)args[1], (bool)args[2]);
					}
				}
				else
				{
					ShowSpriteBarGuide();
				}
			}
			else
			{
				FirstInitSpriteBar(args);
			}
		}

		public override void OnInitData()
		{
			// Handlers that read _houseProxy rely on this having run first.
			_view.SpriteButton_Button.onClick.AddListener(OnClickSpriteButtonShow);
			_view.SpriteButton_Button.enabled = true;
			_houseProxy = AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy");
		}

		/// <summary>
		/// Locks camera drag and raises the mask, which this mediator's own handler records in the
		/// proxy. It then removes the show listener so repeated taps during the slide do nothing.
		/// ShowSpriteBar's tween completion attaches the hide listener and drops the mask.
		/// </summary>
		private void OnClickSpriteButtonShow()
		{
			if (!_houseProxy.hasOpenClickMask)
			{
				_houseProxy.HouseCameraWidget.SetForceIgnoreDragCameraState(true);
				AppCore.Facade.SendNotification("homelandcmds_show_click_mask");
				AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").ForceEndAllInput();
				Input.multiTouchEnabled = false;
				AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").isOpenUiContainer = true;
				_view.SpriteButton_Button.onClick.RemoveListener(OnClickSpriteButtonShow);
				ShowSpriteBar();
				Audio.Voice.Play("homeland.seg/audio/voice/vjld03001.ogg", false);
				AppCore.Facade.SendNotification("homelandcmds_hide_flower_title");
			}
		}

		private void OnClickSpriteButtonHide()
		{
			AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").isOpenUiContainer = false;
			// Stops the outside-tap check before the bar slides away.
			GameObjectExtensions.UnHandleUpdateEvent(_view.SpriteButton, Update);
			_view.SpriteButton_Button.onClick.RemoveListener(OnClickSpriteButtonHide);
			HideSpriteBar();
			AppCore.Facade.SendNotification("homelandcmds_show_flower_title");
			Input.multiTouchEnabled = true;
			_houseProxy.HouseCameraWidget.SetForceIgnoreDragCameraState(false);
		}

		private async void FirstInitSpriteBar(object[] args)
		{
			// The bar is built only past five collected sprites; with exactly 5 nothing loads and
			// the button stays in its current state.
			if (AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlGetGotSpriteCount() > 5)
			{
				IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("homeland.seg/prefab/hlspriteoptionbar.prefab", Token);
				// Stops if the load failed or the mediator was destroyed while awaiting.
				if (!res.IsLoaded || base.Destroyed)
				{
					return;
				}
				RectTransform rectTransform = _view.transform.Find("SafeArea").GetComponent<RectTransform>();
				// The bar goes under the window layer, not under this view, and moving it to first
				// sibling draws it behind the layer's other windows.
				_spriteOptionBarWidget = AddWidget<HlSpriteOptionBarWidget>(UnityEngine.Object.Instantiate(res.Result, AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer)).transform);
				_spriteOptionBarWidget.transform.SetAsFirstSibling();
				_spriteOptionBarWidget.SetContainerParent(_view.SpriteButtonMove.transform, new Vector2(50f, 84.5f));
				// The safe area's left offset is passed on to the bar. The completion callback
				// records the button's rest position, shows the button and tries the guide.
				// SuppressCancellationThrow keeps a cancelled Token from throwing.
				await _spriteOptionBarWidget.InitBar(SpriteOptionType.精灵之家, rectTransform.offsetMin.x, args, delegate
				{
					XPI.Log.Info("UI选择栏初始化结束");
					_oriSpriteButtonPos = _view.SpriteButton.transform.position;
					_view.SpriteButton.SetActive(true);
					ShowSpriteBarGuide();
				}).SuppressCancellationThrow();
			}
		}

		private void ShowSpriteBarGuide()
		{
			// The guide notification can arrive before the bar exists; the inactive button makes
			// that call a no-op.
			if (!_view.SpriteButton.activeSelf)
			{
				return;
			}
			if (!AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlHasSpriteBarGuide() && !_houseProxy.isFirstInGuide)
			{
				_isInGuide = true;
				AppCore.UI.Show(UIs.WndGuide);
				AppCore.Facade.SendNotification("appcmd_show_click_guide", _view.SpriteButton.transform.position);
				// Any primary press anywhere on screen completes the guide, not just a tap on the
				// button.
				GameObjectExtensions.HandleUpdateEvent(_view.SpriteButton.gameObject, UpdateGuideCheck);
				_loopGuideVoiceCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, LoopGuideVoiceCor());
			}
		}

		/// <summary>
		/// Plays the clip, waits its length, then repeats with a 3 s gap. A 2 s clip starts at 0 s,
		/// 5 s, 10 s and so on.
		/// </summary>
		private IEnumerator LoopGuideVoiceCor()
		{
			yield return Coro.Wait(Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01188.ogg", false).Length);
			while (true)
			{
				yield return Coro.Wait(3f);
				yield return Coro.Wait(Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01188.ogg", false).Length);
			}
		}

		private void CompleteGuide()
		{
			if (!_isInGuide)
			{
				return;
			}
			_isInGuide = false;
			AppCore.Facade.SendNotification("appcmd_hide_click_guide");
			AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlCompleteSpriteBarGuide();
			if (_loopGuideVoiceCor != null)
			{
				SGlobal.CurrentScene.Coroutine.Remove(_loopGuideVoiceCor);
			}
			// The bool cast is Unity's check that the object has not been destroyed.
			if ((bool)_view.SpriteButton)
			{
				GameObjectExtensions.UnHandleUpdateEvent(_view.SpriteButton.gameObject, UpdateGuideCheck);
			}
		}

		private void UpdateGuideCheck()
		{
			if (Input.GetMouseButtonDown(0))
			{
				CompleteGuide();
			}
		}

		private void ShowSpriteBar()
		{
			if (!_isOpen)
			{
				_isOpen = true;
				// The bar state change and the button slide both take 0.25 s so they move
				// together.
				_spriteOptionBarWidget.SetShowSpriteBarState(0.25f);
				Transform oriParent = _view.SpriteButtonMove.transform;
				// SetLink ties the tween to the holder's GameObject, so destroying it kills the
				// tween.
				oriParent.DOMove(_view.ButtonLeftEdge.transform.position, 0.25f).SetEase(Ease.Linear)
					.OnComplete(delegate
					{
						_view.SpriteButton_Button.onClick.AddListener(OnClickSpriteButtonHide);
						if (_mainCamera == null)
						{
							_mainCamera = AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").mainCamera;
						}
						GameObjectExtensions.HandleUpdateEvent(_view.SpriteButton, Update);
						AppCore.Facade.SendNotification("homelandcmds_hide_click_mask");
					}).SetLink(oriParent.gameObject);
			}
		}

		/// <summary>
		/// Closes the bar on a tap outside it. The editor reads the mouse and devices read touches.
		/// A tap is ignored while a sprite is being dragged, when it lands over UI, or when a
		/// 1000-unit ray hits an object whose name contains the scene sprite marker. Any other tap
		/// hides the bar.
		/// </summary>
		private void Update()
		{
			if (XPI.Sys.Info.IsEditor)
			{
				if (!Input.GetMouseButtonDown(0))
				{
					return;
				}
				if (_houseProxy.CheckHasSpriteOnDrag())
				{
					return;
				}
				if (ChineseCharacterUtility.IsPointerOverUIObject())
				{
					return;
				}
				_ray = _mainCamera.ScreenPointToRay(Input.mousePosition);
				_hits = Physics.RaycastAll(_ray, 1000f);
				for (int i = 0; i < _hits.Length; i++)
				{
					if (_hits[i].transform.name.Contains("场景精灵检测"))
					{
						return;
					}
				}
				OnClickSpriteButtonHide();
				return;
			}
			foreach (Touch touch in Input.touches)
			{
				if (touch.phase != TouchPhase.Began)
				{
					return;
				}
				if (_houseProxy.CheckHasSpriteOnDrag())
				{
					return;
				}
				if (ChineseCharacterUtility.IsPointerOverUIObject(touch))
				{
					return;
				}
				_ray = _mainCamera.ScreenPointToRay(Input.mousePosition);
				_hits = Physics.RaycastAll(_ray, 1000f);
				for (int i = 0; i < _hits.Length; i++)
				{
					if (_hits[i].transform.name.Contains("场景精灵检测"))
					{
						return;
					}
				}
				OnClickSpriteButtonHide();
			}
		}

		private void HideSpriteBar()
		{
			// Without this guard a second hide would add the show listener twice.
			if (!_isOpen)
			{
				return;
			}
			_isOpen = false;
			_spriteOptionBarWidget.SetHideSpriteBarState(0.25f);
			Transform oriParent = _view.SpriteButtonMove.transform;
			oriParent.DOMove(_oriSpriteButtonPos, 0.25f).SetEase(Ease.Linear).OnComplete(delegate
			{
				_view.SpriteButton_Button.onClick.AddListener(OnClickSpriteButtonShow);
			})
				.SetLink(oriParent.gameObject);
		}

		/// <summary>
		/// The mask, camera lock and input stop run before the _isOpen check, so they also happen
		/// when the bar is open and the method returns early.
		/// </summary>
		private async void ShowCookBook()
		{
			AppCore.Facade.SendNotification("homelandcmds_show_click_mask");
			AppCore.Facade.SendNotification("hlhousecameracmds_open_camera_lock_state", "ShowCookBook");
			AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").ForceEndAllInput();
			Input.multiTouchEnabled = false;
			if (_isOpen)
			{
				return;
			}
			_isOpen = true;
			AppCore.Facade.SendNotification("appcmd_hide_back");
			_view.CookBookMask.SetActive(true);
			// The book is loaded and initialised once, then reused on later opens.
			if (_cookBookWidget == null)
			{
				IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("homelandspritehouse.seg/prefab/厨房/食谱.prefab", Token);
				if (base.Destroyed || !res.IsLoaded)
				{
					return;
				}
				_cookBookWidget = AddWidget<HlHouseCookBookWidget>(UnityEngine.Object.Instantiate(res.Result).transform);
				_cookBookWidget.InitBook();
				_cookBookWidget.SetCloseCallback(HideCooKBook);
			}
			_cookBookWidget.ShowBook();
			// Moving the view to last sibling draws it, and its CookBookMask, above sibling UI.
			_view.transform.SetAsLastSibling();
			AppCore.Facade.SendNotification("homelandcmds_hide_click_mask");
		}

		/// <summary>
		/// Undoes ShowCookBook. The camera unlock uses the same "ShowCookBook" key as the lock.
		/// </summary>
		private void HideCooKBook()
		{
			_isOpen = false;
			_view.CookBookMask.SetActive(false);
			_cookBookWidget.HideBook();
			AppCore.Facade.SendNotification("appcmd_show_back");
			Input.multiTouchEnabled = true;
			AppCore.Facade.SendNotification("hlhousecameracmds_close_camera_lock_state", "ShowCookBook");
		}

		public override void OnInitWidget()
		{
		}

		protected override void OnRegistered()
		{
		}

		protected override void OnRemoved()
		{
			// Drops whichever of the show and hide handlers is currently attached.
			_view.SpriteButton_Button.onClick.RemoveAllListeners();
		}
	}
}
