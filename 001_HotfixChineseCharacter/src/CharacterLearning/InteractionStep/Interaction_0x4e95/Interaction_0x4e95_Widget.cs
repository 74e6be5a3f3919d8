/*
 * Panel widget for this step. When its finder runs, it looks up the CameraPoint object and a
 * bracket-named object, exposed as Pao_shui_guo, under its own transform. AB is fixed to null.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e95
{
	using UnityEngine;
	
	
	///<summary>
	///Interaction_0x4e95面板
	///</summary>
	public class Interaction_0x4e95_Widget : InteractionBaseWidget
	{
		
		public const string AB = null;

		public GameObject CameraPoint
		{
			get;
			private set;
		}

		public GameObject Pao_shui_guo
		{
			get;
			private set;
		}

		protected Interaction_0x4e95_Widget(UnityEngine.Transform transform) : 
				base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			CameraPoint = BaseView.FindObject("CameraPoint", transform);
			Pao_shui_guo = BaseView.FindObject("[抛水果]", transform);
		}
	}
}
