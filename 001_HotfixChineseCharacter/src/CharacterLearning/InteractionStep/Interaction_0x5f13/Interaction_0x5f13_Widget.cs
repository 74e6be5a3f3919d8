/*
 * After the base lookups, looks up the play camera point, the GameController root and the object
 * named 字特效 under the widget's transform, exposing the last as Zi_te_xiao.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5f13
{
	public class Interaction_0x5f13_Widget : InteractionBaseWidget
	{
		public const string AB = null;

		public GameObject PlayCameraPoint { get; private set; }
		public GameObject GameController { get; private set; }
		public GameObject Zi_te_xiao { get; private set; }

		protected Interaction_0x5f13_Widget(Transform transform) : base(transform) { }

		protected override void InitFinder()
		{
			base.InitFinder();
			PlayCameraPoint = BaseView.FindObject("PlayCameraPoint", transform);
			GameController = BaseView.FindObject("GameController", transform);
			Zi_te_xiao = BaseView.FindObject("字特效", transform);
		}
	}
}
