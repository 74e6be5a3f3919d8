/*
 * A piece of rubbish the player drags once. InitRubbish places it and scales it to 1 over 0.125 s,
 * and dragging is switched on only when that scale ends. A press starts input and calls the down
 * callback. A release ends input, turns dragging off for good and calls the up callback.
 * ChangeLayer moves it to the UI camera at the same screen spot.
 */
using System;
using DG.Tweening;
using UnityEngine.EventSystems;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseRubbishWidget : HlHouseToolBaseWidget
    {
        private Action _clickDownCallback;
        private Action _clickUpCallback;

        public void InitRubbish(UnityEngine.Vector3 pos,
            Action clickDownCallback ,Action clickUpCallback)
        {
            _dragTrans = transform;
            // The world position is set before the scale tween, so the rubbish grows in place.
            _dragTrans.position = pos;
            _clickDownCallback = clickDownCallback;
            _clickUpCallback = clickUpCallback;
            _dragTrans.DOScale(1, 0.125f).OnComplete(() =>
            {
                InitNormalData();
                SetIsCanDrag(true);
            }).SetLink(gameObject);
        }
        
        protected override void ClickDown(PointerEventData data)
        {
            base.ClickDown(data);
            // base.ClickDown runs even when this check turns the press away.
            if (!CheckIsCanInteractive())
            {
                return;
            }
            StartInput();
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
            _isClicking = true;
            _clickDownCallback?.Invoke();
        }
        
        protected override void ClickUp(PointerEventData data)
        {
            base.ClickUp(data);
            if (_isClicking)
            {
                EndInput();
                _isClicking = false;
                // After one release the rubbish can never be dragged again.
                SetIsCanDrag(false);
                _clickUpCallback?.Invoke();
            }
        }

        public void ChangeLayer()
        {
            // Layer 5 is Unity's built-in UI layer.
            ChineseCharacterUtility.ChangeLayer(_dragTrans, 5);
            // Converts world to main-camera screen point, then to UI-camera world, so the rubbish
            // stays on the same screen pixel when the UI camera draws it. The 500 scale sizes it
            // for the UI camera's space.
            var mainCameraPos =
                AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").mainCamera.WorldToScreenPoint(transform.position);
            var uiCameraPos = AppCore.UI.UICamera.ScreenToWorldPoint(mainCameraPos);
            transform.position = uiCameraPos;
            transform.localScale = UnityEngine.Vector3.one * 500f;
        }

        protected HlHouseRubbishWidget(UnityEngine.Transform transform) : base(transform)
        {
        }
    }
}
