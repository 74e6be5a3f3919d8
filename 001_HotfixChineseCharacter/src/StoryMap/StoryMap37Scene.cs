/*
 * Defines story map 37 as a scene, its view and its mediator. On init the scene builds the view,
 * which finds its scene objects and then creates the mediator, attaches a camera widget and
 * registers both through PureMVCUtil. On wake, the go-back history is cleared and this map's
 * bundle becomes the current scene. The mediator loads config for map 37 before base data setup
 * and requests a background track once the base music step is done.
 */
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using PureMVC.Interfaces;
using ILRuntime.Redstone;
using XPI;

using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public sealed class StoryMap37Scene : StoryMapBaseScene
    {
        /// <summary>
        /// Returns the common STORYMAP tag instead of one per map.
        /// </summary>
        public override Scene.Tag SceneTag
        {
            get { return Scene.Tag.STORYMAP; }
        }


        protected override string SceneName()
        {
            return "StoryMap37";
        }

        protected override void OnInit()
        {
            // Constructing the view is the whole step: its constructor performs the lookups and
            // mediator registration, so the instance is not kept.
            new StoryMap37SceneView(this);
        }

        protected override void OnAwake()
        {
            // After base wake-up, clearing before SetCurrentScene leaves nothing from earlier
            // scenes ahead of this map's locally loaded bundle.
            base.OnAwake();
            Scene.GoBackManager.Clear();
            Scene.GoBackManager.SetCurrentScene(StoryMap37SceneView.AB, Scene.LoadFrom.Local, SceneTag);
        }
    }

    public class StoryMap37SceneMediator : StoryMapBaseSceneMediator
    {
        public const string NAME = "StoryMap37SceneMediator";
        private readonly SScene _sscene;
        public StoryMap37SceneMediator(object viewComponent, SScene scene) : base(NAME,
            viewComponent)
        {
            // llh receives the view by an as cast, null for any other view type.
            llh = viewComponent as StoryMap37SceneView;
            _sscene = scene;
        }

        public override void OnInitData()
        {
            // Proxy is set to map 37 first; base setup then runs with that config.
            _proxy.InitConfig(37);
            base.OnInitData();
        }
        protected override void PlayBgm()
        {
            base.PlayBgm();
            // Follows the base call, so this request is sent after the base's own.
            SendNotification("audioplaymanagercmds_play_bgm", "storymapaddition.seg/audio/bgm/bgmcgdt01013.ogg",
                BgmAudioType.MapScene);
        }
    }

    public class StoryMap37SceneView : StoryMapBaseSceneView
    {
        public const string AB = "storymap37.seg/storymap37.unity";

        /// <summary>
        /// InitFinder precedes InitMediator because the mediator step reads MapCamera.transform.
        /// </summary>
        public StoryMap37SceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            StoryMap37SceneMediator sceneMediator = new StoryMap37SceneMediator(this, scene);
            MapCamera_Widget = sceneMediator.AddWidget<StoryMapCameraWidget>(MapCamera.transform);
            PureMVCUtil.InitSceneMediator(this, sceneMediator);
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
