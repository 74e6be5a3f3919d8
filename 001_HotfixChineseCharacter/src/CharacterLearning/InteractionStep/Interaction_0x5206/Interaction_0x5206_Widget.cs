/*
 * Widget for the 0x5206 interaction prefab. InitFinder looks up the mini-game root by name and
 * exposes it as Fen__xiao_you_xi, for the block that drives the game.
 */
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5206
{
    public class Interaction_0x5206_Widget : InteractionBaseWidget
    {
        public new const string AB = R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5206.z_0x5206_seg.prefab.interaction_0x5206_prefab;
        protected override void InitFinder()
        {
            base.InitFinder();
            Fen__xiao_you_xi = BaseView.FindObject("分_小游戏", transform);
        }
        public GameObject Fen__xiao_you_xi { get; private set; }
        protected Interaction_0x5206_Widget(Transform transform) : base(transform)
        {
        }

    }
}
