/*
 * Holds the gift-box scene's objects, looked up by hierarchy path, for the mediator to drive. The
 * constructor runs `InitFinder` before `InitMediator`, so every property is filled before the
 * mediator is created and registered. `AB` names the asset-bundle scene this view belongs to.
 */
using UnityEngine;
using XPI;
using App.Main;
using ILRuntime.Redstone;
using TMPro;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainOpenGitSceneView : SpriteTrainBaseSceneView
    {
        public const string AB = "spritetrainopengit.seg/spritetrainopengit.unity";
        
        //UI_Root/Container/FullLayer/UI_Frm_OpenGit
        public GameObject UI_Frm_OpenGit { get; private set; } = null;
        //拼音拼读汉字父节点
        public Transform WordParent_Transform { get; private set; } = null;
        //拼音
        public TMP_Text Pinyin_Text { get; private set; } = null;
        //汉字
        public TMP_Text Word_Text { get; private set; } = null;
        //Cube SkinnedMeshRenderer组件
        public SkinnedMeshRenderer Gift_SkinnedMeshRenderer { get; private set; } = null;
        //Cube Animator组件
        public Animator Gift_Animator { get; private set; } = null;
        //箱子开启流光特效
        public GameObject OpenEffect { get; private set; } = null;
        //拼音词语结果显示特效
        public GameObject WordAppearEffect { get; private set; } = null;
        //播放录音组件
        public AudioSource ClipSource { get; private set; } = null;
        /// <summary>
        /// Its children are the props the mediator throws in turn, one per correct answer.
        /// </summary>
        public Transform PropParent_Transform { get; private set; } = null;
        /// <summary>
        /// Landing point of each thrown prop.
        /// </summary>
        public Transform PropEndPoint_Transform { get; private set; } = null;
        /// <summary>
        /// Deep point on the box where the light ball flies to.
        /// </summary>
        public Transform EffectTarget_Transform { get; private set; } = null;
        /// <summary>
        /// Light-ball trail, moved from the sprite's head to `EffectTarget_Transform` each round.
        /// </summary>
        public GameObject BallTailEffect { get; private set; } = null;
        /// <summary>
        /// Effect played where the ball lands.
        /// </summary>
        public GameObject BallTailEndEffect { get; private set; } = null;
        
        public SpriteTrainOpenGitSceneView(SScene scene) : base()
        {
            InitFinder();
            InitMediator(scene);
        }
        
        protected override void InitMediator(SScene scene)
        {
            var mediator = new SpriteTrainOpenGitSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        /// <summary>
        /// The base lookups run first. The paths are fixed hierarchy names, so renaming a node in
        /// the scene breaks the matching lookup.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            UI_Frm_OpenGit = BaseView.FindObject("UI_Root/Container/FullLayer/UI_Frm_OpenGit");
            WordParent_Transform = BaseView.FindObject("WordParent").transform;
            Pinyin_Text = BaseView.FindObject("WordParent/Pinyin").GetComponent<TMP_Text>();
            Word_Text = BaseView.FindObject("WordParent/Word").GetComponent<TMP_Text>();
            Gift_SkinnedMeshRenderer = BaseView.FindObject("CubeParent/礼物盒/xiangzi").GetComponent<SkinnedMeshRenderer>();
            Gift_Animator = BaseView.FindObject("CubeParent/礼物盒").GetComponent<Animator>();
            OpenEffect = BaseView.FindObject("CubeParent/礼物盒/箱子发光效果");
            WordAppearEffect = BaseView.FindObject("WordParent/通用变身效果01_场景层");
            ClipSource = BaseView.FindObject("RecordVocie").GetComponent<AudioSource>();
            PropParent_Transform = BaseView.FindObject("PropParent").transform;
            PropEndPoint_Transform = BaseView.FindObject("PropEndPoint").transform;
            EffectTarget_Transform = BaseView.FindObject("CubeParent/礼物盒/Point001/Point002/Point003/Point004/Point005").transform;
            BallTailEffect = BaseView.FindObject("通用场景光球拖尾01");
            BallTailEndEffect = BaseView.FindObject("通用场景光球拖尾反馈01");
        }
    }
}
