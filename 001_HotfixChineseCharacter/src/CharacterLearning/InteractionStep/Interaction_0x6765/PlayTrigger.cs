/*
 * A widget that relays trigger-enter events from its game object to a single assignable callback.
 * It hooks the event on Initialize and unhooks it on dispose.
 */
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6765
{
    public class PlayTrigger : BaseWidgetWithSObject
    {
        /// <summary>
        /// One handler at a time; assigning replaces the previous one.
        /// </summary>
        public Action<Collider> triggerEvent;

        protected override void Initialize()
        {
            base.Initialize();
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }
        public void OnTriggerEnter(object collider)
        {
            // An "as" cast, so a non-Collider argument reaches the handler as null.
            Collider col = collider as Collider;
            triggerEvent?.Invoke(col);
        }
        protected override void OnDispose()
        {
            base.OnDispose();
            // The unhook is skipped when the game object is already gone.
            if (null != gameObject)
            {
                gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
            }
        }

        protected PlayTrigger(Transform transform) : base(transform)
        {
        }
    }
}
