/*
 * Scene view for the drum round: it looks up the UI frame, the drum parent and the two ball-trail
 * effect objects by name, then creates and registers the drum mediator.
 */
using App.Main;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainPlayDrumSceneView : SpriteTrainBaseSceneView
    {
        public const string AB = "spritetrainplaydrum.seg/spritetrainplaydrum.unity";
        public GameObject UI_Frm_PlayDrum { get; private set; }
        public Transform DrumParent_Transform { get; private set; }
        public GameObject BallTailEffect { get; private set;}
        public GameObject BallTailEndEffect { get; private set;}

        public SpriteTrainPlayDrumSceneView(SScene scene)
        {
            // Lookup runs first because the mediator reads these properties, for example
            // UI_Frm_PlayDrum in ManualBindUI and DrumParent_Transform in OnInitWidget.
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var sceneMediator = new SpriteTrainPlayDrumSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, sceneMediator);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            UI_Frm_PlayDrum = BaseView.FindObject("UI_Root/Container/FullLayer/UI_Frm_PlayDrum");
            DrumParent_Transform = BaseView.FindObject("DrumParent").transform;
            BallTailEffect = BaseView.FindObject("通用场景光球拖尾01");
            BallTailEndEffect = BaseView.FindObject("通用场景光球拖尾反馈01");
        }
    }
}
