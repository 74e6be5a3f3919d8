/*
 * Handles a wheelbarrow object in the supermarket scene that works in one of two modes depending
 * on _isLock. While locked, a tap that moves at most 30 screen pixels plays a short scale pulse
 * and then opens the wheelbarrow question flow through notifications, and it does this only once,
 * guarded by isQuestion. While unlocked, the object can be dragged. On release, a raycast looks
 * for a hit whose name contains "WheelBarrowAndSprite", reports that object's index to change its
 * look, and locks again. Press and drag share the _isClicking and _isDraging flags, so the setup
 * step runs once per gesture. Init must run before any input, because it finds _lockGo and
 * _shadow, which later calls use.
 */
using System;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;
using Cysharp.Threading.Tasks;
using static Hotfix.Audio;
using DG.Tweening;
using App.Main;

namespace Hotfix.ChineseCharacter.Homeland
{
	public class HlSuperMarketSceneWheelBarrowWidget : HlToolBaseWidget
	{
		/// <summary>
		/// Set to true on the first accepted locked tap and never cleared in this class, so later
		/// locked taps return early.
		/// </summary>
		public bool isQuestion;
		private  bool _isLock;
		private GameObject _lockGo;
		/// <summary>
		/// Screen position at press time. UpOrEndDrag compares it with the release position to tell
		/// a tap from a drag while locked.
		/// </summary>
		private Vector3 _downPos;
		private HlSuperMarketProxy _superMarketProxy;
		/// <summary>
		/// Sent with the hit wheelbarrow's index in the change-look notification.
		/// </summary>
		private int _typeNum;
		
		private GameObject _shadow;

		protected HlSuperMarketSceneWheelBarrowWidget(Transform transform) : base(transform)
		{
		}

		/// <summary>
		/// Fetched lazily. InitNormalData reads it, which also fills _superMarketProxy; UpOrEndDrag
		/// later reads that field directly.
		/// </summary>
		public HlSuperMarketProxy SuperMarketProxy
		{
			get
			{
				if (_superMarketProxy == null)
				{
					_superMarketProxy = AppCore.Facade.GetProxy<HlSuperMarketProxy>("HlSuperMarketProxy");
				}

				return _superMarketProxy;
			}
		}

		public void Init(int typeIndex)
		{
			_typeNum = typeIndex;
			// A zero duration makes the return moves in RemoveDragState instant.
			_removeTime = 0;
			_lockGo = BaseView.FindObject("Lock", transform);
			// _lockGo must already be found, because SetIsLock(true) shows it.
			SetIsLock(true);
			InitNormalData();
			// Expects the shadow at the third child of the first child; HideShadow and ShowShadow
			// use it without a null check.
			_shadow = transform.GetChild(0).GetChild(2).gameObject;
		}

		protected override void InitNormalData()
		{
			base.InitNormalData();
			_mainCamera = SuperMarketProxy.mainCamera;
			// The drag plane faces the camera's forward direction and passes through the drag
			// transform's starting position.
			_dragPlane = new Plane(_mainCamera.transform.forward, _dragTrans.position);
			_inputControl = new HlSuperMarketInputControl();
			// Only the drag and force-end callbacks are registered; the other two slots are null.
			_inputControl.SetInputCallback(_dragTrans.name, null, OnDrag, null, ForceEndInputCallback);
			_isCanDrag = true;
		}

		/// <summary>
		/// Unlocking hides the lock, plays the effect and sound, and blocks dragging for 1.43 s
		/// before enabling it and hiding the effect. Locking only shows the lock object. The method
		/// is async void, so callers do not wait for it.
		/// </summary>
		public async void SetIsLock(bool isLock)
		{
			_isLock = isLock;

			if (!isLock)
			{
				_lockGo.SetActive(false);
				EffectPlayer.Play("购物车解锁效果");
				_isCanDrag = false;
				Sound.Play("homelandsupermarket.seg/audio/sound/sfxcgjld07014.ogg");
				// Cancellation is suppressed, so a cancelled wait falls through to the disposal
				// check instead of throwing.
				await UniTask.DelaySeconds(1.43f, cancellationToken: _token).SuppressCancellationThrow();
				if (IsDisposed)
				{
					return;
				}

				_isCanDrag = true;
				EffectPlayer.Hide("购物车解锁效果");
			}

			_lockGo.SetActive(isLock);
		}

		protected override void SetDragState()
		{
			base.SetDragState();
			SuperMarketProxy.SetSceneObjDragEdgeCallback(_inputControl.InputName, InEdgeCallback, false);
		}


		protected override void ClickDown(PointerEventData data)
		{
			if (!CheckIsCanInteractive())
			{
				return;
			}

			// Marks the press path so a following BeginDrag skips the setup step that has already
			// run.
			_isClicking = true;
			DownOrBeginDrag(data);
		}

		protected override void BeginDrag(PointerEventData data)
		{
			if (!CheckIsCanInteractive())
			{
				return;
			}

			if (_isClicking)
			{
				_isClicking = false;
			}
			else
			{
				DownOrBeginDrag(data);
			}

			_isDraging = true;
		}

