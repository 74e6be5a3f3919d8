/*
 * Holds the transforms of the interaction prefab. InitFinder finds each one by a fixed path under
 * this widget, after the base class has done its own lookups. Other widgets read them through the
 * public getters, and the private setters mean only this class assigns them.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e5
{
	public class Interaction_0x65e5Widget : InteractionBaseWidget
	{
		/// <summary>
		/// new hides the base class's AB constant: code that reads AB through this type gets this
		/// prefab path, while code going through InteractionBaseWidget still sees the base value.
		/// </summary>
		public new const string AB = "z_0x65e5.seg/prefab/interaction_0x65e5.prefab";

		public Transform CloudTrans01 { get; private set; }

		public Transform CloudTrans02 { get; private set; }

		public Transform CloudTrans03 { get; private set; }

		public Transform CloudTrans04 { get; private set; }

		public Transform Flower01 { get; private set; }

		public Transform Flower02 { get; private set; }

		public Transform Flower03 { get; private set; }

		public Transform Flower04 { get; private set; }

		public Transform Tai_yang_Trans { get; private set; }

		public Transform SunGeneratorTrans { get; private set; }

		public Transform ColloctSunGameCtrlTrans { get; private set; }

		public Transform BirdPoolTrans { get; private set; }

		public Transform BirdFlyPathPoint { get; private set; }

		protected Interaction_0x65e5Widget(Transform transform)
			: base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			// Every path is resolved relative to this widget's transform, so these names must stay
			// the same in the prefab hierarchy for the lookups to succeed.
			CloudTrans01 = BaseView.FindObject("PageItems/云朵01", transform).transform;
			CloudTrans02 = BaseView.FindObject("PageItems/云朵02", transform).transform;
			CloudTrans03 = BaseView.FindObject("PageItems/云朵03", transform).transform;
			CloudTrans04 = BaseView.FindObject("PageItems/云朵04", transform).transform;
			Flower01 = BaseView.FindObject("PageItems/花土坑/Flower01", transform).transform;
			Flower02 = BaseView.FindObject("PageItems/花土坑/Flower02", transform).transform;
			Flower03 = BaseView.FindObject("PageItems/花土坑/Flower03", transform).transform;
			Tai_yang_Trans = BaseView.FindObject("太阳", transform).transform;
			SunGeneratorTrans = BaseView.FindObject("太阳/[小太阳生成器]", transform).transform;
			ColloctSunGameCtrlTrans = BaseView.FindObject("[收集太阳开花]", transform).transform;
			BirdPoolTrans = BaseView.FindObject("小鸟池子", transform).transform;
			BirdFlyPathPoint = BaseView.FindObject("小鸟路径", transform).transform;
		}
	}
}
