/*
 * Forwards physics contact events to public delegates that other code assigns. Initialize
 * registers only OnTriggerEnter with the object's trigger-enter hook. Each handler invokes its
 * delegate only if one is set, so unassigned delegates are skipped.
 */
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5927
{
    // Life Circle: Awake() => InitFinder() => Initialize() => OnDestroy()
    public class PlayTrigger : BaseWidgetWithSObject
    {

        /// <summary>
        /// triggerEvent receives trigger-enter colliders; each of the other delegates is invoked
        /// from the handler of the same event kind.
        /// </summary>
        public Action<Collider> triggerEvent;
        public Action<Collider> triggerStayEvent;
        public Action<Collider> triggerExitEvent;
        public Action<Collision> collisionEvent;
        public Action<Collision> collisionStayEvent;
        public Action<Collision> collisionExitEvent;
        
        protected PlayTrigger(UnityEngine.Transform transform) : base(transform) { }
    
        protected override void InitFinder()
        {
            base.InitFinder();
        }
    
        public void FindOutside(UnityEngine.Transform outParent)
        {
            
        }

        protected override void Initialize()
        {
            base.Initialize();
            
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        /// <summary>
        /// Receives the collider as object and casts it, so an argument that is not a Collider
        /// throws InvalidCastException.
        /// </summary>
        public void OnTriggerEnter(object other)
        {
            triggerEvent?.Invoke((Collider)other);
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
        void OnCollisionExit(Collision collision)
        {
            collisionExitEvent?.Invoke(collision);
        }
        
    }
}
