/*
 * View for story map 13: the constructor looks up the map frame, camera, Path and 关卡 objects, then
 * builds StoryMap13SceneMediator, attaches the camera widget and registers both through
 * PureMVCUtil.
 */
using ILRuntime.Redstone;

//---------------自动配置，请勿删改 [开始]---------------
using static XPI.Scene;
using ILRuntime.Redstone;
using PureMVC.Patterns.Proxy;
using PureMVC.Interfaces;
using XPI;
using PureMVC.Patterns;
using PureMVC.Patterns.Command;
using PureMVC.Patterns.Mediator;
//---------------自动配置，请勿删改 [结束]---------------

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 世界地图场景界面
    /// </summary>
    public class StoryMap13SceneView : StoryMapBaseSceneView
    {
        public const string AB = "storymap13.seg/storymap13.unity";
        public StoryMap13SceneView(SScene scene)
        {
            // Must run before InitMediator, which reads MapCamera.transform.
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var medi = new StoryMap13SceneMediator(this, scene);
            // The widget is created through the mediator on the found camera and kept in
            // MapCamera_Widget before the view and mediator are handed to PureMVCUtil.
            MapCamera_Widget = medi.AddWidget<StoryMapCameraWidget>(MapCamera.transform);
            PureMVCUtil.InitSceneMediator(this, medi);
        }

        protected override void InitFinder()
        {
            UI_Frm_StoryMap = BaseView.FindObject("UI_Root/Container/FullLayer/UI_Frm_StoryMap", null);
            MapCamera = BaseView.FindObject("StoryMapCamera", null);
            Path = BaseView.FindObject("Path", null);
            CheckpointObject = BaseView.FindObject("关卡", null);
        }
    }
}
