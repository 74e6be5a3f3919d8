/*
 * Forwards trigger enter and exit events on this widget's game object to optional callbacks,
 * passing the other object and this widget. Initialize subscribes the two handlers, and OnDispose
 * removes the same ones.
 */
using System;
using UnityEngine;

namespace Hotfix
{
    public class ColliderWidget : BaseWidget
    {
        Action<object, ColliderWidget> _enterEvent;
        Action<object, ColliderWidget> _exitEvent;

        protected ColliderWidget(Transform trans) : base(trans)
        {
        }

        /// <summary>
        /// A null argument keeps the previously stored callback, so one callback can be replaced
        /// without touching the other, and neither can be cleared this way.
        /// </summary>
        public void SetTriggerEventCallBack(Action<object, ColliderWidget> enterEvent, Action<object, ColliderWidget> exitEvent)
        {
            if (enterEvent != null)
            {
                _enterEvent = enterEvent;
            }
            if (exitEvent != null)
            {
                _exitEvent = exitEvent;
            }
        }


        void OnTriggerEnter(object obj)
        {
            // Events arriving before a callback is set are dropped.
            if (_enterEvent != null)
            {
                _enterEvent(obj, this);
            }
        }

        void OnTriggerExit(object obj)
        {
            if (_exitEvent != null)
            {
                _exitEvent(obj, this);
            }
        }

        protected override void Initialize()
        {
            base.Initialize();
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
            gameObject.HandleOnTriggerExitEvent(OnTriggerExit);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
            gameObject.UnHandleOnTriggerExitEvent(OnTriggerExit);
        }

    }
}
