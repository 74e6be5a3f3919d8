/*
 * Scene view for the river-crossing game. The constructor looks up the scene objects first and
 * only then creates and registers the mediator, so every reference below is already set when the
 * mediator receives this view. The transform lookups assume each named object exists in the loaded
 * scene.
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    /// <summary>
    /// 拼图小火车-过河
    /// </summary>
    public class SpriteTrainRiverCrossingSceneView : SpriteTrainBaseSceneView
    {
        public GameObject UI_Frm_RiverCrossing { get; private set; }
        public Transform LeafParent_Transform { get; private set; }
        public Transform OrigionLeaf_Transform { get; private set; }
        public Transform Bridge_Transform { get; private set; }
        public Transform EndCamera_Transform { get; private set; }
        public GameObject DropEffect { get; private set; }
        public const string AB = "spritetrainrivercrossing.seg/spritetrainrivercrossing.unity";

        public SpriteTrainRiverCrossingSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var mediator = new SpriteTrainRiverCrossingSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // The base lookups run before this scene's own lookups, so the base references are
            // ready too.
            base.InitFinder();
            UI_Frm_RiverCrossing = BaseView.FindObject("UI_Root/Container/FullLayer/UI_Frm_RiverCrossing", null);
            LeafParent_Transform = BaseView.FindObject("LeafParent", null).transform;
            OrigionLeaf_Transform = BaseView.FindObject("OrigionLeaf", null).transform;
            Bridge_Transform = BaseView.FindObject("BridgePosition", null).transform;
            EndCamera_Transform = BaseView.FindObject("结束镜头", null).transform;
            DropEffect = BaseView.FindObject("水花溅起特效", null);
        }
    }
}
