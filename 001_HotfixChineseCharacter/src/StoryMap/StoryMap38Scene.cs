/*
 * Defines story map 38 as a scene, its view and its mediator. The scene's init creates the view;
 * the view constructor first resolves the UI frame, camera, path and checkpoint objects, then
 * builds the mediator, adds a camera widget and registers them. On wake the scene resets go-back
 * history to this map's bundle path. The mediator sets proxy config for map 38 ahead of base data
 * setup and requests a fixed track after the base music step.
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
    public sealed class StoryMap38Scene : StoryMapBaseScene
    {
        /// <summary>
        /// Reports the shared STORYMAP tag, not a per-map value.
        /// </summary>
        public override Scene.Tag SceneTag
        {
            get { return Scene.Tag.STORYMAP; }
        }


        protected override string SceneName()
        {
            return "StoryMap38";
        }

        protected override void OnInit()
        {
            // The view instance is dropped here; its constructor has already looked up objects and
            // registered the mediator.
            new StoryMap38SceneView(this);
        }

        protected override void OnAwake()
        {
            // Base wake-up comes first, then Clear, so the history starts fresh before this map's
            // bundle is set as the current local scene.
            base.OnAwake();
            Scene.GoBackManager.Clear();
            Scene.GoBackManager.SetCurrentScene(StoryMap38SceneView.AB, Scene.LoadFrom.Local, SceneTag);
        }
    }

    public class StoryMap38SceneMediator : StoryMapBaseSceneMediator
    {
        public const string NAME = "StoryMap38SceneMediator";
        private readonly SScene _sscene;
        public StoryMap38SceneMediator(object viewComponent, SScene scene) : base(NAME,
            viewComponent)
        {
            // The as cast gives llh null, not an exception, when the view is another type.
            llh = viewComponent as StoryMap38SceneView;
            _sscene = scene;
        }

        public override void OnInitData()
        {
            // Map 38 config is placed in the proxy before base setup reads from it.
            _proxy.InitConfig(38);
            base.OnInitData();
        }
        protected override void PlayBgm()
        {
            base.PlayBgm();
            // Runs after the base call, so this track request is sent after the base's.
            SendNotification("audioplaymanagercmds_play_bgm", "storymapaddition.seg/audio/bgm/bgmcgdt01013.ogg",
                BgmAudioType.MapScene);
        }
    }

    public class StoryMap38SceneView : StoryMapBaseSceneView
    {
        public const string AB = "storymap38.seg/storymap38.unity";

        /// <summary>
        /// InitMediator needs MapCamera, which only InitFinder assigns here, so the two calls
        /// cannot be swapped.
        /// </summary>
        public StoryMap38SceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            StoryMap38SceneMediator sceneMediator = new StoryMap38SceneMediator(this, scene);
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
