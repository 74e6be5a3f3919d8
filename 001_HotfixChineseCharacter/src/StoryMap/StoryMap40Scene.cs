/*
 * Defines story map 40 as a scene, its view and its mediator. Scene init constructs the view,
 * which resolves its scene objects and then creates the mediator with a camera widget and
 * registers both. On wake the go-back history is cleared and set to this map's bundle. The
 * mediator loads map 40 config before base data setup and requests a background track after the
 * base music step; this map asks for the 01012 track.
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
    public sealed class StoryMap40Scene : StoryMapBaseScene
    {
        /// <summary>
        /// Returns the common STORYMAP tag, not a per-map one.
        /// </summary>
        public override Scene.Tag SceneTag
        {
            get { return Scene.Tag.STORYMAP; }
        }


        protected override string SceneName()
        {
            return "StoryMap40";
        }

        protected override void OnInit()
        {
            // The view's constructor does the lookups and registers the mediator, so the new
            // instance is not kept here.
            new StoryMap40SceneView(this);
        }

        protected override void OnAwake()
        {
            // Clear runs between base wake-up and SetCurrentScene, so earlier scenes are dropped
            // before this map's bundle becomes the current local scene.
            base.OnAwake();
            Scene.GoBackManager.Clear();
            Scene.GoBackManager.SetCurrentScene(StoryMap40SceneView.AB, Scene.LoadFrom.Local, SceneTag);
        }
    }

    public class StoryMap40SceneMediator : StoryMapBaseSceneMediator
    {
        public const string NAME = "StoryMap40SceneMediator";
        private readonly SScene _sscene;
        public StoryMap40SceneMediator(object viewComponent, SScene scene) : base(NAME,
            viewComponent)
        {
            // llh is set through an as cast and is null if the view component has another type.
            llh = viewComponent as StoryMap40SceneView;
            _sscene = scene;
        }

        public override void OnInitData()
        {
            // Proxy config for map 40 is loaded before base setup, which then works from it.
            _proxy.InitConfig(40);
            base.OnInitData();
        }


        protected override async void PlayBgm()
        {
            base.PlayBgm();
            // Sent after the base call, so the request for the 01012 track comes after the base's
            // own.
            SendNotification("audioplaymanagercmds_play_bgm", "storymapaddition.seg/audio/bgm/bgmcgdt01012.ogg",
                BgmAudioType.MapScene);
        }
    }

    public class StoryMap40SceneView : StoryMapBaseSceneView
    {
        public const string AB = "storymap40.seg/storymap40.unity";

        /// <summary>
        /// InitFinder first: InitMediator reads MapCamera.transform, and MapCamera is assigned
        /// during lookup.
        /// </summary>
        public StoryMap40SceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            StoryMap40SceneMediator sceneMediator = new StoryMap40SceneMediator(this, scene);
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
