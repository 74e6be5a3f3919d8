/*
 * Forwards every object whose collider enters this object's trigger to the callback passed to
 * Init, with no filtering. The handler is registered in Initialize and removed in OnDispose.
 */
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e66
{
    public class Shu_Trigger : BaseWidgetWithSObject
    {
        public int fallCount = 5;
        #region Callback
        public Action<GameObject> _destoryBookCallBack;
        #endregion
        
        #region LifeCircle
        protected Shu_Trigger(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
        protected override void Initialize()
        {
            base.Initialize();
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Skip unregistering when the object has already been destroyed.
            if (null == gameObject) { return; }
            gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
        }
        #endregion

        #region ComponentController
        public void Init(Action<GameObject> destoryBookCallBack)
        {
            _destoryBookCallBack = destoryBookCallBack;
        }
        private void OnTriggerEnter(object obj)
        {
            // The event passes the entering Collider as an object, so it is cast back, and its
            // game object rather than the collider goes to the callback.
            Collider collider = (Collider)obj;
            _destoryBookCallBack?.Invoke(collider.gameObject);
        }

        public void FindOutside(Transform outParent)
        {
        }
        #endregion
    }
}
