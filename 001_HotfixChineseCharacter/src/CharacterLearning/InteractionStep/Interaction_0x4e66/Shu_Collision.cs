/*
 * Watches collisions on one physics object and forwards to a callback the transform of anything
 * that hits it within the central strip of world x from -1.46 to 1.46. The callback comes from
 * Init; the handler is subscribed in Initialize and removed in OnDispose.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e66
{
    public class Shu_Collision : BaseWidgetWithSObject
    {
        #region ViewMember

        #endregion
        
        #region Callback
        
        /// <summary>
        /// 进入箱子触发的回调
        /// </summary>
        private Action<Transform> _moveToTargetCallBack;

        #endregion
        
        #region LifeCircle
        protected Shu_Collision(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void Initialize()
        {
            base.Initialize();
            gameObject.HandleOnCollisionEnterEvent(OnCollisionEnter);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // The object may already be gone during disposal, in which case unsubscribing is
            // skipped.
            if (null == gameObject) { return; }
            gameObject.UnHandleOnCollisionEnterEvent(OnCollisionEnter);
        }
        
        #endregion

        #region ComponentController

        public void Init(Action<Transform> moveToTargetCallBack)
        {
            _moveToTargetCallBack = moveToTargetCallBack;
        }

        private void OnCollisionEnter(object obj)
        {
            Collision collision = (Collision)obj;
            Transform tf = collision.transform;
            // Example: a book hitting at x 1.5 is ignored, while one at x 0.8 is forwarded.
            if(tf.position.x < -1.46f || tf.position.x > 1.46f)
                return;
            _moveToTargetCallBack?.Invoke(tf);
        }

        public void FindOutside(Transform outParent)
        {
        }
        #endregion
    }
}
