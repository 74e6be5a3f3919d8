/*
 * Widget for the interaction's root prefab. AB holds the prefab resource path, and InitFinder runs
 * the base lookup and then finds the GuessGift child.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5916
{
    public class Interaction_0x5916_Widget : InteractionBaseWidget
    {
        public const string AB = R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5916.z_0x5916_seg.prefab.interaction_0x5916_prefab;
        public GameObject GuessGift { get; private set; }

        protected Interaction_0x5916_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            GuessGift = BaseView.FindObject("GuessGift", transform);
        }
    }
}
