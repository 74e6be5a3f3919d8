/*
 * Holds the role and frisbee animators, found by name in InitFinder, and plays both at 1.5 speed.
 * Each action method fires one trigger on the role animator, except Shoot, which fires it on both.
 * Hide deactivates both objects.
 */
using UnityEngine;
using XPI;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e0a
{
	public class Shang_RoleManager : BaseWidgetWithSObject
	{
		public Animator RoleAnimator { get; private set; }
        public Animator FrisbeeAnimator { get; private set; }
        
		protected Shang_RoleManager(Transform transform):base(transform)
		{

		}

		protected override void Initialize()
		{
			base.Initialize();
			// Reads the animators, so InitFinder must already have found them.
			RoleAnimator.speed = 1.5f;
			FrisbeeAnimator.speed = 1.5f;
		}
		
		protected override void InitFinder()
		{
			base.InitFinder();
			RoleAnimator = BaseView.FindObject("汉字新字教学@新男孩2_蓝衣_NOani_0", transform).GetComponent<Animator>();
			FrisbeeAnimator = BaseView.FindObject("汉字新字教学@男童_汉字-上_NOani_0", transform).GetComponent<Animator>();
		}

		public void Shoot()
		{
			RoleAnimator.SetTrigger("Shoot");
			FrisbeeAnimator.SetTrigger("Shoot");
		}

		public void Speak()
		{
			RoleAnimator.SetTrigger("Speak");
		}

		public void TakeOut()
		{
			RoleAnimator.SetTrigger("TakeOut");
		}
		
		public void Idle()
		{
			RoleAnimator.SetTrigger("Idle");
		}
		
		public void Walk()
		{
			RoleAnimator.SetTrigger("Walk");
		}

		public void Happy()
		{
			// Nothing here sets the role back to 1.5, so triggers fired after Happy also play at
			// speed 1.
			RoleAnimator.speed = 1;
			RoleAnimator.SetTrigger("Happy");
		}

		public void Hide()
		{
			RoleAnimator.gameObject.SetActive(false);
			FrisbeeAnimator.gameObject.SetActive(false);
		}
	}
}
