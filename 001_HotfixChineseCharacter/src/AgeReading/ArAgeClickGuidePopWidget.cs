/*
 * Implements a guide pop-up that ignores pointer clicks on itself. Once StartCheckClick runs, it
 * polls every frame for a new left mouse press or a first touch beginning anywhere on screen, then
 * calls the success callback set by InitGuidePop. Clicks are turned off in Initialize. On dispose,
 * the per-frame handler is removed only if checking was started.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArAgeClickGuidePopWidget : ArNormalClickBaseWidget
    {
        private bool _isInCheckClick = false;
        private Action _clickSuccess;
        
        protected ArAgeClickGuidePopWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            SetIsCanClick(false);
        }

        public void InitGuidePop(Action clickSuccess)
        {
            _clickSuccess = clickSuccess;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_isInCheckClick)
            {
                gameObject.UnHandleUpdateEvent(UpdateCheck);
            }
        }

        public void StartCheckClick()
        {
            _isInCheckClick = true;
            gameObject.HandleUpdateEvent(UpdateCheck);
        }

        private void UpdateCheck()
        {
            // Checks each frame on which a new press begins, so the callback can run more than
            // once while checking is active. Only touch index 0 is checked.
            if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
            {
                _clickSuccess?.Invoke();
            }
        }

        protected override void OnClickAction(PointerEventData data)
        {
            base.OnClickAction(data);
        }
    }
}
