/*
 * Panel widget for this step. Its finder looks up the StampHand object under its own transform,
 * and the block builds its stamp control on that object.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e94
{
	using UnityEngine;
	
	
	///<summary>
	///Interaction_0x4e94面板
	///</summary>
	public class Interaction_0x4e94_Widget : InteractionBaseWidget
	{
		
		public const string AB = null;

		public GameObject StampHand
		{
			get;
			private set;
		}

		protected Interaction_0x4e94_Widget(UnityEngine.Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			StampHand = BaseView.FindObject("StampHand", transform);
		}
	}
}
