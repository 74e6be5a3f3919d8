/*
 * Widget for the interaction prefab that exposes its "Game" and "CameraPoint" children, which the
 * block uses as the game manager's parent and as the camera's end point.
 */
using UnityEngine;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6765 
{   
	public class Interaction_0x6765_Widget : InteractionBaseWidget
	{
		public const string AB = null;
		
		public Transform CameraPoint { get; private set; } 
		public Transform GameTick { get; private set; } 
		 
		protected Interaction_0x6765_Widget(Transform transform) : base(transform) { }
		
		protected override void InitFinder()
		{
			base.InitFinder(); 
			GameTick = BaseView.FindObject("Game", transform).transform;
			CameraPoint = BaseView.FindObject("CameraPoint", transform).transform;
		}
	}
}
