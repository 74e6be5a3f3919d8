/*
 * Finds the objects of the block-moving gift scene by hierarchy path and creates the scene's
 * mediator. The constructor does the lookups before creating the mediator, so the properties are
 * already set when OpenGiftMoveBlocksSceneMediator receives this view.
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class OpenGiftMoveBlocksSceneView : OpenGiftBaseSceneView
    {
        public GameObject MoveBlocksGameManager { get; private set; }
        public GameObject GiftCharacterObj { get; private set; }
        public Animator BlocksAnim { get; private set; }
        public GameObject BlocksParents { get; private set; }
        public GameObject PlaceAreaTrans0 { get; private set; }
        public GameObject PlaceAreaTrans1 { get; private set; }
        public GameObject Pools { get; private set; }
        public Transform DownCamTrans { get; private set; }
        public Transform InitCamTrans { get; private set; }
        public Transform RayPoint { get; private set; }
        public GameObject Shadows { get; private set; }
        public Camera ShadowCamera { get; private set; }
        public GameObject CharacterEF { get; private set; }
        /// <summary>
        /// Scene asset path kept on the view; the lookups below do not use it.
        /// </summary>
        public const string AB = "opengiftmoveblocks.seg/opengiftmoveblocks.unity";

        public OpenGiftMoveBlocksSceneView(SScene scene)
        {
            // InitFinder runs first so that the properties are already set when InitMediator
            // creates the mediator.
            InitFinder();
            InitMediator(scene);
        }
        protected override void InitMediator(SScene scene)
        {
            var mediator = new OpenGiftMoveBlocksSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Each path starts at MoveBlocksGameManager; renaming any node on a path changes what
            // these lookups find.
            MoveBlocksGameManager = BaseView.FindObject("MoveBlocksGameManager");
            GiftCharacterObj = BaseView.FindObject("MoveBlocksGameManager/汉字@吞吞怪2.0_NOani_0");
            // The Animator is taken from the node 汉字@拟人礼物盒_开礼物4_变出积木_dj, nested under the
            // character object.
            BlocksAnim = BaseView.FindObject("MoveBlocksGameManager/汉字@吞吞怪2.0_NOani_0/tuntunguai_1/GameObject/汉字@拟人礼物盒_开礼物4_变出积木_dj").GetComponent<Animator>();
            Pools = BaseView.FindObject("MoveBlocksGameManager/积木池");
            // PlaceAreaTrans0 and PlaceAreaTrans1 below are the children 积木0 and 积木1 of this node.
            BlocksParents = BaseView.FindObject("MoveBlocksGameManager/汉字@吞吞怪2.0_NOani_0/tuntunguai_1/GameObject/汉字@拟人礼物盒_开礼物4_变出积木_dj/BOX 11/积木们");
            PlaceAreaTrans0 = BaseView.FindObject("MoveBlocksGameManager/汉字@吞吞怪2.0_NOani_0/tuntunguai_1/GameObject/汉字@拟人礼物盒_开礼物4_变出积木_dj/BOX 11/积木们/积木0");
            PlaceAreaTrans1 = BaseView.FindObject("MoveBlocksGameManager/汉字@吞吞怪2.0_NOani_0/tuntunguai_1/GameObject/汉字@拟人礼物盒_开礼物4_变出积木_dj/BOX 11/积木们/积木1");
            // GetComponent<Transform> returns the found object's own transform.
            DownCamTrans = BaseView.FindObject("MoveBlocksGameManager/DownCamTrans").GetComponent<Transform>();
            InitCamTrans = BaseView.FindObject("MoveBlocksGameManager/InitCamTrans").GetComponent<Transform>();
            RayPoint = BaseView.FindObject("MoveBlocksGameManager/OutTrans").GetComponent<Transform>();
            Shadows = BaseView.FindObject("MoveBlocksGameManager/[实时相机投影]");
            // The camera sits inside the Shadows object found just above.
            ShadowCamera = BaseView.FindObject("MoveBlocksGameManager/[实时相机投影]/Shadow/Shadow Camera").GetComponent<Camera>();
            CharacterEF = BaseView.FindObject("MoveBlocksGameManager/CharacterEF");
        }
    }
}
