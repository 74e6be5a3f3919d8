/*
 * Pooled widget base that keeps a recycle callback chain; Recycle hands the widget to those
 * callbacks, and ResetItem clears them.
 */
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class ItemInPoolBaseWidget : BaseWidgetWithSObject
    {
        private Action<ItemInPoolBaseWidget> _onRecycle;
        
        // 对象池回收行为的代理
        public void AddRecycleCallback(Action<ItemInPoolBaseWidget> onRecycle)
        {
            // Removing before adding keeps a handler from being registered twice when the same
            // delegate is passed again.
            _onRecycle -= onRecycle;
            _onRecycle += onRecycle;
        }
        
        protected ItemInPoolBaseWidget(Transform transform) : base(transform)
        {
        }
        
        // Init 函数和回收函数中一定要重置滚动参数
        public virtual void ResetItem()
        {
            _onRecycle = null;
        }

        public virtual void Recycle()
        {
            _onRecycle?.Invoke( this );
        }
    }
}
