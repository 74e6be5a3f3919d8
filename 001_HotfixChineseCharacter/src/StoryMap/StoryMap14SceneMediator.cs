/*
 * Sets up story map 14. The view constructor finds the map frame, the camera, Path and 关卡 objects,
 * then creates the mediator, attaches a StoryMapCameraWidget to the camera and passes view and
 * mediator to PureMVCUtil.InitSceneMediator. The mediator loads config 14 into the base _proxy
 * before base data setup and sends this map's music after the base BGM step.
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
    public class StoryMap14SceneMediator : StoryMapBaseSceneMediator
    {
        /// <summary>
        /// Hides the base NAME so the base constructor receives this class's name, the key PureMVC
        /// registers the mediator under.
        /// </summary>
        public new const string NAME = nameof(StoryMap14SceneMediator);
        private readonly SScene _sscene;

        public StoryMap14SceneMediator(object viewComponent, SScene scene)
            : base(NAME, viewComponent)
        {
            llh = viewComponent as StoryMap14SceneView;
            _sscene = scene;
        }
       
        public override void OnInitData()
        {
            _proxy.InitConfig(14);
            base.OnInitData();
        }
        /// <summary>
        /// Runs the base step first, then sends the clip path as the body with
        /// BgmAudioType.MapScene; StoryMap20 uses the same path.
        /// </summary>
        protected override void PlayBgm()
        {
            base.PlayBgm();
            //播放背景音乐
            SendNotification("audioplaymanagercmds_play_bgm", "storymapaddition.seg/audio/bgm/bgmcgdt01010.ogg", BgmAudioType.MapScene);
        }
    }

    /// <summary>
    /// 世界地图场景界面
    /// </summary>
    public class StoryMap14SceneView : StoryMapBaseSceneView
    {
        public const string AB = "storymap14.seg/storymap14.unity";
        public StoryMap14SceneView(SScene scene)
        {
            // InitMediator reads MapCamera.transform, so InitFinder has to fill MapCamera first.
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var medi = new StoryMap14SceneMediator(this, scene);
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
