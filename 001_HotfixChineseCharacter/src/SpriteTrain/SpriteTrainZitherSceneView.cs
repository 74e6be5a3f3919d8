/*
 * Locates the zither scene's objects by path, then creates and registers its mediator. InitFinder
 * runs first, so the mediator gets filled properties. The right and wrong effects are children of
 * the 筑 object that carries Zither_Animator, so shaking or hiding that object moves or hides them
 * too.
 */
using static Hotfix.AppCore;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainZitherSceneView : SpriteTrainBaseSceneView
    {
        //ab目录
        public const string AB = "spritetrainzither.seg/spritetrainzither.unity";

        //面板UI
        public GameObject UI_Frm_Zither { get; private set; }

        public AudioSource ClipSource { get; private set; }
        public Transform EffectTarget_Transform { get; private set; }
        public Animator Zither_Animator { get; private set; }
        public GameObject WrongEffect { get; private set; }
        public GameObject RightEffectObj { get; private set; }
        public GameObject BallTailEffect { get; private set; }
        public GameObject BallTailEndEffect { get; private set; }

        public SpriteTrainZitherSceneView(SScene scene)
        {
            InitFinder();

            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var sceneMediator = new SpriteTrainZitherSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, sceneMediator);
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            UI_Frm_Zither = BaseView.FindObject("UI_Root/Container/FullLayer/UI_Frm_Zither");
            // ClipSource is the AudioSource on the "RecordVocie" object. The mediator plays the
            // recorded clip through it at full volume.
            ClipSource = BaseView.FindObject("RecordVocie").GetComponent<AudioSource>();
            EffectTarget_Transform = BaseView.FindObject("Target").transform;
            Zither_Animator = BaseView.FindObject("筑").GetComponent<Animator>();
            WrongEffect = BaseView.FindObject("筑/Point_all/zhu1_Point002/zhu1_Point003/刺耳声音特效");
            RightEffectObj = BaseView.FindObject("筑/Point_all/zhu1_Point002/zhu1_Point003/悦耳声音特效");
            BallTailEffect = BaseView.FindObject("通用场景光球拖尾01");
            BallTailEndEffect = BaseView.FindObject("通用场景光球拖尾反馈01");
        }
    }
}
