/*
 * Finds the trampoline and the boy nested inside it, and exposes them so the block can attach its
 * controls to them.
 */
using DG.Tweening;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x516d
{
    public class Interaction_0x516d_Widget : InteractionBaseWidget
    {
        /// <summary>
        /// Hides the base class's AB constant with a null value for this widget.
        /// </summary>
        public new const string AB = null;
        public GameObject JumpTrampoline { get; private set; }
        public GameObject Boy { get; private set; }

        protected Interaction_0x516d_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            JumpTrampoline = BaseView.FindObject("JumpTrampoline", transform);
            // The boy is looked up by a path under JumpTrampoline, so it is found as a child of
            // the trampoline object.
            Boy = BaseView.FindObject("JumpTrampoline/Boy", transform);
        }
    }
}
