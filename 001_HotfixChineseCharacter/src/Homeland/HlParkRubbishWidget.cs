/*
 * A draggable rubbish item. It scales up to full size and only then allows dragging. On press and
 * release it checks whether interaction is allowed and passes the event to callbacks from its
 * owner. ChangeLayer moves it into UI space for display over the interface.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 垃圾组件
    /// </summary>
    public class HlParkRubbishWidget : HlParkToolBaseWidget
    {
        Action _clickDownCallback;
        Action _clickUpCallback;
        /// <summary>
        /// 初始化
        /// </summary>
        public void InitRubbish(Vector3 pos, Action clickDownCallback, Action clickUpCallback)
        {
            _dragTrans = transform;
            _dragTrans.position = pos;
            _clickDownCallback = clickDownCallback;
            _clickUpCallback = clickUpCallback;

            // Drag stays disabled until the 0.125 second scale-up finishes and the normal data is
            // recorded.
            _dragTrans.DOScale(1f, 0.125f).OnComplete(() => { InitNormalData(); SetIsCanDrag(true); }).SetLink(gameObject);
        }

        protected override void ClickDown(PointerEventData data)
        {
            base.ClickDown(data);
            // Presses are ignored while the fish-shadow guide or a click mask is active, and
            // _isClicking stays false.
            if (!CheckIsCanInteractive() || ParkProxy.isInGuideClickFishShadow || ParkProxy.hasOpenClickMask)
                return;
            StartInput();
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);

            _isClicking = true;
            _clickDownCallback?.Invoke();
        }
        protected override void ClickUp(PointerEventData data)
        {
            base.ClickUp(data);
            // Only a press that ClickDown accepted is handled here.
            if (_isClicking)
            {
                EndInput();
                _isClicking = false;
                // Dragging stops after any accepted release, even when the callback below is
                // suppressed because a guide or mask appeared during the press.
                SetIsCanDrag(false);

                if (!CheckIsCanInteractive() || ParkProxy.isInGuideClickFishShadow || ParkProxy.hasOpenClickMask)
                    return;
                _clickUpCallback?.Invoke();
            }
        }

        public void ChangeLayer()
        {
            // Layer 5 is Unity's built-in UI layer. The position is then mapped from the main
            // camera into UI camera space, and the scale of 400 suits that space.
            _dragTrans.ChangeLayer(5);
            var screenPos = AppCore.Facade.GetProxy<HlParkProxy>("HlParkProxy").mainCamera.WorldToScreenPoint(transform.position);
            screenPos = AppCore.UI.UICamera.ScreenToWorldPoint(screenPos);
            transform.position = screenPos;
            transform.localScale = Vector3.one * 400f;
        }

        protected HlParkRubbishWidget(Transform transform) : base(transform) { }
    }
}
