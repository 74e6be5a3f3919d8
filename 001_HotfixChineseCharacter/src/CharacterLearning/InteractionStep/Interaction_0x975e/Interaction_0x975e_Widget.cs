/*
 * The view for this step. InitFinder finds the StampLeaf object that the block builds its control
 * on, and Initialize adds a camera-shadow widget to a named child under that leaf.
 */
using DG.Tweening;
using Hotfix;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x975e
{
    public class Interaction_0x975e_Widget : InteractionBaseWidget
    {
        public GameObject StampLeaf { get; private set; }
        public const string AB = null;

        protected Interaction_0x975e_Widget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            StampLeaf = BaseView.FindObject("StampLeaf", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            //显示层
            this.AddWidget<CameraShadowWidget>(BaseView.FindObject("StampLeaf/[实时相机投影]", transform).transform);

        }
    }
}
