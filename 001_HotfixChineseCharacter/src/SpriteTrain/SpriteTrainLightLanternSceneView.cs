/*
 * Scene view of the lantern training. AB names its scene bundle. The constructor first looks up
 * the UI frame, the lantern parent and the effect objects by scene path, then creates the lantern
 * mediator and registers it. The lookup runs first so that the properties the mediator reads
 * already hold their objects.
 */
using UnityEngine;
using static XPI.Scene;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainLightLanternSceneView : SpriteTrainBaseSceneView
    {
        public new const string AB = "spritetrainlightlantern.seg/spritetrainlightlantern.unity";
        
        public GameObject UI_Frm_LightLantern { get; private set; }
        /// <summary>
        /// Its children are the lanterns, each with its glow as the first child.
        /// </summary>
        public Transform LanternParent_Transform { get; private set; }
        public GameObject BallTailEffect { get; private set; }
        public GameObject BallTailEndEffect { get; private set; }
        public GameObject LanternWrongEffect { get; private set; }
        
        public SpriteTrainLightLanternSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }
        
        protected override void InitMediator(SScene scene)
        {
            SpriteTrainLightLanternSceneMediator mediator = new SpriteTrainLightLanternSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            UI_Frm_LightLantern = BaseView.FindObject("UI_Root/Container/FullLayer/UI_Frm_LightLantern");
            LanternParent_Transform = BaseView.FindObject("灯笼").transform;
            BallTailEffect = BaseView.FindObject("通用场景光球拖尾01");
            BallTailEndEffect = BaseView.FindObject("通用场景光球拖尾反馈01");
            LanternWrongEffect = BaseView.FindObject("错误灯笼反馈");
        }
    }
}
