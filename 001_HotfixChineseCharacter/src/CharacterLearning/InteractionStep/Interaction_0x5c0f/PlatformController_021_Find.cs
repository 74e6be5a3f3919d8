/*
 * Supplies the transform-taking constructor. InitFinder adds nothing beyond the base, and
 * FindOutside does nothing.
 */
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c0f
{
	public partial class PlatformController_021
	{
	    #region 公开的成员变量 
        #endregion

		protected PlatformController_021(Transform transform) : base(transform) { }
		
		protected override void InitFinder()
		{
			base.InitFinder();
		}
		
		public void FindOutside(Transform outParent)
		{
		}
	}
}
