/*
 * The view for the catch-fish unit test scene. The constructor first resolves scene objects by
 * hierarchy path in InitFinder. It then creates UnitTestingCatchFishSceneMediator with this view
 * and the scene and registers the mediator through PureMVCUtil. AB holds the scene asset path.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnitTestingCatchFishSceneView : UnitTestingBaseView
    {
        public const string AB = "unittestingcatchfish.seg/unittestingcatchfish.unity";
        public UnityEngine.GameObject DuoBao { get; private set; }
        public UnityEngine.Transform XiaodidaPos_Transform { get; private set; }
        public UnityEngine.Transform MainCamera_Transform { get; private set; }
        public UnityEngine.Camera MainCamera_Camera { get; private set; }
        public UnityEngine.Animator Bucket_Animator { get; private set; }
        public UnityEngine.GameObject BucketEffect { get; private set; }
        public UnityEngine.Transform Fish_Parent { get; private set; }
        public UnityEngine.Transform Target_Parent { get; private set; }
        public UnityEngine.GameObject Plane { get; private set; }
        public UnityEngine.GameObject LineWaterEffect { get; private set; }
        public UnityEngine.Transform WordCamera { get; private set; }
        /// <summary>
        /// InitFinder runs before InitMediator, so the mediator receives a view whose properties
        /// are already filled.
        /// </summary>
        public UnitTestingCatchFishSceneView(ILRuntime.Redstone.SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }
        
        protected override void InitMediator(ILRuntime.Redstone.SScene scene)
        {
            var catchFishSceneMediator = new UnitTestingCatchFishSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, catchFishSceneMediator);
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            // Objects are looked up by hierarchy path, so these path strings must match the scene
            // names exactly.
            DuoBao = FindObject("船/汉字@新多宝_日常服_NOani_0");
            XiaodidaPos_Transform = FindObject("船/小嘀嗒位置").transform;
            MainCamera_Transform = FindObject("MainCamera").transform;
            WordCamera = FindObject("WordCamera").transform;
            // The camera component is read from the transform found above, so MainCamera must
            // resolve before this line.
            MainCamera_Camera = MainCamera_Transform.GetComponent<Camera>();
            // The Animator is taken from the bucket object at this path under the boat.
            Bucket_Animator = FindObject("船/水桶").GetComponent<Animator>();
            Fish_Parent = FindObject("鱼").transform;
            Target_Parent = FindObject("游动目标点").transform;
            Plane = FindObject("Plane");
            BucketEffect = FindObject("船/水桶/钓鱼桶/BucketEffect");
            LineWaterEffect = FindObject("钓鱼场景/汉字-测试钓鱼-海面/通用水花效果01");

        }
    }
}
