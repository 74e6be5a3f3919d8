/*
 * Forwards trigger-enter events on its object to a callback, passing the entered collider's
 * transform and GameObject name. SickleController_034 attaches it to the blade box and routes the
 * hits into its HitCallBack.
 */
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6625
{
    public class SickleBoxController_034 : BaseWidgetWithSObject
    {
        private Action<Transform,string> _hitAction;
        public void Init(Action<Transform,string> hitAction)
        {
            _hitAction = hitAction;
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        private void OnTriggerEnter(object other)
        {
            // The event argument is cast to Collider, so an argument of another type throws
            // InvalidCastException. Before Init supplies a callback, hits are dropped.
            Collider collider = (Collider)other;
            _hitAction?.Invoke(collider.transform,collider.gameObject.name);
        }

        protected SickleBoxController_034(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
        }
        
        public void FindOutside(Transform outParent)
        {
           
        }
    }
}
