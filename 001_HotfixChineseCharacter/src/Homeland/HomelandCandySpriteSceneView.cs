/*
 * Binds the candy sprite scene's objects and widgets: the constructor finds each object by its
 * hierarchy path, then builds the scene mediator and attaches widgets to the found transforms. The
 * properties give direct access to the camera, the lollipop, the player ball, two AI balls and the
 * candy and obstacle managers. InitFinder must run before InitMediator because every AddWidget
 * call uses a transform it found.
 */
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HomelandCandySpriteSceneView : SceneView
    {
        public UnityEngine.GameObject Main_Camera { get; private set; }
        public UnityEngine.Camera Main_Camera_Camera { get; private set; }
        public const string AB = "homelandcandysprite.seg/homelandcandysprite.unity";
        public UnityEngine.GameObject HlCandyLollipop { get; private set; }
        public HlCandyLollipopWidget HlCandyLollipop_Widget { get; private set; }
        public UnityEngine.GameObject HlCandyPlayerBall { get; private set; }
        public HlCandyPlayerBallWidget HlCandyPlayerBall_Widget { get; private set; }
        public UnityEngine.GameObject PlayerBallShadow { get; private set; }
        public UnityEngine.GameObject RollBallPointAll { get; private set; }
        public UnityEngine.GameObject AiPoint { get; private set; }
        public UnityEngine.GameObject HlCandyAiBall_0 { get; private set; }
        public HlCandyAiBallWidget HlCandyAiBall_0_Widget { get; private set; }
        public UnityEngine.GameObject HlCandyAiBall_1 { get; private set; }
        public HlCandyAiBallWidget HlCandyAiBall_1_Widget { get; private set; }
        public UnityEngine.GameObject HlCandyFallCandyMgr { get; private set; }
        public HlCandyFallCandyMgrWidget HlCandyFallCandyMgr_Widget { get; private set; }
        public UnityEngine.GameObject HlCandyFallObstacleMgr { get; private set; }
        public HlCandyFallObstacleMgrWidget HlCandyFallObstacleMgr_Widget { get; private set; }
        public UnityEngine.GameObject SettllementScene { get; private set; }
        public UnityEngine.GameObject GenerateCharacterTexture { get; private set; }
        public UnityEngine.GameObject SceneEffectPoint { get; private set; }
        public UnityEngine.GameObject SettlemmentCanvas { get; private set; }
        public HomelandCandySpriteSceneView(SScene scene) : base()
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            // The mediator is created first so each widget is added through it, and it is
            // registered with PureMVCUtil only after every widget property is assigned.
            HomelandCandySpriteSceneMediator mediator = new HomelandCandySpriteSceneMediator(this, scene);
            // Widget properties hold the results of the mediator's AddWidget calls, so code
            // reading them after construction gets the instances the mediator manages.
            HlCandyLollipop_Widget = mediator.AddWidget<HlCandyLollipopWidget>(HlCandyLollipop.transform);
            HlCandyPlayerBall_Widget = mediator.AddWidget<HlCandyPlayerBallWidget>(HlCandyPlayerBall.transform);
            // Both AI balls use HlCandyAiBallWidget, each as its own instance on its own
            // transform.
            HlCandyAiBall_0_Widget = mediator.AddWidget<HlCandyAiBallWidget>(HlCandyAiBall_0.transform);
            HlCandyAiBall_1_Widget = mediator.AddWidget<HlCandyAiBallWidget>(HlCandyAiBall_1.transform);
            HlCandyFallCandyMgr_Widget = mediator.AddWidget<HlCandyFallCandyMgrWidget>(HlCandyFallCandyMgr.transform);
            HlCandyFallObstacleMgr_Widget = mediator.AddWidget<HlCandyFallObstacleMgrWidget>(HlCandyFallObstacleMgr.transform);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Main_Camera = FindObject("场景相机控制/Main Camera");
            // The camera component is cached from the found object, so Main Camera must carry a
            // Camera.
            Main_Camera_Camera = Main_Camera.GetComponent<UnityEngine.Camera>();
            HlCandyLollipop = FindObject("选球环节/HlCandyLollipop");
            HlCandyPlayerBall = FindObject("选球环节/精灵点/HlCandyPlayerBall");
            PlayerBallShadow = FindObject("选球环节/精灵点/PlayerBallShadow");
            RollBallPointAll = FindObject("滚球环节/RollBallPointAll");
            AiPoint = FindObject("碰碰球环节/AiPoint");
            // The AI balls sit under numbered children of AiPoint, the same object exposed by the
            // AiPoint property.
            HlCandyAiBall_0 = FindObject("碰碰球环节/AiPoint/0/HlCandyAiBall_0");
            HlCandyAiBall_1 = FindObject("碰碰球环节/AiPoint/1/HlCandyAiBall_1");
            HlCandyFallCandyMgr = FindObject("碰碰球环节/HlCandyFallCandyMgr");
            HlCandyFallObstacleMgr = FindObject("碰碰球环节/HlCandyFallObstacleMgr");
            SettllementScene = FindObject("SettllementScene");
            GenerateCharacterTexture = FindObject("GenerateCharacterTexture");
            SceneEffectPoint = FindObject("SceneEffectPoint");
            SettlemmentCanvas = FindObject("SettlemmentCanvas");
        }
    }}
