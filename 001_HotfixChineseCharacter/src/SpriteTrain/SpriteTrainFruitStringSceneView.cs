/*
 * Builds the fruit-string training scene's view. The constructor first resolves the UI frame, the
 * fruit, answer-area, drag and branch parent transforms and the eating effect through
 * BaseView.FindObject. It then creates a SpriteTrainFruitStringSceneMediator for this view and
 * registers it through PureMVCUtil.
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
	public class SpriteTrainFruitStringSceneView : SpriteTrainBaseSceneView
	{
		public const string AB = "spritetrainfruitstring.seg/spritetrainfruitstring.unity";

		public GameObject UI_Frm_FruitString { get; private set; }
		public Transform FruitParent_Transform { get; private set; }
		public Transform AnswerAreaParent_Transform { get; private set; }
		public Transform DragParent_Transform { get; private set; }
		public Transform BranchParent_Transform { get; private set; }
		public GameObject EatEffect { get; private set; }

		public SpriteTrainFruitStringSceneView(SScene scene)
		{
			// Lookups run first, so every property is already set when the mediator is built and
			// registered with this view.
			InitFinder();
			InitMediator(scene);
		}

		protected override void InitMediator(SScene scene)
		{
			var mediator = new SpriteTrainFruitStringSceneMediator(this, scene);
			PureMVCUtil.InitSceneMediator(this, mediator);
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			UI_Frm_FruitString = BaseView.FindObject("UI_Root/Container/FullLayer/UI_Frm_FruitString");
			FruitParent_Transform = BaseView.FindObject("OrigionParent").transform;
			AnswerAreaParent_Transform = BaseView.FindObject("AnswerArea").transform;
			DragParent_Transform = BaseView.FindObject("DragParent").transform;
			BranchParent_Transform = BaseView.FindObject("BranchParent").transform;
			EatEffect = BaseView.FindObject("通用精灵吃东西");
		}
	}
}
