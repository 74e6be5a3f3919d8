/*
 * Widget for this interaction that exposes the "书_小游戏" child, which the block uses as the root
 * transform of its game controller.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e66
{
    public class Interaction_0x4e66_Widget : InteractionBaseWidget
    {
        public const string AB = null;
        public GameObject Shu__xiao_you_xi { get; private set; }

        protected Interaction_0x4e66_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Shu__xiao_you_xi = BaseView.FindObject("书_小游戏", transform);
        }
    }
}
