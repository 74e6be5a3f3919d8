/*
 * Finds the horse root and the trampled-grass root by name under the interaction prefab. The block
 * attaches its controllers to these two objects, so renaming them breaks setup.
 */
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9a6c
{
    public class Interaction_0x9a6c_Widget : InteractionBaseWidget
    {
        public const string AB = null;

        public GameObject Horse { get; private set; }
        public GameObject TrampleGrass { get; private set; }

        protected Interaction_0x9a6c_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Horse = BaseView.FindObject("马", transform);
            TrampleGrass = BaseView.FindObject("[踩青草汁]", transform);
        }
    }
}
