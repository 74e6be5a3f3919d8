/*
 * Forwards Unity physics events from the widget's GameObject to the caller's callbacks. Init hooks
 * the trigger events and InitCollision hooks the collision events. An event is hooked only when
 * its callback is non-null at that call. Each event arrives as an object, and the private handlers
 * cast it to Collider or Collision before invoking the stored callback. OnDispose removes the
 * GameObject's mono event handlers.
 */
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// 碰撞盒子 也可以用其他碰撞类型，改个名就好了
    /// </summary>
    public class BoxTriggerWidget : BaseWidget
    {
        /// <summary>
        /// 进入回调
        /// </summary>
        private Action<Collider> _enterCallBack;
        /// <summary>
        /// 退出回调
        /// </summary>
        private Action<Collider> _exitCallBack;
        /// <summary>
        /// 停留回调
        /// </summary>
        private Action<Collider> _stayCallBack;
        
        /// <summary>
        /// 碰撞进入回调
        /// </summary>
        private Action<Collision> _enterCollCallBack;
        /// <summary>
        /// 碰撞退出回调
        /// </summary>
        private Action<Collision> _exitCollCallBack;
        /// <summary>
        /// 碰撞停留回调
        /// </summary>
        private Action<Collision> _stayCollCallBack;

        protected BoxTriggerWidget(Transform trans) : base(trans)
        {
        }

        /// <summary>
        /// The exit and stay callbacks are optional. Only the callbacks passed non-null here get a
        /// handler hooked.
        /// </summary>
        public void Init(Action<Collider> enterCallBack, Action<Collider> exitCallBack = null, Action<Collider> stayCallBack = null)
        {
            _enterCallBack = enterCallBack;
            _exitCallBack = exitCallBack;
            _stayCallBack = stayCallBack;
            
            RegisterBox();
        }

        /// <summary>
        /// 不是触发器是真碰撞的版本
        /// </summary>
        /// <param name="enterCallBack"></param>
        /// <param name="exitCallBack"></param>
        /// <param name="stayCallBack"></param>
        public void InitCollision(Action<Collision> enterCallBack, Action<Collision> exitCallBack, Action<Collision> stayCallBack)
        {
            _enterCollCallBack = enterCallBack;
            _exitCollCallBack = exitCallBack;
            _stayCollCallBack = stayCallBack;
            
            RegisterBoxCollision();
        }

        private void RegisterBox()
        {
            if (_enterCallBack != null)
            {
                gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
            }

            if (_exitCallBack != null)
            {
                gameObject.HandleOnTriggerExitEvent(OnTriggerExit);
            }

            if (_stayCallBack != null)
            {
                gameObject.HandleOnTriggerStayEvent(OnTriggerStay);
            }
        }

        private void RegisterBoxCollision()
        {
            if (_enterCollCallBack != null)
            {
                gameObject.HandleOnCollisionEnterEvent(OnCollisionEnter);
            }
            
            if (_exitCollCallBack != null)
            {
                gameObject.HandleOnCollisionExitEvent(OnCollisionExit);
            }
            
            if (_stayCollCallBack != null)
            {
                gameObject.HandleOnCollisionStayEvent(OnCollisionStay);
            }
        }

        /// <summary>
        /// Trigger events must carry a Collider. Any other payload type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        private void OnTriggerEnter(object obj)
        {
            _enterCallBack?.Invoke((Collider)obj);
        }

        private void OnTriggerExit(object obj)
        {
            _exitCallBack?.Invoke((Collider)obj);
        }

        private void OnTriggerStay(object obj)
        {
            _stayCallBack?.Invoke((Collider)obj);
        }

        /// <summary>
        /// Collision events carry a Collision, which holds contact details rather than just the
        /// other collider.
        /// </summary>
        private void OnCollisionEnter(object obj)
        {
            _enterCollCallBack?.Invoke((Collision)obj);
        }

        private void OnCollisionExit(object obj)
        {
            _exitCollCallBack?.Invoke((Collision)obj);
        }

        private void OnCollisionStay(object obj)
        {
            _stayCollCallBack?.Invoke((Collision)obj);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Clears the handlers with one call instead of unhooking each handler hooked above.
            gameObject.UnHandleAllMonoEvents();
        }
    }
}
