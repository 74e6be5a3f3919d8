/*
 * Wraps a child transform as a widget and re-broadcasts physics callbacks through public delegate
 * fields, so an owner can react to hits by assigning handlers instead of subclassing. Initialize
 * registers only trigger-enter through the game object's event hook, and OnDispose unregisters it.
 * The stay, exit and collision methods forward to their delegates in the same way.
 */
using DG.Tweening;
using Hotfix;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e07
{
    public class PlayTrigger : BaseWidgetWithSObject
    {
        public System.Action<Collider> triggerEvent;
        public System.Action<Collider> triggerStayEvent;
        public System.Action<Collider> triggerExitEvent;

        public System.Action<Collision> collisionEvent;
        public System.Action<Collision> collisionStayEvent;
        public System.Action<Collision> collisionExitEvent;

        protected PlayTrigger(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Skips unregistering when the object is already gone, since there is no longer a game
            // object to detach the handler from.
            if (null == gameObject)
            {
                return;
            }
            gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
        }
        /// <summary>
        /// Receives an untyped argument from the registered hook; a value that is not a Collider
        /// reaches subscribers as null because of the as cast.
        /// </summary>
        public void OnTriggerEnter(object obj)
        {
            triggerEvent?.Invoke(obj as Collider);
        }
        public void OnTriggerStay(Collider other)
        {
            triggerStayEvent?.Invoke(other);
        }

        void OnTriggerExit(Collider other)
        {
            triggerExitEvent?.Invoke(other);
        }

        void OnCollisionEnter(Collision collision)
        {
            collisionEvent?.Invoke(collision);
        }

        void OnCollisionStay(Collision collision)
        {
            collisionStayEvent?.Invoke(collision);
        }

        void OnCollisionExit(Collision collision)
        {
            collisionExitEvent?.Invoke(collision);
        }
    }

}
