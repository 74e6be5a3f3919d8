/*
 * Makes a transform trail another transform along x, with a delay. InitRopeItem records the x
 * offset to parentNode. UpdatePosition tweens this object to keep that offset whenever the
 * parent's x has changed, then passes the call on to childerNode.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x529b
{
    public class LiRopeMoveItem : BaseWidgetWithSObject
    {
        public Transform parentNode;
        public LiRopeMoveItem childerNode;

        private float _parentLastX;
        private float _disX;
        public float delayTime = 0.2f;
        public float moveTime = 0.05f;
        /// <summary>
        /// Must run before UpdatePosition, and again whenever the rest pose changes. For example, a
        /// parent at x 2.0 and this object at 1.5 give _disX 0.5.
        /// </summary>
        public void InitRopeItem()
        {
            _parentLastX = parentNode.position.x;
            _disX = _parentLastX - transform.position.x;
        }
        public void UpdatePosition()
        {
            // Unity object test: skipped when parentNode is null or destroyed.
            if (parentNode)
            {
                var parentTempX = parentNode.position.x;
                // A new tween starts only if the parent moved since the last call. If the parent
                // moves to x 2.3, this object tweens to 1.8 over moveTime after delayTime.
                if (Mathf.Abs(parentTempX - _parentLastX) > 0)
                {
                    _parentLastX = parentTempX;
                    transform.DOMoveX(parentTempX - _disX, moveTime).SetDelay(delayTime).SetLink(gameObject);
                }
            }
            if (childerNode != null)
            {
                childerNode.UpdatePosition();
            }
        }

        #region finder

        protected LiRopeMoveItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
        public void FindOutside(Transform outParent)
        {
        }
        #endregion
    }
}
