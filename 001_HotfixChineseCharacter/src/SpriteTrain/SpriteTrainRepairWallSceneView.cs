/*
 * Serves as the scene-side view of the wall-repair scene, filling its public properties with
 * objects looked up by path or name. The constructor runs the lookups before it creates and
 * registers the mediator, so the properties are already set when the mediator receives this view.
 * SceneTrans, WallTrans, AnswerAreaParents and FinishEffectObjs each have three slots. The answer
 * areas and finish effects are looked up under each wall child, so index i in those arrays belongs
 * to WallTrans[i].
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainRepairWallSceneView : SpriteTrainBaseSceneView
    {
        public const string AB = "spritetrainrepairwall.seg/spritetrainrepairwall.unity";
        public GameObject UI_Frm_RepairWall { get; private set; }
        public Transform StoneParent_Transform { get; private set; }
        public Transform SceneParent_Transform { get; private set; }
        public Transform WallParent_Transform { get; private set; }
        public Transform DragParent_Transform { get; private set; }
        public Camera DragCamera_Camera { get; private set; }
        public Transform[] WallTrans { get; private set; }
        public Transform[] SceneTrans { get; private set; }
        public Transform[] AnswerAreaParents { get; private set; }
        public GameObject[] FinishEffectObjs { get; private set; }

        public SpriteTrainRepairWallSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }
        protected override void InitMediator(SScene scene)
        {
            var mediator = new SpriteTrainRepairWallSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }
        protected override void InitFinder()
        {
            // Runs the base lookups before the ones specific to this scene.
            base.InitFinder();
            UI_Frm_RepairWall = BaseView.FindObject("UI_Root/Container/FullLayer/UI_Frm_RepairWall", null);
            StoneParent_Transform = BaseView.FindObject("StoneParent", null).transform;
            SceneParent_Transform = BaseView.FindObject("场景", null).transform;
            WallParent_Transform = BaseView.FindObject("修长城", null).transform;
            DragParent_Transform = BaseView.FindObject("DragParent", null).transform;
            DragCamera_Camera = BaseView.FindObject("DragCamera", null).GetComponent<Camera>();
            // Slots are filled in child order, so SceneTrans[0] is the first child of the scene
            // parent.
            SceneTrans = new Transform[3];
            for (int i = 0; i < SceneParent_Transform.childCount; i++)
            {
                SceneTrans[i] = SceneParent_Transform.GetChild(i);
            }
            WallTrans = new Transform[3];
            for (int i = 0; i < WallParent_Transform.childCount; i++)
            {
                WallTrans[i] = WallParent_Transform.GetChild(i);
            }
            AnswerAreaParents = new Transform[3];
            // Iterates over the three wall slots, not the child count, and searches each wall for
            // its own answer-area parent.
            for (int i = 0; i < WallTrans.Length; i++)
            {
                AnswerAreaParents[i] = BaseView.FindObject("AnswerAreaParent", WallTrans[i]).transform;
            }
            FinishEffectObjs = new GameObject[3];
            for (int i = 0; i < WallTrans.Length; i++)
            {
                // Finds each wall's repair effect by its nested path under that wall.
                FinishEffectObjs[i] = BaseView.FindObject("建造城墙/城墙修复特效", WallTrans[i]);

            }
        }
    }
}
