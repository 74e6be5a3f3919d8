/*
 * Finds the camera point and game manager children under its transform when the base finder runs,
 * and exposes them as read-only properties; AB is declared as a null constant.
 */
using ILRuntime.Redstone;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x767e
{
	public class Interaction_0x767e_Widget : InteractionBaseWidget
	{
		public GameObject CameraPoint { get; private set; }
		public GameObject GameManage { get; private set; }
		protected Interaction_0x767e_Widget(Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
		    CameraPoint = BaseView.FindObject("CameraPoint", transform);
		    GameManage = BaseView.FindObject("GameManage", transform);
		}
		public const string AB = null;
	}
}
