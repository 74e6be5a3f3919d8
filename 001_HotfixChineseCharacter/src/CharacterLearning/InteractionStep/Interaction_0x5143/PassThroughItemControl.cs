/*
 * Shrinks and regrows scenery as it scrolls past. In FixedUpdate, while IsUpdate is on, a showing
 * item shrinks to nothing between the hide x and the end x. It then jumps back to the start x and
 * grows from nothing to full size before the show x. _rate carries the shrink fraction between
 * calls, and DoScale applies 1 minus it. Optional callbacks set with SetCallbacks fire when
 * shrinking begins and when the item restarts.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5143
{
    using System;
    using UnityEngine;
    
    /// <summary>
    /// 路过的物体控制
    /// </summary>
    public class PassThroughItemControl : BaseWidgetWithSObject
    {
        public bool IsUpdate { get; set; }//决定是否要工作

        public bool IsShowing { get; set; }
        
        /// <summary>
        /// x is the start (3.91) and y the end (-3.95) of the path; Initialize compares them to set
        /// _isRight, which these values make true.
        /// </summary>
        private Vector2 _startEndX;//移动方向终点开始收缩终点的x坐标
        
        /// <summary>
        /// x is where growing ends (3.13) and y is where shrinking begins (-3.3).
        /// </summary>
        private Vector2 _startShowAndHideX;//移动方向起点开始变大的x坐标及结束时要大的坐标起始点

        /// <summary>
        /// Widths of the grow and shrink zones: 3.91 - 3.13 = 0.78 and -3.3 - (-3.95) = 0.65.
        /// </summary>
        private Vector2 _showAndHideDis;//有关开始看到到消失的距离 (大距离:开始大开始的距离大 小距离:变小结束的距离大)
        
        private Action<PassThroughItemControl> _onStart;
        
        private Action<PassThroughItemControl> _onStartHide;

        /// <summary>
        /// Keeps _onStartHide to one call per pass; it is cleared when the item wraps.
        /// </summary>
        private bool _isInveked = false;//是否调用过hide回调

        private float _rate;//计算大小倍率

        private bool _isRight;//是否移动方向为右
        
        private Transform _oriParent;//原来的父物体

        protected PassThroughItemControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
        
        protected override void Initialize()
        {
            base.Initialize();
            // Captured before GetYuanCoinControl reparents the item under the moving parent, so
            // ReturnParent can undo that.
            _oriParent = transform.parent;
            _startEndX = new Vector2(3.91f, -3.95f);
            _startShowAndHideX =new Vector2(3.13f, -3.3f);
            this._isRight = _startEndX.x >= _startEndX.y ? true : false;
            _showAndHideDis = new Vector2(_startEndX.x - _startShowAndHideX.x, _startShowAndHideX.y - _startEndX.y);
            gameObject.HandleFixedUpdateEvent(FixedUpdate);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if(null==gameObject)return;
            gameObject.UnHandleFixedUpdateEvent(FixedUpdate);
        }

        /// <summary>
        /// 返回父物体
        /// </summary>
        public void ReturnParent()
        {
            transform.SetParent(_oriParent);
        }

        /// <summary>
        /// 简单设置
        /// </summary>
        /// <param name="onStart"></param>
        /// <param name="onStartHide"></param>
        public void SetCallbacks(Action<PassThroughItemControl> onStart,Action<PassThroughItemControl> onStartHide)
        {
            _onStart = onStart;
            _onStartHide = onStartHide;
        }

        private void FixedUpdate()
        {
            if(!IsUpdate) return;

            if (IsShowing)//显示时
            {
                if (_isRight)
                {
                    if (transform.position.x < _startShowAndHideX.y)//到达隐藏区间
                    {
                        if (!_isInveked)//没调用过
                        {
                            _onStartHide?.Invoke(this);
                            _isInveked = true;
                        }
                        // Example: at x = -3.625, _rate = (-3.3 + 3.625) / 0.65 = 0.5, giving a
                        // scale of 0.5.
                        _rate = (_startShowAndHideX.y - transform.position.x) / _showAndHideDis.y;
                        // At -3.95 the item is fully shrunk, moved to x 3.91 with the same y and
                        // z, and restarted in the hidden state; _onStart is called after the move.
                        if (transform.position.x <= _startEndX.y)
                        {
                            _rate = 1;
                            //非显示状态
                            IsShowing = false;
                            //初始化x坐标
                            transform.position = new Vector3(_startEndX.x, transform.position.y, transform.position.z);
                            _isInveked = false;
                            _onStart?.Invoke(this);
                        }
                    }
                }
                else
                {
                    if (transform.position.x > _startShowAndHideX.y)//到达隐藏区间
                    {
                        if (!_isInveked)//没调用过
                        {
                            _onStartHide?.Invoke(this);
                            _isInveked = true;
                        }
                        _rate = (_startShowAndHideX.y - transform.position.x) / _showAndHideDis.y;
                        if (transform.position.x >= _startEndX.y)
                        {
                            _rate = 1;
                            //非显示状态
                            IsShowing = false;
                            //初始化x坐标
                            transform.position = new Vector3(_startEndX.x, transform.position.y, transform.position.z);
                            _isInveked = false;
                            _onStart?.Invoke(this);
                        }
                    }
                }
            }
            else
            {
                if (_isRight)
                {
                    // Hidden state: between 3.91 and 3.13 the item grows. For example, x = 3.52
                    // gives _rate = 0.39 / 0.78 = 0.5 and a scale of 0.5. At or below 3.13 the
                    // rate becomes 0 and the item counts as showing.
                    if (transform.position.x > _startShowAndHideX.x)//非显示状态
                    {
                        _rate = (transform.position.x - _startShowAndHideX.x) / _showAndHideDis.x;
                    }
                    else if(!IsShowing&&transform.position.x<=_startShowAndHideX.x)//已经到达显示临界点
                    {
                        _rate = 0;
                        IsShowing = true;
                    }
                }
                else
                {
                    if (transform.position.x < _startShowAndHideX.x)//非显示状态
                    {
                        _rate = (transform.position.x - _startShowAndHideX.x) / _showAndHideDis.x;
                    }
                    else if (!IsShowing && transform.position.x >= _startShowAndHideX.x)//已经到达显示临界点
                    {
                        _rate = 0;
                        IsShowing = true;
                    }
                }
            }
            // Between the show and hide x values _rate is not touched, so the scale stays at its
            // last value. That is full size after growing, or after GetYuanCoinControl sets
            // IsShowing on an item whose rate is still 0.
            DoScale(_rate);
        }

        /// <summary>
        /// 修改缩放
        /// </summary>
        /// <param name="rate"></param>
        private void DoScale(float rate)
        {
            var scaleValue = 1f - rate;
            // Clamps at zero so a rate above 1 cannot give a negative scale.
            if (scaleValue < 0)
            {
                scaleValue = 0f;
            }
            transform.localScale = Vector3.one * scaleValue;
        }
    }
}
