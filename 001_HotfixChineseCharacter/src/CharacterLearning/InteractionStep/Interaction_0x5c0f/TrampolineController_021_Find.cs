/*
 * Finds the trampoline Animator on a named child of the root. Init uses Anim immediately, so this
 * lookup must have run first.
 */
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c0f
{
	public partial class TrampolineController_021
	{
	    #region 公开的成员变量 
	    public Animator Anim { get; private set; }
		#endregion

		protected TrampolineController_021(Transform transform) : base(transform) { }
		
		protected override void InitFinder()
		{
			base.InitFinder();
			Anim = BaseView.FindObject("汉字新字教学@蹦床_NOani_0", transform)
	            .GetComponent<Animator>();
		}
		
		public void FindOutside(Transform outParent)
		{
		}
	}
}
