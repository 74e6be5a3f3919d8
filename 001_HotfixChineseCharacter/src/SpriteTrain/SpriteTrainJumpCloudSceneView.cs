/*
 * Builds the view for the jump-cloud scene. The constructor resolves scene objects by path first
 * and only then creates and registers the mediator, so the mediator is built after every reference
 * has been found. The exposed UI frame and transforms, such as the cloud parent, the original
 * cloud, the mountain end position and the end camera, have private setters and are assigned only
 * during InitFinder.
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainJumpCloudSceneView : SpriteTrainBaseSceneView
    {
        public const string AB = "spritetrainjumpcloud.seg/spritetrainjumpcloud.unity";
        public GameObject UI_Frm_JumpCloud { get; private set; }
        public Transform CloudParent_Transform { get; private set; }
        public Transform OriCloud_Transform { get; private set; }
        public Transform Mountain_Transform { get; private set; }
        public Transform EndCamera_Transform { get; private set; }
        public SpriteTrainJumpCloudSceneView(SScene scene)
        {
            // This must stay ahead of InitMediator, or the mediator would be built while the found
            // properties are still null.
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var mediator = new SpriteTrainJumpCloudSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            UI_Frm_JumpCloud = BaseView.FindObject("UI_Root/Container/FullLayer/UI_Frm_JumpCloud");
            CloudParent_Transform = BaseView.FindObject("CloudParent").transform;
            OriCloud_Transform = BaseView.FindObject("OriCloud").transform;
            // The lookup path goes through a parent object to its EndPosition child, so renaming
            // either object in the scene breaks this lookup.
            Mountain_Transform = BaseView.FindObject("山/EndPosition").transform;
            EndCamera_Transform = BaseView.FindObject("结束镜头").transform;
        }
    }
}
