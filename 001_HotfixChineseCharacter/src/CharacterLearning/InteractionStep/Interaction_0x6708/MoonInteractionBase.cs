/*
 * Base for the moon mini-games: Init stores a finish callback and Finish invokes it, while
 * subclasses override StartInteraction and FindOutside.
 */
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6708
{
    public class MoonInteractionBase : BaseWidgetWithSObject
    {
        Action _finishCallback;
        public virtual void Init(Action finishCallback)
        {
            _finishCallback = finishCallback;
        }
        public virtual void StartInteraction() { }
        /// <summary>
        /// Does nothing if Init has not stored a callback.
        /// </summary>
        public virtual void Finish()
        {
            _finishCallback?.Invoke();
        }
        protected MoonInteractionBase(Transform transform) : base(transform) { }
        public virtual void FindOutside(Transform outParent) { }
    }
}
