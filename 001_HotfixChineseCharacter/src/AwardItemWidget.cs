/*
 * Shows one award in a single-item view that the user closes with a button or steps through by
 * swiping horizontally. InitFinder binds the child objects and wraps the "Award" child in an
 * AwardWidget. Initialize relies on those components: it hooks the close button and a 2D drag
 * handler, and caches the starting anchored position. SetCallbacks must be called before any close
 * click or qualifying drag, because the callbacks are invoked directly.
 */
using System;
using App.Main;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Babybus.Evo.Gestures;

namespace Hotfix.ChineseCharacter
{
	public class AwardItemWidget : BaseWidget
	{
		private Action _closeCallback;
		private Action _dragForwardCallback;
		private Action _dragBackwardCallback;
		private DragEvent2D _dragEvent;
		/// <summary>
		/// Cached at Initialize so the position setters change only x and keep the original y.
		/// </summary>
		private Vector2 _anchoredPos;
		private float _downX;
		public const string AB = "awardencouragement.seg/prefab/awarditem.prefab";
		public RectTransform Self_RectTransform { get; private set; }
		public GameObject Award { get; private set; }
		
		public AwardWidget Award_Widget { get; private set; }
		public GameObject Close { get; private set; }
		public Button Close_Button { get; private set; }

		protected AwardItemWidget(Transform transform) : base(transform)
		{
			
		}
		
		protected override void Initialize()
		{
			base.Initialize();
			Close_Button.onClick.AddListener(OnClickClose);
			_dragEvent = gameObject.OnDrag2D(AppCore.UI.UICanvas, OnDown, OnDrag);
			_dragEvent.SetUpdatePositionState(false);
			_anchoredPos = Self_RectTransform.anchoredPosition;
		}

		public void InitAward(AwardInfo awardInfo, Sprite awardSprite)
		{
			Award_Widget.InitAward(awardInfo, awardSprite);
		}

		public void SetPositionX(float x)
		{
			_anchoredPos.x = x;
			Self_RectTransform.anchoredPosition = _anchoredPos;
		}

		public void MoveToPositionX(float x, float duration)
		{
			// Interaction is switched off for the move and is not restored here; the owner must
			// call SetInteractable(true) afterwards.
			SetInteractable(false);
			_anchoredPos.x = x;
			Self_RectTransform.DOAnchorPos(_anchoredPos, duration).SetLink(gameObject);
		}
		
		public void SetCallbacks(Action close, Action dragForward, Action dragBackward)
		{
			_closeCallback = close;
			_dragForwardCallback = dragForward;
			_dragBackwardCallback = dragBackward;
		}

		public void SetInteractable(bool isInteractable)
		{
			Close_Button.enabled = isInteractable;
			_dragEvent.enabled = isInteractable;
		}

		public void Hide()
		{
			this.gameObject.SetActive(false);
		}
		
		public void Show()
		{
			this.gameObject.SetActive(true);
		}
		
		private void OnDown(DragEvent2D obj)
		{
			_downX = obj.PointerEventData.position.x;
		}

		private void OnDrag(DragEvent2D obj)
		{
			// The threshold is 50 pointer units from the press point. For example, pressing at
			// x=320 and dragging to 400 gives 80, so the forward callback fires. Nothing resets
			// _downX, so every further drag event past the threshold fires again.
			if (obj.PointerEventData.position.x - _downX > 50)
			{
				_dragForwardCallback();
			}
			else if (obj.PointerEventData.position.x - _downX < -50)
			{
				_dragBackwardCallback();
			}
		}

		private void OnClickClose()
		{
			_closeCallback();
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			Self_RectTransform = transform.GetComponent<RectTransform>();
			Award = FindObject("Award", transform);
			Award_Widget = AddWidget<AwardWidget>(Award.transform);
			Close = FindObject("Close", transform);
			Close_Button = Close.GetComponent<Button>();
		}
	}
}
