/*
 * Wires story map 34's view to its mediator. The view constructor looks up the UI frame, camera,
 * path and checkpoint objects, then builds the mediator, attaches a camera widget to the camera
 * transform and registers both through PureMVCUtil. The mediator loads the proxy config for map 34
 * before the base data setup and requests a fixed background track after the base music step.
 */
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class StoryMap34SceneMediator : StoryMapBaseSceneMediator
    {
        public const string NAME = "StoryMap34SceneMediator";
        private readonly SScene _sscene;
        /// <summary>
        /// Stores the view in llh through an as cast, so a view of any other type leaves llh null
        /// instead of throwing.
        /// </summary>
        public StoryMap34SceneMediator(object viewComponent, SScene scene) : base(NAME,
            viewComponent)
        {
            llh = viewComponent as StoryMap34SceneView;
            _sscene = scene;
        }

        public override void OnInitData()
        {
            // Configures the shared proxy for map 34 first, so the base setup runs with that
            // config already in place.
            _proxy.InitConfig(34);
            base.OnInitData();
        }


        protected override async void PlayBgm()
        {
            base.PlayBgm();
            // Sent after the base step, so this track request comes last from this method.
            SendNotification("audioplaymanagercmds_play_bgm", "storymapaddition.seg/audio/bgm/bgmcgdt01013.ogg",
                BgmAudioType.MapScene);
        }
    }

    public class StoryMap34SceneView : StoryMapBaseSceneView
    {
        public const string AB = "storymap34.seg/storymap34.unity";

        /// <summary>
        /// InitFinder has to run first because InitMediator reads MapCamera, which InitFinder
        /// assigns.
        /// </summary>
        public StoryMap34SceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            StoryMap34SceneMediator sceneMediator = new StoryMap34SceneMediator(this, scene);
            MapCamera_Widget = sceneMediator.AddWidget<StoryMapCameraWidget>(MapCamera.transform);
            PureMVCUtil.InitSceneMediator(this, sceneMediator);
        }

        protected override void InitFinder()
        {
            UI_Frm_StoryMap = BaseView.FindObject("UI_Root/Container/FullLayer/UI_Frm_StoryMap");
            MapCamera = BaseView.FindObject("StoryMapCamera");
            Path = BaseView.FindObject("Path");
            // Looked up by the literal object name as it stands in the scene hierarchy.
            CheckpointObject = BaseView.FindObject("关卡");
        }
    }
}
