/*
 * Root widget of the interaction prefab. When its finders run, it looks up the sheep object and
 * the shearing root by name, and the block builds SheepControl and CutSheepHairControl on them.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7f8a
{
    public class Interaction_0x7f8a_Widget : InteractionBaseWidget
    {
        public const string AB = null;

        /// <summary>
        /// 剪羊毛-羊
        /// </summary>
        public GameObject Sheep { get; private set; }
        
        /// <summary>
        /// 剪羊毛
        /// </summary>
        public GameObject CupHair { get; private set; }

        protected Interaction_0x7f8a_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Sheep = BaseView.FindObject("羊", transform);
            CupHair = BaseView.FindObject("[剪羊毛]", transform);
        }
    }
}
