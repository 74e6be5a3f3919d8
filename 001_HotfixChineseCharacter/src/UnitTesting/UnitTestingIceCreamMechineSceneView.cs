/*
 * Scene view for the ice cream machine scene asset named in AB. The constructor first runs
 * InitFinder, which looks up the characters and their eat effects, the machine and its four drip
 * effects, and eight numbered slots. Each slot holds an IceCreamBall and a drip object; the finder
 * also gets the camera and a screen mask. It then runs InitMediator, which creates the scene
 * mediator and registers its proxies and commands. InitMediator attaches an IceCreamMechineWidget
 * and eight IceCreamBallWidgets through the mediator and registers the mediator last.
 */
using System;
using UnityEngine;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Hotfix.ChineseCharacter.UnitTesting;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnitTestingIceCreamMechineSceneView : UnitTestingBaseView
    {
        public const string AB = "unittestingicecreammechine.seg/unittestingicecreammechine.unity";
        public GameObject UI_Frm_ScreenMask { get; private set; }
        public GameObject IceCreamBallFinishEffect6 { get; private set; }
        public GameObject IceCreamBallFinishEffect8 { get; private set; }
        public GameObject Tai_yi { get; private set; }
        public GameObject TaiYiEatPink { get; private set; }
        public GameObject TaiYiEatGreen { get; private set; }
        public GameObject Duo_bao { get; private set; }
        public GameObject DuoBaoEatEffect { get; private set; }
        public GameObject IceCreamMechine { get; private set; }
        public IceCreamMechineWidget IceCreamMechine_Widget { get; private set; }
        public GameObject IceCreamMechineDropEffectBrown { get; private set; }
        public GameObject IceCreamMechineDropEffectWhite { get; private set; }
        public GameObject IceCreamMechineDropEffectPink { get; private set; }
        public GameObject IceCreamMechineDropEffectPurple { get; private set; }
        public GameObject IceCreamBall1 { get; private set; }
        public IceCreamBallWidget IceCreamBall1_Widget { get; private set; }
        public GameObject CabbagelDrop1 { get; private set; }
        public GameObject CabbagelDrop2 { get; private set; }
        public GameObject IceCreamBall2 { get; private set; }
        public IceCreamBallWidget IceCreamBall2_Widget { get; private set; }
        public GameObject CabbagelDrop3 { get; private set; }
        public GameObject IceCreamBall3 { get; private set; }
        public IceCreamBallWidget IceCreamBall3_Widget { get; private set; }
        public GameObject CabbagelDrop4 { get; private set; }
        public GameObject IceCreamBall4 { get; private set; }
        public IceCreamBallWidget IceCreamBall4_Widget { get; private set; }
        public GameObject CabbagelDrop5 { get; private set; }
        public GameObject IceCreamBall5 { get; private set; }
        public IceCreamBallWidget IceCreamBall5_Widget { get; private set; }
        public GameObject CabbagelDrop6 { get; private set; }
        public GameObject IceCreamBall6 { get; private set; }
        public IceCreamBallWidget IceCreamBall6_Widget { get; private set; }
        public GameObject CabbagelDrop7 { get; private set; }
        public GameObject IceCreamBall7 { get; private set; }
        public IceCreamBallWidget IceCreamBall7_Widget { get; private set; }
        public GameObject CabbagelDrop8 { get; private set; }
        public GameObject IceCreamBall8 { get; private set; }
        public IceCreamBallWidget IceCreamBall8_Widget { get; private set; }
        public GameObject MainCamera { get; private set; }
        public Camera MainCamera_Camera { get; private set; }
        /// <summary>
        /// InitFinder must come first: InitMediator reads IceCreamMechine.transform and each ball's
        /// transform, which would throw a NullReferenceException if they were not yet assigned.
        /// </summary>
        public UnitTestingIceCreamMechineSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }
        protected override void InitMediator(SScene scene)
        {
            UnitTestingIceCreamMechineSceneMediator mediator = new UnitTestingIceCreamMechineSceneMediator(this, scene);
            // Proxies and commands are registered here, before any widget is attached and before
            // the mediator itself is registered.
            PureMVCUtil.RegisterSceneProxy(this, mediator);
            PureMVCUtil.RegisterSceneCommand(this, mediator);
            // Widgets are attached through the mediator's AddWidget, the same call the HP bar
            // mediator uses for its effect clones.
            IceCreamMechine_Widget = mediator.AddWidget<IceCreamMechineWidget>(IceCreamMechine.transform);
            IceCreamBall1_Widget = mediator.AddWidget<IceCreamBallWidget>(IceCreamBall1.transform);
            IceCreamBall2_Widget = mediator.AddWidget<IceCreamBallWidget>(IceCreamBall2.transform);
            IceCreamBall3_Widget = mediator.AddWidget<IceCreamBallWidget>(IceCreamBall3.transform);
            IceCreamBall4_Widget = mediator.AddWidget<IceCreamBallWidget>(IceCreamBall4.transform);
            IceCreamBall5_Widget = mediator.AddWidget<IceCreamBallWidget>(IceCreamBall5.transform);
            IceCreamBall6_Widget = mediator.AddWidget<IceCreamBallWidget>(IceCreamBall6.transform);
            IceCreamBall7_Widget = mediator.AddWidget<IceCreamBallWidget>(IceCreamBall7.transform);
            IceCreamBall8_Widget = mediator.AddWidget<IceCreamBallWidget>(IceCreamBall8.transform);
            // Runs last, so the machine widget and all eight ball widget properties are already
            // assigned when the mediator is registered.
            PureMVCUtil.RegisterSceneMediator(this, mediator);
        }
        protected override void InitFinder()
        {
            // The base lookups run before this scene's own objects are found.
            base.InitFinder();
            // An absolute path from the UI root, unlike the scene-object paths below.
            UI_Frm_ScreenMask = BaseView.FindObject("UI_Root/Container/SystemLayer/UI_Frm_ScreenMask");
            IceCreamBallFinishEffect6 = BaseView.FindObject("场景/汉字主版本_测试_冰淇淋机_蛋筒/冰淇淋6球展示特效");
            IceCreamBallFinishEffect8 = BaseView.FindObject("场景/汉字主版本_测试_冰淇淋机_蛋筒/冰淇淋8球展示特效");
            Tai_yi = BaseView.FindObject("太一");
            // The full bone chain must match the scene hierarchy exactly; renaming any node in the
            // rig breaks this lookup, and the same holds for the green effect below.
            TaiYiEatPink = BaseView.FindObject("太一/太一_NOani_0/Rectangle001/Rectangle002/XiaoDiDa_pt/ribcage/Head/Head_Down/太一吃冰淇淋特效粉");
            TaiYiEatGreen = BaseView.FindObject("太一/太一_NOani_0/Rectangle001/Rectangle002/XiaoDiDa_pt/ribcage/Head/Head_Down/太一吃冰淇淋特效绿");
            Duo_bao = BaseView.FindObject("多宝");
            DuoBaoEatEffect = BaseView.FindObject("多宝/汉字@新多宝_NOani_0/pelvis/Spine1/Spine2/ribcage/Neck1/head/Head_Down/多宝吃冰淇淋特效");
            IceCreamMechine = BaseView.FindObject("冰淇淋机/冰淇淋机");
            // All four drip effects share one parent path and differ only in the last node.
            IceCreamMechineDropEffectBrown = BaseView.FindObject("冰淇淋机/冰淇淋机/汉字@冰淇淋机_冰淇淋测试_NOani_0/冰淇淋000/冰淇淋001/冰淇淋滴落特效棕");
            IceCreamMechineDropEffectWhite = BaseView.FindObject("冰淇淋机/冰淇淋机/汉字@冰淇淋机_冰淇淋测试_NOani_0/冰淇淋000/冰淇淋001/冰淇淋滴落特效白");
            IceCreamMechineDropEffectPink = BaseView.FindObject("冰淇淋机/冰淇淋机/汉字@冰淇淋机_冰淇淋测试_NOani_0/冰淇淋000/冰淇淋001/冰淇淋滴落特效粉");
            IceCreamMechineDropEffectPurple = BaseView.FindObject("冰淇淋机/冰淇淋机/汉字@冰淇淋机_冰淇淋测试_NOani_0/冰淇淋000/冰淇淋001/冰淇淋滴落特效紫");
            // Slots are root objects named 1 to 8, each with an IceCreamBall child. The drip
            // children carry different copy suffixes: slot 1 uses (6), slots 6 and 7 both use (1),
            // and slot 8 has none. Each path must be kept exactly as it appears in the scene.
            IceCreamBall1 = BaseView.FindObject("1/IceCreamBall");
            CabbagelDrop1 = BaseView.FindObject("1/汉字主版本_测试_冰淇淋机_冰淇淋包菜滴落02 (6)");
            CabbagelDrop2 = BaseView.FindObject("2/汉字主版本_测试_冰淇淋机_冰淇淋包菜滴落02 (5)");
            IceCreamBall2 = BaseView.FindObject("2/IceCreamBall");
            CabbagelDrop3 = BaseView.FindObject("3/汉字主版本_测试_冰淇淋机_冰淇淋包菜滴落02 (4)");
            IceCreamBall3 = BaseView.FindObject("3/IceCreamBall");
            CabbagelDrop4 = BaseView.FindObject("4/汉字主版本_测试_冰淇淋机_冰淇淋包菜滴落02 (3)");
            IceCreamBall4 = BaseView.FindObject("4/IceCreamBall");
            CabbagelDrop5 = BaseView.FindObject("5/汉字主版本_测试_冰淇淋机_冰淇淋包菜滴落02 (2)");
            IceCreamBall5 = BaseView.FindObject("5/IceCreamBall");
            CabbagelDrop6 = BaseView.FindObject("6/汉字主版本_测试_冰淇淋机_冰淇淋包菜滴落02 (1)");
            IceCreamBall6 = BaseView.FindObject("6/IceCreamBall");
            CabbagelDrop7 = BaseView.FindObject("7/汉字主版本_测试_冰淇淋机_冰淇淋包菜滴落02 (1)");
            IceCreamBall7 = BaseView.FindObject("7/IceCreamBall");
            CabbagelDrop8 = BaseView.FindObject("8/汉字主版本_测试_冰淇淋机_冰淇淋包菜滴落02");
            IceCreamBall8 = BaseView.FindObject("8/IceCreamBall");
            // The Camera component is taken from this object on the next line, so the lookup must
            // return the camera's GameObject.
            MainCamera = BaseView.FindObject("MainCamera");
            MainCamera_Camera = MainCamera.GetComponent<Camera> ();
        }
    }
}
