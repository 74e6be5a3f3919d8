/*
 * Scene view for the transit scene. The constructor finds MainCamera, then builds the mediator and
 * registers it through PureMVCUtil.
 */
using ILRuntime.Redstone;

using UnityEngine;
using UnityEngine.Video;

namespace Hotfix.ChineseCharacter
{
    public class TransitSceneView : SceneView
    {
        public const string AB = "transit.seg/transit.unity";
        public GameObject MainCamera{ get; private set; }

        public TransitSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var mediator = new TransitSceneMediator(this, scene);

            // The mediator returns null from both RegisterProxies and RegisterCommandTypes.
            PureMVCUtil.RegisterSceneProxy(this, mediator);
            PureMVCUtil.RegisterSceneCommand(this, mediator);
            PureMVCUtil.RegisterSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            MainCamera = FindObject("MainCamera");
        }
    }
}
