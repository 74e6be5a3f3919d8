/*
 * After the base lookups, finds the child named "下_小游戏" under its transform and exposes it as
 * Xia__xiao_you_xi, where the block attaches its game controller.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e0b
{
    /// <summary>
    /// 四目 - "下"_钓奖章
    /// </summary>
    public class Interaction_0x4e0b_Widget : InteractionBaseWidget
    {
        public const string AB = null;
        public GameObject Xia__xiao_you_xi { get; private set; }

        protected Interaction_0x4e0b_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Xia__xiao_you_xi = BaseView.FindObject("下_小游戏", transform);
        }
    }
}
