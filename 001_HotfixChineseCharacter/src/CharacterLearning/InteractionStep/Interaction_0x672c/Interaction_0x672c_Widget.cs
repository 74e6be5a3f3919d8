/*
 * Exposes three scene objects from the interaction prefab to Interaction_0x672c_Block, which reads
 * them after InitWidget.
 */
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x672c
{
    public class Interaction_0x672c_Widget : InteractionBaseWidget
    {
        public const string AB = "z_0x672c.seg";
        

        public GameObject WaveEff
        {
            get;
            private set;
        }
		
		public GameObject SwimRing
		{
			get; private set;
		}

		public GameObject WoodElfs
		{
			get; private set;
		}

        protected Interaction_0x672c_Widget(Transform transform) : base(transform)
		{
		}

        /// <summary>
        /// Each path is searched under this widget's transform; the properties are filled once here
        /// and can only be read from outside.
        /// </summary>
        protected override void InitFinder()
		{
			base.InitFinder();
			WaveEff = BaseView.FindObject("PageItems/新汉字-新字教学-第12课场景-汉字本荷花/通用波纹效果", transform);
			SwimRing = BaseView.FindObject("[套游泳圈]", transform);
			WoodElfs = BaseView.FindObject("木精灵们", transform);
		}
    }
}
