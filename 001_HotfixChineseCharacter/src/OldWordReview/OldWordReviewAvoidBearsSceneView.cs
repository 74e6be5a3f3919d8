/*
 * Holds the avoid-bears scene objects, looked up by name, for the mediator's widgets. The
 * constructor runs InitFinder before InitMediator, so every property is set before the mediator
 * that reads them is created and registered.
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public class OldWordReviewAvoidBearsSceneView : OldWordReviewBaseView
    {
        public const string AB = "oldwordreviewavoidbears.seg/oldwordreviewavoidbears.unity";

        #region 组件对象

        public GameObject BearGroup { get; private set; }
        public GameObject Boss { get; private set; }
        public GameObject Player { get; private set; }
        public GameObject Props { get; private set; }
        public GameObject ThrowProps { get; private set; }
        public GameObject SpawnPoints { get; private set; }
        public GameObject SpurtPoints { get; private set; }
        public GameObject DragObj { get; private set; }
        public GameObject WalkInPath { get; private set; }
        #endregion

        public OldWordReviewAvoidBearsSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            OldWordReviewAvoidBearsSceneMediator mediator = new OldWordReviewAvoidBearsSceneMediator(this, scene);
            // PureMVCUtil registers the new mediator with this view.
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            //调用父类获取通用的组件
            base.InitFinder();
            //顺便初始化当前面板的独有组件
            BearGroup = FindObject("BearGroup");
            Boss = FindObject("Boss");
            Player = FindObject("Player");
            Props = FindObject("Props");
            ThrowProps = FindObject("ThrowProps");
            SpawnPoints = FindObject("SpawnPoints");
            SpurtPoints = FindObject("SpurtPoints");
            // Unlike the others, the drag object is looked up by a path under MainCamera.
            DragObj = FindObject("MainCamera/DragObj");
            WalkInPath = FindObject("WalkInPath");
        }
    }
}
