/*
 * Mediator for the character base scene that sets up its blocks once it is registered. The
 * constructor keeps the view and the scene. RegisterProxies and RegisterCommandTypes supply the
 * learning proxy and three command types. OnRegistered runs Ready, which attaches the audio,
 * remote-control, camera, join and learning blocks, and in debug or editor builds a cheat block.
 * The TV remote manifest is added at the end of Ready and removed again when the mediator is
 * removed.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.AssetToolkit;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using PureMVC.Interfaces;
using XPI;
using UnityEngine;
using Object = UnityEngine.Object;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class CharacterBaseSceneMediator : SceneMediator
    {
        public new const string NAME = "CharacterBaseSceneMediator";
        readonly CharacterBaseSceneView _view;
        readonly SScene _sscene;

        public CharacterBaseSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            // The as cast leaves _view null for any other component type, so Ready, which reads
            // _view.MainCamera, needs a CharacterBaseSceneView here.
            _view = viewComponent as CharacterBaseSceneView;
            _sscene = scene;
        }

        public override void ManualBindUI()
        {

        }

        public override List<IProxy> RegisterProxies()
        {
            List<IProxy> list = new List<IProxy>();
            list.Add(new CharacterLearningProxy());
            return list;
        }
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            Dictionary<string, Type> list = new Dictionary<string, Type>();
            // Each notification name is mapped to the command type that handles it.
            list.Add("characterlearningcmds_skip_learning", typeof(SkipLearningCmd));
            list.Add("characterlearningcmds_chose_character_progress_bar_item", typeof(ChoseCharacterProgressItemCmd));
            list.Add("characterlearningcmds_move_on_leanring", typeof(MoveOnLearningCmd));
            return list;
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
            Ready();
        }

        void Ready()
        {
            RegisterBlock<AudioPlayManagerBlock>();
            RegisterBlock<TVRemoteControllerBlock>();

            // The camera widget is created first because SceneCameraBlock takes it as its view
            // component and stores it in SceneCameraProxy when it registers.
            var mainCameraW = AddWidget<MainCameraWidget>(_view.MainCamera.transform);

            RegisterBlock<SceneCameraBlock>(mainCameraW);
            RegisterBlock<CharacterLearningJoinBlock>(_view);
            RegisterBlock<CharacterLearningBlock>(_view);
            

            if (!Sys.Info.IsIOSPlatform || Sys.Perf.Overall != Sys.PerfLevel.Low)
            {
                Hotfix.ChineseCharacter.ChineseCharacterUtility.IsTV();
            }

            // The cheat block is added only in debug builds or the editor.
            if (Sys.Info.IsDebugBuild || Sys.Info.IsEditor)
            {
                RegisterBlock<CheatBlock>(_view);
            }

            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_manifest", TVRemoteProxy.DefaultManifestName);
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_manifest", TVRemoteProxy.DefaultManifestName);
        }

        public override void OnPrepareDispose()
        {
            base.OnPrepareDispose();
            // Runs before disposal and sends a remove-item-config notice for the same manifest
            // name that Ready added.
            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config", TVRemoteProxy.DefaultManifestName);
        }

    }
}
