/*
 * Finds the catch-fish scene's UI frame, its ice, basket and fish parent transforms and three
 * effect objects under EffectParent, then builds and registers the scene's mediator. The
 * constructor runs InitFinder before InitMediator, so every property is already filled when the
 * mediator is created and can read them.
 */
using Animancer;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainCatchFishSceneView : SpriteTrainBaseSceneView
    {
        /// <summary>
        /// Asset bundle path of the catch-fish scene.
        /// </summary>
        public const string AB = "spritetraincatchfish.seg/spritetraincatchfish.unity";

        public GameObject UI_Frm_CatchFish { get; private set; }
        public Transform IceParent_Transform { get; private set; }
        public Transform BaskerParent_Transform { get; private set;}
        public Transform FishParent_Transform { get; private set; }
        public GameObject WaveEffect { get; private set; }
        public GameObject BallTailEffect { get; private set; }
        public GameObject BallTailEndEffect { get; private set; }

        public SpriteTrainCatchFishSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var mediator = new SpriteTrainCatchFishSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // The base lookups run first, so the inherited properties exist before these
            // scene-specific objects are found.
            base.InitFinder();
            UI_Frm_CatchFish = BaseView.FindObject("UI_Root/Container/FullLayer/UI_Frm_CatchFish");
            IceParent_Transform = BaseView.FindObject("IceParent").transform;
            BaskerParent_Transform = BaseView.FindObject("BasketParent").transform;
            FishParent_Transform = BaseView.FindObject("FishParent").transform;
            WaveEffect = BaseView.FindObject("EffectParent/通用水花效果01");
            BallTailEffect = BaseView.FindObject("EffectParent/通用场景光球拖尾01");
            BallTailEndEffect = BaseView.FindObject("EffectParent/通用场景光球拖尾反馈01");
        }
    }
}
