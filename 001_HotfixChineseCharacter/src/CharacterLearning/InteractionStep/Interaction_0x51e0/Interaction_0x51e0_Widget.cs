/*
 * Binds the 0x51e0 prefab's scene objects. InitFinder looks up the Ji_interaction root and two
 * children under it by path relative to this widget's transform, and the block attaches its
 * sub-controllers to these objects.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51e0
{
    public class Interaction_0x51e0_Widget : InteractionBaseWidget
    {
        public const string AB = null;

        public GameObject Ji_interaction { get; private set; }

        public GameObject Mao_xian_tuan_mao_mao_chong { get; private set; }

        public GameObject Tou_shi { get; private set; }

        protected Interaction_0x51e0_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The two later lookups use paths under this same root, so renaming Ji_interaction in
            // the prefab breaks all three.
            Ji_interaction = BaseView.FindObject("Ji_interaction", transform);
            Mao_xian_tuan_mao_mao_chong = BaseView.FindObject("Ji_interaction/毛线团毛毛虫", transform);
            Tou_shi = BaseView.FindObject("Ji_interaction/头饰", transform);
        }
    }
}
