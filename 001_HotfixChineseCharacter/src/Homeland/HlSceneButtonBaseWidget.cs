/*
 * Gives a scene button a lighter press effect. It scales to 1.1x on pointer down, and on pointer
 * up it restores the scale and invokes the click callback. Both steps are gated by a flag that
 * defaults to false, so the button ignores input until SetIsCanClick(true) is called. Unlike the
 * click widget, it has no debounce, no movement threshold and no pause handling.
 */
using DG.Tweening;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSceneButtonBaseWidget : BaseWidget
    {
        private UGUIEventHandleData _clickDownData;
        private UGUIEventHandleData _clickUpData;
        
        private Vector3 _oriScale;
    
        /// <summary>
        /// This defaults to false, so input is ignored until SetIsCanClick(true) is called.
        /// </summary>
        private bool _isCanClick;

        private System.Action _clickCallback;

        private BoxCollider _boxCollider;
        
        protected HlSceneButtonBaseWidget(Transform transform) : base(transform)
        {
            
        }
        
        protected override void Initialize()
        {
            base.Initialize();
            _clickDownData = new UGUIEventHandleData(UGUIEventName.PointerDown, ClickDown);
            _clickUpData = new UGUIEventHandleData(UGUIEventName.PointerUp, ClickUp);
            gameObject.HandleUGUIEvent(_clickDownData);
            gameObject.HandleUGUIEvent(_clickUpData);
            _oriScale = transform.localScale;
            // SetBoxCollider relies on a BoxCollider sitting on this same object.
            _boxCollider = transform.GetComponent<BoxCollider>();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleUGUIEvent(_clickDownData);
            gameObject.UnHandleUGUIEvent(_clickUpData);
        }

        public void SetIsCanClick(bool isCanClick)
        {
            _isCanClick = isCanClick;
        }

        public void SetBoxCollider(bool isEnable)
        {
            _boxCollider.enabled = isEnable;
        }

        public void SetClickCallback(System.Action clickCallback)
        {
            _clickCallback = clickCallback;
        }

        public void ShowButton()
        {
            gameObject.SetActive(true);
        }
        
        public void HideButton()
        {
            gameObject.SetActive(false);
        }

        protected virtual void ClickDown(PointerEventData data)
        {
            if (!_isCanClick)
            {
                return;
            }
            
            transform.DOScale(_oriScale * 1.1f, 0.125f).SetLink(gameObject);
        }
        
        protected virtual void ClickUp(PointerEventData data)
        {
            if (!_isCanClick)
            {
                return;
            }
            
            // There is no distance check, so pressing, dragging away and releasing still fires the
            // callback. The only requirement is that clicking is enabled at release time.
            transform.DOScale(_oriScale, 0.125f).SetLink(gameObject);
            _clickCallback?.Invoke();
        }
    }
}
