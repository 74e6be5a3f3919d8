/*
 * Step view for this interaction that, after the base finder setup, looks up one child object by
 * name and exposes it.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7acb
{
    public class Interaction_0x7acb_Widget : InteractionBaseWidget
    {
        public const string AB = null;

        public GameObject Li__xiao_you_xi { get; private set; }

        protected Interaction_0x7acb_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            // The lookup searches by name under this widget's own transform.
            Li__xiao_you_xi = BaseView.FindObject("立_小游戏", transform);
        }
    }
}