		private void DownOrBeginDrag(PointerEventData data)
		{
			_downPos = data.position;
			// While locked, only the press position is kept; drag state and the shadow stay as
			// they are.
			if (_isLock)
				return;
			SetDragState();
			HideShadow();
		}

		protected override void OnDragAction(Vector3 pos)
		{
			if (_isLock)
				return;
			if (CheckIsCanInteractive() && _isDraging)
			{
				transform.position = GetPosition(pos);
			}
		}

		protected override void EndDrag(PointerEventData data)
		{
			if (!CheckIsCanInteractive())
			{
				return;
			}

			if (_isDraging)
			{
				_isDraging = false;
				UpOrEndDrag(data);
			}
		}

		protected override void ClickUp(PointerEventData data)
		{
			if (!CheckIsCanInteractive())
			{
				return;
			}

			if (_isClicking)
			{
				_isClicking = false;
				UpOrEndDrag(data);
			}
		}

		private void UpOrEndDrag(PointerEventData data)
		{
			// Locked and moved more than 30 px counts as a drag and is ignored. For example, a
			// press at (100,100) and a release at (130,120) are about 36 px apart, so nothing
			// happens.
			if (_isLock && Vector3.Distance(_downPos, data.position) > 30)
				return;
			if (_isLock)
			{
				if(isQuestion)
					return;
				
				// The object scales up to _oriScale * _dragScale over 0.125 s, then back over
				// 0.125 s after a 0.125 s delay. The question is opened only when the second tween
				// completes.
				_dragTrans.DOScale(_oriScale * _dragScale, 0.125F).SetLink(_dragTrans.gameObject);
				_dragTrans.DOScale(_oriScale, 0.125F).SetLink(_dragTrans.gameObject).SetDelay(0.125F).OnComplete((() =>
				{
					SuperMarketProxy.ForceEndAllInput();
					AppCore.Facade.SendNotification("hlsupermarketcameracmds_open_camera_lock_state", "点击答题按钮 ClickPopToQuestion");
					AppCore.Facade.SendNotification("homelandquestioncmds_click_pop_to_question", 0, QuestionMachineType.WheelBarrow);
				}));
				// Set at once, before the pulse ends, so a second tap during the 0.25 s animation
				// is ignored.
				isQuestion = true;
				AppCore.Facade.SendNotification("hlsupermarketspritecmds_pause_sprite_move");
				Sound.Play("homelandsupermarket.seg/audio/sound/sfxcgjld07005.ogg");
			}
			else
			{
				// RaycastAll returns every hit along the ray from the release point. The first one
				// whose name matches wins.
				_ray = _superMarketProxy.mainCamera.ScreenPointToRay(data.position);
				_hits = Physics.RaycastAll(_ray);
				bool isSuccess = false;
				for (var i = 0; i < _hits.Length; i++)
				{
					if (null != _hits[i].transform && _hits[i].transform.name.Contains("WheelBarrowAndSprite"))
					{
						// Takes the second underscore-separated part of the name, so a name like
						// A_3 gives 3.
						var index = _hits[i].transform.name.Split("_")[1].ToInt();
						AppCore.Facade.SendNotification("hlsupermarketspritecmds_change_wheel_barrow_out_look", index,
							_typeNum);
						// A successful drop relocks the wheelbarrow; its lock object shows again.
						SetIsLock(true);
						isSuccess = true;
						break;
					}
				}
				// The shadow comes back whether or not the drop hit anything.
				ShowShadow();
				RemoveDragState(isSuccess);
			}
		}

		/// <summary>
		/// Replaces the base behaviour without calling it. Both branches stop tweens and move back
		/// to _oriLocalPos. Failure restores _oriScale. Success collapses the scale to zero and
		/// grows it to 1 over 0.3 s, with dragging disabled until that finishes.
		/// </summary>
		protected override void RemoveDragState(bool isSuccess)
		{
			EndInput();
			ResetDragLayer();
			RemoveDragEdgCallback();
			if (!isSuccess)
			{
				_dragTrans.DOKill();
				_dragTrans.localScale = _oriScale;
				_dragTrans.DOLocalMove(_oriLocalPos, _removeTime).SetLink(_dragTrans.gameObject);
			}
			else
			{
				_dragTrans.DOKill();
				_dragTrans.DOLocalMove(_oriLocalPos, _removeTime).SetLink(_dragTrans.gameObject);
				_dragTrans.localScale = Vector3.zero;
				_isCanDrag = false;
				_dragTrans.DOScale(1, 0.3f).SetLink(_dragTrans.gameObject)
					.OnComplete((() => { _isCanDrag = true; }));
			}

			// Undoes the edge-callback registration made in SetDragState.
			SuperMarketProxy.RemoveSceneObjDragEdgeCallback(_inputControl.InputName, true);
		}

		private void HideShadow()
		{
			_shadow.SetActive(false);
		}

		private void ShowShadow()
		{
			_shadow.SetActive(true);
		}
	}
}
