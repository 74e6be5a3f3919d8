/*
 * Holds the UI camera for the interaction: FindOutside finds the object named UICamera under the
 * given parent and caches its Camera component.
 */
using Object = UnityEngine.Object;
using UnityEngine;
using DG.Tweening;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c11
{
    public class Shao_Less_Interaction : BaseWidgetWithSObject
	{
		public Camera UICamera { get; private set; }

		protected Shao_Less_Interaction(Transform transform) : base(transform) { }


		protected override void InitFinder()
		{
			base.InitFinder();
		}

		public new void FindOutside(Transform outParent)
		{
			UICamera =  BaseView.FindObject("UICamera", outParent).GetComponent<Camera>();
		}
		
	}
}
