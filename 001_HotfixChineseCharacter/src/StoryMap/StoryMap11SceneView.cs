/*
 * View for story map 11: looks up its frame, camera, path and checkpoint objects, then creates the
 * mediator, attaches a camera widget to the map camera and registers the view with that mediator.
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class StoryMap11SceneView : StoryMapBaseSceneView
    {
        public new const string AB = "storymap11.seg/storymap11.unity";

        public StoryMap11SceneView(SScene scene)
        {
            // The finder must run before InitMediator, which dereferences MapCamera.
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var mediator = new StoryMap11SceneMediator(this, scene);
            MapCamera_Widget = mediator.AddWidget<StoryMapCameraWidget>(MapCamera.transform);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }
        
        protected override void InitFinder()
        {
            UI_Frm_StoryMap = BaseView.FindObject("UI_Root/Container/FullLayer/UI_Frm_StoryMap");
            MapCamera = BaseView.FindObject("StoryMapCamera");
            Path = BaseView.FindObject("Path");
            CheckpointObject = BaseView.FindObject("关卡");
        }
    }
}
