/*
 * Scales an object in and out as it moves along x between two ends, and loops it back to its
 * start. Init works out the direction from startEndX and the lengths of the appear and hide zones;
 * OnInit hooks FixedUpdate, which does nothing until isUpdate is true. While not showing, the
 * object grows from zero to full size between startEndX.x and startShowAndHideX.x and then
 * switches to showing. While showing, it shrinks between startShowAndHideX.y and startEndX.y,
 * calling the hide callback once on the way in. At the far end it snaps back to startEndX.x, stops
 * showing and calls the start callback. FixedUpdate does not move the object along x except for
 * that snap.
 */
using UnityEngine;
using DG.Tweening;
using System;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x540e
{
    public class PassThroughItemControl : BaseWidgetWithSObject
    {
        #region 组件
        /// <summary>
        /// 移动的物体
        /// </summary>
        public Transform MoveTrans
        {
            get; private set;
        }
        public Transform OriParent
        {
            get; private set;
        }
        #endregion
        /// <summary>
        /// 移动物体 的起终点X坐标
        /// </summary>
        public Vector2 startEndX = new Vector2(3.91f, -3.95f);

        /// <summary>
        /// 移动物体 的出现和消失点的X坐标
        /// </summary>
        public Vector2 startShowAndHideX = new Vector2(3.13f, -3.3f);

        /// <summary>
        /// Chooses which axes DoScale changes; a value not handled there leaves the scale as it is.
        /// </summary>
        public ScaleDiraction scaleDir;

        public bool isUpdate;
        public bool isShowing;
        /// <summary>
        /// x is the appear-zone length and y the hide-zone length; the defaults give (3.91 - 3.13,
        /// -3.3 - -3.95) = (0.78, 0.65).
        /// </summary>
        protected Vector2 _showAndHideDis;
        private Action<PassThroughItemControl> _onStart;
        private Action<PassThroughItemControl> _onStartHide;
        /// <summary>
        /// Set when the hide callback fires, so it fires only once per pass; cleared at the snap
        /// back to the start.
        /// </summary>
        private bool _isInveked;
        /// <summary>
        /// Kept between steps: while showing and not yet in the hide zone it stays at the 0 set on
        /// the switch to showing, so DoScale keeps full size.
        /// </summary>
        protected float _rate;
        protected bool _isRight;
        protected PassThroughItemControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        /// <summary>
        /// 在场景的预设内查找
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            OriParent = BaseView.FindObject("移动物体", outParent).transform;
        }

        public void OnInit()
        {
            gameObject.HandleFixedUpdateEvent(FixedUpdate);
        }

        public void Init()
        {
            // Must run before isUpdate is set, because FixedUpdate reads MoveTrans.
            if(MoveTrans==null)
            {
                MoveTrans = transform;
            }
            // True when the start x is not below the end x, meaning travel toward smaller x; the
            // defaults give true.
            _isRight = startEndX.x >= startEndX.y ? true : false;
            _showAndHideDis = new Vector2(startEndX.x-startShowAndHideX.x, startShowAndHideX.y-startEndX.y);
        }

        public void ReturnParent()
        {
            MoveTrans.SetParent(OriParent);
        }

        public void SetCallbacks(Action<PassThroughItemControl> onStart, Action<PassThroughItemControl> onStartHide)
        {
            _onStart = onStart;
            _onStartHide = onStartHide;
        }

        protected virtual void FixedUpdate()
        {
            if(!isUpdate)
            {
                return;
            }
            if (isShowing)
            {
                if (_isRight)
                {
                    if (MoveTrans.position.x < startShowAndHideX.y)
                    {
                        if (!_isInveked)
                        {
                            _onStartHide?.Invoke(this);
                            _isInveked = true;
                        }
                        // Example with the defaults: at x = -3.625, rate = (-3.3 + 3.625) / 0.65 =
                        // 0.5, so the scale is 0.5.
                        _rate = (startShowAndHideX.y - MoveTrans.position.x) / _showAndHideDis.y;

                        // At or past the end, the rate is forced to 1 (scale 0) before the snap,
                        // so the object reappears at the start with zero size.
                        if (MoveTrans.position.x <= startEndX.y)
                        {
                            _rate = 1;
                            isShowing = false;
                            MoveTrans.position = new Vector3(startEndX.x, MoveTrans.position.y, MoveTrans.position.z);
                            _isInveked = false;
                            _onStart?.Invoke(this);
                        }
                    }
                }
                else
                {
                    if (MoveTrans.position.x > startShowAndHideX.y)
                    {
                        if (!_isInveked)
                        {
                            _onStartHide?.Invoke(this);
                            _isInveked = true;
                        }
                        // For travel toward larger x both zone lengths are negative, so this
                        // division still gives a positive rate.
                        _rate = (startShowAndHideX.y - MoveTrans.position.x) / _showAndHideDis.y;

                        if (MoveTrans.position.x >= startEndX.y)
                        {
                            _rate = 1;
                            isShowing = false;
                            MoveTrans.position = new Vector3(startEndX.x, MoveTrans.position.y, MoveTrans.position.z);
                            _isInveked = false;
                            _onStart?.Invoke(this);
                        }
                    }
                }
                DoScale(_rate);
            }
            else
            {
                if (_isRight)
                {
                    if (MoveTrans.position.x > startShowAndHideX.x)
                    {
                        // Example: at x = 3.52, rate = (3.52 - 3.13) / 0.78 = 0.5; at the start,
                        // 3.91, the rate is 1 and the scale 0.
                        _rate = (MoveTrans.position.x - startShowAndHideX.x) / _showAndHideDis.x;
                    }
                    else
                    {
                        // Past startShowAndHideX.x the rate drops to 0 for full size, and the
                        // showing branch takes over from the next step.
                        if (!isShowing&& MoveTrans.position.x <= startShowAndHideX.x)
                        {
                            _rate = 0;
                            isShowing = true;
                        }
                    }
                }
                else
                {
                    if (MoveTrans.position.x < startShowAndHideX.x)
                    {
                        _rate = (MoveTrans.position.x - startShowAndHideX.x) / _showAndHideDis.x;
                    }
                    else
                    {
                        if (!isShowing && MoveTrans.position.x >= startShowAndHideX.x)
                        {
                            _rate = 0;
                            isShowing = true;
                        }
                    }
                }
                DoScale(_rate);
            }
        }

        protected void DoScale(float rate)
        {
            // A rate above 1, as for an object still beyond startEndX.x, is clamped to scale 0
            // instead of going negative.
            float scale = 1 - rate;
            if(scale<0)
            {
                scale = 0;
            }
            switch (scaleDir)
            {
                case ScaleDiraction.All:
                    MoveTrans.localScale = Vector3.one * scale;
                    break;
                // Each single-axis case sets the other two axes to 1.
                case ScaleDiraction.X:
                    MoveTrans.localScale = new Vector3(scale, 1, 1);
                    break;
                case ScaleDiraction.Y:
                    MoveTrans.localScale = new Vector3(1, scale, 1);
                    break;
                case ScaleDiraction.Z:
                    MoveTrans.localScale = new Vector3(1, 1, scale);
                    break;
                default:
                    break;
            }
        }
    }
}
