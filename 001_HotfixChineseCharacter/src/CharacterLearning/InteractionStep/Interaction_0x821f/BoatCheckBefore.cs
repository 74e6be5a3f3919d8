/*
 * Forwards trigger-enter events on this widget's game object to a handler supplied by the caller,
 * passing along the transform of the collider that entered. SetEnterCallback must be called first,
 * because it both stores the handler and hooks up the trigger event.
 */
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x821f
{
    public class BoatCheckBefore : BaseWidgetWithSObject
    {
        private Action<Transform> _onEnter;

        public void SetEnterCallback(Action<Transform> onEnter)
        {
            _onEnter = onEnter;
            this.gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        private void OnTriggerEnter(object trigger)
        {
            // The event payload arrives typed as object and is cast to Collider to reach its
            // transform.
            Collider coll = trigger as Collider;
            _onEnter?.Invoke(coll.transform);
        }

        #region Init

        protected BoatCheckBefore(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        #endregion Init

        #region 逻辑层

        public void FindOutside(Transform outParent)
        {
        }

        #endregion 逻辑层
    }
}
