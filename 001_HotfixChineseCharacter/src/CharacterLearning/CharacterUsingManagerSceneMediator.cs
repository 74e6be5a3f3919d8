/*
 * Mediator for the character-using scene. It supplies the scene's proxy and its skip command. On
 * registration it attaches the main camera widget to a camera block, then registers the manager,
 * join and guide blocks and, in debug or editor builds, a cheat block. The remaining hooks are
 * empty.
 */
using System;
using System.Collections.Generic;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using Hotfix.ChineseCharacter.Main;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class CharacterUsingManagerSceneMediator : SceneMediator
    {
        public const string NAME = "CharacterUsingManagerSceneMediator";

        private readonly CharacterUsingManagerSceneView _view;
        private readonly SScene _sscene;

        public CharacterUsingManagerSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            // The view component must be a CharacterUsingManagerSceneView; otherwise _view is null
            // and OnRegistered fails when it reads MainCamera.
            _view = viewComponent as CharacterUsingManagerSceneView;
            _sscene = scene;
        }

        public override void ManualBindUI()
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            List<IProxy> list = new List<IProxy>();
            // The join block and the skip command look this proxy up by the name
            // "CharacterUsingManagerProxy".
            list.Add(new CharacterUsingManagerProxy());
            return list;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            var dict = new Dictionary<string, Type>();
            // The join block's ClickSkip sends this notice, so skipping runs
            // SkipCharacterUsingCmd.
            dict.Add("characterusingmanagercmds_skip_character_using", typeof(SkipCharacterUsingCmd));
            return dict;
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
            base.OnRegistered();
            Log.Info("OnRegistered: ", Color.magenta);
            var mainCamera = AddWidget<MainCameraWidget>(_view.MainCamera.transform);
            // The camera block gets the camera widget, not the view, and handles the UI camera
            // notices the join block sends.
            RegisterBlock<SceneCameraBlock>(mainCamera);

            RegisterBlock<CharacterUsingManagerBlock>(_view);
            RegisterBlock<CharacterUsingManagerJoinBlock>(_view);
            RegisterBlock<CharacterUsingGuideManagerBlock>(_view);
            
            if (Sys.Info.IsDebugBuild || Sys.Info.IsEditor)
            {
                // The cheat block exists only in debug builds or the editor.
                RegisterBlock<CheatBlock>(_view);
            }
        }
    }
}
