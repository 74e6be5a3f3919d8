/*
 * Scales an object up and down as it moves along world x through a passage. The object grows from
 * zero to full size between startEndX.x and startShowAndHideX.x, stays full size, then shrinks
 * between startShowAndHideX.y and startEndX.y. After that it is moved back to startEndX.x to go
 * through again. Something else must do the movement. Init registers Update to run every frame,
 * and isUpdate gates it. The start-hide callback fires once per pass when shrinking begins, and
 * the start callback fires when the object wraps back. The axis or axes that shrink are chosen by
 * scaleDir.
 */
using UnityEngine;
using System;
using DG.Tweening;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    /// <summary>
    /// 通过拱门物体控制组件
    /// </summary>
    public class PassThroughItemControl_Widget : BaseWidgetWithSObject
    {
        /// <summary>
        /// 动的岸的transform
        /// </summary>
        public Transform moveTrans;

        //X轴上，开始出现时极限值、结束时极限值、缩小开始位置、缩小结束位置
        public Vector2 startEndX = new Vector2(3.7f, -3.7f);

        /// <summary>
        /// The x value is where growing ends and the y value is where shrinking starts. Both lie
        /// between the two startEndX values.
        /// </summary>
        public Vector2 startShowAndHideX = new Vector2(3f, -3.1f);

        //物体缩小方向
        public ScaleDiraction scaleDir;

        /// <summary>
        /// 动的物体初始父物体
        /// </summary>
        public Transform oriParent;

        /// <summary>
        /// 是否开始移动
        /// </summary>
        public bool isUpdate;

        /// <summary>
        /// 是否是显示状态
        /// </summary>
        public bool isShowing;

        //下面的物体消失时的缩放距离
        protected Vector2 _showAndHideDis;

        private Action<PassThroughItemControl_Widget> _onStart;

        private Action<PassThroughItemControl_Widget> _onStartHide;

        /// <summary>
        /// Set when shrinking begins and cleared at the wrap, so the start-hide callback fires only
        /// once per pass.
        /// </summary>
        private bool _isInveked = false;

        /// <summary>
        /// 0 means full size and 1 means fully shrunk. DoScale turns this into a scale of 1 - rate.
        /// </summary>
        protected float _rate;

        protected bool _isRight;

        public void Init()
        {
            if (moveTrans == null)
                moveTrans = transform;
            oriParent = transform.parent;
            // True when the start x is not less than the end x, as with the defaults 3.7 → -3.7.
            // In that case the object runs toward decreasing x.
            _isRight = (startEndX.x >= startEndX.y) ? true : false;
            // With the defaults this gives (3.7 - 3, -3.1 - (-3.7)) = (0.7, 0.6), the lengths of
            // the grow zone and the shrink zone.
            _showAndHideDis = new Vector2(startEndX.x - startShowAndHideX.x, startShowAndHideX.y - startEndX.y);
            // The registration handle is not kept, so nothing here cancels this per-frame call.
            ChineseCharacterUtility.AddUpdate(RefSObject, Update);
        }

        /// <summary>
        /// 回到初始父物体上
        /// </summary>
        public void ReturnParent()
        {
            moveTrans.SetParent(oriParent);
        }

        public void SetCallbacks(Action<PassThroughItemControl_Widget> onStart, Action<PassThroughItemControl_Widget> onStartHide)
        {
            _onStartHide = onStartHide;
            _onStart = onStart;
        }

        /// <summary>
        /// The visible state is split on isShowing: while shown, only the shrink zone at the far
        /// end is checked; while hidden, the grow zone at the start is checked.
        /// </summary>
        protected void Update(float t)
        {
            if (!isUpdate)
                return;

            if (isShowing)
            {
                if (_isRight)
                {
                    if (moveTrans.position.x < startShowAndHideX.y)
                    {
                        if (!_isInveked)
                        {
                            _onStartHide?.Invoke(this);
                            _isInveked = true;
                        }
                        // With the defaults, x = -3.4 gives (-3.1 - (-3.4)) / 0.6 = 0.5, so the
                        // object is at half scale.
                        _rate = (startShowAndHideX.y - moveTrans.position.x) / _showAndHideDis.y;
                        // Reaching the end limit sets the rate to 1. It also hides the object,
                        // moves it back to the start x and then fires the start callback.
                        if (moveTrans.position.x <= startEndX.y)
                        {
                            _rate = 1;
                            isShowing = false;
                            moveTrans.position = new Vector3(startEndX.x, moveTrans.position.y, moveTrans.position.z);
                            _isInveked = false;
                            _onStart?.Invoke(this);
                        }
                    }
                }
                else
                {
                    if (moveTrans.position.x > startShowAndHideX.y)
                    {
                        if (!_isInveked)
                        {
                            _onStartHide?.Invoke(this);
                            _isInveked = true;
                        }
                        // For travel toward increasing x, both the numerator and the zone length
                        // are negative, so the rate is still positive. For example, with start
                        // -3.7, end 3.7 and zone point 3.1, x = 3.4 gives (3.1 - 3.4) / -0.6 =
                        // 0.5.
                        _rate = (startShowAndHideX.y - moveTrans.position.x) / _showAndHideDis.y;
                        if (moveTrans.position.x >= startEndX.y)
                        {
                            _rate = 1;
                            isShowing = false;
                            moveTrans.position = new Vector3(startEndX.x, moveTrans.position.y, moveTrans.position.z);
                            _isInveked = false;
                            _onStart?.Invoke(this);
                        }
                    }
                }
                // Before the shrink zone, _rate keeps its last value, which is 0 from the grow
                // phase, so the object stays full size.
                DoScale(_rate);
            }
            else
            {
                if (_isRight)
                {
                    if (moveTrans.position.x > startShowAndHideX.x)
                    {
                        // With the defaults, x = 3.35 gives (3.35 - 3) / 0.7 = 0.5, which is half
                        // scale. At x = 3.7 the rate is 1 and the scale is 0.
                        _rate = (moveTrans.position.x - startShowAndHideX.x) / (_showAndHideDis.x);
                    }
                    else if (!isShowing && moveTrans.position.x <= startShowAndHideX.x)
                    {
                        // Passing the grow point locks in full size and switches to the shown
                        // state, where the shrink check takes over.
                        _rate = 0;
                        isShowing = true;
                    }
                }
                else
                {
                    if (moveTrans.position.x < startShowAndHideX.x)
                    {
                        _rate = (moveTrans.position.x - startShowAndHideX.x) / (_showAndHideDis.x);
                    }
                    else if (!isShowing && moveTrans.position.x >= startShowAndHideX.x)
                    {
                        _rate = 0;
                        isShowing = true;
                    }
                }
                DoScale(_rate);
            }
        }


        /// <summary>
        /// 缩放
        /// </summary>
        /// <param name="rate"></param>
        protected void DoScale(float rate)
        {
            // A rate above 1, as when x lies beyond the start limit, is clamped to a scale of 0.
            float value = 1 - rate;
            if (value < 0)
                value = 0;

            switch (scaleDir)
            {
                case ScaleDiraction.All:
                    moveTrans.localScale = Vector3.one * value;
                    break;
                case ScaleDiraction.X:
                    moveTrans.localScale = new Vector3(value, 1, 1);
                    break;
                case ScaleDiraction.Y:
                    moveTrans.localScale = new Vector3(1, value, 1);
                    break;
                case ScaleDiraction.Z:
                    moveTrans.localScale = new Vector3(1, 1, value);
                    break;
                default:
                    // Any other direction value returns without changing the scale.
                    return;
            }
        }

        //找元素赋值的初始化找元素函数
        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected PassThroughItemControl_Widget(Transform transform) : base(transform)
        {
        }

    }
}
