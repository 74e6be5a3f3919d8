/*
 * Resolves the objects named CameraPoint and Game under the prefab. The block moves the camera to
 * the first and attaches its game widgets to the second.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5f00
{
	public class Interaction_0x5f00_Widget : InteractionBaseWidget
	{
		public const string AB = null;

		public GameObject CameraPoint { get; private set; }
		public GameObject GameStepTick { get; private set; }

		protected Interaction_0x5f00_Widget(Transform transform) : base(transform) { }

		protected override void InitFinder()
		{
			base.InitFinder();
			CameraPoint = BaseView.FindObject("CameraPoint", transform);
			GameStepTick = BaseView.FindObject("Game", transform);
		}
	}
}
