/*
 * Binds the welcome scene to its objects. The constructor first runs InitFinder, which finds the
 * camera, start view and start button by path and caches their Camera and Animator. It then runs
 * InitMediator, which builds a WelcomeSceneMediator for the scene and registers its proxies,
 * commands and mediator.
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class WelcomeSceneView : SceneView
    {
        public const string AB = "welcome/welcome.unity";

        public GameObject MainCamera { get; private set; }

        public Camera MainCamera_Camera { get; private set; }

        public GameObject StartView { get; private set; }

        public Animator StartView_Animator { get; private set; }

        public GameObject FreeStartBtn { get; private set; }

        public WelcomeSceneView(SScene scene) : base()
        {
            // InitFinder runs before the mediator is built, so the properties are already assigned
            // when the view is handed to WelcomeSceneMediator.
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var mediator = new WelcomeSceneMediator(this, scene);
            PureMVCUtil.RegisterSceneProxy(this, mediator);
            PureMVCUtil.RegisterSceneCommand(this, mediator);
            PureMVCUtil.RegisterSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            MainCamera = FindObject("宝宝学汉字开始界面/Camera");
            MainCamera_Camera = MainCamera.GetComponent<Camera>();
            StartView = FindObject("宝宝学汉字开始界面/新汉字-开始界面_NOani_0");
            StartView_Animator = StartView.GetComponent<Animator>();
            FreeStartBtn = FindObject("宝宝学汉字开始界面/新汉字-开始界面_NOani_0/宝学汉字-开始界面-按键");
        }
    }
}
