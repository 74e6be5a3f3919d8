/*
 * Turns a horizontal swipe over the page into left or right callbacks. On release it compares the
 * pointer's x position with the press position kept by the base class and calls one callback only
 * when the movement exceeds 10 pixels.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.AgeReading
{
    /// <summary>
    /// 绘本朗读滑动组件
    /// </summary>
    public class ArBookDragControlWidget : ArNormalClickBaseWidget
    {
        private Action _onClickLeftCallback;
        private Action _onClickRightCallback;
        public void SetCallback(Action onClickLeftCallback, Action onClickRightCallback)
        {
            _onClickLeftCallback = onClickLeftCallback;
            _onClickRightCallback = onClickRightCallback;            
        }
        protected override void ClickUp(PointerEventData data)
        {
            base.ClickUp(data);
            // A positive offset means the pointer moved left, e.g. a press at x 300 and a release
            // at 250 give 50 and call the right callback; moves of 10 pixels or less call neither.
            float offset = _downPos.x - data.position.x;
            if (offset > 10)//向右选择
            {
                _onClickRightCallback?.Invoke();
            }    
            else if( offset < -10)//向左选择
            {
                _onClickLeftCallback?.Invoke();
            }
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected ArBookDragControlWidget(Transform transform) : base(transform)
        {
          
        }
    }

}
