/*
 * Collects references to the objects of an undersea fishing scene and registers the scene's
 * mediator. The constructor runs InitFinder before InitMediator, so every property is already
 * filled when UnitTestingUnderSeaFishingSceneMediator is built with this view. InitFinder looks
 * each object up by its hierarchy path through FindObject and reads the needed Animator, Camera
 * and rope components from the results. The properties have private setters and are assigned only
 * in InitFinder.
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnitTestingUnderSeaFishingSceneView : UnitTestingBaseView
    {
        /// <summary>
        /// This compile-time constant holds a path to a .unity file inside a .seg folder.
        /// </summary>
        public const string AB = @"unittestingunderseafishing.seg/unittestingunderseafishing.unity";

        //绑定变量
        public GameObject UI_Frm_ScreenMask { get; private set; }
        public GameObject Bucket { get; private set; }
        public Animator Bucket_Animator { get; private set; }
        public GameObject BucketEffect { get; private set; }
        public GameObject Yu_wang { get; private set; }
        public GameObject CatchFishEffect { get; private set; }
        public GameObject Duo_bao { get; private set; }
        public GameObject ZDF_wuqi_2 { get; private set; }
        public GameObject Rope { get; private set; }
        public Babybus.Evo.Rope.VerletRopeMeshDrawer Rope_VerletRopeMeshDrawer { get; private set; }
        public Babybus.Evo.Rope.VerletRope Rope_VerletRope { get; private set; }
        public GameObject LineStart { get; private set; }
        public GameObject LineEnd { get; private set; }
        public GameObject SceneEffect { get; private set; }
        public GameObject MainCamera { get; private set; }
        public Camera MainCamera_Camera { get; private set; }
        public GameObject Tai_Yi { get; private set; }
        public Animator Tai_Yi_Animator { get; private set; }
        public GameObject SupriseEffect { get; private set; }

        public Transform Fish_Parent { get; private set; }
        public Transform Target_Parent { get; private set; }

        public UnitTestingUnderSeaFishingSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var mediator = new UnitTestingUnderSeaFishingSceneMediator(this, scene);
            // The same mediator instance is passed to all three registration helpers, in the order
            // proxy, then command, then mediator.
            PureMVCUtil.RegisterSceneProxy(this, mediator);
            PureMVCUtil.RegisterSceneCommand(this, mediator);
            PureMVCUtil.RegisterSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // The base class does its lookups before this class does its own.
            base.InitFinder();

            UI_Frm_ScreenMask = FindObject("UI_Root/Container/SystemLayer/UI_Frm_ScreenMask");
            Bucket = FindObject("鱼桶/汉字@装鱼水桶_海底测试_NOani_0");
            // GetComponent is called directly on the FindObject result with no null check, so this
            // path and every other path followed by a GetComponent call must resolve in the scene.
            Bucket_Animator = Bucket.GetComponent<Animator>();
            BucketEffect = FindObject("鱼桶/汉字@装鱼水桶_海底测试_NOani_0/水花特效");

            Yu_wang = FindObject("渔网");
            CatchFishEffect = FindObject("渔网/活电池电鳐@网_NOani_0/网鱼特效");

            Duo_bao = FindObject("多宝节点");
            ZDF_wuqi_2 = FindObject("多宝节点/汉字@新多宝_日常服_NOani_0/pelvis/Spine1/Spine2/ribcage/R_CBlian/RCollarbone/RUpperarm/RForearm/ZDF_wuqi_1/ZDF_wuqi_2");

            // Rope, LineStart and LineEnd are children of the ZDF_wuqi_2 bone, so they move with
            // that bone; their paths repeat the full chain from the Duo_bao root.
            Rope = FindObject("多宝节点/汉字@新多宝_日常服_NOani_0/pelvis/Spine1/Spine2/ribcage/R_CBlian/RCollarbone/RUpperarm/RForearm/ZDF_wuqi_1/ZDF_wuqi_2/渔网线");
            Rope_VerletRopeMeshDrawer = Rope.GetComponent<Babybus.Evo.Rope.VerletRopeMeshDrawer>();
            Rope_VerletRope = Rope.GetComponent<Babybus.Evo.Rope.VerletRope>();

            LineStart = FindObject("多宝节点/汉字@新多宝_日常服_NOani_0/pelvis/Spine1/Spine2/ribcage/R_CBlian/RCollarbone/RUpperarm/RForearm/ZDF_wuqi_1/ZDF_wuqi_2/LineStart");
            LineEnd = FindObject("多宝节点/汉字@新多宝_日常服_NOani_0/pelvis/Spine1/Spine2/ribcage/R_CBlian/RCollarbone/RUpperarm/RForearm/ZDF_wuqi_1/ZDF_wuqi_2/LineEnd");

            SceneEffect = FindObject("场景/海底场景特效");

            MainCamera = FindObject("MainCamera");
            MainCamera_Camera = MainCamera.GetComponent<Camera>();

            Tai_Yi = FindObject("太一节点/太一_NOani_0");
            Tai_Yi_Animator = Tai_Yi.GetComponent<Animator>();

            SupriseEffect = FindObject("太一节点/太一惊讶特效");

            // Only the Transforms of these two parents are kept, not their GameObjects.
            Fish_Parent = FindObject("鱼").transform;
            Target_Parent = FindObject("游动目标点").transform;
        }
    }
}
