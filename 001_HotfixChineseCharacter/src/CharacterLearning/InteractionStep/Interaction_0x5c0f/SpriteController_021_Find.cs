/*
 * Takes the BoxCollider from the sprite root and the Animator from its first child, so every
 * sprite prefab needs that child.
 */
using UnityEngine;
using UnityEngine.UI;
using FontWeight = TMPro.FontWeight;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c0f
{
	public partial class SpriteController_021
	{
	    #region 公开的成员变量 
        /// <summary>
        /// Turned off during the bounce and the hand-over to a bee, and turned back on after a
        /// bounce lands.
        /// </summary>
        public BoxCollider Box { get; private set; }
        public Animator Anim { get; private set; }
        #endregion

		protected SpriteController_021(Transform transform) : base(transform) { }
		
		protected override void InitFinder()
		{
			base.InitFinder();
			Box = gameObject.GetComponent<BoxCollider>();
			Anim = transform.GetChild(0).GetComponent<Animator>();
		}
		
		public void FindOutside(Transform outParent)
		{
		}
	}
}
