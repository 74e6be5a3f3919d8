/*
 * Sets up the scene that plays a history story video. When the scene initialises,
 * HistoryStoryVideoScene builds the view. The view looks up the video window object in the loaded
 * scene, creates a mediator, and hands both to PureMVCUtil.InitSceneMediator. The mediator binds
 * the window to its UI class when the window was found, and registers no proxies, commands or
 * notices.
 */
using System;
using System.Collections.Generic;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using Babybus.Evo.AssetToolkit;
using Babybus.Evo.SubAppSys;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Misc;
using UnityEngine;
using UnityEngine.Video;
using XPI;
using static XPI.Res;
using Log = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// HistoryStoryVideoScene入口
    /// </summary>
    public sealed class HistoryStoryVideoScene : HotfixScene
    {
        public override Scene.Tag SceneTag => Scene.Tag.STORY;

        protected override string SceneName()
        {
            // Scene name that the base scene class uses for this scene.
            return "HistoryStoryVideo";
        }

        protected override void OnInit()
        {
            // The view wires itself up in its constructor, so no reference to it is kept here.
            new HistoryStoryVideoSceneView(this);
        }

        protected override void OnAwake()
        {

        }


        protected override void OnDispose()
        {
            base.OnDispose();
        }

    }
    /// <summary>
    /// HistoryStoryVideoSceneMediator.Mediator
    /// </summary>
    public class HistoryStoryVideoSceneMediator : SceneMediator
    {
        public const string NAME = "HistoryStoryVideoSceneMediator";

        private readonly HistoryStoryVideoSceneView _view;

        private readonly SScene _sscene;

        // 场景View和Unity绑定的脚本
        public HistoryStoryVideoSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as HistoryStoryVideoSceneView;
            _sscene = scene;
        }


        public override void ManualBindUI()
        {
            // Binding is skipped when the window was not found in the scene.
            if(_view.UI_Wnd_HistoryVideoView != null)
                 UIManager.BindUI(_view.UI_Wnd_HistoryVideoView.transform, typeof(UI_Wnd_HistoryVideoViewView), UIs.WndHistoryVideoView);
        }


        /// <summary>
        /// Returning null from the three registration methods means this mediator adds no proxies,
        /// commands or notices.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
        }

    }
    /// <summary>
    /// HistoryStoryVideoSceneView
    /// </summary>
    public class HistoryStoryVideoSceneView : SceneView
    {
        public const string AB = "historystoryvideo.seg/historystoryvideo.unity";
        // 系统
        public GameObject UI_Wnd_HistoryVideoView { get; private set; }

        // 组装View的方法
        public HistoryStoryVideoSceneView(SScene scene)
        {
            // InitFinder runs first so the window reference is already set when the mediator is
            // created.
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            HistoryStoryVideoSceneMediator mediator = new HistoryStoryVideoSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // The path follows the scene's UI hierarchy. ManualBindUI tests this result for null.
            UI_Wnd_HistoryVideoView = FindObject("UI_Root/Container/WindowLayer/UI_Wnd_HistoryVideoView");
        }

    }


}
