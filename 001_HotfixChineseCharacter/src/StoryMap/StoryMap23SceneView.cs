/*
 * View for story map 23: the constructor looks up the scene objects, then builds the mediator,
 * attaches a camera widget to the map camera and registers both through PureMVCUtil.
 */
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 《StoryMap23Scene》场景View类:用于界面数据处理, 事件侦听
    /// </summary>
    public class StoryMap23SceneView : StoryMapBaseSceneView
    {
        public new const string AB = "storymap23.seg/storymap23.unity";
        
        public StoryMap23SceneView(SScene scene)
        {
            // InitFinder must come first because InitMediator reads MapCamera, which InitFinder
            // assigns.
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            StoryMap23SceneMediator mediator = new StoryMap23SceneMediator(this, scene);
            MapCamera_Widget = mediator.AddWidget<StoryMapCameraWidget>(MapCamera.transform);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // The UI frame is found by its full hierarchy path, and the other three objects by
            // name.
            UI_Frm_StoryMap = BaseView.FindObject("UI_Root/Container/FullLayer/UI_Frm_StoryMap");
            MapCamera = BaseView.FindObject("StoryMapCamera");
            Path = BaseView.FindObject("Path");
            CheckpointObject = BaseView.FindObject("关卡");
        }

    }
}
