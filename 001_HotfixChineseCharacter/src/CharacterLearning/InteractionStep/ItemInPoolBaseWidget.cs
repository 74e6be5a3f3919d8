/*
 * Pooled item that hands itself back through a recycle callback.
 */
using System;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    public class ItemInPoolBaseWidget : BaseWidgetWithSObject
    {
        private Action<ItemInPoolBaseWidget> _onRecycle;
        protected ItemInPoolBaseWidget(Transform transform) : base(transform) { }

        public void AddRecycleCallback(Action<ItemInPoolBaseWidget> onRecycle)
        {
            // Removing before adding keeps at most one registration per delegate, so repeated
            // calls don't invoke it twice.
            _onRecycle -= onRecycle;
            _onRecycle += onRecycle;
        }

        public virtual void ResetItem()
        {
            // Drops all recycle callbacks.
            _onRecycle = null;
        }

        public virtual void Recycle()
        {
            _onRecycle?.Invoke(this);
        }
    }
}
