/*
 * Holds the prefab resource path for this interaction in AB and, in InitFinder, looks up the named
 * child under its own transform, exposing it as Ding_cun_qian_guan.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5143
{
    public class Interaction_0x5143_Widget : InteractionBaseWidget
    {
        public const string AB = R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5143.z_0x5143_seg.prefab.interaction_0x5143_prefab;//重写路径
        public GameObject Ding_cun_qian_guan { get; private set; }

        protected Interaction_0x5143_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Ding_cun_qian_guan = BaseView.FindObject("[顶存钱罐]", transform);
        }
    }
}
