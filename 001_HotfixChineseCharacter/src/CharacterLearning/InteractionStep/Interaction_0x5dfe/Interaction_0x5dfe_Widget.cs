/*
 * Looks up the 0x5dfe interaction's makescarf root, its scarf child and the boy object under this
 * widget's transform, exposing them as read-only properties. AB is declared null, hiding the base
 * constant.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5dfe
{
    public class Interaction_0x5dfe_Widget : InteractionBaseWidget
    {
        public new const string AB = null;
        public GameObject Makescarf { get; private set; }
        public GameObject Scarf { get; private set; }
        public GameObject Boy { get; private set; }

        protected Interaction_0x5dfe_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Makescarf = BaseView.FindObject("makescarf", transform);
            Scarf = BaseView.FindObject("makescarf/scarf", transform);
            Boy = BaseView.FindObject("boy", transform);
        }
    }
}
