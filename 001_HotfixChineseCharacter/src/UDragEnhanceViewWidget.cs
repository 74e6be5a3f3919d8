/*
 * Turns drag events on its game object into movement of an EnhanceScrollViewWidget. Each drag
 * passes the pointer delta to OnDragEnhanceViewMove, and the end of a drag calls
 * OnDragEnhanceViewEnd. Nothing moves until SetScrollView supplies the target view.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter
{
    public class UDragEnhanceViewWidget : BaseWidget
    {

        protected UDragEnhanceViewWidget(Transform trans) : base(trans)
        {
        }

        private EnhanceScrollViewWidget _enhanceScrollView;

        protected override void Initialize()
        {
            base.Initialize();
            gameObject.HandleOnDrag(OnDrag);
            gameObject.HandleOnEndDrag(OnEndDrag);
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleOnDrag(OnDrag);
            gameObject.UnHandleOnEndDrag(OnEndDrag);
        }

        public void SetScrollView(EnhanceScrollViewWidget view)
        {
            this._enhanceScrollView = view;
        }
        
        public void OnDrag(object o)
        {
            // Payloads that are not PointerEventData are ignored, as are drags that arrive before
            // a view is set.
            var eventData = o as PointerEventData;
            if (_enhanceScrollView != null && eventData != null)
            {
                _enhanceScrollView.OnDragEnhanceViewMove(eventData.delta);
            }
        }
        
        public void OnEndDrag(object o)
        {
            var eventData = o as PointerEventData;
            if (_enhanceScrollView != null && eventData != null)
            {
                _enhanceScrollView.OnDragEnhanceViewEnd();
            }
        }
    }
}
