/*
 * Interaction widget that finds the child named GameStep under its own transform during InitFinder
 * and exposes it, so the block can attach its game logic there.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5de6
{
    public class Interaction_0x5de6_Widget : InteractionBaseWidget
    {
        public const string AB = "KT_QXJC";



        public GameObject GameStep { get; private set; }

        protected Interaction_0x5de6_Widget(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            GameStep = BaseView.FindObject("GameStep", transform);
        }
    }
}
