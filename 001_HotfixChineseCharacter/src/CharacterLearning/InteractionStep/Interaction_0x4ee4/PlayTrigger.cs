/*
 * Forwards trigger and collision enter, stay and exit events to public delegates that other code
 * assigns. A null-conditional call makes each event do nothing when no delegate is set, and each
 * delegate receives the Collider or Collision object unchanged.
 */
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4ee4
{
    [UI_Prefab("interaction_0x4ee4.prefab.StepInfo.0-载入环境与道具.ChineseCharacter.seg_x4ee4.prefab.DogControl.PlayTrigger.prefab", EUI_ParentID.Widget, true)]
    public class PlayTrigger : BaseWidgetWithSObject
    {
        /// <summary>
        /// Assigning with = replaces earlier handlers; += adds to them.
        /// </summary>
        public Action<Collider> triggerEvent;
        public Action<Collider> triggerStayEvent;
        public Action<Collider> triggerExitEvent;
        public Action<Collision> collisionEvent;
        public Action<Collision> collisionStayEvent;
        public Action<Collision> collisionExitEvent;

        protected PlayTrigger(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        #region 事件
        public void OnTriggerEnter(Collider other)
        {
            triggerEvent?.Invoke(other);
        }

        public void OnTriggerStay(Collider other)
        {
            triggerStayEvent?.Invoke(other);
        }

        private void OnTriggerExit(Collider other)
        {
            triggerExitEvent?.Invoke(other);
        }

        private void OnCollisionEnter(Collision collision)
        {
            collisionEvent?.Invoke(collision);
        }

        private void OnCollisionStay(Collision collision)
        {
            collisionStayEvent?.Invoke(collision);
        }

        private void OnCollisionExit(Collision collision)
        {
            collisionExitEvent?.Invoke(collision);
        }


        #endregion
        public void FindOutside(Transform outParent)
        {
        }
    }
}
