/*
 * Builds the generate-thing scene's view. It looks up the UI frame, branch, foods, drawing panel,
 * cameras and effects, then creates and registers SpriteTrainGenerateThingSceneMediator. The
 * mediator reads these properties to bind the UI, animate the branch, move food and place effects.
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
	public class SpriteTrainGenerateThingSceneView : SpriteTrainBaseSceneView
	{
		public const string AB = "spritetraingeneratething.seg/spritetraingeneratething.unity";
        
		public GameObject UI_Frm_GenerateThing { get; private set; }
		/// <summary>
		/// Position from which food is spawned before it flies to the sprite's mouth.
		/// </summary>
		public Transform BranchStartPoint { get; private set; }
		public Animator BranchAnimator { get; private set; }
		public Transform FoodFruit { get; private set; }
		public Transform FoodCake { get; private set; }
		public GameObject Panel { get; private set; }
		public GameObject WordAppearEffect { get; private set; }
		public Transform Cup { get; private set; }
		public Transform EndCamera_Transform { get; private set; }
		public GameObject ScoreCamera_Object { get; private set; }
		public  Transform EffectMoveTarget_Transform { get; private set; }
		public GameObject EatEffect { get; private set; }

		public SpriteTrainGenerateThingSceneView(SScene scene)
		{
			// Lookups must finish before the mediator exists, because the mediator reads these
			// properties.
			InitFinder();
			InitMediator(scene);
		}

		protected override void InitMediator(SScene scene)
		{
			var mediator = new SpriteTrainGenerateThingSceneMediator(this, scene);
			PureMVCUtil.InitSceneMediator(this, mediator);
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			UI_Frm_GenerateThing = BaseView.FindObject("UI_Root/Container/FullLayer/UI_Frm_GenerateThing");
			BranchStartPoint = BaseView.FindObject("BranchStartPoint").transform;
			BranchAnimator = BaseView.FindObject("树枝").GetComponent<Animator>();
			FoodFruit = BaseView.FindObject("PropParent/草莓").transform;
			FoodCake = BaseView.FindObject("PropParent/糕点").transform;
			Panel = BaseView.FindObject("场景/汉字-精灵训练场景2-画板");
			// Searched under Panel, so Panel has to be resolved on the line before.
			WordAppearEffect = BaseView.FindObject("写字板刷新特效", Panel.transform);
			Cup = BaseView.FindObject("PropParent/奖杯").transform;
			EndCamera_Transform = BaseView.FindObject("相机/结束镜头").transform;
			ScoreCamera_Object = BaseView.FindObject("相机/奖杯镜头");
			// Deepest branch segment; the mediator converts its position to screen space as the
			// target of the write-complete effect.
			EffectMoveTarget_Transform = BaseView.FindObject("树枝/shuzhi_00/shuzhi_01/shuzhi_02/shuzhi_03/shuzhi_04").transform;
			EatEffect = BaseView.FindObject("通用精灵吃东西");
		}
	}
}
