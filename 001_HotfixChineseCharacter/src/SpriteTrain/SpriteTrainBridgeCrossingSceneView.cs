/*
 * Holds the bridge-crossing scene's object references and creates its mediator. The constructor
 * runs InitFinder before InitMediator, so every property below is already set when the mediator is
 * built and registered with the scene. The properties have private setters and are assigned only
 * in InitFinder, so other code reads them but cannot replace them. AB holds the path of the .unity
 * scene asset.
 */
using UnityEngine;
using ILRuntime.Redstone;
namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainBridgeCrossingSceneView : SpriteTrainBaseSceneView
    {
        public const string AB = "spritetrainbridgecrossing.seg/spritetrainbridgecrossing.unity";
        public GameObject UI_Frm_BridgeCrossing { get; private set;  }
        public Transform StoneParent_Transform { get; private set; }
        public Transform AnswerAreaParent_Transform { get; private set; }
        public Transform DragParent_Transform { get; private set; }
        public Camera DragCamera_Camera { get; private set; }
        public Transform LeftPoint_Transform { get; private set; }
        public Transform RightPoint_Transform { get; private set; }
        public Transform Bubble_Transform { get; private set; }
        public Transform PropParent_Transform { get; private set; }
        public Transform EffectParent_Transform { get; private set; }
        public GameObject FinishEffect { get; private set; }
        public GameObject FireEffect { get; private set; }
        public GameObject PaoPEffect { get; private set; }
        public GameObject EatEffect { get; private set; }
        public Transform EndCamera_Transform { get; private set; }
        public Transform StartCamera_Transform { get; private set; }
        public GameObject ScoreCamera_Object { get; private set; }
        public SpriteTrainBridgeCrossingSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }
        protected override void InitMediator(SScene scene)
        {
            SpriteTrainBridgeCrossingSceneMediator mediator = new SpriteTrainBridgeCrossingSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }
        protected override void InitFinder()
        {
            // Runs the base class's lookups first, then this scene's own lookups.
            base.InitFinder();
            UI_Frm_BridgeCrossing = BaseView.FindObject("UI_Root/Container/FullLayer/UI_Frm_BridgeCrossing");
            StoneParent_Transform = BaseView.FindObject("StoneParent").transform;
            AnswerAreaParent_Transform = BaseView.FindObject("AnswerAreaParent").transform;
            DragParent_Transform = BaseView.FindObject("DragParent").transform;
            // The camera lives under a parent path, not at the root. GetComponent returns null if
            // that object has no Camera component.
            DragCamera_Camera = BaseView.FindObject("镜头/DragCamera").GetComponent<Camera>();
            ScoreCamera_Object = BaseView.FindObject("镜头/奖杯");
            LeftPoint_Transform = BaseView.FindObject("LeftPoint").transform;
            RightPoint_Transform = BaseView.FindObject("RightPoint").transform;
            Bubble_Transform = BaseView.FindObject("气泡").transform;
            PropParent_Transform = BaseView.FindObject("Prop").transform;
            EffectParent_Transform = BaseView.FindObject("Effect").transform;
            
            // The four effects and the score camera are kept as GameObjects, which can be switched
            // on and off directly; the two camera anchors are kept as Transforms.
            FinishEffect = BaseView.FindObject("桥面拼好效果右");
            EndCamera_Transform = BaseView.FindObject("镜头/场景结束镜头").transform;
            StartCamera_Transform = BaseView.FindObject("镜头/开始镜头").transform;
            // These effect paths start with the same Effect name that EffectParent_Transform was
            // found by above.
            FireEffect = BaseView.FindObject("Effect/通用精灵喷火_27帧开启");
            PaoPEffect = BaseView.FindObject("Effect/通用精灵吐泡泡_27帧开启");
            EatEffect = BaseView.FindObject("Effect/通用精灵吃东西");
        }
    }
}
